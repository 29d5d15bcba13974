using UnityEngine;

// 프로필의 장착 부위 하나: 누르는 곳과 그 부위 아이템의 슬롯.
public class UI2_PartsItemSlotView : MonoBehaviour
{
	[SerializeField] GameObject m_btnTouch;
	[SerializeField] UI2_ItemSlotView m_view;

	public GameObject BtnTouch
	{
		get { return m_btnTouch; }
	}

	public UI2_ItemSlotView View
	{
		get { return m_view; }
	}
}
