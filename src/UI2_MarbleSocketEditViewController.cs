/*
 * Drives a four-tab screen for costume sockets and marbles: resetting an item's sockets, inserting
 * or pulling out marbles, feeding exp marbles to level a marble, and combining two marbles. Init
 * builds the view wrappers, wires every tab's buttons and creates the marble setting popup once,
 * leaving the view hidden. Show and UIRefresh call SetData, which asks the tab controller to
 * select selectedTabIndex; each tab's ActionFunction is ActTab, which runs that tab's SetData
 * method. Each tab rebuilds the shared _indexList and its drag panel with a cell-fill and a
 * cell-click callback, and a click stores the chosen list value in _selectIndex for the button
 * handlers. Server requests run as coroutines through TaskCoroutine with ActComplete and then
 * refresh the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_MarbleSocketEditViewController : MonoUI2 ,UI2_Move
{
    /// <summary>
    /// Tab indices double as positions in m_view.tabList, and every tab method casts tabList[TAB_*]
    /// to its own view type, so the list order must match these values.
    /// </summary>
    public const int TAB_HOLE = 0;
    public const int TAB_EQUIP = 1;
    public const int TAB_ENCHANT = 2;
    public const int TAB_COMPOSITION = 3;
    /// <summary>
    /// MarbleData key of the exp marble the enchant tab consumes: its Exp attribute times the
    /// chosen count gives the exp gained, and the same key goes to CalculateNeedExpMarbleCount to
    /// size the counter.
    /// </summary>
    private const int ENCHANT_JEWEL_CODE = 3000010;
    /// <summary>
    /// Read by SetData on every Show and UIRefresh, so setting it before Show picks the tab the
    /// screen opens on.
    /// </summary>
    public int selectedTabIndex;
    
    /// <summary>
    /// Instantiated once in InitPopup and parented under its _root.
    /// </summary>
    [SerializeField]private UIPrefab marbleSettingPopupPrefab;

    private UI2_MarbleSocketEditView m_view;
    private UI2_MarbleTopBackAddViewController m_topViewController;
    private UI2_GeneralTabViewController m_tabViewController;
    private UI2_MarbleSettingPopupViewController m_marbleSettingPopupViewController;

    /// <summary>
    /// Shared by all four tabs: it holds inventory indices in the hole and equip tabs and marble
    /// indices in the enchant and composition tabs, and cell n always stands for _indexList[n].
    /// Every list builder clears it first, so it only ever describes the tab last built.
    /// </summary>
    private List<int> _indexList;
    /// <summary>
    /// The list value (inventory or marble index) of the clicked cell, or -1 when nothing is
    /// chosen; in the composition tab it is the marble placed in slot A.
    /// </summary>
    private int _selectIndex;
    /// <summary>
    /// Cell position used only to draw the highlight when the panel refills cells; -1 clears it.
    /// </summary>
    private int _selectCellIndex;
    private int _selectIndex2; // 합성 대상 마블
    private int _selectCellIndex2;
    /// <summary>
    /// Moved from 0 to 1 by ActCell_TabComposition once slot A is filled, and put back to 0 by
    /// SetDataComposition and the slot A button.
    /// </summary>
    private int _currState; // 합쳐질 마블 0 대상 마블 1

    /// <summary>
    /// Shared effect popup, shown only by ShowEnchantEffect after a socket reset.
    /// </summary>
    private GameObject _enchantPopup;
    private UI2_ItemSlotView _enchantItemSlot;

    /// <summary>
    /// A single instance created in InitTabHole and overwritten by SetEquipInfo for each selected
    /// item; the confirmation popup and Act_SocketReset both read it, so the charged price is the
    /// one computed for the last selected item.
    /// </summary>
    private PriceInfo _tabHole_resetPriceInfo;
    /// <summary>
    /// Keeps the EffAddExp loop going: Act_Enchant sets it true, and the enchant button and a cell
    /// click clear it so a running animation ends at its next frame.
    /// </summary>
    private bool _doEffect;
    /// <summary>
    /// Handle to the running exp animation, kept so a new enchant or a counter preview can pause it
    /// and repaint the marble's real values.
    /// </summary>
    private TaskCoroutine _levelUPEffRoutine;
    
    /// <summary>
    /// Order matters: m_view must exist before the InitTab methods, because each of them casts
    /// m_view.tabList by index to wire its buttons.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _enchantPopup = GetUI("ENCHANT_EFFECT_POPUP");
        _enchantItemSlot = GetUI<UI2_ItemSlotView>("ENCHANT_ITEM_SLOT");
        // Starts hidden; ShowEnchantEffect turns it on and off around the reset animation.
        _enchantPopup.SetActive(false);

        m_view = new UI2_MarbleSocketEditView(Myutility.FindChildrenByPath(gameObject,"03_UI_SOCKET"));
        m_topViewController = new UI2_MarbleTopBackAddViewController(m_view._topView, ViewCode);
        _indexList = new List<int>();

        m_tabViewController = new UI2_GeneralTabViewController(m_view.tabList);
        // Every tab gets the same callback; ActTab dispatches on the index it receives.
        for (int i = 0, f = m_view.tabList.Length; i < f; i++)
        {
            m_view.tabList[i].ActionFunction = ActTab;
        }

        InitTabHole();
        InitTabEquip();
        InitTabEnchant();
        InitTabComposition();

        InitPopup();

        // Left inactive because Show returns early when the view is already active.
        m_view.gameObject.SetActive(false);
    }

    /// <summary>
    /// The popup is created once here; ActTabEquip sets its _callback before each use.
    /// </summary>
    private void InitPopup()
    {
        GameObject popup = Instantiate(marbleSettingPopupPrefab._prefab) as GameObject;
        Myutility.SetTransformByParent(popup.transform, marbleSettingPopupPrefab._root, true);
        m_marbleSettingPopupViewController = popup.GetComponent<UI2_MarbleSettingPopupViewController>();
        m_marbleSettingPopupViewController.Init();
    }

    /// <summary>
    /// Reports the view root's state, which Show and Hide toggle, not this component's object.
    /// </summary>
    public override bool ViewActiveSelf
    {
        get
        {
            return m_view.gameObject.activeSelf;
        }
    }

    #region Act
    private void Act(GameObject g)
    {
    }

    /// <summary>
    /// Any index that is not 0, 1 or 2 falls through to the composition tab, so index 3 and any
    /// out-of-range value both reach SetDataComposition.
    /// </summary>
    private void ActTab(int index)
    {
        if(index == TAB_HOLE)
        {
            SetDataHole();
        }
        else if(index == TAB_EQUIP)
        {
            SetDataEquip();
        }
        else if(index == TAB_ENCHANT)
        {
            SetDataEnchant();
        }
        else
        {
            SetDataComposition();
        }
    }

    /// <summary>
    /// Shared entry point for Show and UIRefresh; it resets and rebuilds whichever tab
    /// selectedTabIndex names.
    /// </summary>
    private void SetData()
    {
        m_tabViewController.Act_Tab(selectedTabIndex);
    }

    #endregion
    #region Tab Hole

    /// <summary>
    /// Only the buy button of the hole tab's item popup is wired; it opens the reset confirmation.
    /// </summary>
    private void InitTabHole()
    {
        int parent = TAB_HOLE;
        _tabHole_resetPriceInfo = new PriceInfo();
        UI2_HoleEditTabView tabView = m_view.tabList[parent] as UI2_HoleEditTabView;
        UIEventListener.Get(tabView._itempoupView.BtnBuy).onClick = ActTabHole;
    }

    /// <summary>
    /// IsActiveAble is cleared at the start of Hide and set again in Show, so clicks made while the
    /// view is closing are ignored.
    /// </summary>
    private void ActTabHole(GameObject g)
    {
            
        
        if(!IsActiveAble)
        {
            return;
        }
        
        int parent = TAB_HOLE;
        UI2_HoleEditTabView view = m_view.tabList[parent] as UI2_HoleEditTabView;
        // The popup receives the shared price info filled by SetEquipInfo and gets Act_SocketReset
        // as a callback.
        if(view._itempoupView.BtnBuy == g)
        {
            
            string confirmText = SYSMgr_Localize.GetText(1920);
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), confirmText, string.Empty, SYSMgr_Localize.GetText(1882), SYSMgr_Localize.GetText(1424),_tabHole_resetPriceInfo, Act_SocketReset, null);

        }
    }
    
    

    /// <summary>
    /// The affordability check adds the negated price, for example price 500 is checked as -500 of
    /// type _type, and a failed check returns without a request.
    /// </summary>
    private void Act_SocketReset()
    {
        
        if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(_tabHole_resetPriceInfo._type, -(int)_tabHole_resetPriceInfo._price))
        {
            return;
        }
        
        TaskCoroutine.StartCoroutine(this,ActComplete, IESocketReset());
    }

    /// <summary>
    /// Icon, grade and the socket state are read before the ResetSocket request and the socket
    /// state again after it, so the effect can show the change; the item is the one in
    /// _selectIndex.
    /// </summary>
    private IEnumerator IESocketReset()
    {
        SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
        SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
        LoadAllDataScript databank = GameMgr.Instance.Database;

        InventoryItemData invenData = inven.FindCostumByIndex(_selectIndex);
        ItemData itemData = databank.FindData<ItemData>(invenData.item_code);
        int iconCode = itemData.GetAttribute(ItemData.eInt.IconCode);
        int grade = itemData.GetAttribute(ItemData.eShort.Grade);
        SocketInfo before = sysMarble.GetSoketInfo(invenData.itemID);
        SocketInfo after = null;

        IEResult result = new IEResult();
        yield return StartCoroutine(sysMarble.ResetSocket(result, invenData.itemID));

        after = sysMarble.GetSoketInfo(invenData.itemID);
        yield return new WaitForSeconds(0.4f);
        // Started without a yield, so IESocketReset finishes, and TaskCoroutine can complete,
        // while the roughly three-second effect is still playing.
        StartCoroutine(ShowEnchantEffect(iconCode, grade, before, after));
    }

    /// <summary>
    /// Shows the before state for 2 seconds, plays the success sound and switches to the after
    /// state, waits two half-second steps, then hides the popup. Enchant 0 and count -1 are passed
    /// to the slot view for this display.
    /// </summary>
    private IEnumerator ShowEnchantEffect(int iconCode,int grade,SocketInfo before,SocketInfo after)
    {
        int enchant = 0;
        int count = -1;
        _enchantItemSlot.SetViewData(iconCode, grade, enchant, count);
        _enchantItemSlot.SetSocketData(before);
        _enchantPopup.SetActive(true);

        yield return new WaitForSeconds(2f);

        int soundID = AudioConstants.GetSoundID(AudioConstants.eEffect.ENCHANT_SUCCESS);
        SYSMgr_Audio.Instance.PlaySound(soundID, gameObject.GetInstanceID());
        _enchantItemSlot.SetSocketData(after);

        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.5f);
        _enchantPopup.SetActive(false);

        // Index 0 is TAB_HOLE; refreshing the panel and the details shows the reset item's new
        // sockets.
        UI2_HoleEditTabView view = m_view.tabList[0] as UI2_HoleEditTabView;
        view._dragPanel.Refresh();
        SetEquipInfo(_selectIndex);
    }

    /// <summary>
    /// Builds the hole tab list from the clothing inventory indices and keeps an item only if its
    /// IsSocket attribute is nonzero and no marble is inserted. An item with no EquipSocket record
    /// is kept. The loop runs backward so RemoveAt does not shift entries not yet visited. Example:
    /// [4, 7, 9] where 9 has IsSocket 0, 7 has marbleID {0, 12} and 4 has no record gives [4].
    /// </summary>
    private void CreateEquipList()
    {
        _indexList.Clear();
        _indexList.AddRange(GameMgr.Instance.Inventory.GetIndexListInvenItemWithCloth());

        // The count check only skips the filter loop; an empty list still reaches the panel setup
        // below and shows the empty-list object.
        if (_indexList.Count != 0)
        {
            GameMgr gameMgr = GameMgr.Instance;
            for (int i = _indexList.Count - 1; i >= 0; i--)
            {
                InventoryItemData iData = gameMgr.Inventory.FindCostumByIndex(_indexList[i]);
                EquipSocket eSocket = gameMgr.SysMarble.FindSocketInfo(iData.itemID);
                ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(iData.item_code);
                if (itemData.GetAttribute(ItemData.eShort.IsSocket) == 0)
                {
                    _indexList.RemoveAt(i);
                    continue;
                }
                // No socket record means there is no marble to find, so the item stays.
                if(eSocket == null)
                {
                    continue;
                }

                bool isInsert = false;
                // One nonzero marbleID is enough to exclude the item, so the scan stops at the
                // first one.
                for (int j = 0, f = eSocket.marbleID.Length; j < f; j++)
                {
                    if(eSocket.marbleID[j] == 0)
                    {
                        continue;
                    }
                    isInsert = true;
                    break;
                }

                if (isInsert)
                {
                    _indexList.RemoveAt(i);
                }
            }
        }
        UI2_HoleEditTabView view = m_view.tabList[TAB_HOLE] as UI2_HoleEditTabView;
        // SelectTabItem(-1) clears the panel highlight to match the -1 the caller stores in
        // _selectCellIndex.
        view._dragPanel.Init2(_indexList.Count, SetCellData_Hole, ActCell_Hole);
        view._dragPanel.SelectTabItem(-1);
        if (_indexList.Count == 0)
        {
            view._NoneItemList.SetActive(true);
        }
        else
        {
            view._NoneItemList.SetActive(false);
        }
    }
    /// <summary>
    /// Closes the detail popup, clears the selection, then rebuilds the list, so entering the tab
    /// always starts with nothing chosen.
    /// </summary>
    private void SetDataHole() // 마블 보석 상단에 탭을 눌렀을때 발생
    {
        UI2_HoleEditTabView view = m_view.tabList[TAB_HOLE] as UI2_HoleEditTabView;
        if(view._itempoupView.gameObject.activeSelf)
        {
            view._itempoupView.gameObject.SetActive(false);
            view._NoneInfo.SetActive(true);
        }
        _selectCellIndex = -1;
        CreateEquipList();
        GameMgr.Instance.Guide.StartGuid(13100080);
    }

    /// <summary>
    /// Called by the drag panel for each cell it shows; the cell index goes through _indexList to
    /// an inventory index. When no ItemData is found only CellIndex is updated. The highlight is on
    /// when the cell equals _selectCellIndex.
    /// </summary>
    private void SetCellData_Hole(GameObject item, int index)
    {
        GameMgr gameMgr = GameMgr.Instance;
        UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();
        InventoryItemData data = gameMgr.Inventory.FindCostumByIndex(_indexList[index]);
        ItemData itemData = gameMgr.Database.FindData<ItemData>(data.item_code);
        if (itemData != null)
        {
            int grade = itemData.GetAttribute(ItemData.eShort.Grade);
            int itemIcon = itemData.GetAttribute(ItemData.eInt.IconCode);
            int enchantCount = data.enchantCount;
            int equipedCount = data.remainCount;
            int eqiupLvl = itemData.GetAttribute(ItemData.eShort.Level);
            int eqiupPart = Define.GetPartsIndexByCode(data.item_code);
            TextData nmaeText = gameMgr.Database.FindData<TextData>(itemData.GetAttribute(ItemData.eInt.TextCode));
            string equipName = nmaeText.GetAttribute(TextData.eStr.Text1);
            SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
            EquipSocket socket = GameMgr.Instance.SysMarble.FindSocketInfo(data.itemID);
           
            int insertCount = socket == null ? 0 : socket.count;
            SocketInfo soket = GameMgr.Instance.SysMarble.GetSoketInfo(data.itemID);

            cell.View.SetItemState(data._isEquip);
            cell.View._lbLevel.text = eqiupLvl.ToString();
            cell.View._lbParts.text = Define.GetTextParts(eqiupPart);
            cell.View._itemSlotView.SetViewData(itemIcon, grade, enchantCount, equipedCount);
            cell.View._itemNameView.SetNameWithGrade(equipName, grade);
            cell.View.SetSocketData(soket);
            cell.SetSelect(_selectCellIndex == index);
        }
        // Set even when the item data is missing, so a click on the cell still reports its own
        // position.
        cell.CellIndex = index;
    }

    /// <summary>
    /// Opens the detail popup on the first pick, stores both the cell and the inventory index,
    /// fills the details and moves the highlight.
    /// </summary>
    private void ActCell_Hole(int cellIndex, int code)
    {
        UI2_HoleEditTabView view = m_view.tabList[TAB_HOLE] as UI2_HoleEditTabView;
        if (!view._itempoupView.gameObject.activeSelf)
        {
            view._itempoupView.gameObject.SetActive(true);
            view._NoneInfo.SetActive(false);
        }
        _selectCellIndex = cellIndex;
        _selectIndex = _indexList[cellIndex];
        SetEquipInfo(_selectIndex);
        view._dragPanel.SelectTabItem(cellIndex);
    }

    /// <summary>
    /// Takes an inventory index and returns if no inventory entry is found. The reset price comes
    /// from CalculateResetPrice with the count of inserted marbles (0 when there is no socket
    /// record) and is written into the shared price info, so the price shown here and the price
    /// checked in Act_SocketReset are the same value.
    /// </summary>
    private void SetEquipInfo(int index)
    {
        // 상단 부분.
        UI2_HoleEditTabView view = (m_view.tabList[TAB_HOLE] as UI2_HoleEditTabView);
        SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
        LoadAllDataScript database = GameMgr.Instance.Database;
        InventoryItemData invenData = inven.FindCostumByIndex(index);
        if(invenData == null)
        {
            return;
        }
        ItemData item = database.FindData<ItemData>(invenData.item_code);
        int itemIcon = item.GetAttribute(ItemData.eInt.IconCode);
        int grade = item.GetAttribute(ItemData.eShort.Grade);
        int enchantCount = invenData.enchantCount;
        int maxEnchnat = item.GetAttribute(ItemData.eShort.MaxEnchant);
        int count = invenData.remainCount;
        int level = item.GetAttribute(ItemData.eShort.Level);
        int part = Define.GetPartsIndexByCode(invenData.item_code);
        SYSMgr_MarbleSocket sysMarbleSocket = GameMgr.Instance.SysMarble;
        EquipSocket socketInfo = GameMgr.Instance.SysMarble.FindSocketInfo(invenData.itemID);
        int insertMarbleCount = socketInfo == null ? 0 : socketInfo.count;
        SocketInfo soket = GameMgr.Instance.SysMarble.GetSoketInfo(invenData.itemID);
        int price = sysMarbleSocket.CalculateResetPrice(insertMarbleCount);

        // The same cashType value goes into the shared price info and into Price.SetPrice below,
        // so the shown and the charged currency types agree.
        int cashType = 0;
        _tabHole_resetPriceInfo._price = price;
        _tabHole_resetPriceInfo._type = (global::DefineEnum.eCashType)cashType;
        // 아이템 상세 정보.
        TextData nameText = database.FindData<TextData>(item.GetAttribute(ItemData.eInt.TextCode));
        string equipName = nameText.GetAttribute(TextData.eStr.Text1);
        // OptionData may be missing; it is then passed as null to ItemStateData.
        OptionData optionData = database.FindData<OptionData>(item.GetAttribute(ItemData.eInt.OptionCode));
        string optionName = optionData == null ? string.Empty : optionData.GetTitleText();
        string optionValue = optionData == null ? string.Empty : optionData.GetSkillText();
        view._itempoupView.ItemDetailInfo.ItemSlot.SetViewData(itemIcon, grade, enchantCount, count);
        view._itempoupView.ItemDetailInfo.ItemName.SetNameWithGrade(equipName, grade);
        view._itempoupView.ItemDetailInfo.SetLevel(level);
        view._itempoupView.ItemDetailInfo.SetWearParts(part);
        view._itempoupView.ItemDetailInfo.SetStatuse(new ItemStateData(item, optionData, enchantCount));
        view._itempoupView.Price.SetPrice(cashType, price);
        view._itempoupView.ItemDetailInfo.SetSocket(soket);
    }

    #endregion
    #region Tab Equip

    /// <summary>
    /// Insert and pull-out share ActTabEquip, which branches on the sender.
    /// </summary>
    private void InitTabEquip()
    {
        UI2_MarbleEquipTabView tabView = m_view.tabList[TAB_EQUIP] as UI2_MarbleEquipTabView;
        UIEventListener.Get(tabView._itempoupView._btnInsertMarble).onClick = ActTabEquip;
        UIEventListener.Get(tabView._itempoupView._btnPullOutMarble).onClick = ActTabEquip;
    }

    /// <summary>
    /// Relies on _selectIndex holding an inventory index picked in this tab. Insert hands the
    /// item's itemID to the setting popup with TabEquip_Reflesh as its callback; pull-out sends a
    /// request directly.
    /// </summary>
    private void ActTabEquip(GameObject g)
    {
        if(!IsActiveAble)
        {
            return;
        }
        
        UI2_MarbleEquipTabView view = m_view.tabList[TAB_EQUIP] as UI2_MarbleEquipTabView;
        long equipID = GameMgr.Instance.Inventory.FindCostumByIndex(_selectIndex).itemID;
        if (view._itempoupView._btnInsertMarble == g)
        {
            m_marbleSettingPopupViewController._callback = TabEquip_Reflesh;
            m_marbleSettingPopupViewController.SetData(equipID);
            m_marbleSettingPopupViewController.Show();
        }
        else if (view._itempoupView._btnPullOutMarble == g)
        {
            Act_PullOutMarble();
        }
    }

    /// <summary>
    /// Runs RemoveMarbleInSocket for the selected item's itemID through TaskCoroutine with
    /// ActComplete.
    /// </summary>
    private void Act_PullOutMarble()
    {
        long equipID = GameMgr.Instance.Inventory.FindCostumByIndex(_selectIndex).itemID;
        TaskCoroutine.StartCoroutine(this,ActComplete, IEPullOutMarble(equipID));
    }

    private IEnumerator IEPullOutMarble(long equipID)
    {
        IEResult result = new IEResult();
        // The list and details are redrawn only after the removal request finishes.
        yield return StartCoroutine(GameMgr.Instance.SysMarble.RemoveMarbleInSocket(result, equipID));
        TabEquip_Reflesh();
    }

    /// <summary>
    /// Refresh reruns the cell fill for the current _indexList without rebuilding it, then redraws
    /// the selected item's details.
    /// </summary>
    private void TabEquip_Reflesh()
    {
        UI2_MarbleEquipTabView view = m_view.tabList[TAB_EQUIP] as UI2_MarbleEquipTabView;
        view._dragPanel.Refresh();
        TabEquip_SetEquipInfo(_selectIndex);
    }

    /// <summary>
    /// Same reset as the hole tab: detail popup closed, selection cleared, list rebuilt.
    /// </summary>
    private void SetDataEquip()
    {
        UI2_MarbleEquipTabView view = m_view.tabList[TAB_EQUIP] as UI2_MarbleEquipTabView;
        if(view._itempoupView.gameObject.activeSelf)
        {
            view._itempoupView.gameObject.SetActive(false);
            view._NoneInfo.SetActive(true);
        }
        _selectCellIndex = -1;
        TabEquip_CreateEquipList();

        GameMgr.Instance.Guide.StartGuid(13100090);
    }

    /// <summary>
    /// Keeps only clothing items that have an EquipSocket record; unlike the hole tab it checks
    /// neither IsSocket nor inserted marbles. Example: [4, 7, 9] where only 7 has a record gives
    /// [7]. The loop runs backward for the same RemoveAt reason.
    /// </summary>
    private void TabEquip_CreateEquipList()
    {
        _indexList.Clear();
        _indexList.AddRange(GameMgr.Instance.Inventory.GetIndexListInvenItemWithCloth());

        if (_indexList.Count != 0)
        {
            GameMgr gameMgr = GameMgr.Instance;
            for (int i = _indexList.Count - 1; i >= 0; i--)
            {
                InventoryItemData iData = gameMgr.Inventory.FindCostumByIndex(_indexList[i]);
                EquipSocket eSocket = gameMgr.SysMarble.FindSocketInfo(iData.itemID);
                if (eSocket == null)
                {
                    _indexList.RemoveAt(i);
                    continue;
                }
            }
        }
        UI2_MarbleEquipTabView view = m_view.tabList[TAB_EQUIP] as UI2_MarbleEquipTabView;
        view._dragPanel.Init2(_indexList.Count, SetCellData_TabEquip, ActCell_TabEquip);
        view._dragPanel.SelectTabItem(-1);
        if (_indexList.Count == 0)
        {
            view._NoneItemList.SetActive(true);
        }
        else
        {
            view._NoneItemList.SetActive(false);
        }
    }

    /// <summary>
    /// Same cell fill as the hole tab, with the highlight taken from _selectCellIndex.
    /// </summary>
    private void SetCellData_TabEquip(GameObject item, int index)
    {
        GameMgr gameMgr = GameMgr.Instance;
        UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();
        InventoryItemData data = gameMgr.Inventory.FindCostumByIndex(_indexList[index]);
        ItemData itemData = gameMgr.Database.FindData<ItemData>(data.item_code);
        if (itemData != null)
        {
            int grade = itemData.GetAttribute(ItemData.eShort.Grade);
            int itemIcon = itemData.GetAttribute(ItemData.eInt.IconCode);
            int enchantCount = data.enchantCount;
            int equipedCount = data.remainCount;
            int eqiupLvl = itemData.GetAttribute(ItemData.eShort.Level);
            int eqiupPart = Define.GetPartsIndexByCode(data.item_code);
            TextData nmaeText = gameMgr.Database.FindData<TextData>(itemData.GetAttribute(ItemData.eInt.TextCode));
            string equipName = nmaeText.GetAttribute(TextData.eStr.Text1);
            SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
            EquipSocket socket = GameMgr.Instance.SysMarble.FindSocketInfo(data.itemID);
            int insertCount = socket == null ? 0 : socket.count;
            SocketInfo soket = GameMgr.Instance.SysMarble.GetSoketInfo(data.itemID);

            cell.View.SetItemState(data._isEquip);

            cell.View._lbLevel.text = eqiupLvl.ToString();
            cell.View._lbParts.text = Define.GetTextParts(eqiupPart);
            cell.View._itemSlotView.SetViewData(itemIcon, grade, enchantCount, equipedCount);
            cell.View._itemNameView.SetNameWithGrade(equipName, grade);
            cell.View.SetSocketData(soket);
            cell.SetSelect(_selectCellIndex == index);
        }
        cell.CellIndex = index;
    }

    /// <summary>
    /// Stores the cell and inventory index that ActTabEquip later reads, fills the details and
    /// moves the highlight.
    /// </summary>
    private void ActCell_TabEquip(int cellIndex, int code)
    {
        UI2_MarbleEquipTabView view = m_view.tabList[TAB_EQUIP] as UI2_MarbleEquipTabView;
        if (!view._itempoupView.gameObject.activeSelf)
        {
            view._itempoupView.gameObject.SetActive(true);
            view._NoneInfo.SetActive(false);
        }
        _selectCellIndex = cellIndex;
        _selectIndex = _indexList[cellIndex];
        TabEquip_SetEquipInfo(_selectIndex);
        view._dragPanel.SelectTabItem(cellIndex);
    }

    /// <summary>
    /// Same detail fill as SetEquipInfo but without any price; it returns when the inventory index
    /// is not found.
    /// </summary>
    private void TabEquip_SetEquipInfo(int index)
    {
        UI2_MarbleEquipTabView view = m_view.tabList[TAB_EQUIP] as UI2_MarbleEquipTabView;
        SYSMgr_Inventory sysInven = GameMgr.Instance.Inventory;
        InventoryItemData invenData = sysInven.FindCostumByIndex(index);
        if (invenData == null)
        {
            return;
        }
        LoadAllDataScript database = GameMgr.Instance.Database;
        ItemData item = database.FindData<ItemData>(invenData.item_code);
        int itemIcon = item.GetAttribute(ItemData.eInt.IconCode);
        int grade = item.GetAttribute(ItemData.eShort.Grade);
        int enchantCount = invenData.enchantCount;
        int maxEnchnat = item.GetAttribute(ItemData.eShort.MaxEnchant);
        int count = invenData.remainCount;
        int level = item.GetAttribute(ItemData.eShort.Level);
        int part = Define.GetPartsIndexByCode(invenData.item_code);
        SYSMgr_MarbleSocket sysMarbleSocket = GameMgr.Instance.SysMarble;
        EquipSocket socketInfo = GameMgr.Instance.SysMarble.FindSocketInfo(invenData.itemID);
        int insertMarbleCount = socketInfo == null ? 0 : socketInfo.count;
        SocketInfo soket = GameMgr.Instance.SysMarble.GetSoketInfo(invenData.itemID);
        // 아이템 상세 정보.
        TextData nameText = database.FindData<TextData>(item.GetAttribute(ItemData.eInt.TextCode));
        string equipName = nameText.GetAttribute(TextData.eStr.Text1);
        OptionData optionData = database.FindData<OptionData>(item.GetAttribute(ItemData.eInt.OptionCode));
        view._itempoupView._detailItemInfo.ItemSlot.SetViewData(itemIcon, grade, enchantCount, count);
        view._itempoupView._detailItemInfo.ItemName.SetNameWithGrade(equipName, grade);
        view._itempoupView._detailItemInfo.SetLevel(level);
        view._itempoupView._detailItemInfo.SetWearParts(part);
        view._itempoupView._detailItemInfo.SetStatuse(new ItemStateData(item, optionData, enchantCount));
        view._itempoupView._detailItemInfo.SetSocket(soket);
    }
    #endregion
    #region Tab Enchant
    /// <summary>
    /// Only the enchant button is wired; the count comes from the tab's button counter.
    /// </summary>
    private void InitTabEnchant()
    {
        UI2_EnchantMarbleTabView tabView = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        UIEventListener.Get(tabView._enchantView._btnEnchant).onClick = ActTabEnchant;
    }

    /// <summary>
    /// _doEffect is cleared before Act_Enchant, so a running EffAddExp stops even when the chosen
    /// count is 0.
    /// </summary>
    private void ActTabEnchant(GameObject g)
    {
        if(!IsActiveAble)
        {
            return;
        }
        
        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        if (view._enchantView._btnEnchant == g)
        {
            _doEffect = false;
            Act_Enchant(view._enchantView._UIbuttonCounter._count);
        }
    }

    /// <summary>
    /// Count 0 returns at once. The target exp is current exp plus count times the exp marble's
    /// Exp, capped at TotalExp of the marble's max level: exp 120, count 3, Exp 50 gives 270, and
    /// with a cap of 250 the target becomes 250. The animation and the enchant request are started
    /// side by side, and only the request reports to ActComplete.
    /// </summary>
    private void Act_Enchant(int count)
    {
        if (count == 0)
        {
            return;
        }
        SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
        MyMarbleData mData = sysMarble.FindMarbleByIndex(_selectIndex);
        MarbleData exData = GameMgr.Instance.Database.FindData<MarbleData>(ENCHANT_JEWEL_CODE);
        MarbleData mtData = GameMgr.Instance.Database.FindData<MarbleData>(mData.code);
        int maxLevel = mtData.GetAttribute(MarbleData.eInt.MaxLevel);
        int totalExp = sysMarble.TotalExp(maxLevel);
        int destExp = mData.exp + count * exData.GetAttribute(MarbleData.eInt.Exp);
        if (destExp > totalExp)
        {
            destExp = totalExp;
        }

        _doEffect = true;

        // Pausing the old animation and repainting the real values first makes the new animation
        // start from a consistent display.
        if (_levelUPEffRoutine != null)
        {
            _levelUPEffRoutine.Pause();
            _levelUPEffRoutine = null;
            TabEnchant_SetMarbleInfo(_selectIndex);
        }
        _levelUPEffRoutine = new TaskCoroutine(this, EffAddExp(mData.exp, destExp), null);
        TaskCoroutine.StartCoroutine(_levelUPEffRoutine);
        TaskCoroutine.StartCoroutine(this, ActComplete, EnchantRoutine(mData.ID, count));
        
    }

    /// <summary>
    /// After the enchant request and the mission update, the counter is reset to 0 with a maximum
    /// of the lower of the owned exp marbles and the count CalculateNeedExpMarbleCount returns for
    /// the exp still missing; owning 5 when 2 are needed gives a maximum of 2.
    /// </summary>
    private IEnumerator EnchantRoutine(long marbldID,int expMarbleCount)
    {
        SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
        MyMarbleData marbleData = sysMarble.FindMarbleByIndex(_selectIndex);

        IEResult result = new IEResult();
        yield return StartCoroutine(sysMarble.EnchantMarble(result, marbldID, expMarbleCount));
        
        
        yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.JewelEnchant));
        
        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        MarbleData marbleItemData = GameMgr.Instance.Database.FindData<MarbleData>(marbleData.code);
        int maxLevel = marbleItemData.GetAttribute(MarbleData.eInt.MaxLevel);
        int maxExp = sysMarble.TotalExp(maxLevel);
        int maxCount = sysMarble.CalculateNeedExpMarbleCount(ENCHANT_JEWEL_CODE, maxExp - marbleData.exp);
        view._enchantView._UIbuttonCounter.Setup(0, 0, Mathf.Min(GameMgr.Instance.SysMarble._expMarbleCount, maxCount), AddExpPreView);
    }

    /// <summary>
    /// Hides the enchant panel until a marble is picked, clears the selection and rebuilds the
    /// list.
    /// </summary>
    private void SetDataEnchant()
    {
        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;

        if (view._enchantView.gameObject.activeSelf)
        {
            view._enchantView.gameObject.SetActive(false);
            view._noneItemInfo.SetActive(true);
        }

        _selectCellIndex = -1;
        TabEnchant_CreateMarbleList();
        GameMgr.Instance.Guide.StartGuid(13100100);
    }

    /// <summary>
    /// Lists marbles from GetIndexListMarble(true) and highlights _selectCellIndex, which the
    /// caller has just set to -1; no empty-list object is toggled here.
    /// </summary>
    private void TabEnchant_CreateMarbleList()
    {
        _indexList.Clear();
        _indexList.AddRange(GameMgr.Instance.SysMarble.GetIndexListMarble(true));

        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        view._dragPanel.Init2(_indexList.Count, SetCellData_TabEnchant, ActCell_TabEnchant);
        view._dragPanel.SelectTabItem(_selectCellIndex);
    }

    /// <summary>
    /// The slot shows the level CalculateLevel gets from the marble's total exp, while the level
    /// label is set to 1 and no socket data is drawn.
    /// </summary>
    private void SetCellData_TabEnchant(GameObject item, int index)
    {
        GameMgr gameMgr = GameMgr.Instance;
        UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();
        MyMarbleData data = gameMgr.SysMarble.FindMarbleByIndex(_indexList[index]);
        MarbleData itemData = gameMgr.Database.FindData<MarbleData>(data.code);
        if (itemData != null)
        {
            int grade = itemData.GetAttribute(MarbleData.eInt.Grade);
            int itemIcon = itemData.GetAttribute(MarbleData.eInt.IconCode);
            int level;
            int exp;
            gameMgr.SysMarble.CalculateLevel(data.exp, out level, out exp);
            int eqiupLvl = 1;
            int eqiupPart = Define.GetPartsIndexByCode(data.code);
            TextData nmaeText = gameMgr.Database.FindData<TextData>(itemData.GetAttribute(MarbleData.eInt.NameTextCode));
            string equipName = nmaeText.GetAttribute(TextData.eStr.Text1);

            cell.View.SetItemState(data.isEquip);
            cell.View._lbLevel.text = eqiupLvl.ToString();
            cell.View._lbParts.text = Define.GetTextParts(eqiupPart);
            cell.View._itemSlotView.SetMarbleViewData(itemIcon, grade, (int)level, 0);
            cell.View._itemNameView.SetNameWithGrade(equipName, grade);
            cell.View.SetSocketData(null);
            cell.SetSelect(_selectCellIndex == index);
        }
        cell.CellIndex = index;
    }

    /// <summary>
    /// Clearing _doEffect ends an animation for the previously chosen marble before another one is
    /// shown.
    /// </summary>
    private void ActCell_TabEnchant(int cellIndex, int code)
    {
        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        _doEffect = false;

        if (!view._enchantView.gameObject.activeSelf)
        {
            view._enchantView.gameObject.SetActive(true);
            view._noneItemInfo.SetActive(false);
        }
        _selectCellIndex = cellIndex;
        _selectIndex = _indexList[cellIndex];
        TabEnchant_SetMarbleInfo(_selectIndex);
        view._dragPanel.SelectTabItem(cellIndex);
    }

    /// <summary>
    /// Takes a marble index and returns if no marble is found. CalculateLevel splits total exp into
    /// a level and the exp inside that level; when exp equals TotalExp of the max level, -1 is
    /// passed as the bar's max, the same value AddExpPreView uses at the cap. The counter is set up
    /// with 0 to the lower of owned and needed exp marbles and AddExpPreView as its callback, and
    /// the level-up effect is hidden.
    /// </summary>
    private void TabEnchant_SetMarbleInfo(int index)
    {
        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        SYSMgr_MarbleSocket sysSocket = GameMgr.Instance.SysMarble;
        MyMarbleData mmData = sysSocket.FindMarbleByIndex(index);
        if (mmData == null)
        {
            return;
        }
        LoadAllDataScript database = GameMgr.Instance.Database;
        MarbleData marbleData = database.FindData<MarbleData>(mmData.code);
        int itemIcon = marbleData.GetAttribute(MarbleData.eInt.IconCode);
        int grade = marbleData.GetAttribute(MarbleData.eInt.Grade);
        int level, remainExp;
        sysSocket.CalculateLevel(mmData.exp, out  level, out remainExp);
        int maxExp = sysSocket.MaxExp(level);
        int allExp = mmData.exp;
        TextData nameText = database.FindData<TextData>(marbleData.GetAttribute(MarbleData.eInt.NameTextCode));
        string equipName = nameText.GetAttribute(TextData.eStr.Text1);
        // 스킬 텍스트 초기화.
        string skillText = marbleData.GetSkillText(level);
        int maxLevel = marbleData.GetAttribute(MarbleData.eInt.MaxLevel);
        int totalExp = sysSocket.TotalExp(maxLevel);
        view._enchantView._marbleDetailInfo.SetStatuse(skillText);
        view._enchantView._marbleDetailInfo.SetStatuseEnchant(level, maxLevel);
        view._enchantView._marbleDetailInfo.ItemName.SetNameWithGrade(equipName, grade);
        view._enchantView._marbleDetailInfo.ItemSlot.SetMarbleViewData(itemIcon, grade, (int)level, 0);
        view._enchantView._marbleDetailInfo.SetLevel(level);
        if (totalExp == mmData.exp)
        {
            maxExp = -1;
        }
        view._enchantView._marbleDetailInfo.SetExp(remainExp, maxExp);
        int count = sysSocket.CalculateNeedExpMarbleCount(ENCHANT_JEWEL_CODE, totalExp - mmData.exp);
        view._enchantView._UIbuttonCounter.Setup(0, 0, Mathf.Min(GameMgr.Instance.SysMarble._expMarbleCount, count), AddExpPreView);
        view._enchantView._effLevelUP.SetActive(false);
    }

    /// <summary>
    /// Previews what marbleCount exp marbles would give without changing data: exp 120 with 2
    /// marbles of Exp 50 gives 220, and level and remainder come from CalculateLevel(220). At or
    /// past TotalExp of the max level the bar's max becomes -1. A running animation is paused and
    /// the real values repainted before the preview overwrites them.
    /// </summary>
    private void AddExpPreView(int marbleCount)
    {
        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
        LoadAllDataScript database = GameMgr.Instance.Database;
        MarbleData expData = database.FindData<MarbleData>(ENCHANT_JEWEL_CODE);
        MyMarbleData marbleData = sysMarble.FindMarbleByIndex(_selectIndex);
        MarbleData myMarbleData = database.FindData<MarbleData>(marbleData.code);
        int maxLevel = myMarbleData.GetAttribute(MarbleData.eInt.MaxLevel);
        int totalExp = sysMarble.TotalExp(maxLevel);
        int destExp = marbleData.exp + marbleCount * expData.GetAttribute(MarbleData.eInt.Exp);
        int destLevel, destRemainExp;
        sysMarble.CalculateLevel(destExp, out destLevel, out destRemainExp);
        int destMaxExp = sysMarble.MaxExp(destLevel);
        if (destExp >= totalExp)
        {
            destExp = totalExp;
            destMaxExp = -1;
        }
        if (_levelUPEffRoutine != null)
        {
            _levelUPEffRoutine.Pause();
            _levelUPEffRoutine = null;
            TabEnchant_SetMarbleInfo(_selectIndex);
        }
        string skillText = myMarbleData.GetSkillText(destLevel);
        view._enchantView._marbleDetailInfo.SetStatuse(skillText);
        view._enchantView._marbleDetailInfo.SetStatuseEnchant(destLevel, maxLevel);
        view._enchantView._marbleDetailInfo.SetLevel(destLevel);
        view._enchantView._marbleDetailInfo.SetExp(destRemainExp, destMaxExp);
    }

    /// <summary>
    /// Animates the exp bar from currentExp toward destExp. Each frame adds maxExp × deltaTime × 2,
    /// so one level's bar fills in about half a second whatever its size: maxExp 100 at deltaTime
    /// 0.02 adds 4 per frame, 25 frames per level. temp is progress inside the current level; when
    /// it reaches maxExp it is clamped and isUpdate makes the next frame recompute level and
    /// remainder from tempExp. The loop ends when tempExp reaches destExp or _doEffect is cleared.
    /// </summary>
    private IEnumerator EffAddExp(int currentExp, int destExp)
    {
        UI2_EnchantMarbleTabView view = m_view.tabList[TAB_ENCHANT] as UI2_EnchantMarbleTabView;
        SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
        int destLevel, destRemainExp;
        sysMarble.CalculateLevel(destExp, out  destLevel, out destRemainExp);
        int destMaxExp = sysMarble.MaxExp(destLevel);

        float tempExp = currentExp;
        int level = 0;
        int remainExp = 0;
        int maxExp = 0;
        int lastLevelExp = 0;

        bool isUpdate = true;

        float temp = 0;
        do
        {
            // The yield comes first, so the first level calculation happens one frame after the
            // routine starts.
            yield return null;

            if (isUpdate)
            {
                sysMarble.CalculateLevel((int)tempExp, out  level, out remainExp);
                maxExp = sysMarble.MaxExp(level);
                temp = remainExp;
                isUpdate = false;
                // The level-up effect is turned on at the first frame and at each level change;
                // TabEnchant_SetMarbleInfo at the end turns it off.
                view._enchantView._effLevelUP.SetActive(true);
                view._enchantView._marbleDetailInfo.SetLevel(level);
            }

            float addExp = maxExp * Time.deltaTime * 2f;
            temp += addExp;
            tempExp += addExp;

            if (temp >= maxExp)
            {
                temp = maxExp;
                isUpdate = true;
            }
            view._enchantView._marbleDetailInfo.SetExp((int)temp, maxExp);
        } while (tempExp < destExp && _doEffect);
        // After the loop the list is refreshed and the real values replace the animated ones.
        view._dragPanel.Refresh();
        TabEnchant_SetMarbleInfo(_selectIndex);
    }
    #endregion
    #region Tab Composition
    /// <summary>
    /// The compose button, slot A, slot B and the result slot all share ActTabComposition, which
    /// branches on the sender.
    /// </summary>
    private void InitTabComposition()
    {
        UI2_MarbleCompositionTabView tabView = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        UIEventListener.Get(tabView._btnComposition).onClick = ActTabComposition;
        UIEventListener.Get(tabView._btnMarbleA).onClick = ActTabComposition;
        UIEventListener.Get(tabView._btnMarbleB).onClick = ActTabComposition;
        UIEventListener.Get(tabView._marbleResult.gameObject).onClick = ActTabComposition;
    }

    /// <summary>
    /// Slot A starts the pick over: state back to 0, both selections -1, all three slots drawn
    /// empty and the full list rebuilt. Slot B only shows a message popup, and only in state 0,
    /// before slot A is filled.
    /// </summary>
    private void ActTabComposition(GameObject g)
    {
        if(!IsActiveAble)
        {
            return;
        }
        
        UI2_MarbleCompositionTabView view = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        if (view._btnComposition == g)
        {
            Act_Composition();
        }
        else if (view._btnMarbleA == g)
        {
            _currState = 0;
            _selectIndex = -1;
            _selectCellIndex = -1;
            _selectIndex2 = -1;
            _selectCellIndex2 = -1;
            TabComposition_SetCompositionMarbleSlotA();
            TabComposition_SetCompositionMarbleSlotB();
            TabComposition_SetCompositionMarbleSlotResult();
            TabComposition_CreateMarbleList();
            view._marbleASelection.SetActive(true);
            view._marbleBSelection.SetActive(false);
        }
        else if (view._btnMarbleB == g)
        {
            if (_currState == 0)
            {
                UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1932), 0);
            }
        }
    }

    /// <summary>
    /// Looks up both marble IDs from the stored indices and sends the request only when both IDs
    /// are nonzero. The compose button is enabled only once both slots are filled by
    /// TabComposition_SetCompositionMarbleSlotResult.
    /// </summary>
    private void Act_Composition()
    {
        long fromID = GameMgr.Instance.SysMarble.FindMarbleByIndex(_selectIndex).ID;
        long toID = GameMgr.Instance.SysMarble.FindMarbleByIndex(_selectIndex2).ID;

        if(toID != 0 && fromID != 0)
        {
            TaskCoroutine.StartCoroutine(this,ActComplete, CompositionRoutine(fromID, toID));
        }
        
    }

    /// <summary>
    /// The tab is reset with SetDataComposition right after the request, before the mission update
    /// and the item info view; the view gets the level GetLevel derives from the resulting marble's
    /// exp, its code and 1.
    /// </summary>
    private IEnumerator CompositionRoutine(long selectionID, long destID)
    {
        IEResult result = new IEResult();
        MyMarbleData resultMarbleData = new MyMarbleData();
        yield return StartCoroutine(GameMgr.Instance.SysMarble.CompositionMarble(result, selectionID, destID, resultMarbleData));
        SetDataComposition();
        if(resultMarbleData == null)
        {
            yield break;
        }

        yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.JewelCombine));

        UI2_ItemInfoViewController infoViewController = Uimgr.GetUIController<UI2_ItemInfoViewController>(UI2_ViewCode.ITEMINFO);
        infoViewController.ShowView((int)GameMgr.Instance.SysMarble.GetLevel(resultMarbleData.exp), resultMarbleData.code, 1);
    }

    /// <summary>
    /// Full reset of the composition tab: state 0, both selections -1, slot A marker on, compose
    /// button disabled, list of candidates for slot A rebuilt and all three slots repainted.
    /// </summary>
    private void SetDataComposition()
    {
        UI2_MarbleCompositionTabView view = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        _currState = 0;
        _selectCellIndex = -1;
        _selectCellIndex2 = -1;
        _selectIndex = -1;
        _selectIndex2 = -1;
        view._marbleASelection.SetActive(true);
        view._marbleBSelection.SetActive(false);
        view._btnComposition.GetComponent<UIButton>().isEnabled = false; ;
        TabComposition_CreateMarbleList();
        TabComposition_SetCompositionMarbleSlotA();
        TabComposition_SetCompositionMarbleSlotB();
        TabComposition_SetCompositionMarbleSlotResult();

        GameMgr.Instance.Guide.StartGuid(13100130);
    }

    /// <summary>
    /// In state 1 the list holds marbles GetIndexListMarbleWithCompositionAble returns for slot A's
    /// marble ID; otherwise it is called with 0 for the slot A candidates. The panel highlight is
    /// not touched here.
    /// </summary>
    private void TabComposition_CreateMarbleList()
    {
        if (_currState == 1)
        {
            long fromID = GameMgr.Instance.SysMarble.FindMarbleByIndex(_selectIndex).ID;
            _indexList.Clear();
            _indexList.AddRange(GameMgr.Instance.SysMarble.GetIndexListMarbleWithCompositionAble(fromID));
        }
        else
        {
            _indexList.Clear();
            _indexList.AddRange(GameMgr.Instance.SysMarble.GetIndexListMarbleWithCompositionAble(0));
        }

        UI2_MarbleCompositionTabView view = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        view._dragPanel.Init2(_indexList.Count, SetCellData_TabComposition, ActCell_TabComposition);
    }

    /// <summary>
    /// The highlight reads _selectCellIndex while slot A is being picked and _selectCellIndex2
    /// while slot B is, because the list is rebuilt between the two steps.
    /// </summary>
    private void SetCellData_TabComposition(GameObject item, int index)
    {
        GameMgr gameMgr = GameMgr.Instance;
        UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();
        MyMarbleData data = gameMgr.SysMarble.FindMarbleByIndex(_indexList[index]);
        MarbleData itemData = gameMgr.Database.FindData<MarbleData>(data.code);
        if (itemData != null)
        {
            int grade = itemData.GetAttribute(MarbleData.eInt.Grade);
            int itemIcon = itemData.GetAttribute(MarbleData.eInt.IconCode);
            int level;
            int exp;
            gameMgr.SysMarble.CalculateLevel(data.exp, out level, out exp);
            int eqiupLvl = 1;
            int eqiupPart = Define.GetPartsIndexByCode(data.code);
            TextData nameText = gameMgr.Database.FindData<TextData>(itemData.GetAttribute(MarbleData.eInt.NameTextCode));
            string equipName = nameText.GetAttribute(TextData.eStr.Text1);

            cell.View.SetItemState(data.isEquip);
            cell.View._lbLevel.text = eqiupLvl.ToString();
            cell.View._lbParts.text = Define.GetTextParts(eqiupPart);
            cell.View._itemSlotView.SetMarbleViewData(itemIcon, grade, (int)level, 0);
            cell.View._itemNameView.SetNameWithGrade(equipName, grade);
            cell.View.SetSocketData(null);
            if (_currState == 0)
            {
                cell.SetSelect(_selectCellIndex == index);
            }
            else
            {
                cell.SetSelect(_selectCellIndex2 == index);
            }
        }
        cell.CellIndex = index;
    }

    /// <summary>
    /// In state 0 the click fills slot A, repaints B and the result as empty (_selectIndex2 is -1
    /// in that state), then switches to state 1 and rebuilds the list for B. The state must be set
    /// before TabComposition_CreateMarbleList, which reads it to filter by slot A. In state 1 each
    /// click replaces slot B and repaints the result.
    /// </summary>
    private void ActCell_TabComposition(int cellIndex, int code)
    {
        UI2_MarbleCompositionTabView view = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        view._dragPanel.SelectTabItem(cellIndex);
        if (_currState == 1)
        {
            _selectCellIndex2 = cellIndex;
            _selectIndex2 = _indexList[cellIndex];
            // 초기화.
            view._marbleASelection.SetActive(false);
            view._marbleBSelection.SetActive(false);
            TabComposition_SetCompositionMarbleSlotB();
            TabComposition_SetCompositionMarbleSlotResult();
        }
        else if (_currState == 0)
        {
            _selectCellIndex = cellIndex;
            _selectIndex = _indexList[cellIndex];
            TabComposition_SetCompositionMarbleSlotA();
            TabComposition_SetCompositionMarbleSlotB();
            TabComposition_SetCompositionMarbleSlotResult();
            _currState = 1;
            _selectCellIndex2 = -1;
            _selectIndex2 = -1;
            view._marbleASelection.SetActive(false);
            view._marbleBSelection.SetActive(true);
            TabComposition_CreateMarbleList();
        }
    }



    /// <summary>
    /// -1 shows the empty placeholder; otherwise slot A shows the marble at _selectIndex with the
    /// level CalculateLevel gives and the level label set to 1.
    /// </summary>
    private void TabComposition_SetCompositionMarbleSlotA()
    {
        GameMgr gameMgr = GameMgr.Instance;
        UI2_MarbleCompositionTabView view = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        if (_selectIndex == -1)
        {
            view._marbleA.gameObject.SetActive(false);
            view._noneMarble_A.SetActive(true);
        }
        else
        {
            SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
            LoadAllDataScript sysDB = GameMgr.Instance.Database;
            MyMarbleData marbleData = sysMarble.FindMarbleByIndex(_selectIndex);
            MarbleData itemData = sysDB.FindData<MarbleData>(marbleData.code);
            int grade = itemData.GetAttribute(MarbleData.eInt.Grade);
            int itemIcon = itemData.GetAttribute(MarbleData.eInt.IconCode);
            int level;
            int exp;
            gameMgr.SysMarble.CalculateLevel(marbleData.exp, out level, out exp);
            int eqiupLvl = 1;
            int eqiupPart = Define.GetPartsIndexByCode(marbleData.code);
            TextData nmaeText = gameMgr.Database.FindData<TextData>(itemData.GetAttribute(MarbleData.eInt.NameTextCode));
            string equipName = nmaeText.GetAttribute(TextData.eStr.Text1);
            view._marbleA.SetItemState(marbleData.isEquip);
            view._marbleA._lbLevel.text = eqiupLvl.ToString();
            view._marbleA._lbParts.text = Define.GetTextParts(eqiupPart);
            view._marbleA._itemSlotView.SetMarbleViewData(itemIcon, grade, (int)level, 0);
            view._marbleA._itemNameView.SetNameWithGrade(equipName, grade);
            view._marbleA.gameObject.SetActive(true);
            view._noneMarble_A.SetActive(false);
        }
    }

    /// <summary>
    /// Same as slot A for _selectIndex2, with the slot level taken from GetLevel.
    /// </summary>
    private void TabComposition_SetCompositionMarbleSlotB()
    {
        UI2_MarbleCompositionTabView view = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        if (_selectIndex2 == -1)
        {
            view._marbleB.gameObject.SetActive(false);
            view._noneMarble_B.SetActive(true);
        }
        else
        {
            GameMgr gameMgr = GameMgr.Instance;
            SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
            LoadAllDataScript sysDB = GameMgr.Instance.Database;
            MyMarbleData marbleData = sysMarble.FindMarbleByIndex(_selectIndex2);
            MarbleData itemData = sysDB.FindData<MarbleData>(marbleData.code);
            int grade = itemData.GetAttribute(MarbleData.eInt.Grade);
            int itemIcon = itemData.GetAttribute(MarbleData.eInt.IconCode);
            int level;
            int exp;
            gameMgr.SysMarble.CalculateLevel(marbleData.exp, out level, out exp);
            int eqiupLvl = 1;
            int eqiupPart = Define.GetPartsIndexByCode(marbleData.code);
            TextData nmaeText = gameMgr.Database.FindData<TextData>(itemData.GetAttribute(MarbleData.eInt.NameTextCode));
            string equipName = nmaeText.GetAttribute(TextData.eStr.Text1);
            view._marbleB.SetItemState(marbleData.isEquip);
            view._marbleB._lbLevel.text = eqiupLvl.ToString();
            view._marbleB._lbParts.text = Define.GetTextParts(eqiupPart);
            view._marbleB._itemSlotView.SetMarbleViewData(itemIcon, grade, gameMgr.SysMarble.GetLevel(marbleData.exp), 0);
            view._marbleB._itemNameView.SetNameWithGrade(equipName, grade);
            view._marbleB.gameObject.SetActive(true);
            view._noneMarble_B.SetActive(false);
        }
    }

    /// <summary>
    /// Needs both slots; otherwise it shows the placeholder and disables the compose button. The
    /// result marble is looked up through slot A's CompositionCode attribute, its level comes from
    /// slot A's exp, and the level label shows a count of 1.
    /// </summary>
    private void TabComposition_SetCompositionMarbleSlotResult()
    {
        UI2_MarbleCompositionTabView view = m_view.tabList[TAB_COMPOSITION] as UI2_MarbleCompositionTabView;
        if (_selectIndex2 == -1 || _selectIndex == -1)
        {
            view._marbleResult.gameObject.SetActive(false);
            view._noneResultMarble.SetActive(true);
            view._btnComposition.GetComponent<UIButton>().isEnabled = false; ;
        }
        else
        {
            GameMgr gameMgr = GameMgr.Instance;
            SYSMgr_MarbleSocket sysMarble = GameMgr.Instance.SysMarble;
            LoadAllDataScript sysDB = GameMgr.Instance.Database;
            MyMarbleData marbleData = sysMarble.FindMarbleByIndex(_selectIndex);
            MarbleData itemData = sysDB.FindData<MarbleData>(marbleData.code);
            MarbleData resultItemData = sysDB.FindData<MarbleData>(itemData.GetAttribute(MarbleData.eInt.CompositionCode));
            int grade = resultItemData.GetAttribute(MarbleData.eInt.Grade);
            int itemIcon = resultItemData.GetAttribute(MarbleData.eInt.IconCode);
            int level = gameMgr.SysMarble.GetLevel(marbleData.exp);

            int eqiupLvl = 0;
            int count = 1;
            int eqiupPart = Define.GetPartsIndexByCode(marbleData.code);
            TextData nameText = gameMgr.Database.FindData<TextData>(resultItemData.GetAttribute(MarbleData.eInt.NameTextCode));
            string equipName = nameText.GetAttribute(TextData.eStr.Text1);
            view._marbleResult.SetItemState(false);
            view._marbleResult._lbLevel.text = count.ToString();
            view._marbleResult._lbParts.text = Define.GetTextParts(eqiupPart);
            view._marbleResult._itemSlotView.SetMarbleViewData(itemIcon, grade, level, 0);
            view._marbleResult._itemNameView.SetNameWithGrade(equipName, grade);
            view._marbleResult.gameObject.SetActive(true);
            view._noneResultMarble.SetActive(false);
            view._btnComposition.GetComponent<UIButton>().isEnabled = true; ;
        }
    }

    #endregion
    #region Inherit
    /// <summary>
    /// Returns if already shown. Data is rebuilt before the view becomes visible, and input is
    /// allowed at once rather than when the opening animation ends.
    /// </summary>
    public void Show()
    {
        if (m_view.gameObject.activeSelf)
        {
            return;
        }
        SetData();
        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, ShowComplete);
        IsActiveAble = true;
    }

    private void ShowComplete(ActiveAnimation anim)
    {

    }

    /// <summary>
    /// Input is blocked before the closing animation starts; DeActive runs when it ends.
    /// </summary>
    public void Hide()
    {
        if (!m_view.gameObject.activeSelf)
        {
            return;
        }
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    /// <summary>
    /// Tells Uimgr this view has finished hiding, then deactivates the root that Show checks.
    /// </summary>
    private void DeActive(ActiveAnimation anim)
    {
        Uimgr.HideComplete(ViewCode);
        m_view.gameObject.SetActive(false);
    }

    /// <summary>
    /// Re-enters the current tab, which also clears that tab's selection.
    /// </summary>
    public override void UIRefresh()
    {
        SetData();
    }
    
    /// <summary>
    /// Hands back navigation to the top bar controller with a null sender.
    /// </summary>
    public override void Back()
    {
        m_topViewController.Act_Back(null);
    }
    #endregion


}
