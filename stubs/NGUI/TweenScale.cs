// Stand-in for NGUI's TweenScale, written from the game's callers: scales its object from its scale to a target.
using UnityEngine;

public class TweenScale : UITweener
{
	/// <summary>
	/// Private here, unlike NGUI's public from and to.
	/// </summary>
	Vector3 from = Vector3.one;
	Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) comp.Finish();
		return comp;
	}
}
