// Stand-in for NGUI's UIWidget (the base of labels, sprites and textures), written from the game's callers: colour, alpha, size.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }

	// The widget's size in its own units: its transform's scale makes it pixels.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
}
