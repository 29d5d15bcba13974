/*
 * Holds the inspector-assigned drag panel and close button that the friend-list controller wires
 * up and fills.
 */
using UnityEngine;

public class UI2_1vs1FriendListView : MonoBehaviour 
{
	[SerializeField] UIDraggablePanel2 m_dragPanel =null ;
	[SerializeField] GameObject m_btnClose = null;

	public UIDraggablePanel2 DragPanel {get {return m_dragPanel;} set{ m_dragPanel = value;}}
	public GameObject BtnClose {get {return m_btnClose;} set{ m_btnClose = value;}}
}
