/*
 * Runs the relic enchant tab. The player picks a relic item from a list and uses a counter to
 * choose how many relic pieces to feed it, and the tab previews the resulting level and
 * experience. The enchant is applied locally, then synced to the server. Show rebuilds the list
 * and clears the selection; a cell click sets selectedIndex and fills the detail panel; counter
 * changes go through ChangeCounter and AddExp(true). The enchant button runs Act_Enchant, which
 * writes the result through AddExp(false), starts the EffAddExp bar animation and EnchantRoutine,
 * then chains network requests.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI2_TMSREnchantTabViewController : MonoUI2, UI2_Move
{
    const int MAX_RELIC_OBJ = 6;
    /// <summary>
    /// AddExp recomputes relicStateList entries 0 through 5 on every enchant.
    /// </summary>
    const int RELIC_STAT_COUNT = 6;

    UIDraggablePanel2                   listWindowPanel;

    UILabel                             lbTipTitle;
    UILabel                             lbTipContents;
    /// <summary>
    /// Maps a list cell index to a relic item id, in relicItemList order; every lookup by cell or
    /// selectedIndex goes through GetRelicItemId.
    /// </summary>
    List<int>                           relicItemIdList = new List<int>();
    UI2_AllItemDetailInfo               itemInfoView;
    GameObject                          effItemInfo;
    GameObject                          effItemList;
    /// <summary>
    /// -1 means no item is selected; ChangeCounter ignores input while it is negative, and
    /// rebuilding the list resets it.
    /// </summary>
    int                                 selectedIndex = -1;
    GameObject                          btnEnchant;
    UIRelicObjViewController            relicObjViewController;
    UILabel                             lbLevel;
    UILabel                             lbExp;
    UISlider                            PbExp;
    UI2_Price                           price;
    GameObject                          effPaticle;    
    GameObject                          effLevelUp;
    UI2_ButtonCounter                   buttonCounter;
    /// <summary>
    /// Pieces chosen on the counter for the selected item; set to 0 on cell selection and by
    /// EnchantRoutine, and Act_Enchant does nothing while it is 0.
    /// </summary>
    int                                 relicCount = 0;
    RelicInfo                           relic;
    List<RelicItemInfo>                 relicItemList;
    int                                 cleanPoint;
    UILabel                             lbNowCleanPoint;
    int                                 gold;
    int                                 cash;
    /// <summary>
    /// While true the EffAddExp loop keeps animating; ChangeCounter, cell selection and button
    /// presses clear it, so a running animation stops after its current frame and jumps to the
    /// final values.
    /// </summary>
    bool                                _doEffect                    = false;
    UIIcon                              iconUsingRelicPiece;

    /// <summary>
    /// Kept so AddExp can pause an earlier bar animation before starting a new one.
    /// </summary>
    TaskCoroutine                       _levelUPEffRoutine           = null;

    public override void Init()
    {
        base.Init();

        listWindowPanel = GetUI<UIDraggablePanel2>("ListWindow");
        lbTipTitle		= GetUI<UILabel>("Lb_TipTitle");
        lbTipContents	= GetUI<UILabel>("Lb_TipContents");

        itemInfoView = GetUI<UI2_AllItemDetailInfo>("ItemInfo");

        effItemInfo = GetUI("Eff_ItemInfo");
        effItemList = GetUI("Eff_ItemList");

        var relicObj = new UIRelicObj[MAX_RELIC_OBJ];
        for (int i = 0; i < MAX_RELIC_OBJ; i++)
        {
            relicObj[i] = new UIRelicObj(GetUI("RelicObj_" + (i + 1).ToString()));
        }

        btnEnchant = GetUI("Btn_Enchant");
        UIEventListener.Get(btnEnchant).onClick = Act;

        relicObjViewController = new UIRelicObjViewController(relicObj);

        effPaticle = GetUI("Eff_Particle");
        effLevelUp = GetUI("Eff_LevelUp");
        effLevelUp.SetActive(false);

        iconUsingRelicPiece = GetUI<UIIcon>("Icon_UsingRelicPiece");

        buttonCounter = GetUI<UI2_ButtonCounter>("Btn_Count");
        price = GetUI<UI2_Price>("Price");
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
    /// Rereads relic state, money and clean point from GameMgr, rebuilds the list (dropping any
    /// selection), hides the detail panel and zeroes the counter and gold price.
    /// </summary>
    public void Show()
    {
        relic = GameMgr.Instance.SysRelic.Relic;
        relicItemList = GameMgr.Instance.SysRelic.RelicItemList;

        gold = GameMgr.Instance.Player.CurrentMoney(false);
        cash = GameMgr.Instance.Player.CurrentMoney(true);

        cleanPoint = GameMgr.Instance.Player.CleanPoint;
        lbNowCleanPoint.text = cleanPoint.ToString();

        lbTipTitle.text = SYSMgr_Localize.GetText(1961);
        lbTipContents.text = SYSMgr_Localize.GetText(1962);   

        SetActiveItemInfo(false);

        SetEnchantItemList();

        relicObjViewController.SetData();

        buttonCounter.Setup(0, 0, 0, ChangeCounter);

        price.SetPrice(0, 0);

        IsActiveAble = true;

        GameMgr.Instance.Guide.StartGuid(13100160);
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
    /// Counter callback. It stops a running animation, stores the count, previews the level it
    /// would reach and prices it; with the item at level 5 and count 3 the gold shown is
    /// GetEnchantGold(5, 3).
    /// </summary>
    void ChangeCounter(int count)
    {
        if (count < 0 || selectedIndex < 0)
            return;

        _doEffect = false;

        relicCount = count;

        AddExp(true);

        int id              = GetRelicItemId(selectedIndex);
        RelicItemInfo Temp  = GameMgr.Instance.SysRelic.GetRelicItem(id);

        price.SetPrice(0, Temp.GetEnchantGold(Temp.level,relicCount));
    }

    /// <summary>
    /// Fills the detail panel for the item at cellIndex and bounds the counter with
    /// GetMaxEnchantRelic, given the pieces the player owns of that item's piece code. Codes
    /// failing IsRelicItem leave the panel untouched.
    /// </summary>
    void setEquipInfo(int cellIndex)
    {
        effLevelUp.SetActive(false);

        int id                              = GetRelicItemId(cellIndex);
        int itemCode                        = GameMgr.Instance.SysRelic.GetRelicItemCode(id);
        RelicItemInfo relicItemInfo         = GameMgr.Instance.SysRelic.GetRelicItem(id);

        if (Define.IsRelicItem(itemCode))
        {
            LoadAllDataScript db                = GameMgr.Instance.Database;

            RelicItemData relicItemData         = db.FindData<RelicItemData>(itemCode);

            int		            level           = relicItemInfo.level;
            int		            exp             = relicItemInfo.exp;

            int                     lexp,nexp;

            CalculateExp(itemCode, level, exp, out lexp, out nexp);

            int		            grade           = relicItemData.GetAttribute(RelicItemData.eInt.Grade);
            int		            relicIcon       = relicItemData.GetAttribute(RelicItemData.eInt.Icon);
            int		            itemLv          = level;
            int		            errupt          = 1;

            int                 parts           = Define.GetPartsIndexByCode(itemCode);

            TextData            textData        = db.FindData<TextData>(relicItemData.GetAttribute(RelicItemData.eInt.Text_Name));
            

            string		        name            = textData.GetAttribute(TextData.eStr.Text1);

		    int		            useCount        = 1;

            itemInfoView.GetRelicItemInfoView().ItemSlot.SetMarbleViewData(relicIcon, grade, itemLv, useCount);
            itemInfoView.GetRelicItemInfoView().ItemName.SetNameWithGrade(name, grade);
            // Overwritten below by SetLevel(level); the later call wins.
            itemInfoView.GetRelicItemInfoView().SetLevel(errupt);
            itemInfoView.GetRelicItemInfoView().SetWearParts(parts);

            // 상태창
            itemInfoView.GetRelicItemInfoView().SetStatuse(new RelicItemStateData(relicItemData, relicItemInfo));

            int                 relicCode       = relicItemData.GetAttribute(RelicItemData.eInt.RelicPiece);
            int                 myRelicCount    = GameMgr.Instance.SysRelic.Relic.GetRelicCount(relicCode);

            buttonCounter.Setup(relicCount, 0, relicItemInfo.GetMaxEnchantRelic(itemCode, myRelicCount), ChangeCounter);

            price.SetPrice(0, relicItemInfo.GetEnchantGold(relicItemInfo.level, relicCount));

            itemInfoView.GetRelicItemInfoView().SetLevel(level);
            itemInfoView.GetRelicItemInfoView().SetExp(lexp, nexp);

            SetRelicPieceIcon(level);
        }
    }
    /// <summary>
    /// The piece type comes from relic.NeedRelicCode for the given level; its icon comes from the
    /// RelicPieceData table.
    /// </summary>
    void SetRelicPieceIcon(int startLevel)
    {
        LoadAllDataScript db    = GameMgr.Instance.Database;
        int itemCode            = relic.NeedRelicCode(startLevel);
        RelicPieceData startTableData   = db.FindData<RelicPieceData>(itemCode);
        iconUsingRelicPiece.SetIcon(startTableData.GetAttribute(RelicPieceData.eInt.IconCode));
    }
    /// <summary>
    /// Throws for an index out of range, including -1, so callers need a valid selection.
    /// </summary>
    int GetRelicItemId(int cellIndex)
    {
        return relicItemIdList[cellIndex];
    }

    /// <summary>
    /// Ids are copied in list order so cell indices line up with list positions; with no items the
    /// empty-list effect is shown.
    /// </summary>
    void SetEnchantItemList()
    {
        selectedIndex = -1;
        relicItemIdList.Clear();
        for (int i = 0; i < relicItemList.Count; i++)
        {
            relicItemIdList.Add(relicItemList[i].id);
        }

        if(relicItemIdList.Count == 0)
        {
            Myutility.Log("아이템 없음");
            effItemList.SetActive(true);
        }
        else
        {
            effItemList.SetActive(false);
        }

        listWindowPanel.Init2(relicItemIdList.Count, SetCellData_EnchantList, ActCell_EnchantList);
    }

    /// <summary>
    /// Fill callback for the list. The highlight follows selectedIndex; the level label always
    /// reads 1 while the real level goes to the slot view; non-relic codes leave the cell as it
    /// was.
    /// </summary>
    void SetCellData_EnchantList(GameObject item, int cellIndex)
    {
        UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();

        cell.CellIndex = cellIndex;
        cell.SetSelect(selectedIndex == cellIndex);

        int id                              = GetRelicItemId(cellIndex);
        int itemCode                        = GameMgr.Instance.SysRelic.GetRelicItemCode(id);
        RelicItemInfo relicItemInfo         = GameMgr.Instance.SysRelic.GetRelicItem(id);

        if (Define.IsRelicItem(itemCode))
        {
            LoadAllDataScript db             = GameMgr.Instance.Database;
            RelicItemData     relicItemData  = db.FindData<RelicItemData>(itemCode);

            int		            grade        = relicItemData.GetAttribute(RelicItemData.eInt.Grade);
            int		            relicIcon    = relicItemData.GetAttribute(RelicItemData.eInt.Icon);
            int		            itemLv       = relicItemInfo.level;
            int		            errupt       = 1;
            int                 parts        = Define.GetPartsIndexByCode(itemCode);

            TextData            textData     = db.FindData<TextData>(relicItemData.GetAttribute(RelicItemData.eInt.Text_Name));

            string		        name         = textData.GetAttribute(TextData.eStr.Text1);

            int		            useCount     = 1;

            cell.View.SetItemState(false);

            cell.View._lbLevel.text = errupt.ToString();
            cell.View._lbParts.text = Define.GetTextParts(parts);
            cell.View._itemSlotView.SetMarbleViewData(relicIcon, grade, itemLv, useCount);
            cell.View._itemNameView.SetNameWithGrade(name, grade);
            cell.View.SetSocketData(null);
        }
    }

    /// <summary>
    /// relicCount is reset before setEquipInfo, because setEquipInfo seeds the counter and price
    /// from it.
    /// </summary>
    void ActCell_EnchantList(int cellIndex, int code)
    {
        _doEffect = false;

        Myutility.Log(string.Format("Select : {0}", cellIndex));

        selectedIndex = cellIndex;
        listWindowPanel.SelectTabItem(cellIndex);

        SetActiveItemInfo(true);

        relicCount = 0;

        setEquipInfo(cellIndex);
    }

    /// <summary>
    /// Clearing _doEffect first means any button press ends a running animation; Act_Enchant sets
    /// it again only when the enchant goes ahead.
    /// </summary>
    void Act(GameObject g)
    {
        _doEffect = false;

        if (btnEnchant == g)
            Act_Enchant();
    }

    /// <summary>
    /// Returns silently with no pieces chosen or not enough gold. The item code is captured before
    /// AddExp(false) because AddExp may replace it with the upgrade code; the callback compares the
    /// two.
    /// </summary>
    void Act_Enchant()
    {
        if (relicCount == 0)
            return;

        int id                              = GetRelicItemId(selectedIndex);

        if (!GameMgr.Instance.SysRelic.IsEnchantEnoughGold(id, relicCount))
            return;

        _doEffect = true;

        RelicItemInfo relicItemInfo         = GameMgr.Instance.SysRelic.GetRelicItem(id);

        int beforeItemcode = relicItemInfo.itemCode;

        AddExp(false);

        RelicItemInfo rItem = GameMgr.Instance.SysRelic.GetRelicItem(id);

        // On result 1 the relic list and then user info are requested, each only after the
        // previous reply is 1; the relic objects redraw without waiting for the nested requests.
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
                }

                // Only an enchant that changed the item code upgrades the inventory entry and
                // sends an equip update.
                if(result == 1 && beforeItemcode != rItem.itemCode)
                {
                    GameMgr.Instance.Inventory.UpgradeItem(rItem.itemID, rItem.itemCode);

                    NetworkManager.Request(
                        GameMgr.Instance.Inventory.RequestEquipItemUpdate(rItem.itemID), null);
                }
            });
    }

    /// <summary>
    /// Calls UpgradeRelicItem with the level from before AddExp changed it. It then resets
    /// relicCount and sets the counter limit from the start item's piece code and the count read
    /// after that call.
    /// </summary>
    IEnumerator EnchantRoutine(int startItemCode, int startLevel)
    {
        int id                  = GetRelicItemId(selectedIndex);
        int itemCode            = GameMgr.Instance.SysRelic.GetRelicItemCode(id);
        RelicItemInfo relicItemInfo  = GameMgr.Instance.SysRelic.GetRelicItem(id);

        RelicItemData startTableData   = GameMgr.Instance.Database.FindData<RelicItemData>(startItemCode);

        GameMgr.Instance.SysRelic.UpgradeRelicItem(startLevel, relicItemInfo.id, relicCount);

        int relicCode           = startTableData.GetAttribute(RelicItemData.eInt.RelicPiece);
        int myRelicCount        =  GameMgr.Instance.SysRelic.Relic.GetRelicCount(relicCode);

        relicCount = 0;

        buttonCounter.Setup(0, 0, relicItemInfo.GetMaxEnchantRelic(startItemCode, myRelicCount), ChangeCounter);

        yield return null;
    }

    /// <summary>
    /// Adds the experience of relicCount pieces to the stored total and derives the level from it.
    /// A preview only displays the result. Otherwise the result is written into the RelicItemInfo,
    /// with experience clamped to the MaxLevel cap: with a cap of 1000, exp 900 and 200 gained,
    /// nexp is 1100, endExp becomes 1000 and the upgrade branch runs.
    /// </summary>
    void AddExp(bool isPreview)
    {
        int id                  = GetRelicItemId(selectedIndex);
        int itemCode            = GameMgr.Instance.SysRelic.GetRelicItemCode(id);
        RelicItemInfo relicItemInfo  = GameMgr.Instance.SysRelic.GetRelicItem(id);
        RelicItemData startTableData   = GameMgr.Instance.Database.FindData<RelicItemData>(itemCode);

        int relicCode           = startTableData.GetAttribute(RelicItemData.eInt.RelicPiece);

        int maxLevel = startTableData.GetAttribute(RelicItemData.eInt.MaxLevel);
        int exp = RelicItemInfo.GetMaxExp(maxLevel);

        int level;
        int nexp =   relicItemInfo.exp + relicItemInfo.GetExp(relicCode, relicCount);
        level = relicItemInfo.GetLevel(nexp);
        
        if (isPreview)
        {
            int lexp, rexp;
            CalculateExp(itemCode, level, nexp, out lexp, out rexp);

            itemInfoView.GetRelicItemInfoView().SetLevel(level);
            itemInfoView.GetRelicItemInfoView().SetExp(lexp, rexp);
        }
        else
        {
            if (_levelUPEffRoutine != null)
            {
                _levelUPEffRoutine.Pause();
                _levelUPEffRoutine = null;
            }

            int startItemCode = relicItemInfo.itemCode;
            int startLevel      = relicItemInfo.level;
            int startExp        = relicItemInfo.exp;

            int endLevel        = level;
            int endExp          = nexp;

            if(exp < endExp)
            {
                endExp = exp;
            }

            relicItemInfo.level = endLevel;
            relicItemInfo.exp = endExp;

            // Below the cap the item keeps its code and each stat advances from startLevel to
            // endLevel.
            if (endExp < exp)
            {
                for (int i = 0; i < RELIC_STAT_COUNT; i++)
                    relicItemInfo.relicStateList[i] = RelicItemInfo.GetNextStat(i, relicItemInfo.relicStateList[i], relicItemInfo.itemCode, startLevel, relicItemInfo.itemCode, endLevel);
            }
            else
            {
                int upgradeCode = startTableData.GetAttribute(RelicItemData.eInt.UpgradeCode);
                relicItemInfo.itemCode = upgradeCode;
                relicItemInfo.level++;

                for (int i = 0; i < RELIC_STAT_COUNT; i++)
                    relicItemInfo.relicStateList[i] = RelicItemInfo.GetNextStat(i, relicItemInfo.relicStateList[i], startItemCode, startLevel, relicItemInfo.itemCode, relicItemInfo.level);
            }
            

            // The start values were captured before the writes above, so the animation runs from
            // the old state to the new one.
            _levelUPEffRoutine = new TaskCoroutine(this, EffAddExp(startItemCode, relicItemInfo, startLevel, startExp, endLevel, endExp), null);
            TaskCoroutine.StartCoroutine(_levelUPEffRoutine);
            

            TaskCoroutine.StartCoroutine(this, ActComplete, EnchantRoutine(startItemCode, startLevel));
        }
    }

    /// <summary>
    /// Animates the bar from startExp to endExp one level at a time. Each level's target is that
    /// level's cap, or endExp on the last level. Reaching a target below endExp raises the level.
    /// The loop ends at endExp or once _doEffect is false, then the panel is redrawn from the
    /// stored item and the list refreshed.
    /// </summary>
    IEnumerator EffAddExp(int beforeItemCode, RelicItemInfo relicItemInfo, int startLevel, int startExp, int endLevel, int endExp)
    {
        int remainExp, levelupExp;
        CalculateExp(beforeItemCode, relicItemInfo.level, relicItemInfo.exp, out remainExp, out levelupExp);
        itemInfoView.GetRelicItemInfoView().SetLevel(startLevel);
        itemInfoView.GetRelicItemInfoView().SetExp(remainExp, levelupExp);

        bool isUpdate = true;
        int ingLevel = startLevel;
        float ingExp = startExp;
        float pauseExp = 0;

        do
        {
            yield return null;

            if(isUpdate)
            {
                isUpdate = false;

                if (ingLevel == endLevel)
                {
                    pauseExp = endExp;
                }
                else if (ingLevel < endLevel)
                {
                    pauseExp = RelicItemInfo.GetMaxExp(ingLevel);
                }
            }

            // The bar gains twice the level's span per second, so a full level takes about half a
            // second; for a level from 300 to 600 that is about 10 per frame at 60 frames a
            // second.
            float a = (pauseExp - GetBeforeLevelMaxExp(ingLevel)) * Time.deltaTime * 2;
            ingExp += a;   

            if(ingExp >= pauseExp)
            {
                ingExp = pauseExp;
                if (ingExp >= endExp)
                {
                    break;
                }
                else
                {
                    ingLevel++;
                    // Turning the effect off then on restarts it for each level gained.
                    effLevelUp.SetActive(false);
                    effLevelUp.SetActive(true);
                    isUpdate = true;
                }
            }
            CalculateExp(beforeItemCode, ingLevel, (int)ingExp, out remainExp, out levelupExp);
            itemInfoView.GetRelicItemInfoView().SetLevel(ingLevel);
            itemInfoView.GetRelicItemInfoView().SetExp(remainExp, levelupExp);
            
        }
        while (_doEffect);

        // Final values come from the stored item, so a cut-short animation or a code upgrade still
        // ends showing the real state.
        CalculateExp(relicItemInfo.itemCode, relicItemInfo.level, relicItemInfo.exp, out remainExp, out levelupExp);
        itemInfoView.GetRelicItemInfoView().SetLevel(relicItemInfo.level);
        itemInfoView.GetRelicItemInfoView().SetExp(remainExp, levelupExp);

        setEquipInfo(selectedIndex);
        listWindowPanel.Refresh();
    }

    /// <summary>
    /// Gives the cumulative experience at which the given level starts; level 1 starts at 0, level
    /// 3 at GetMaxExp(2).
    /// </summary>
    int GetBeforeLevelMaxExp(int level)
    {
        int beforeLevel = level - 1;
        if (beforeLevel == 0)
            return 0;
        return RelicItemInfo.GetMaxExp(beforeLevel);
    }

    /// <summary>
    /// Splits a cumulative total into progress within the level and that level's size. With
    /// GetMaxExp(1) = 100 and GetMaxExp(2) = 250, level 2 and exp 180 give remainExp 80 and
    /// levelupExp 150. levelupExp becomes -1 at the MaxLevel cap, or at MaxLevel with no
    /// UpgradeCode. It reads selectedIndex, so a selection must exist.
    /// </summary>
    void CalculateExp(int itemCode, int level, int exp, out int remainExp, out int levelupExp)
    {
        int id                                  = GetRelicItemId(selectedIndex);
        RelicItemInfo relicItemInfo                  = GameMgr.Instance.SysRelic.GetRelicItem(id);
        RelicItemData relicItemTableData              = GameMgr.Instance.Database.FindData<RelicItemData>(itemCode);

        int maxLevel = relicItemTableData.GetAttribute(RelicItemData.eInt.MaxLevel);
        int maxExp = RelicItemInfo.GetMaxExp(maxLevel);

        remainExp = exp - GetBeforeLevelMaxExp(level);
        levelupExp = RelicItemInfo.GetMaxExp(level) - GetBeforeLevelMaxExp(level);

        if (exp >= maxExp)
        {
            exp = maxExp;
            levelupExp = -1;
        }

        int nextCode = relicItemTableData.GetAttribute(RelicItemData.eInt.UpgradeCode);

        if(nextCode == 0 && level == maxLevel)
        {
            levelupExp = -1;
        }   
    }
    /// <summary>
    /// Reruns Show, which drops the current selection.
    /// </summary>
    public override void UIRefresh()
    {
        Show();
    }

    public override void Back()
    {

    }
}
