/*
 * Shows a tab where relic pieces are traded for items. Show takes the relic state, money and clean
 * point from GameMgr, rebuilds a draggable list of exchange codes from the database, and selects
 * the first entry so the detail panel shows that item and the pieces it costs. Picking a cell
 * stores selectedIndex and redraws the detail panel. The exchange button starts a coroutine that
 * checks inventory space and piece count, spends the pieces, adds the item, and sends server
 * requests whose success callback chains a relic list update, a user info refresh and a log. Init
 * must run before Show, because Show and every callback use the widget references Init looks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UI2_TMSRRelicTabViewController : MonoUI2, UI2_Move {

    /// <summary>
    /// Count of relic object slots built in Init, named RelicObj_1 through RelicObj_6.
    /// </summary>
    private const int MAX_RELIC_OBJ = 6;

    UIDraggablePanel2 listWindowPanel;
    UILabel lbTipTitle;
    UILabel lbTipContents;
    UILabel lbNeedPieceCount;
    UIIcon iconRelicPiece;

    UI2_AllItemDetailInfo ItemInfoView;

    UnityEngine.GameObject effItemInfo;
    UnityEngine.GameObject effItemList;
    UnityEngine.GameObject btnExchange;

    UIRelicObjViewController relicObjViewController;

    /// <summary>
    /// Position in exChangeCodeList of the highlighted cell. SetExchangeItemList resets it to -1,
    /// and ActCell_ExchangeList overwrites it with the chosen index.
    /// </summary>
    private int selectedIndex = -1;

    /// <summary>
    /// Exchange-table codes backing the list. A cell index is used directly as a position here by
    /// SetCellData_ExchangeList, setEquipInfo and Act_Exchange.
    /// </summary>
    private List<int> exChangeCodeList = new List<int>();

    private RelicInfo relic;
    private List<RelicItemInfo> relicItemList;

    UILabel lbNowCleanPoint;

    /// <summary>
    /// Player currency snapshots, refreshed on every Show call.
    /// </summary>
    int gold;
    int cash;
    int cleanPoint;
    /// <summary>
    /// Finds child widgets by name and wraps the six relic slots in a UIRelicObjViewController.
    /// </summary>
    public override void Init() {
        base.Init();

        listWindowPanel = GetUI<UIDraggablePanel2>("ListWindow");
        lbTipTitle = GetUI<UILabel>("Lb_TipTitle");
        lbTipContents = GetUI<UILabel>("Lb_TipContents");
        lbNeedPieceCount = GetUI<UILabel>("Lb_NeedPiece");
        iconRelicPiece = GetUI<UIIcon>("Icon_RelicPiece");

        ItemInfoView = GetUI<UI2_AllItemDetailInfo>("ItemInfo");

        effItemInfo = GetUI("Eff_ItemInfo");
        effItemList = GetUI("Eff_ItemList");
        btnExchange = GetUI("Btn_Exchange");

        UIRelicObj[] relicObj = new UIRelicObj[MAX_RELIC_OBJ];
        for (int i = 0; i < MAX_RELIC_OBJ; i++) {
            // Adding 1 makes the names one-based, so i = 0 looks up "RelicObj_1".
            relicObj[i] = new UIRelicObj(GetUI("RelicObj_" + (i + 1)));
        }

        lbNowCleanPoint = GetUI<UILabel>("Lb_NowCleanPoint");


        // Every click on the exchange button goes through Act, which checks IsActiveAble first.
        UIEventListener.Get(btnExchange).onClick = Act;

        relicObjViewController = new UIRelicObjViewController(relicObj);
    }

    public override bool ViewActiveSelf {
        get {
            return gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Reloads the whole tab, and UIRefresh calls it too. The order matters: SetExchangeItemList
    /// must fill exChangeCodeList before ActCell_ExchangeList(0, 0), because that call reads
    /// exChangeCodeList[0] inside setEquipInfo.
    /// </summary>
    public void Show() {
        relic = GameMgr.Instance.SysRelic.Relic;
        relicItemList = GameMgr.Instance.SysRelic.RelicItemList;
        gold = GameMgr.Instance.Player.CurrentMoney(false);
        cash = GameMgr.Instance.Player.CurrentMoney(true);
        cleanPoint = GameMgr.Instance.Player.CleanPoint;

        lbNowCleanPoint.text = cleanPoint.ToString();

        lbTipTitle.text = SYSMgr_Localize.GetText(1956);
        lbTipContents.text = SYSMgr_Localize.GetText(1957);

        // Starts with the detail panel hidden and effItemInfo shown; the selection a few lines
        // below turns the panel back on.
        SetActiveItemInfo(false);
        SetExchangeItemList();
        relicObjViewController.SetData();

        ActCell_ExchangeList(0, 0);

        // Set only after the view is filled, so Act ignores clicks until then.
        IsActiveAble = true;

        GameMgr.Instance.Guide.StartGuid(13100150);
    }

    /// <summary>
    /// Toggles the detail panel's parent and effItemInfo in opposite directions, so one shows while
    /// the other hides.
    /// </summary>
    void SetActiveItemInfo(bool state) {
        Myutility.SafeActive(ItemInfoView.transform.parent.gameObject, state);
        Myutility.SafeActive(effItemInfo, !state);
    }

    public void Hide() {

    }

    /// <summary>
    /// Reads the exchange row at index, then shows the required piece count and piece icon. It then
    /// fills the detail panel through one of three branches chosen from the item code: main code
    /// index 30 uses MarbleData, codes accepted by Define.IsRelicItem use RelicItemData and the
    /// relic view, and all others use ItemData.
    /// </summary>
    void setEquipInfo(int index) {
        LoadAllDataScript db = GameMgr.Instance.Database;
        RelicExchangeData exChangeData = db.FindData<RelicExchangeData>(exChangeCodeList[index]);
        int itemCode = exChangeData.GetAttribute(RelicExchangeData.eInt.ItemCode);
        int count = exChangeData.GetAttribute(RelicExchangeData.eInt.Count);
        int relicPieceCode = exChangeData.GetAttribute(RelicExchangeData.eInt.RelicPieceCode);
        int relicPieceCount = exChangeData.GetAttribute(RelicExchangeData.eInt.RelicPieceCount);

        lbNeedPieceCount.text = relicPieceCount.ToString();
        RelicPieceData relicPieceData = db.FindData<RelicPieceData>(relicPieceCode);
        iconRelicPiece.SetIcon(relicPieceData.GetAttribute(RelicPieceData.eInt.IconCode));


        int mainCodeIndex = Myutility.GetMainCodeIndexByCode(itemCode);

        // The marble detail is always shown at level 1, with stats built for level 1 and no
        // socket.
        if (mainCodeIndex == 30) {  //마블
            MarbleData data = db.FindData<MarbleData>(itemCode);
            int grade = data.GetAttribute(MarbleData.eInt.Grade);
            int iconCode = data.GetAttribute(MarbleData.eInt.IconCode);
            int level = 1;
            int gemCount = 0;
            int wearParts = 1;
            int parts = Define.GetPartsIndexByCode(itemCode);
            TextData textData = db.FindData<TextData>(data.GetAttribute(MarbleData.eInt.NameTextCode));
            string itemName = textData.GetAttribute(TextData.eStr.Text1);

            UI2_ItemDetailInfo view = ItemInfoView.GetItemInfoView();
            view.SetStatuse(new ItemStateData(data, level));
            view.ItemName.SetNameWithGrade(itemName, grade);
            view.ItemSlot.SetMarbleViewData(iconCode, grade, level, 0);
            view.SetLevel(1);
            view.SetSocket(null);
        } else if (Define.IsRelicItem(itemCode) == true) {  //유물
            RelicItemData data = db.FindData<RelicItemData>(itemCode);
            UI2_RelicItemDetailInfo view = ItemInfoView.GetRelicItemInfoView();

            int grade = data.GetAttribute(RelicItemData.eInt.Grade);
            int iconCode = data.GetAttribute(RelicItemData.eInt.Icon);
            int level = 1;
            int count2 = 1;
            int parts = Define.GetPartsIndexByCode(itemCode);
            TextData textData = db.FindData<TextData>(data.GetAttribute(RelicItemData.eInt.Text_Name));
            string itemName = textData.GetAttribute(TextData.eStr.Text1);

            view.ItemSlot.SetMarbleViewData(iconCode, grade, level, count);
            view.ItemName.SetNameWithGrade(itemName, grade);
            view.SetLevel(count2);
            view.SetWearParts(parts);
            view.SetStatuse(new RelicItemStateData(data, level));

        } else {
            ItemData data = db.FindData<ItemData>(itemCode);
            UI2_ItemDetailInfo view = ItemInfoView.GetItemInfoView();
            int grade = data.GetAttribute(ItemData.eShort.Grade);
            int iconCode = data.GetAttribute(ItemData.eInt.IconCode);
            int gemCount = 0;

            int level = data.GetAttribute(ItemData.eShort.Level);
            int wearParts = Define.GetPartsIndexByCode(itemCode);

            TextData textData = db.FindData<TextData>(data.GetAttribute(ItemData.eInt.TextCode));
            string itemName = textData.GetAttribute(TextData.eStr.Text1);

            SYSMgr_MarbleSocket socketSys = GameMgr.Instance.SysMarble;
            EquipSocket equipInfo = null;
            SocketInfo socket = null;

            OptionData optData = db.FindData<OptionData>(data.GetAttribute(ItemData.eInt.OptionCode));
            int priceType = data.GetAttribute(ItemData.eShort.MoneyType);
            int price = data.GetAttribute(ItemData.eInt.Price);

            view.ItemSlot.SetViewData(iconCode, grade, gemCount, count);
            view.ItemName.SetNameWithGrade(itemName, grade);
            view.SetLevel(level);
            view.SetWearParts(wearParts);
            view.SetSocket(socket);
            view.SetStatuse(new ItemStateData(data, optData, gemCount));
        }
    }
    
    /// <summary>
    /// Replaces the list contents with the codes from GetCodeArray(22) and shows effItemList when
    /// none come back.
    /// </summary>
    void SetExchangeItemList() {
        if (exChangeCodeList.Count != 0) {
            exChangeCodeList.Clear();
        }

        exChangeCodeList.AddRange(GameMgr.Instance.Database.GetCodeArray(22));

        if (exChangeCodeList.Count == 0) {
            Myutility.Log("아이템 없음");
            effItemList.SetActive(true);
        } else {
            effItemList.SetActive(false);
        }

        // Cleared before Init2, so cells drawn during list setup start out unhighlighted.
        selectedIndex = -1;
        // Gives the panel the row count, a callback that draws the cell at an index, and a
        // callback run when a cell is picked.
        listWindowPanel.Init2(exChangeCodeList.Count, SetCellData_ExchangeList, ActCell_ExchangeList);
    }

    /// <summary>
    /// Draws one list cell, using the same three-way split as setEquipInfo. For example, an
    /// ordinary item shows its table level and passes gemCount -1 to SetViewData, while a relic
    /// shows a level label of 1.
    /// </summary>
    void SetCellData_ExchangeList(UnityEngine.GameObject item, int index) {
        LoadAllDataScript db = GameMgr.Instance.Database;

        UI2_ItemSlotCellViewController itemCell = item.GetComponent<UI2_ItemSlotCellViewController>();
        itemCell.CellIndex = index;
        // The highlight follows selectedIndex at the moment the cell is drawn.
        itemCell.SetSelect(selectedIndex == index);
        RelicExchangeData exChangeData = db.FindData<RelicExchangeData>(exChangeCodeList[index]);
        int itemCode = exChangeData.GetAttribute(RelicExchangeData.eInt.ItemCode);
        int count = exChangeData.GetAttribute(RelicExchangeData.eInt.Count);

        int mainCodeIndex = Myutility.GetMainCodeIndexByCode(itemCode);

        if (mainCodeIndex == 30) {  //마블
            MarbleData data = db.FindData<MarbleData>(itemCode);
            int grade = data.GetAttribute(MarbleData.eInt.Grade);
            int iconCode = data.GetAttribute(MarbleData.eInt.IconCode);
            int level = 1;
            int gemCount = 0;
            int parts = Define.GetPartsIndexByCode(itemCode);
            TextData textData = db.FindData<TextData>(data.GetAttribute(MarbleData.eInt.NameTextCode));
            string itemName = textData.GetAttribute(TextData.eStr.Text1);

            itemCell.View.SetItemState(false);
            itemCell.View._lbLevel.text = level.ToString();
            itemCell.View._lbParts.text = Define.GetTextParts(parts);
            itemCell.View._itemSlotView.SetMarbleViewData(iconCode, grade, level, count);
            itemCell.View._itemNameView.SetNameWithGrade(itemName, grade);
            itemCell.View.SetSocketData(null);
        } else if (Define.IsRelicItem(itemCode) == true) {  //유물
            RelicItemData data = db.FindData<RelicItemData>(itemCode);
            int grade = data.GetAttribute(RelicItemData.eInt.Grade);
            int iconCode = data.GetAttribute(RelicItemData.eInt.Icon);
            int level = 1;
            int count2 = 1;
            int parts = Define.GetPartsIndexByCode(itemCode);
            TextData textData = db.FindData<TextData>(data.GetAttribute(RelicItemData.eInt.Text_Name));
            string itemName = textData.GetAttribute(TextData.eStr.Text1);

            itemCell.View.SetItemState(false);
            itemCell.View._lbLevel.text = count2.ToString();
            itemCell.View._lbParts.text = Define.GetTextParts(parts);
            itemCell.View._itemSlotView.SetMarbleViewData(iconCode, grade, level, count);
            itemCell.View._itemNameView.SetNameWithGrade(itemName, grade);
            itemCell.View.SetSocketData(null);

        } else {
            ItemData data = db.FindData<ItemData>(itemCode);

            int grade = data.GetAttribute(ItemData.eShort.Grade);
            int iconCode = data.GetAttribute(ItemData.eInt.IconCode);
            int gemCount = -1;

            int level = data.GetAttribute(ItemData.eShort.Level);
            int wearParts = Define.GetPartsIndexByCode(itemCode);

            TextData textData = db.FindData<TextData>(data.GetAttribute(ItemData.eInt.TextCode));
            string itemName = textData.GetAttribute(TextData.eStr.Text1);

            itemCell.View.SetItemState(false);
            itemCell.View._lbLevel.text = level.ToString();
            itemCell.View._lbParts.text = Define.GetTextParts(wearParts);
            itemCell.View._itemSlotView.SetViewData(iconCode, grade, gemCount, count);
            itemCell.View._itemNameView.SetNameWithGrade(itemName, grade);
            itemCell.View.SetSocketData(null);
        }
    }

    /// <summary>
    /// Runs when a cell is picked, and also from Show with index 0. It records the index,
    /// highlights the cell, opens the detail panel and fills it.
    /// </summary>
    void ActCell_ExchangeList(int cellIndex, int code) {
        Myutility.Log(string.Format("Select : {0}", cellIndex));
        selectedIndex = cellIndex;
        listWindowPanel.SelectTabItem(cellIndex);

        SetActiveItemInfo(true);

        setEquipInfo(cellIndex);
    }

    /// <summary>
    /// Ignores clicks until Show has set IsActiveAble, then starts the exchange only for the
    /// exchange button.
    /// </summary>
    void Act(UnityEngine.GameObject g) {
        if (IsActiveAble == false)
            return;

        if (btnExchange == g) {
            StartCoroutine(Act_Exchange());
        } 
    }

    /// <summary>
    /// Exchanges pieces for the entry at selectedIndex. It stops silently if the inventory check
    /// shows a popup or too few pieces are held. Otherwise it deducts the pieces, logs the spend,
    /// adds the reward locally, and sends the request that syncs it.
    /// </summary>
    IEnumerator Act_Exchange() {
        LoadAllDataScript db = GameMgr.Instance.Database;
        RelicExchangeData exChangeData = db.FindData<RelicExchangeData>(exChangeCodeList[selectedIndex]);

        int itemCode = exChangeData.GetAttribute(RelicExchangeData.eInt.ItemCode);
        int count = exChangeData.GetAttribute(RelicExchangeData.eInt.Count);
        int relicPieceCode = exChangeData.GetAttribute(RelicExchangeData.eInt.RelicPieceCode);
        int relicPieceCount = exChangeData.GetAttribute(RelicExchangeData.eInt.RelicPieceCount);

        // True means there is no room for count copies of the item. The check shows its own popup,
        // so the coroutine only stops here.
        if (GameMgr.Instance.Player.IsFullInvenAndPopup(itemCode, count)) {
            yield break;
        }

        if (GameMgr.Instance.SysRelic.Relic.isEnoughRelic(relicPieceCode, relicPieceCount) == false) {
            yield break;
        }

        // Pieces are deducted locally, and the spend is logged, before any reward request is sent.
        GameMgr.Instance.SysRelic.Relic.Use(relicPieceCode, relicPieceCount);

        NetworkManager.Request(
           PlayerMgrScript.RequestCommonLog_Item(
               PlayerMgrScript.ItemType.SPEND,
               PlayerMgrScript.ItemAction.RELIC_ITEM_CHANGE,
               relicPieceCode,
               relicPieceCount,
               PlayerMgrScript.GoodsSort.NONE,
               0, 0, 0), null
           );



        RequestAsync req = null;

        // Each branch creates the item locally, gets back an id, and builds the request that
        // reports that id.
        int mainCodeIndex = Myutility.GetMainCodeIndexByCode(itemCode);

        if (mainCodeIndex == 30) {
            long id = GameMgr.Instance.SysMarble.AddMarble(itemCode);
            req = GameMgr.Instance.SysMarble.RequestMarbleAdd(id);
        } else if (Define.IsRelicItem(itemCode) == true) {
            // A relic needs two requests in order. The equipment add for the new id is awaited
            // here, and then the relic add for the same id becomes req.
            if (GameMgr.Instance.Player.IsFullInven(itemCode, 1) == false) {
                long id = GameMgr.Instance.Inventory.AddEquipItem(itemCode);
                // The using block disposes reqAsync once the wait finishes.
                using (RequestAsync reqAsync = GameMgr.Instance.Inventory.RequestEquipItemAdd(id)) {
                    yield return NetworkManager.WaitRequest(reqAsync);
                    int reqResult = reqAsync.GetResult();
                }

                req = GameMgr.Instance.SysRelic.RequestRelicItemAdd(itemCode, id);
            }
        } else if (Define.SeparateItemTypeByItemcode(itemCode) == SYSMgr_Inventory.eItemType.USING) {
            long id = GameMgr.Instance.Inventory.AddUsingItemCount(itemCode, count);
            req = GameMgr.Instance.Inventory.RequestUsingItemUpdate(id);
        } else {
            long id = GameMgr.Instance.Inventory.AddEquipItem(itemCode);
            req = GameMgr.Instance.Inventory.RequestEquipItemAdd(id);
        }

        // A result of 1 counts as success. Only then are the popup, the follow-up requests and the
        // slot redraw triggered.
        NetworkManager.Request(req, (int result) => {
            if (result == 1) {
                UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5157), 0);

                // User info is requested only after the relic list update also returns 1.
                NetworkManager.Request(GameMgr.Instance.SysRelic.RequestRelicListUpdate(),
                                   (int rst) => {
                                       if (rst == 1) {
                                           NetworkManager.Request(GameMgr.Instance.Player.RequestUpdateUserInfo(), null);
                                       }
                                   });

                // Logs the gain with the reward code and count, mirroring the spend log sent
                // earlier.
                NetworkManager.Request(PlayerMgrScript.RequestCommonLog_Item(
                                        PlayerMgrScript.ItemType.GET,
                                        PlayerMgrScript.ItemAction.RELIC_ITEM_CHANGE,
                                        itemCode,
                                        count,
                                        PlayerMgrScript.GoodsSort.NONE,
                                        0, 0, 0), null
                                    );

                // Redraws the relic slots so they show the piece counts after the exchange.
                relicObjViewController.SetData();
            }
        });
    }

    /// <summary>
    /// Runs iE_UpdateRelicItemRoutine through TaskCoroutine with ActComplete as the completion
    /// callback.
    /// </summary>
    private void Act_AddRelicItem() {
        TaskCoroutine.StartCoroutine(this, ActComplete, iE_UpdateRelicItemRoutine());
    }

    /// <summary>
    /// Ends at once without yielding any step.
    /// </summary>
    private IEnumerator iE_UpdateRelicItemRoutine() {
        yield break;
    }

    /// <summary>
    /// Re-runs Show, which rebuilds the list and moves the selection back to the first entry.
    /// </summary>
    public override void UIRefresh() {
        Show();
    }

    public override void Back() {
    }
}
