using UnityEngine;

// A tab's page that holds one scrolled list.
public class UI2_DraggablePanelTabView : MonoBehaviour
{
	[SerializeField] private UIDraggablePanel2 m_dragPanel;

	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
}
