/*
 * Runs the inventory screen. A tab change or a refresh rebuilds m_itemList from the inventory
 * manager for the current category and refills that category's panel, the slot count and the
 * worn-parts slots. A tap on a cell or a part opens the shared item info popup for that item. The
 * unlock button shows a cash confirmation popup; on confirm, the cash is spent, the unlock count
 * for the category goes up and is sent to the server. The popup dresses either the screen's own
 * avatar or one given through Set, until Release restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The inventory: one tab a category (cloth, marble, gear, boat, using items) listing the items of the player's inventory,
// each cell opening the item's info popup (wear, enchant, sell); the slots of a category unlock for cash.
public class UI2_InventoryViewController : MonoUI2, UI2_Move
{
	[SerializeField] GameObject m_view;
	[SerializeField] UI2_TopStateView_AddBack m_topView;
	[SerializeField] GameObject[] m_tabButtons;
	[SerializeField] UI2_InventoryTabView[] m_tabViews;
	[SerializeField] UILabel m_labelSlotCount;
	[SerializeField] GameObject m_btnUnlock;
	[SerializeField] UI2_ItemInfoPopupViewController m_infoPopupViewController;
	[SerializeField] UI2_PartsItemSlotView[] m_partsItemViews;   // what the character wears, a slot a part: a tap shows the item to take it off

	UI2_TopBackAddViewController m_topViewController;
	/// <summary>
	/// The popup's own avatar, captured in Init so Release can return to it.
	/// </summary>
	CharacterCostumScript m_baseAvata;
	/// <summary>
	/// Starts at CLOTH and stays on the last tab chosen between openings.
	/// </summary>
	eInvenCategory m_category = eInvenCategory.CLOTH;
	/// <summary>
	/// Reused on each rebuild: list position N is cell index N.
	/// </summary>
	List<InventoryItemData> m_itemList = new List<InventoryItemData>();

	public UI2_ItemInfoPopupViewController InfoPopupViewController
	{
		get { return m_infoPopupViewController; }
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	public override void Init()
	{
		base.Init();
		m_topViewController = new UI2_TopBackAddViewController(m_topView, ViewCode);
		for (int i = 0; i < m_tabButtons.Length; i++)
			UIEventListener.Get(m_tabButtons[i]).onClick = Act_Tab;
		UIEventListener.Get(m_btnUnlock).onClick = Act_Unlock;
		for (int i = 0; i < m_partsItemViews.Length; i++)
			UIEventListener.Get(m_partsItemViews[i].BtnTouch).onClick = Act_Parts;

		// The popup gets its caller and is initialised before its Avata is read, so m_baseAvata
		// holds the avatar set up by Init.
		m_infoPopupViewController.CallObject = gameObject;
		m_infoPopupViewController.Init();
		m_baseAvata = m_infoPopupViewController.Avata;
		m_view.SetActive(false);
	}

	// The character that wearing an item dresses (the fishing scene's player) in place of the inventory's own.
	public void Set(CharacterCostumScript avata)
	{
		m_infoPopupViewController.Avata = avata;
	}

	/// <summary>
	/// Puts back the inventory's own avatar after a Set.
	/// </summary>
	public void Release()
	{
		m_infoPopupViewController.Avata = m_baseAvata;
	}

	public void Show()
	{
		if (m_view.activeSelf)
			return;

		m_view.SetActive(true);
		IsActiveAble = true;
		// The list is rebuilt on every opening, on the tab used last.
		SelectTab(m_category);
		if (m_infoPopupViewController.Avata == m_baseAvata && m_baseAvata.Character == null)   // the screen's own figure, dressed as the player is
			StartCoroutine(m_baseAvata.NewCharacterGenerate(GameMgr.Instance.Player.SelectCharacter, GameMgr.Instance.Inventory.GetListPartsCodes()));
	}

	public void Hide()
	{
		if (!m_view.activeSelf)
			return;

		// There is no close animation here: input goes off, the popup is hidden and the view is
		// turned off before Uimgr is told the hide is complete.
		IsActiveAble = false;
		m_infoPopupViewController.Hide();
		m_view.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void Back()
	{
		// Back goes through the top bar's back handler with a null object.
		m_topViewController.Act_Back(null);
	}

	public override void UIRefresh()
	{
		RefreshData();
	}

	// Lists the items of the chosen category again (after an item came, went or changed).
	public void RefreshData()
	{
		SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
		m_itemList.Clear();
		// A category outside these five cases leaves the list empty.
		switch (m_category)
		{
		case eInvenCategory.CLOTH:  m_itemList.AddRange(inven.GetListInvenItem_Costume()); break;
		case eInvenCategory.MARBLE: m_itemList.AddRange(inven.GetListInvenItem_Marble()); break;
		case eInvenCategory.GEAR:   m_itemList.AddRange(inven.GetListInvenItem_FishingEquipment()); break;
		case eInvenCategory.BOAT:   m_itemList.AddRange(inven.GetListInvenItem_Boat()); break;
		case eInvenCategory.USING:  m_itemList.AddRange(inven.GetListInvenItem_UsingItem()); break;
		}

		// Tab views are indexed by the category's numeric value, so the order of m_tabViews has to
		// follow the enum.
		UI2_InventoryTabView tab = m_tabViews[(int)m_category];
		tab.DragPanel.Init2(m_itemList.Count, SetCellData, Act_Cell);
		SetSlotCount();
		SetPartsData();
	}

	// Shows the items again (after an item's state changed: one worn leaves the list, one taken off comes back).
	public void Refresh()
	{
		RefreshData();
	}

	void SetPartsData()
	{
		for (int i = 0; i < m_partsItemViews.Length; i++)
		{
			InventoryItemData data = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(i);
			// An itemID of 0 means nothing is worn in this slot.
			if (data.itemID == 0)
			{
				m_partsItemViews[i].View.SetEmpty();
				continue;
			}
			BasicItemData basic = new BasicItemData(GameMgr.Instance.Database, data.item_code, data.enchantCount);
			m_partsItemViews[i].View.SetViewData(basic.iconCode, basic.grade, basic.enchant, data.remainCount);
		}
	}

	void Act_Parts(GameObject g)
	{
		if (!IsActiveAble)
			return;

		// The part index is the position of the tapped slot view in m_partsItemViews.
		int parts = System.Array.FindIndex(m_partsItemViews, v => v.BtnTouch == g);
		InventoryItemData data = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(parts);
		if (data.itemID == 0)
			return;

		// The popup opens in PARTS mode, unlike cell taps, which open it in INVEN mode.
		m_infoPopupViewController.SetData(UI2_ItemInfoPopupViewController.eTYPE.PARTS, data.type, data.itemID);
		m_infoPopupViewController.Show();
	}

	void SelectTab(eInvenCategory category)
	{
		m_category = category;
		for (int i = 0; i < m_tabViews.Length; i++)
			Myutility.SafeActive(m_tabViews[i], i == (int)category);
		RefreshData();
	}

	void SetSlotCount()
	{
		PlayerMgrScript player = GameMgr.Instance.Player;
		// Using items have no slot limit: no unlock button, and the label shows only the count,
		// for example "7", where other tabs show a count against the total, for example "12/40".
		bool hasSlot = m_category != eInvenCategory.USING;
		Myutility.SafeActive(m_btnUnlock, hasSlot && player._invenCount.IsAbleUnlock(m_category));
		if (m_labelSlotCount != null)
			m_labelSlotCount.text = hasSlot ? string.Format("{0}/{1}", m_itemList.Count, player._invenCount.GetTotalCount(m_category)) : m_itemList.Count.ToString();
	}

	void SetCellData(GameObject item, int index)
	{
		UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();
		InventoryItemData data = m_itemList[index];
		SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
		bool isMarble = data.type == SYSMgr_Inventory.eItemType.MARBLE;
		// A marble's level comes from its experience in the marble manager; any other item shows
		// its enchant count.
		int enchant = isMarble ? sysMarble.GetLevel(sysMarble.FindMarbleByID(data.itemID).exp) : data.enchantCount;
		BasicItemData basic = new BasicItemData(GameMgr.Instance.Database, data.item_code, enchant);

		cell.CellIndex = index;
		cell.View.SetItemState(data._isEquip);
		cell.View._lbLevel.text = basic.level.ToString();
		cell.View._lbParts.text = basic.parts;
		if (isMarble)
			cell.View._itemSlotView.SetMarbleViewData(basic.iconCode, basic.grade, basic.enchant, data.remainCount);
		else
			cell.View._itemSlotView.SetViewData(basic.iconCode, basic.grade, basic.enchant, data.remainCount);
		cell.View._itemNameView.SetNameWithGrade(basic.name, basic.grade);
		// Sockets are shown only for EQUIP items; every other type passes null.
		cell.View.SetSocketData(data.type == SYSMgr_Inventory.eItemType.EQUIP ? sysMarble.GetSoketInfo(data.itemID) : null);
		// Cells are reused by the panel, so the selection is cleared on each fill.
		cell.SetSelect(false);
	}

	void Act_Tab(GameObject g)
	{
		if (!IsActiveAble)
			return;

		// The button's position in m_tabButtons is taken as the category. An unknown button (-1)
		// or the current tab does nothing.
		int index = System.Array.IndexOf(m_tabButtons, g);
		if (index >= 0 && index != (int)m_category)
			SelectTab((eInvenCategory)index);
	}

	void Act_Cell(int cellIndex, int code)
	{
		// Taps with an index outside the current list are ignored.
		if (!IsActiveAble || cellIndex < 0 || cellIndex >= m_itemList.Count)
			return;

		InventoryItemData data = m_itemList[cellIndex];
		m_infoPopupViewController.SetData(UI2_ItemInfoPopupViewController.eTYPE.INVEN, data.type, data.itemID);
		m_infoPopupViewController.Show();
	}

	void Act_Unlock(GameObject g)
	{
		if (!IsActiveAble)
			return;

		// The price depends on how many slots of this category were already unlocked. UnlockSlot
		// runs only if the player confirms the popup.
		int price = Define.SYS_INVEN_UNLOCKPRICE(GameMgr.Instance.Player._invenCount.GetUnlockCount(m_category));
		UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1026), string.Empty, SYSMgr_Localize.GetText(1882), SYSMgr_Localize.GetText(1424),
			price, DefineEnum.eCashType.CASH, UnlockSlot, null);
	}

	void UnlockSlot()
	{
		// The price is worked out again when the player confirms. If the money check for -price
		// fails, nothing more happens.
		int price = Define.SYS_INVEN_UNLOCKPRICE(GameMgr.Instance.Player._invenCount.GetUnlockCount(m_category));
		if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.CASH, -price))
			return;

		TaskCoroutine.StartCoroutine(this, ActComplete, IEUnlockSlot(price));
	}

	IEnumerator IEUnlockSlot(int price)
	{
		PlayerMgrScript player = GameMgr.Instance.Player;
		// The cash is spent first, then the local unlock count goes up, and only then is the new
		// count sent to the server.
		yield return StartCoroutine(player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.INVENUNLOCK, DefineEnum.eCashType.CASH, -price));
		player._invenCount.IncUnlock(m_category);
		using (RequestAsync reqAsync = player.RequestUpdateUnlockInvenCount())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}
		player.UpdateUserInfo();   // the cash spent, with the user info
		// The slot label and the unlock button are updated for the new total.
		SetSlotCount();
	}
}
