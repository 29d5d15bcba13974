// Stand-in for NGUI's ActiveAnimation, written from the game's callers: plays an Animation forward or in reverse in real time, then calls back when it ends.
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Unlike NGUI, only the two overloads below are public, with no clip name and no enable or disable
/// conditions: each play runs all clips, never enables an inactive object and never disables the
/// object at the end.
/// </summary>
public class ActiveAnimation : MonoBehaviour
{
	public delegate void OnFinished(ActiveAnimation anim);

	OnFinished mOnFinished;
	Animation mAnim;
	Direction mLastDirection = Direction.Toggle;
	Direction mDisableDirection = Direction.Toggle;
	bool mNotify;
	float mLastRealTime;

	void OnEnable() { mLastRealTime = Time.realtimeSinceStartup; }

	// Moves the time of each playing state itself (the Animation is switched off meanwhile), and ends when all reach their end.
	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Min(1f, now - mLastRealTime);
		mLastRealTime = now;
		if (delta <= 0f) return;
		if (mAnim == null) { enabled = false; return; }
		bool playing = false;
		foreach (AnimationState state in mAnim)
		{
			if (!mAnim.IsPlaying(state.name)) continue;
			float movement = state.speed * delta;
			state.time += movement;
			if (movement < 0f)
			{
				if (state.time > 0f) playing = true;
				else state.time = 0f;
			}
			else
			{
				if (state.time < state.length) playing = true;
				else state.time = state.length;
			}
		}
		mAnim.Sample();
		if (playing) return;
		enabled = false;
		if (mNotify)
		{
			mNotify = false;
			if (mOnFinished != null) mOnFinished(this);
			if (mDisableDirection != Direction.Toggle && mLastDirection == mDisableDirection) NGUITools.SetActive(gameObject, false);
		}
	}

	void Play(string clipName, Direction playDirection)
	{
		if (mAnim == null) return;
		enabled = true;
		mAnim.enabled = false;
		if (playDirection == Direction.Toggle) playDirection = (mLastDirection != Direction.Forward) ? Direction.Forward : Direction.Reverse;
		bool noName = string.IsNullOrEmpty(clipName);
		if (noName) { if (!mAnim.isPlaying) mAnim.Play(); }
		else if (!mAnim.IsPlaying(clipName)) mAnim.Play(clipName);
		foreach (AnimationState state in mAnim)
		{
			if (noName || state.name == clipName)
			{
				float speed = Mathf.Abs(state.speed);
				state.speed = speed * (int)playDirection;
				if (playDirection == Direction.Reverse && state.time == 0f) state.time = state.length;
				else if (playDirection == Direction.Forward && state.time == state.length) state.time = 0f;
			}
		}
		mLastDirection = playDirection;
		mNotify = true;
		mAnim.Sample();
	}

	// As NGUI does: an animation on an inactive object is not played (and calls nothing back).
	static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection, EnableCondition enableBeforePlay, DisableCondition disableCondition, OnFinished onFinished)
	{
		if (!anim.gameObject.activeInHierarchy)
		{
			if (enableBeforePlay != EnableCondition.EnableThenPlay) return null;
			NGUITools.SetActive(anim.gameObject, true);
		}
		ActiveAnimation aa = NGUITools.FindOnly<ActiveAnimation>(anim.gameObject);
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.mDisableDirection = (Direction)(int)disableCondition;
		// Only this delegate is called back; NGUI also has a public onFinished and an
		// eventReceiver with callWhenFinished.
		aa.mOnFinished = onFinished;
		aa.Play(clipName, playDirection);
		return aa;
	}

	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		return Play(anim, null, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable, null);
	}

	public static ActiveAnimation Play(Animation anim, Direction playDirection, OnFinished onFinished)
	{
		return Play(anim, null, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable, onFinished);
	}
}
