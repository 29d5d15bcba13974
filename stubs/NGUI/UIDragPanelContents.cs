// Stand-in for NGUI's UIDragPanelContents, written from the game's callers: names the draggable panel that its object's drags move,
// and hands it the finger's press and drags on the object.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel { get; set; }

	void OnPress(bool pressed) { if (enabled && Panel() != null) Panel().Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && Panel() != null) Panel().Drag(delta); }

	// The panel named, else the one that the object sits in (a list's line made from its template).
	UIDraggablePanel Panel() { return draggablePanel != null ? draggablePanel : GetComponentInParent<UIDraggablePanel>(); }
}
