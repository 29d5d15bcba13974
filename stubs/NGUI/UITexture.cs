// Stand-in for NGUI's UITexture, written from the game's callers: keeps the texture it shows.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}
