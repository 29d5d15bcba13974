// Stand-in for NGUI's UIDragPanelContents, written from the game's callers: names the draggable panel that its object's drags move.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel { get; set; }
}
