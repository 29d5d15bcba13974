/*
 * Lets the player pick a treasure map, see its drop items and consumables, buy consumables through
 * a shop popup, and enter treasure mode. Show rebuilds the map list and selects cell 0.
 * ActCell_TreasureMap then stores selectedIndex and refills the drop list, the consumable slots
 * and the enter button for that map. BuyUseItem, EnterTreasureMode and SetData_UseItem all read
 * selectedIndex, so they rely on a cell having been selected first. Entering spends map pieces
 * locally, confirms with the server, logs the spend, updates a mission, and then switches the game
 * state and the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI view for map select in treasure mode.
/// </summary>
public class UI2_TMMapSelectViewController : MonoUI2, UI2_Move
{
    /// <summary>
    /// Length of dropItemViewData, which Init allocates.
    /// </summary>
    private const int MAX_DROP_COUNT = 4;
    /// <summary>
    /// Number of consumable slots that SetData_UseItem fills, and the number of columns read from
    /// Define.TREASURE_USE_ITEM_LIST for each map row.
    /// </summary>
    private const int MAX_USE_ITEM_COUNT = 3;

    public UI2_TMMapSelectView m_view;

    private UI2_TopBackAddViewController topviewcontroller;

    private UI2_Move m_ui2Move;

    /// <summary>
    /// Map codes from the stage manager, indexed by list cell; cell index, selectedIndex and the
    /// piece-count lookups all share this indexing.
    /// </summary>
    int[] treasureMapDataCode;

    /// <summary>
    /// Item codes of the selected map's main drop list, indexed by drop cell; ShowInfo reads it by
    /// cell index.
    /// </summary>
    int[] getItemCodeList;

    UI2_ItemSlotCellData[] dropItemViewData;

    UI2_ItemInfoViewController itemInfoViewController;

    /// <summary>
    /// Index of the chosen map cell; it stays -1 until ActCell_TreasureMap runs, which Show
    /// triggers with cell 0.
    /// </summary>
    int selectedIndex = -1;

    [SerializeField]
    private UI2_ShopPopupViewController m_popupViewController;

    void UI2_Move.Show()
    {
        // The view is already open, so data and animation are not reset a second time.
        if (m_view.gameObject.activeSelf) { return; }

        SetData();

        m_view.gameObject.SetActive(true);
        // ShowComplete runs when the forward animation finishes and starts the guide.
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, ShowComplete);
        IsActiveAble = true;

        // show default stage view
        ActCell_TreasureMap(0, 0);
    }

    void UI2_Move.Hide()
    {
        if (!m_view.gameObject.activeSelf) { return; }

        // Cleared before the reverse animation so that Act ignores enter clicks while the view
        // closes.
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    public override void Init()
    {
        m_ui2Move = this;

        itemInfoViewController = Uimgr.GetUIController<UI2_ItemInfoViewController>(UI2_ViewCode.ITEMINFO);

        dropItemViewData = new UI2_ItemSlotCellData[MAX_DROP_COUNT];

        topviewcontroller = new UI2_TopBackAddViewController(m_view.topView, ViewCode);
        m_view.Init();

        Myutility.SafeActive(m_view.gameObject, false);

        // Only the active enter button gets a click handler; the inactive one shown below has
        // none, so entering is impossible until ActCell_TreasureMap swaps them.
        UIEventListener.Get(m_view.btnOnEnter._root).onClick = Act;
        for (int i = 0, max = m_view.useItemList.Length; i < max; i++)
        {
            // Every consumable slot shares one handler, which finds the slot index by comparing
            // the clicked object.
            UIEventListener.Get(m_view.useItemList[i].gameObject).onClick = Act_BuyUseItem;
        }

        m_view.btnOnEnter._root.SetActive(false);
        m_view.btnOffEnter._root.SetActive(true);

        m_popupViewController.Init(true);

        Myutility.SafeActive(m_view.gameObject, false);
    }

    public override bool ViewActiveSelf { get { return (m_view.gameObject.activeSelf); } }

    void SetData()
    {
        // Cleared first so the list is rebuilt from the stage manager's current codes.
        treasureMapDataCode = null;

        SetData_Tip();
        CreateWIndowCell_TreasureMap();
    }

    void Act(GameObject g)
    {
        if (!IsActiveAble) {
            return;
        }

        EnterTreasureMode();
    }

    void Act_BuyUseItem(GameObject g)
    {
        // Matches the clicked GameObject by reference; a click from an object that is not in the
        // list does nothing.
        for(int i = 0; i < m_view.useItemList.Length; i++)
        {
            if(m_view.useItemList[i].gameObject == g)
            {
                BuyUseItem(i);
                break;
            }
        }
    }

    void ShowInfo(int index)
    {
        int code = getItemCodeList[index];
        // Drop previews are always shown unenchanted.
        int enchant = 0;

        itemInfoViewController.ShowView(code, enchant, false);
    }

    void BuyUseItem(int index)
    {
        // The row is the selected map and the column is the slot, so each map has its own set of
        // consumables.
        int itemCode = Define.TREASURE_USE_ITEM_LIST[selectedIndex, index];

        LoadAllDataScript dataStrorage = GameMgr.Instance.Database;

        ItemData data = dataStrorage.FindData<ItemData>(itemCode);
        DefineEnum.eCashType cashType = (DefineEnum.eCashType)data.GetAttribute(ItemData.eShort.MoneyType);
        int itemPrice = data.GetAttribute(ItemData.eInt.Price);
        // Zero or negative table prices are raised to 1 before the shop calculation.
        if (itemPrice <= 0)
            itemPrice = 1;

        int lastPrice = 0; // allocate the calculated price here
        int eventPrice = 0;
        // Only eventPrice is passed on to the popup, which always offers quantity 1.
        SYSMgr_Shop.GetShopItemPriceInfo(itemPrice, Define.GetPartsIndexByCode(data.GetAttribute(ItemData.eInt.Code)), cashType, ref lastPrice, out eventPrice);
        
        m_popupViewController.SetData(itemCode, 1, cashType, eventPrice);
        m_popupViewController.Show();

        // Started after Show so the coroutine sees the popup open and waits for it to close.
        StartCoroutine(waitPopupView());
    }

    IEnumerator waitPopupView()
    {
        // Polls once per frame until the popup is no longer active, whether the purchase went
        // through or was cancelled.
        while (m_popupViewController.ViewActiveSelf)
        {
            yield return null;
        }

        // Re-reads the inventory so the slot counts show anything just bought.
        SetData_UseItem(selectedIndex);
    }

    void EnterTreasureMode()
    {
        int mapCode = treasureMapDataCode[selectedIndex];
        // When this check returns true, the method returns without entering or spending pieces.
        if (GameMgr.Instance.IsDownLoadTreasureModeResources(mapCode))
        {
            return;
        }

        StartCoroutine(EnterRoutine(mapCode));
    }

    IEnumerator EnterRoutine(int mapCode)
    {
        SYSMgr_TreasureMapPiece sysMapPiece = GameMgr.Instance.SysTreasureMapPiece;
        TreasureMapData mapData = GameMgr.Instance.Database.FindData<TreasureMapData>(mapCode);

        /// 보유 갯수를 확인합니다.
        int haveCount = sysMapPiece.GetTreasureMapPieceCount(selectedIndex);
        // The number of pieces entry costs; holding 5 with NeedCount 3 passes the check below and
        // leaves 2.
        int usingCount = mapData.GetAttribute(TreasureMapData.eInt.NeedCount);

        /// 보유 갯수가 모자르면 입성 할 수 없습니다.
        if (haveCount < usingCount)
        {
            // Shows localized text 5156 and stops before any piece is spent.
            UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5156), 0);
            yield break;
        }

        int mapPeiceCode = mapData.GetAttribute(TreasureMapData.eInt.PieceCode);

        // Pieces are deducted locally before the server call; the negative count subtracts, so 5
        // becomes 2 for NeedCount 3.
        sysMapPiece.AddTreasureMapPiece(mapPeiceCode, -usingCount);

        /// 서버와 보상 리스트를 갱신 합니다.
        using (RequestAsync reqAsync = sysMapPiece.RequestUpateTreasureMapPease())
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            // Any result other than 1 adds the pieces back (2 returns to 5) and aborts with the
            // state unchanged.
            if (reqResult != 1)
            { 
                sysMapPiece.AddTreasureMapPiece(mapPeiceCode, usingCount);
                yield break;
            }
        }

        // common log - spend map piece (enter treasure mode)
        using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(
            PlayerMgrScript.ItemType.SPEND,
            PlayerMgrScript.ItemAction.ENTER_TREASURE,
            mapPeiceCode,
            usingCount
        ))
        {
            // The spend log runs after the server accepted the update; its result does not affect
            // entry.
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == 1)
            {
            }
        }

        // Waits for the mission update to finish before the state changes below.
        yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.TreasureEnter, 1));

        /// 상태를 변경합니다.
        GameMgr.Instance.StageCode = mapCode;
        GameMgr.Instance.state = DefineEnum.eUserState.TREASURE;
        GameMgr.Instance.GameMode = DefineEnum.eGameMode.TREASURE;

        /// 광산 입구로 이동합니다.
        MainLoungeSceneController.Instance.MoveScene();
    }

    void SetData_Tip()
    {
        m_view.SetDataTip();
    }

    void SetData_DropItem(int index)
    {
        // Goes from map code to main drop list code, then to the drop table, then to the item code
        // list.
        TreasureMapData mapData = GameMgr.Instance.Database.FindData<TreasureMapData>(treasureMapDataCode[index]);
        int dropListCode = mapData.GetAttribute(TreasureMapData.eInt.MainDropListCode);
        TreasureLandMainDropData dropData = GameMgr.Instance.Database.FindData<TreasureLandMainDropData>(dropListCode);
        getItemCodeList = dropData.GetItemList();

        // Rebuilds the drop panel with one cell per item code; SetGetItemCellData fills the cells
        // and clicks go to ActGetItemCell.
        m_view.getItemDragPanel.Init2(getItemCodeList.Length, SetGetItemCellData, ActGetItemCell);
    }

    void SetGetItemCellData(GameObject item, int index)
    {
        UI2_ItemSlotCellViewController cellViewController = item.GetComponent<UI2_ItemSlotCellViewController>();
        // The cell index is stored so a click can be mapped back to getItemCodeList.
        cellViewController.CellIndex = index;

        UI2_ItemSlotCellView viewElement = cellViewController.View;

        int itemCode = getItemCodeList[index];
        BasicItemData itemData = new BasicItemData(GameMgr.Instance.Database, itemCode, 0);

        viewElement.SetItemState(false);
        viewElement._lbLevel.text = itemData.level.ToString();
        viewElement._lbParts.text = itemData.parts;
        viewElement._itemSlotView.SetMarbleViewData(itemData.iconCode, itemData.grade, itemData.enchant, 0);
        viewElement._itemNameView.SetNameWithGrade(itemData.name, itemData.grade);

        // Drop previews carry no socket data and are never shown as selected.
        viewElement.SetSocketData(null);

        cellViewController.SetSelect(false);
    }

    void ActGetItemCell(int cellindex, int code)
    {
        ShowInfo(cellindex);
    }

    void SetData_UseItem(int index)
    {
        TreasureMapData mapData = GameMgr.Instance.Database.FindData<TreasureMapData>(treasureMapDataCode[index]);
        int dropListCode = mapData.GetAttribute(TreasureMapData.eInt.MainDropListCode);
        TreasureLandMainDropData dropData = GameMgr.Instance.Database.FindData<TreasureLandMainDropData>(dropListCode);

        for (int i = 0; i < MAX_USE_ITEM_COUNT; i++)
        {
            int itemCode = Define.TREASURE_USE_ITEM_LIST[selectedIndex, i];

            LoadAllDataScript dataStrorage = GameMgr.Instance.Database;

            ItemData itemData = dataStrorage.FindData<ItemData>(itemCode);

            // A slot view is initialized on first use, detected by its missing name view.
            if(m_view.useItemList[i]._itemNameView == null)
            {
                m_view.useItemList[i].Init();
            }

            TextData textData = dataStrorage.FindData<TextData>(itemData.GetAttribute(ItemData.eInt.TextCode));

            int iconIndex = itemData.GetAttribute(ItemData.eInt.IconCode);

            UsingItemData serverItemData = GameMgr.Instance.Inventory.GetUsingItemData(itemCode);

            int itemGrade = itemData.GetAttribute(ItemData.eShort.Grade);
            // With no server record for this consumable, the icon and the count label show 0.
            if (null == serverItemData)
            {
                m_view.useItemList[i]._itemSlotView.SetViewData(iconIndex, itemGrade, 0, 0);
                m_view.useItemKeepList[i].text = string.Format("X {0}", 0);
            }
            else
            {
                // The remaining count comes from the inventory entry found by the server record's
                // ID.
                InventoryItemData inventoryItemData = GameMgr.Instance.Inventory.FindItemByID(serverItemData.ID, SYSMgr_Inventory.eItemType.USING);
                m_view.useItemList[i]._itemSlotView.SetViewData(iconIndex, itemGrade, 0, inventoryItemData.remainCount);
                m_view.useItemKeepList[i].text = string.Format("X {0}", inventoryItemData.remainCount);
            }
  
            string itemName = textData.GetAttribute(TextData.eStr.Text1);

            m_view.useItemList[i]._itemNameView.SetNameWithGrade(itemName, itemGrade);

            int itemPrice = itemData.GetAttribute(ItemData.eInt.Price);
            // The label shows the table Price as stored; BuyUseItem applies its own clamp and shop
            // calculation for the popup.
            m_view.useItemPriceList[i].text = itemPrice.ToString();
        }
    }

    void CreateWIndowCell_TreasureMap()
    {
        // The length of this code list sets how many map cells the panel shows.
        treasureMapDataCode = GameMgr.Instance.Stage.GetCodeListTreasureStageMode();

        int max = treasureMapDataCode.Length;

        m_view.dragPanel.Init2(max, SetCellData_TreasureMap, ActCell_TreasureMap);
    }

    void SetCellData_TreasureMap(GameObject item, int index)
    {
        UI2_TMMapCellViewController cellController = item.GetComponent<UI2_TMMapCellViewController>();

        cellController.CellIndex = index;
        // Keeps the highlight on the selected map when cells are redrawn or recycled.
        cellController.SetSelect(selectedIndex == index);

        TreasureMapData mapData = GameMgr.Instance.Database.FindData<TreasureMapData>(treasureMapDataCode[index]);

        UI2_TMMapCellViewData viewData = new UI2_TMMapCellViewData();
        // The piece count is looked up by cell index, the same index EnterRoutine uses for its
        // count check.
        viewData.Init(
            GameMgr.Instance.Database
            , mapData
            , GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCount(index)
            );

        cellController.View.SetData(viewData);
    }

    void ActCell_TreasureMap(int cellIndex, int code)
    {
        // Must be stored before the refills below, which read selectedIndex for the consumable
        // table.
        selectedIndex = cellIndex;

        m_view.dragPanel.SelectTabItem(cellIndex);

        SetData_DropItem(cellIndex);
        SetData_UseItem(cellIndex);

        // After any selection, the active enter button replaces the inactive one.
        m_view.btnOnEnter._root.SetActive(true);
        m_view.btnOffEnter._root.SetActive(false);
    }

    private void ShowComplete(ActiveAnimation anim)
    {
        GameMgr.Instance.Guide.StartGuid(13100200);
    }

    private void DeActive(ActiveAnimation anim)
    {
        // Runs when the reverse animation finishes: disables the component and the view, then
        // tells the UI manager the hide is complete.
        enabled = false;
        m_view.gameObject.SetActive(false);

        Uimgr.HideComplete(ViewCode);
    }

    public override void UIRefresh()
    {
        // Rebuilds the map list; selectedIndex and the drop and consumable panels are left as they
        // were.
        SetData();
    }

    public override void Back()
    {
        // Back closes the topmost layer first: item info, then the purchase popup, then the view
        // itself through the top bar.
        if (itemInfoViewController.ViewActiveSelf)
        {
            Uimgr.HideUI(UI2_ViewCode.ITEMINFO);
            return;
        }
        if (m_popupViewController.ViewActiveSelf)
        {
            m_popupViewController.Hide();
            return;
        }

        topviewcontroller.Act_Back(null);
    }
}
