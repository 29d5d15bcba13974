using UnityEngine;

// A shop list's cell: the item's icon and name, its level and its price.
public class UI2_ShopSlotCellView : MonoBehaviour
{
	[SerializeField] private UI2_ItemSlotView m_itemSlotView;
	[SerializeField] private UI2_ItemNameView m_itemNameView;
	[SerializeField] private UILabel m_labelLevel;
	[SerializeField] private UI2_Price m_price;
	[SerializeField] private GameObject m_btnBuy;

	public UI2_ItemSlotView ItemSlotView { get { return m_itemSlotView; } }
	public UI2_ItemNameView ItemNameView { get { return m_itemNameView; } }
	public GameObject BtnBuy { get { return m_btnBuy; } }

	public void SetLevel(int level)
	{
		m_labelLevel.text = level.ToString();
	}

	// realType: the real money's currency (Widget2_SalePrice.SetRealMoneyPrice), -1 for a price in the game's money.
	public void SetPrice(DefineEnum.eCashType type, int saleRate, int originPrice, int afterPrice, int realType = -1)
	{
		if (realType >= 0)
			m_price.SetRealMoneyPrice(realType, saleRate, originPrice, afterPrice);
		else
			m_price.SetPrice((int)type, saleRate, originPrice, afterPrice);
	}

	public void SetRealPrice(string value)
	{
		m_price.SetRealMoneyPrice(value);
	}
}
