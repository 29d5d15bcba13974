// Stand-in for NGUI's TweenPosition, written from the game's callers: moves its object's local position from where it was to a target.
using UnityEngine;

public class TweenPosition : UITweener
{
	/// <summary>
	/// Private here, unlike NGUI's public from and to.
	/// </summary>
	Vector3 from;
	Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) comp.Finish();
		return comp;
	}
}
