/*
 * Holds serialized references to a shop popup's close and buy buttons, price view and item detail
 * view, each exposed through a property that reads and writes the same field.
 */
using UnityEngine;

public class UI2_ShopPopupView : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_btnClose;
	[SerializeField]
	protected GameObject m_btnBuy;
	
	[SerializeField]
	protected UI2_Price m_priceView;
	
	[SerializeField]
	protected UI2_ItemDetailInfo m_itemDetailInfoView;
	
	public GameObject BtnClose { get { return m_btnClose; } set { m_btnClose = value; } }
	public GameObject BtnBuy { get { return m_btnBuy; } set { m_btnBuy = value; } }
	public UI2_Price Price { get { return m_priceView; } set { m_priceView = value; } }
	public UI2_ItemDetailInfo ItemDetailInfo { get { return m_itemDetailInfoView; } set { m_itemDetailInfoView = value; } }
}
