using UnityEngine;
using System.Collections.Generic;

// The gear shop (Shop_Gear), the cloth shop (Shop_Cloth) and the clean shop (CLEANSHOP): the items of the shop's list that the
// screen sells; the event shop (EVENT_SHOP): the running event's items, each in its own money. Each cell tries the item on the
// character (where one is set) and opens the buy popup.
public class UI2_ShopViewController : MonoUI2, UI2_Move
{
	[SerializeField] GameObject m_view;
	[SerializeField] UI2_TopStateView_AddBack m_topView;
	[SerializeField] UIDraggablePanel2 m_dragPanel;
	[SerializeField] UI2_ShopPopupViewController m_popupViewController;

	UI2_TopBackAddViewController m_topViewController;
	CharacterCostumScript m_avata;
	bool m_isTryOn;
	List<int> m_shopCodes = new List<int>();
	EventShopItem[] m_eventItems = new EventShopItem[0];

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	public override void Init()
	{
		base.Init();
		m_topViewController = new UI2_TopBackAddViewController(m_topView, ViewCode);
		m_popupViewController.Init(true);
		m_view.SetActive(false);
	}

	// The character that the chosen items are tried on (the fishing scene's player).
	public void Set(CharacterCostumScript avata)
	{
		m_avata = avata;
	}

	public void Release()
	{
		TakeOff();
		m_avata = null;
	}

	public void Show()
	{
		if (m_view.activeSelf)
			return;

		m_view.SetActive(true);
		IsActiveAble = true;
		SetData();
	}

	public void Hide()
	{
		if (!m_view.activeSelf)
			return;

		IsActiveAble = false;
		m_popupViewController.Hide();
		TakeOff();
		m_view.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void Back()
	{
		if (m_popupViewController.ViewActiveSelf)
		{
			m_popupViewController.Back();
			return;
		}
		m_topViewController.Act_Back(null);
	}

	public override void UIRefresh()
	{
		SetData();
	}

	void SetData()
	{
		m_shopCodes.Clear();
		if (ViewCode == UI2_ViewCode.EVENT_SHOP)
			m_eventItems = GameMgr.Instance.GameEvent.GetEventShopItemList();
		else
			m_shopCodes.AddRange(GameMgr.Instance.Shop.GetListShop(ViewCode));
		m_dragPanel.Init2(Count, SetCellData, Act_Cell);
	}

	int Count
	{
		get { return ViewCode == UI2_ViewCode.EVENT_SHOP ? m_eventItems.Length : m_shopCodes.Count; }
	}

	// The item's price in the shop: its price for the count sold, after the shop's sale; an event shop's item, one for its amount.
	void GetPrice(int index, out int itemCode, out int count, out DefineEnum.eCashType type, out int price, out int saleRate, out int salePrice)
	{
		if (ViewCode == UI2_ViewCode.EVENT_SHOP)
		{
			itemCode = m_eventItems[index].code;
			count = 1;
			type = m_eventItems[index].moenyType;
			price = salePrice = (int)m_eventItems[index].amount;
			saleRate = 0;
			return;
		}
		ShopItemData shopData = GameMgr.Instance.Database.FindData<ShopItemData>(m_shopCodes[index]);
		itemCode = shopData.GetAttribute(ShopItemData.eInt.ItemCode);
		ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(itemCode);
		count = shopData.GetAttribute(ShopItemData.eInt.Count);
		type = (DefineEnum.eCashType)itemData.GetAttribute(ItemData.eShort.MoneyType);
		price = Mathf.Max(1, itemData.GetAttribute(ItemData.eInt.Price)) * count;
		saleRate = 0;
		SYSMgr_Shop.GetShopItemPriceInfo(price, Define.GetPartsIndexByCode(itemCode), type, ref saleRate, out salePrice);
	}

	void SetCellData(GameObject item, int index)
	{
		UI2_ShopSlotCellViewController cell = item.GetComponent<UI2_ShopSlotCellViewController>();
		LoadAllDataScript database = GameMgr.Instance.Database;
		int itemCode, count, price, saleRate, salePrice;
		DefineEnum.eCashType type;
		GetPrice(index, out itemCode, out count, out type, out price, out saleRate, out salePrice);

		ItemData itemData = database.FindData<ItemData>(itemCode);
		int grade = itemData.GetAttribute(ItemData.eShort.Grade);
		string name = database.FindData<TextData>(itemData.GetAttribute(ItemData.eInt.TextCode)).GetAttribute(TextData.eStr.Text1);

		cell.CellIndex = index;
		cell.View.SetLevel(itemData.GetAttribute(ItemData.eShort.Level));
		cell.View.SetPrice(type, saleRate, price, salePrice);
		cell.View.ItemSlotView.SetViewData(itemData.GetAttribute(ItemData.eInt.IconCode), grade, -1, count);
		cell.View.ItemNameView.SetNameWithGrade(name, grade);
	}

	void Act_Cell(int cellIndex, int actCode)
	{
		if (!IsActiveAble || cellIndex < 0 || cellIndex >= Count)
			return;

		int itemCode, count, price, saleRate, salePrice;
		DefineEnum.eCashType type;
		GetPrice(cellIndex, out itemCode, out count, out type, out price, out saleRate, out salePrice);

		if (m_avata != null)
		{
			m_avata.ChangeCharacterPartsItem(Define.GetPartsIndexByCode(itemCode), itemCode);
			m_isTryOn = true;
		}

		m_popupViewController.SetData(itemCode, count, type, salePrice);
		m_popupViewController.Show();
	}

	// Puts the character's own equipment back on after trying items on.
	void TakeOff()
	{
		if (m_avata != null && m_isTryOn)
			m_avata.ChangeCostumByEquipment();
		m_isTryOn = false;
	}
}
