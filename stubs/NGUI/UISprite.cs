// Stand-in for NGUI's UISprite, written from the game's callers: keeps the name of the sprite it shows.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	[SerializeField] float mFillAmount = 1f;

	// The part of the sprite shown (a filled sprite), 0 to 1.
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
