// Stand-in for NGUI's UIViewport, written from the game's callers: keeps the camera it follows.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera { get; set; }
}
