/*
 * Runs the popup that puts a marble into an equipment item's socket. SetData(itemID) stores the
 * item, clears the selection, fills the item details, rebuilds the marble list and updates the
 * equip button. Picking a list cell records its index and enables the button. Equipping first
 * checks the marble's color against the colors of opened, empty sockets. On a match, a coroutine
 * calls the socket system and then reruns SetData; on a mismatch, a popup is shown. Show and Hide
 * animate the popup and toggle IsActiveAble, which gates button clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_MarbleSettingPopupViewController : MonoUI2, UI2_Move
{
    /** param : caller(장착 한 구슬 아이템 ID) */
    private long _itemID;

    private UI2_MarbleSettingPopupView m_view;
    /// <summary>
    /// Invoked only from the close button, after Hide has started.
    /// </summary>
    public System.Action _callback;

    public UI2_MarbleSettingPopupViewController()
    {
    }

    /// <summary>
    /// Maps a list cell index to the marble index used by SysMarble.FindMarbleByIndex. It is
    /// rebuilt on every SetMarbleWindow.
    /// </summary>
    List<int>   _marbleListIndex;
    /// <summary>
    /// Colors of sockets that are open (nonzero color) and hold no marble. SetSelected compares
    /// against this list.
    /// </summary>
    List<int>   reaminSocketcolor;
    /// <summary>
    /// The selected cell index, or -1 for none.
    /// </summary>
    int _selectIndex;

    const int MAXSELECT = 3;

    public override void Init()
    {
        m_view = new UI2_MarbleSettingPopupView().Init(
            Myutility.FindChildrenByPath(base.gameObject, "03_UI_POPUP_SOCKET"));

        _marbleListIndex = new List<int>();
        // The view must exist before InitAct, which registers handlers on its buttons.
        InitAct();

        reaminSocketcolor = new List<int>();

        // Starts hidden, so the first Show passes its activeSelf check.
        m_view.gameObject.SetActive (false);
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }

    void InitAct()
    {
        UIEventListener.Get(m_view.btnClose).onClick = Act;
        UIEventListener.Get(m_view.btnMarbleSet).onClick = Act;
    }

    void Act(GameObject g)
    {
        // IsActiveAble is cleared at the start of Hide, so clicks made during the closing
        // animation are ignored.
        if (!IsActiveAble)
            return;

        // 버튼 닫기
        if (m_view.btnClose == g)
        {
            Hide();

            if (_callback != null)
                _callback();
        }
        // 구슬 장착
        else if (m_view.btnMarbleSet == g)
        {
            Act_EquipMarble();
        }
    }

    void Act_EquipMarble()
    {
        // The equip button is disabled while _selectIndex is -1 (see SetEquipButtonState), so this
        // runs with a chosen cell.
        int result = SetSelected(_selectIndex);

        Myutility.Log("CellResult:" + result.ToString());

        // 현재 슬롯에 장착 가능
        if (result == 1)
        {
            // Equipping is async. ActComplete is passed to TaskCoroutine as the completion
            // handler.
            TaskCoroutine.StartCoroutine(this, ActComplete, IEEquipMarble());
        }
        // 장착 실패: 슬롯에 장착할 수 없는 구슬 타입
        else if (result == 3)
        {
            UI_PopupMgr.CreatePopup(
                SYSMgr_Localize.GetText(1316),  // "속성",
                SYSMgr_Localize.GetText(1921),  // "장착할 수 없는 속성입니다",
                0);
        }

    }

    /** 구슬 장착 코루틴 */
    IEnumerator IEEquipMarble()
    {
        IEResult result = new IEResult();
        // The selected marble goes in as a one-element array. The IEResult is not inspected before
        // the refresh below.
        yield return StartCoroutine(GameMgr.Instance.SysMarble.SetMarbleInSocket(result, _itemID, new long[] { SelectedMarbleID() }));

        // Reloads everything for the same item, which also clears the selection and disables the
        // equip button.
        SetData(_itemID);
    }

    public void SetData(long ID)
    {
        _itemID = ID;

        // 구슬 선택 초기화
        SelectReset();

        SetItemInfo();
        SetMarbleWindow();
        SetEquipButtonState();
    }

    long SelectedMarbleID()
    {
        SYSMgr_MarbleSocket system = GameMgr.Instance.SysMarble;
        // Turns the selected cell into the marble's ID via _marbleListIndex.
        return system.FindMarbleByIndex(_marbleListIndex[_selectIndex]).ID;
    }

    int GetMarbleColor(int marbleIndex)
    {
        SYSMgr_MarbleSocket marbleSys = GameMgr.Instance.SysMarble;
        LoadAllDataScript database = GameMgr.Instance.Database;

        int code = marbleSys.FindMarbleByIndex(marbleIndex).code;
        MarbleData data = database.FindData<MarbleData>(code);

        // The color attribute is the value matched against socket colors in SetSelected.
        return data.GetAttribute(MarbleData.eInt.Color);
    }


    /** 선택 초기화 */
    void SelectReset()
    {
        _selectIndex = -1;
    }

    bool IsSelected(int index)
    {
        return _selectIndex == index;
    }

    /** 장착 가능 CellResult 획득  1: 성공, 3: 장착할 수 없는 컬러 */
    int SetSelected(int index)
    {
        // arg : Color(MarbleData)
        int color = GetMarbleColor(_marbleListIndex[index]);

        // A match against any one free socket is enough; duplicate colors in the list change
        // nothing.
        for (int i = 0, max = reaminSocketcolor.Count; i < max; ++i)
        {
            if (color == reaminSocketcolor[i])
            {
                return 1;
            }
        }

        return 3;
    }


    void SetRemainSocketInfo(EquipSocket socket)
    {
        reaminSocketcolor.Clear();

        // With no socket info the list stays empty, so every marble then gets result 3.
        if (socket == null)
            return;

        for (int i = 0, max = socket.color.Length; i < max; ++i)
        {
            // Example: colors [2,0,3] with marbleIDs [0,0,555] leave [2]. The 0-color entry is
            // skipped, and the 3-color socket is filled. A color-2 marble then yields 1, and a
            // color-3 marble yields 3.
            if (socket.color[i] != 0 && socket.marbleID[i] == 0)
                reaminSocketcolor.Add(socket.color[i]);
        }
    }

    void SetItemInfo()
    {
        SYSMgr_Inventory system = GameMgr.Instance.Inventory;
        InventoryItemData invDatum = system.FindItemByID(_itemID, SYSMgr_Inventory.eItemType.EQUIP);
        // An unknown item ID leaves the detail view and the free-socket list as they were.
        if (invDatum == null)
            return;

        LoadAllDataScript database = GameMgr.Instance.Database;
        ItemData inDatum = database.FindData<ItemData>(invDatum.item_code);

        int iconCode = inDatum.GetAttribute(ItemData.eInt.IconCode);
        int grade = inDatum.GetAttribute(ItemData.eShort.Grade);

        int enchantCount = invDatum.enchantCount;
        int maxEnchant = inDatum.GetAttribute(ItemData.eShort.MaxEnchant);
        int remainCount = invDatum.remainCount;

        int level = inDatum.GetAttribute(ItemData.eShort.Level);

        int wearParts = Define.GetPartsIndexByCode(invDatum.item_code);

        // 소캣
        SYSMgr_MarbleSocket marbleSocket = GameMgr.Instance.SysMarble;
        EquipSocket equipSocket = GameMgr.Instance.SysMarble.FindSocketInfo(invDatum.itemID);
        int openSocket = equipSocket == null ? 0 : equipSocket.count;
        SocketInfo socketInfo = GameMgr.Instance.SysMarble.GetSoketInfo(invDatum.itemID);

        // Rebuilds the free-socket colors for this item, which later equip checks rely on.
        SetRemainSocketInfo(equipSocket);

        TextData itemText = database.FindData<TextData>(inDatum.GetAttribute(ItemData.eInt.TextCode));
        string name = itemText.GetAttribute(TextData.eStr.Text1);

        OptionData option = database.FindData<OptionData>(inDatum.GetAttribute(ItemData.eInt.OptionCode));
        // Fills the detail widget from inventory data (enchant and remaining counts) and table
        // data (icon, grade, name, level, options, sockets).
        m_view.detailInfo.ItemSlot.SetViewData
            (iconCode, grade, enchantCount, remainCount);
        m_view.detailInfo.ItemName.SetNameWithGrade( name, grade);
        m_view.detailInfo.SetLevel(level);
        m_view.detailInfo.SetWearParts(wearParts);
        m_view.detailInfo.SetStatuse(new ItemStateData(inDatum, option, enchantCount));
        m_view.detailInfo.SetSocket(socketInfo);
    }

    void SetMarbleWindow()
    {
        _marbleListIndex.Clear();
        // The list is replaced, not appended to, so cell indices always match the current marble
        // list.
        _marbleListIndex.AddRange(GameMgr.Instance.SysMarble.GetIndexListMarble(false));

        // The panel creates that many cells. It fills each through SetCellData_MarbleWindow and
        // reports clicks to ActCell_MarbleWindow.
        m_view.marbleListWindow.Init2(_marbleListIndex.Count, SetCellData_MarbleWindow, ActCell_MarbleWindow);
    }

    void SetCellData_MarbleWindow(GameObject item, int index)
    {
        GameMgr _game = GameMgr.Instance;
        UI2_ItemSlotCellViewController cell = item.GetComponent<UI2_ItemSlotCellViewController>();

        MyMarbleData myMarbleData = _game.SysMarble.FindMarbleByIndex(_marbleListIndex[index]);
        MarbleData marbleData = _game.Database.FindData<MarbleData>(myMarbleData.code);

        // If the marble has no table entry, the cell's visuals are left untouched, but its
        // selection and index are still set below.
        if (marbleData != null)
        {
            int grade = marbleData.GetAttribute(MarbleData.eInt.Grade);
            int iconCode = marbleData.GetAttribute(MarbleData.eInt.IconCode);

            int _myLvel;
            int _exp;
            // The level derived from experience is what the slot view shows.
            _game.SysMarble.CalculateLevel(myMarbleData.exp, out _myLvel, out _exp);

            int level = 1;
            int parts = Define.GetPartsIndexByCode(myMarbleData.code);

            TextData marbleText = _game.Database.FindData<TextData>(marbleData.GetAttribute(MarbleData.eInt.NameTextCode));
            string marbleName = marbleText.GetAttribute(TextData.eStr.Text1);

            cell.View.SetItemState(myMarbleData.isEquip);
            cell.View._lbLevel.text = level.ToString();
            cell.View._lbParts.text = Define.GetTextParts(parts);

            cell.View._itemSlotView.SetMarbleViewData(iconCode, grade, _myLvel, 0);
            cell.View._itemNameView.SetNameWithGrade(marbleName, grade);
            cell.View.SetSocketData(null);
        }

        // Highlight follows _selectIndex, so after SelectReset no cell is shown as selected.
        cell.SetSelect(IsSelected(index));
        cell.CellIndex = index;
    }

    void ActCell_MarbleWindow(int cellIndex, int code)
    {
        // Only the cell index is used; the code argument is ignored.
        _selectIndex = cellIndex;
        m_view.marbleListWindow.SelectTabItem(_selectIndex);

        SetEquipButtonState();
    }

    /** 장착 버튼 상태 설정 */
    void SetEquipButtonState()
    {
        // Enabled exactly when a cell is selected.
        m_view.btnMarbleSet.GetComponent<UIButton>().isEnabled = !(_selectIndex == -1);
    }

    #region IF_PopUP implementation

    public void Show()
    {
        // Calling Show again while visible does not restart the animation.
        if (m_view.gameObject.activeSelf)
            return;

        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        // Clicks are accepted only after Show has been called.
        IsActiveAble = true;
    }

    public void Hide()
    {
        if (!m_view.gameObject.activeSelf)
            return;

        // Blocks input first, then plays the animation in reverse; DeActive deactivates the object
        // when it ends.
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);
    }

    #endregion

    public override void UIRefresh()
    {
        // Reloads from the stored item ID, so it relies on an earlier SetData.
        SetData(_itemID);
    }

    public override void Back()
    {
    }


}
