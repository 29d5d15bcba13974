// Stand-in for NGUI's UIPanel, written from the game's callers: keeps its clipping rectangle and says how far content must move to fit in it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange;

	// Centre x, y and size z, w of the clipped area, in the panel's space.
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		// NGUI also shrinks the area by clipSoftness.
		float offsetX = mClipRange.z * 0.5f;
		float offsetY = mClipRange.w * 0.5f;
		Vector2 minArea = new Vector2(mClipRange.x - offsetX, mClipRange.y - offsetY);
		Vector2 maxArea = new Vector2(mClipRange.x + offsetX, mClipRange.y + offsetY);
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}
}
