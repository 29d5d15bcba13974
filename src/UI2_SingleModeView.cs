using UnityEngine;

// The single mode's screen: the top bar with its back button and the list of the fishing stages.
public class UI2_SingleModeView : MonoBehaviour
{
	[SerializeField] private UI2_TopStateView_AddBack m_topView;
	[SerializeField] private UIDraggablePanel2 m_dragPanel;

	public UI2_TopStateView_AddBack TopView { get { return m_topView; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
}
