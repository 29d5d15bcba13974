/*
 * Holds the level-up shop panel's close button and draggable list, which UI2_LevelUpViewController
 * wires up and fills.
 */
using UnityEngine;

public class UI2_LevelUpShopView : MonoBehaviour
{
	[SerializeField] private GameObject m_btnClose;

	public GameObject BtnClose {
		get {return m_btnClose;}
		set {m_btnClose = value;}
	}

	[SerializeField] private UIDraggablePanel2 m_dragPanle;

	public UIDraggablePanel2 DragPanle {
		get {return m_dragPanle;}
		set {m_dragPanle = value;}
	}
}
