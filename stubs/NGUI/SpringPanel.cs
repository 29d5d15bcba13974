// Stand-in for NGUI's SpringPanel, written from the game's callers: springs a panel to a position frame by frame, moving its clipping the other way, then calls back.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	Vector3 mTarget = Vector3.zero;
	float mStrength = 10f;
	OnFinished mOnFinished;
	float mThreshold;
	float mLastRealTime;

	void OnEnable() { mLastRealTime = Time.realtimeSinceStartup; }

	// Springs in real time (NGUI ignores the time scale).
	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Max(0f, now - mLastRealTime);
		mLastRealTime = now;
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = (mTarget - t.localPosition).magnitude * 0.005f;
		bool trigger = false;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, mTarget, NGUIMath.SpringLerp(mStrength, delta));
		if (mThreshold >= (after - mTarget).magnitude)
		{
			after = mTarget;
			enabled = false;
			trigger = true;
		}
		t.localPosition = after;
		Vector3 offset = after - before;
		UIPanel panel = NGUITools.FindOnly<UIPanel>(gameObject);
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panel.clipRange = cr;
		}
		UIDraggablePanel drag = NGUITools.FindOnly<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(false);
		if (trigger && mOnFinished != null) mOnFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel sp = NGUITools.FindOnly<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.mOnFinished = onFinished;
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}
}
