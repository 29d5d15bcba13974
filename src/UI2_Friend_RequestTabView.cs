/*
 * Exposes the friend request tab's empty-list marker and its scrolling list panel as read-only
 * properties for the code that fills the tab.
 */
using UnityEngine;

public class UI2_Friend_RequestTabView : MonoBehaviour
{
	[SerializeField] GameObject m_objectNone;
	[SerializeField] UIDraggablePanel2 m_dragPanel;

	public GameObject ObjectNone { get { return m_objectNone; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
}
