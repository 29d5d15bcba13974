/*
 * Exposes the add tab's name field, search button, none object and scrolled list, all read-only,
 * for a controller to wire and fill.
 */
using UnityEngine;

public class UI2_Friend_AddTabView : MonoBehaviour
{
	[SerializeField] UIInput m_inputName;
	[SerializeField] GameObject m_btnSearch;
	[SerializeField] GameObject m_objectNone;
	[SerializeField] UIDraggablePanel2 m_dragPanel;

	public UIInput InputName { get { return m_inputName; } }
	public GameObject BtnSearch { get { return m_btnSearch; } }
	public GameObject ObjectNone { get { return m_objectNone; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
}
