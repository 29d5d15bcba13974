/*
 * Exposes the inventory tab's drag panel through a property; Back does nothing.
 */
using UnityEngine;

public class UI2_InventoryTabView : MonoUI
{
	public override void Back ()
	{
	}

	[SerializeField] UIDraggablePanel2 m_dragPanel;

	public UIDraggablePanel2 DragPanel {
		get {
			return m_dragPanel;
		}
		set {
			m_dragPanel = value;
		}
	}
}
