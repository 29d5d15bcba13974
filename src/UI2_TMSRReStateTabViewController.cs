/*
 * Runs the relic restat tab: it lists the player's relic items, shows what restatting or resetting
 * the selected one costs, and applies either action after a confirmation popup. Show rebuilds the
 * list and zeroes the cost labels. A cell click sets selectedIndex and fills the details through
 * setEquipInfo. Both buttons go through Act to popups whose confirm callbacks run RelicInit or
 * RelicReState. Each action changes the item locally, sends it to the server and, on success,
 * chains further requests and redraws the details.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI2_TMSRReStateTabViewController : MonoUI2, UI2_Move
{
    const int MAX_RELIC_OBJ = 6;

    UIDraggablePanel2                   listWindowPanel;

    UILabel                             lbTipTitle;
    UILabel                             lbTipContents;
    /// <summary>
    /// Cell index to relic item id, rebuilt by SetReStateItemList in relicItemList order.
    /// </summary>
    List<int>                           relicItemIdList = new List<int>();
    UI2_AllItemDetailInfo               itemInfoView;
    GameObject                          effItemInfo;
    GameObject                          effItemList;
    /// <summary>
    /// -1 means nothing selected; both actions return early while it is negative.
    /// </summary>
    int                                 selectedIndex = -1;
    GameObject                          btnInit;
    GameObject                          btnRestate;
    UIRelicObjViewController            relicObjViewController;
    UI2_Price                           price;
    UILabel                             lbRelic;
    UIIcon                              relicIcon;
    UILabel                             lbCleanPoint;
    UILabel                             lbInitCash;
    RelicInfo                           relic;
    List<RelicItemInfo>                 relicItemList;
    int                                 cleanPoint;
    UILabel                             lbNowCleanPoint;
    int                                 gold;
    int                                 cash;

    /// <summary>
    /// Looks up widgets by name once and routes both buttons to one Act handler, which tells them
    /// apart by the GameObject passed in.
    /// </summary>
    public override void Init()
    {
        base.Init();

        listWindowPanel   = GetUI<UIDraggablePanel2>("ListWindow");
        lbTipTitle        = GetUI<UILabel>("Lb_TipTitle");
        lbTipContents     = GetUI<UILabel>("Lb_TipContents");

        itemInfoView = GetUI<UI2_AllItemDetailInfo>("ItemInfo");

        effItemInfo = GetUI("Eff_ItemInfo");
        effItemList = GetUI("Eff_ItemList");

        var relicObj = new UIRelicObj[MAX_RELIC_OBJ];
        for (int i = 0; i < MAX_RELIC_OBJ; i++)
        {
            relicObj[i] = new UIRelicObj(GetUI("RelicObj_" + (i + 1).ToString()));
        }

        btnInit = GetUI("Btn_Init");
        UIEventListener.Get(btnInit).onClick = Act;
        btnRestate = GetUI("Btn_Restate");
        UIEventListener.Get(btnRestate).onClick = Act;

        relicObjViewController = new UIRelicObjViewController(relicObj);

        price       = GetUI<UI2_Price>("Price");
        lbRelic     = GetUI<UILabel>("Treasure");
        relicIcon   = GetUI<UIIcon>("TreasureIcon");
        lbCleanPoint= GetUI<UILabel>("CleanPoint");
        lbInitCash  = GetUI<UILabel>("InitCash");

        lbNowCleanPoint = GetUI<UILabel>("Lb_NowCleanPoint");
    }

    public override bool ViewActiveSelf
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Rereads relic state and currencies from GameMgr, rebuilds the list (dropping any selection)
    /// and zeroes every cost label until an item is picked.
    /// </summary>
    public void Show()
    {
        relic = GameMgr.Instance.SysRelic.Relic;
        relicItemList = GameMgr.Instance.SysRelic.RelicItemList;

        gold = GameMgr.Instance.Player.CurrentMoney(false);
        cash = GameMgr.Instance.Player.CurrentMoney(true);

        cleanPoint = GameMgr.Instance.Player.CleanPoint;
        lbNowCleanPoint.text = cleanPoint.ToString();

        lbTipTitle.text = SYSMgr_Localize.GetText(1968);
        lbTipContents.text = SYSMgr_Localize.GetText(1969);

        SetActiveItemInfo(false);

        SetReStateItemList();

        relicObjViewController.SetData();

        price.SetPrice(0, 0);
        lbRelic.text = "0";
        relicIcon.SetIcon(0);
        lbCleanPoint.text = "0";
        lbInitCash.text = "0";

        IsActiveAble = true;

        GameMgr.Instance.Guide.StartGuid(13100170);
    }

    void SetActiveItemInfo(bool state)
    {
        Myutility.SafeActive(itemInfoView.transform.parent.gameObject, state);
        Myutility.SafeActive(effItemInfo, !state);
    }

    public void Hide()
    {

    }

    /// <summary>
    /// Fills the detail panel and four cost labels for the item: gold for a restat, relic pieces,
    /// clean point, and cash for a reset. The piece icon comes from relic.NeedRelicCode for the
    /// item's level. Codes failing IsRelicItem leave everything as it was.
    /// </summary>
    void setEquipInfo(int cellIndex)
    {
        int id                              = GetRelicItemId(cellIndex);
        int itemCode                        = GameMgr.Instance.SysRelic.GetRelicItemCode(id);
        RelicItemInfo relicItemInfo         = GameMgr.Instance.SysRelic.GetRelicItem(id);

        if (Define.IsRelicItem(itemCode))
        {
            LoadAllDataScript db                = GameMgr.Instance.Database;
            RelicItemData relicItemData         = db.FindData<RelicItemData>(itemCode);
            UI2_RelicItemDetailInfo itemInfo    = itemInfoView.GetRelicItemInfoView();

            int		            grade       = relicItemData.GetAttribute(RelicItemData.eInt.Grade);
            int		            relicIcon   = relicItemData.GetAttribute(RelicItemData.eInt.Icon);
            int		            itemLv      = relicItemInfo.level;
            int		            errupt      = 1;

            int                 parts       = Define.GetPartsIndexByCode(itemCode);

            TextData            textData    = db.FindData<TextData>(relicItemData.GetAttribute(RelicItemData.eInt.Text_Name));
            string		        name        = textData.GetAttribute(TextData.eStr.Text1);
            int		            useCount    = 1;

            itemInfo.ItemSlot.SetMarbleViewData(relicIcon, grade, itemLv, useCount);
            itemInfo.ItemName.SetNameWithGrade(name, grade);
            itemInfo.SetLevel(errupt);
            itemInfo.SetWearParts(parts);
            itemInfo.SetStatuse(new RelicItemStateData(relicItemData, relicItemInfo));


            price.SetPrice(0, relicItemInfo.GetRestatGold());
            lbRelic.text = relicItemInfo.GetRestatRelec().ToString();
            lbCleanPoint.text = relicItemInfo.GetRestatCleanPoint().ToString();
            lbInitCash.text = relicItemInfo.GetInitCash().ToString();

            int relicCode = relic.NeedRelicCode(relicItemInfo.level);
            RelicPieceData relicPieceData = db.FindData<RelicPieceData>(relicCode);
            this.relicIcon.SetIcon(relicPieceData.GetAttribute(RelicPieceData.eInt.IconCode));
        }
    }

    /// <summary>
    /// Throws for an index out of range, including -1.
    /// </summary>
    int GetRelicItemId(int cellIndex)
    {
        return relicItemIdList[cellIndex];
    }

    /// <summary>
    /// Ids are copied in list order so cell indices line up; the empty-list effect shows when there
    /// are no items.
    /// </summary>
    void SetReStateItemList()
    {
        selectedIndex = -1;
        relicItemIdList.Clear();
        for (int i = 0; i < relicItemList.Count; i++)
        {
            relicItemIdList.Add(relicItemList[i].id);
        }

        if (relicItemList.Count == 0)
        {
            Myutility.Log("아이템 없음");
            effItemList.SetActive(true);
        }
        else
        {
            effItemList.SetActive(false);
        }

        listWindowPanel.Init2(relicItemIdList.Count, SetCellData_ReStateList, ActCell_ReStateList);
    }

    /// <summary>
    /// Fill callback: the highlight follows selectedIndex, the level label always reads 1 with the
    /// real level shown in the slot view, and non-relic codes leave the cell as it was.
    /// </summary>
    void SetCellData_ReStateList(GameObject item, int cellIndex)
    {
        UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();

        cell.CellIndex  = cellIndex;
        cell.SetSelect(selectedIndex == cellIndex);

        int id                              = GetRelicItemId(cellIndex);
        int itemCode                        = GameMgr.Instance.SysRelic.GetRelicItemCode(id);
        RelicItemInfo relicItemInfo         = GameMgr.Instance.SysRelic.GetRelicItem(id);

        if (Define.IsRelicItem(itemCode))
        {
            LoadAllDataScript db       = GameMgr.Instance.Database;
            RelicItemData relicItemData = db.FindData<RelicItemData>(itemCode);
            UI2_RelicItemDetailInfo itemInfo = itemInfoView.GetRelicItemInfoView();

            int		    grade       = relicItemData.GetAttribute(RelicItemData.eInt.Grade);
            int		    relicIcon   = relicItemData.GetAttribute(RelicItemData.eInt.Icon);
            int		    itemLv      = relicItemInfo.level;
            int		    errupt      = 1;
            int         parts       = Define.GetPartsIndexByCode(itemCode);

            TextData    textData    = db.FindData<TextData>(relicItemData.GetAttribute(RelicItemData.eInt.Text_Name));
            string		name        = textData.GetAttribute(TextData.eStr.Text1);
            int		    useCount    = 1;

            cell.View.SetItemState(false);

            cell.View._lbLevel.text = errupt.ToString();
            cell.View._lbParts.text = Define.GetTextParts(parts);
            cell.View._itemSlotView.SetMarbleViewData(relicIcon, grade, itemLv, useCount);
            cell.View._itemNameView.SetNameWithGrade(name, grade);
            cell.View.SetSocketData(null);
        }
    }

    /// <summary>
    /// Click callback: stores the selection, shows the detail panel and fills it with that item's
    /// costs.
    /// </summary>
    void ActCell_ReStateList(int cellIndex, int code)
    {
        Myutility.Log(string.Format("Select : {0}", cellIndex));
        selectedIndex = cellIndex;
        listWindowPanel.SelectTabItem(cellIndex);

        SetActiveItemInfo(true);

        setEquipInfo(cellIndex);
    }

    /// <summary>
    /// Both checks run, but a GameObject can match at most one of the two buttons.
    /// </summary>
    void Act(GameObject g)
    {
        if (btnInit == g)
            Act_Init();

        if (btnRestate == g)
            Act_ReState();
    }

    /// <summary>
    /// The reset happens only from the popup's confirm callback.
    /// </summary>
    void Act_Init()
    {
        UI_PopupMgr.CreatePopup(
            string.Empty,
            SYSMgr_Localize.GetText(5243),
            string.Empty,
            SYSMgr_Localize.GetText(1495),
            SYSMgr_Localize.GetText(1424),
            () =>
            {
                RelicInit();
            },
            null,
            0);
    }

    /// <summary>
    /// Returns silently without a selection or without enough cash. Otherwise InitRelicItem changes
    /// the item locally before it is sent.
    /// </summary>
    void RelicInit()
    {
        if (selectedIndex < 0)
            return;

        int id                              = GetRelicItemId(selectedIndex);

        if (!GameMgr.Instance.SysRelic.IsInitEnoughCash(id))
            return;

        GameMgr.Instance.SysRelic.InitRelicItem(id);

        RelicItemInfo rItem = GameMgr.Instance.SysRelic.GetRelicItem(id);

        // On result 1 the relic list and then user info are requested, each only after the
        // previous reply is 1; the relic objects and details redraw without waiting for the nested
        // requests.
        NetworkManager.Request(
            GameMgr.Instance.SysRelic.RequestRelicItemListUpdate(rItem), (int result) =>
            {
                if (result == 1)
                {
                    NetworkManager.Request(GameMgr.Instance.SysRelic.RequestRelicListUpdate(),
                        (int rst) =>
                        {
                            if (rst == 1)
                            {
                                NetworkManager.Request(GameMgr.Instance.Player.RequestUpdateUserInfo(), null);
                            }
                        });

                    relicObjViewController.SetData();
                    setEquipInfo(selectedIndex);
                }
            });
    }

    /// <summary>
    /// Same confirmation pattern as Act_Init; the confirm callback runs RelicReState.
    /// </summary>
    void Act_ReState()
    {
        UI_PopupMgr.CreatePopup(
            string.Empty, 
            SYSMgr_Localize.GetText(5269), 
            string.Empty, 
            SYSMgr_Localize.GetText(1963), 
            SYSMgr_Localize.GetText(1424),
            () =>
            {
                RelicReState();
            },
            null,
            0);
    }

    /// <summary>
    /// Needs a selection and enough gold, clean point and relic pieces, checked in that order; the
    /// first failing check returns silently. RestatRelicItem then changes the item locally before
    /// the server is told.
    /// </summary>
    void RelicReState()
    {
        if (selectedIndex < 0)
            return;

        int id                              = GetRelicItemId(selectedIndex);

        if (!GameMgr.Instance.SysRelic.IsRestateEnoughGold(id))
            return;

        if (!GameMgr.Instance.SysRelic.IsRestateEnoughCleanPoint(id))
            return;

        if (!GameMgr.Instance.SysRelic.IsRestateEnoughRelic(id))
            return;

        GameMgr.Instance.SysRelic.RestatRelicItem(id);

        RelicItemInfo rItem = GameMgr.Instance.SysRelic.GetRelicItem(id);

        // Reread right after RestatRelicItem, so the label updates without waiting for the server.
        cleanPoint = GameMgr.Instance.Player.CleanPoint;
        lbNowCleanPoint.text = cleanPoint.ToString();

        // On result 1 a result popup appears and requests chain: relic list, then user info, then
        // clean point, each only after the previous reply is 1. The relic objects and details
        // redraw as soon as the chain starts.
        NetworkManager.Request(
            GameMgr.Instance.SysRelic.RequestRelicItemListUpdate(rItem), (int result) =>
            {
                if (result == 1)
                {
                    UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(0), SYSMgr_Localize.GetText(5158), 0);

                    NetworkManager.Request(GameMgr.Instance.SysRelic.RequestRelicListUpdate(),
                        (int rst) =>
                        {
                            if (rst == 1)
                            {
                                NetworkManager.Request(GameMgr.Instance.Player.RequestUpdateUserInfo(), (int rst2) =>
                                {
                                    if(rst2 == 1)
                                    {
                                        NetworkManager.Request(
                                        GameMgr.Instance.Player.RequestUpdateCleanPoint(), null);
                                    }
                                });
                            }
                        });

                    relicObjViewController.SetData();
                    setEquipInfo(selectedIndex);
                }
            });
    }

    void Act(GameObject g, bool state)
    {
    }

    /// <summary>
    /// Reruns Show, which drops the current selection and zeroes the cost labels.
    /// </summary>
    public override void UIRefresh()
    {
        Show();
    }

    public override void Back()
    {
    }
}
