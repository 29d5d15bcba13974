/*
 * Holds a close button and a scrolled list panel, exposing both read-only to other code.
 */
using UnityEngine;

public class UI2_AquariumListView : MonoBehaviour
{
	[SerializeField] private GameObject m_btnClose;
	[SerializeField] private UIDraggablePanel2 m_dragPanel;

	public GameObject BtnClose { get { return m_btnClose; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
}
