// Stand-in for NGUI's UISprite, written from the game's callers: keeps the name of the sprite it shows.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}
