/*
 * Holds the references for the lotto screen as set in the inspector and exposes each one through a
 * plain read/write property; it has no behaviour of its own.
 */
using UnityEngine;

public class UI2_LottoView : MonoBehaviour
{
	[SerializeField] private UI2_TopStateView_AddBack m_topView;

	public UI2_TopStateView_AddBack TopView {
		get {	return m_topView;	}
		set {	m_topView = value;	}
	}

	[SerializeField] private UIDraggablePanel2 m_dragPanel;

	public UIDraggablePanel2 DragPanel {
		get {	return m_dragPanel;	}
		set {	m_dragPanel = value;}
	}
		
	[SerializeField] private GameObject m_btnRight;

	public GameObject BtnRight {
		get {	return m_btnRight;	}
		set {	m_btnRight = value;}
	}
	
	[SerializeField] private GameObject m_btnLeft;

	public GameObject BtnLeft {
		get {	return m_btnLeft;	}
		set {	m_btnLeft = value;	}
	}

	[SerializeField] private GameObject m_btnReset;

	public GameObject BtnReset {
		get {	return m_btnReset;	}
		set {	m_btnReset = value;	}
	}
	
	/// <summary>
	/// Both panels are UI2_LottoType, whose SetViewData picks normal or premium texts and
	/// currencies from its type argument, not from the field that holds the panel.
	/// </summary>
	[SerializeField] private UI2_LottoType m_prenium;

	public UI2_LottoType Prenium {
		get {	return m_prenium;	}
		set {	m_prenium = value;	}
	}
	
	[SerializeField] private UI2_LottoType m_normal;

	public UI2_LottoType Normal {
		get {	return m_normal;	}
		set {	m_normal = value;	}
	}

	[SerializeField] private UILabel m_labelRefreshTitle;

	public UILabel LabelRefreshTitle {
		get {	return m_labelRefreshTitle;	}
		set {	m_labelRefreshTitle = value;	}
	}
	
	[SerializeField] private UILabel m_labelRefreshTime;

	public UILabel LabelRefreshTime {
		get {	return m_labelRefreshTime;	}
		set {	m_labelRefreshTime = value;	}
	}

    /// <summary>
    /// Unlike the other references, this is a public field with no property; Unity serializes it
    /// because it is public.
    /// </summary>
    public GameObject m_blockCollider;
   
}
