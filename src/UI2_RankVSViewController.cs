/*
 * Runs the versus-mode ranking screen, which has a friend tab at index 0 and a world tab at index
 * 1. Init wires each tab's buttons to Act_FrTab or Act_WoTab and makes SetTab the tab action.
 * Selecting a tab resets it to this week and loads ranks 1 to 100. The friend list is fetched once
 * and then sliced locally by rank, while each world page is requested from the server. Both tabs
 * share m_type and m_dataIndexList, whose keys the cell callbacks resolve to rank records.
 * m_offset and m_woOffset hold the first rank of each tab's current page, and the Up50 and Down50
 * buttons page from that rank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_RankVSViewController : MonoUI2, UI2_Move {
    [SerializeField]
    private UI2_RankVSView m_view = null;
    /// <summary>
    /// Init calls this controller's Init, so it must be assigned before Init runs.
    /// </summary>
    public UI2_RankRewardViewController m_rewardViewController = null;

    private UI2_GeneralTabViewController m_tabController = null;


    /// <summary>
    /// Shared by both tabs; SetTab resets it to THISWEEK, and a successful load of another type
    /// switches it.
    /// </summary>
    private SYSMgr_Rank.RANKTYPE m_type;
    /// <summary>
    /// First rank of the friend page on screen; it is 0 only until the first friend load succeeds.
    /// </summary>
    private int m_offset;
    /// <summary>
    /// First rank of the world page on screen; it is 0 only until the first world load succeeds.
    /// </summary>
    private int m_woOffset;

    /// <summary>
    /// Holds the keys of the rows on screen for whichever tab loaded last; list cell i resolves to
    /// the record with key m_dataIndexList[i].
    /// </summary>
    private List<int> m_dataIndexList = new List<int>();

    #region 초기화
    private const int MINOFFSET = 1;

    public override void Init() {
        foreach (GeneralTabView tabView in m_view.TabList) {
            // Every tab gets its action before the tab controller is built from the same list.
            tabView.ActionFunction = SetTab;
        }
        m_tabController = new UI2_GeneralTabViewController(m_view.TabList);

        Init_FrTab();
        Init_WoTab();

        
        UIEventListener.Get(m_view.BtnClose).onClick = Act;

        m_rewardViewController.Init();

        // Starting hidden lets the activeSelf guard in Show allow the first open.
        Myutility.SafeActive(m_view.gameObject, false);
    }
    public override bool ViewActiveSelf {
        get { return m_view.gameObject.activeSelf; }
    }

    private void Act(GameObject g) {
        // Hide clears IsActiveAble before the close animation, so close clicks during that
        // animation are ignored.
        if (!IsActiveAble) {
            return;
        }
        Uimgr.HideUI(ViewCode);
    }

    private void SetTab(int i) {
        if (i == 0) {
            // The friend tab hides its reward button and fetches the friend list before showing
            // ranks 1 to 100.
            UI2_RankVS_FriendTabView Friend = m_view.TabList[0].View.GetComponent<UI2_RankVS_FriendTabView>();
            m_type = SYSMgr_Rank.RANKTYPE.THISWEEK;
            Friend.BtnReward.SetActive(false);
            Friend.SetViewData(m_type);
            StartCoroutine(Fr_IESetData());
        }
        if (i == 1) {
            UI2_RankVS_WorldTabView World = m_view.TabList[1].View.GetComponent<UI2_RankVS_WorldTabView>();
            m_type = SYSMgr_Rank.RANKTYPE.THISWEEK;
            World.SetViewData(m_type);
            // The world tab loads ranks 1 to 100 of this week straight from the server.
            StartCoroutine(IESet_WoTab(m_type, 1,100));
        }
    }

    #region 친구
    private void Init_FrTab() {
        m_offset = 0;
        UI2_RankVS_FriendTabView view = m_view.TabList[0].View.GetComponent<UI2_RankVS_FriendTabView>();

        UIEventListener.Get(view.BtnMyRank).onClick = Act_FrTab;
        UIEventListener.Get(view.BtnIn100).onClick = Act_FrTab;
        UIEventListener.Get(view.BtnUp50).onClick = Act_FrTab;
        UIEventListener.Get(view.BtnDown50).onClick = Act_FrTab;
        UIEventListener.Get(view.BtnLastRank).onClick = Act_FrTab;
        UIEventListener.Get(view.BtnReward).onClick = Act_FrTab;
    }

    private void Act_FrTab(GameObject g) {
        UI2_RankVS_FriendTabView Friend = m_view.TabList[0].View.GetComponent<UI2_RankVS_FriendTabView>();
        if (Friend.BtnMyRank == g) {
            // A result of -1 shows a popup instead of a page; any other result shows 50 rows
            // starting at that offset.
            int offset = GameMgr.Instance.Rank.GetMyVSFriendRankOffset(m_type);
            if (offset == -1) {
                UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1172));
                return;
            }
            FrTabSetTable(m_type, offset, 50);
        }
        if (Friend.BtnIn100 == g) {
            FrTabSetTable(m_type, 1, 100);
        }
        if (Friend.BtnUp50 == g) {
            // Up50 does nothing before the first load, and otherwise steps back 50 ranks, clamped
            // to 1: an offset of 120 gives 70, and 30 gives 1.
            if (m_offset == 0) {
                return;
            }
            FrTabSetTable(m_type, Mathf.Max(m_offset - 50, 1), 50);
        }
        if (Friend.BtnDown50 == g) {
            // Down50 starts right after the current page: offset 1 with 100 rows gives 101.
            FrTabSetTable(m_type, m_offset + m_dataIndexList.Count, 50);
        }
        if (Friend.BtnLastRank == g) {
            // Switches the week, THISWEEK to LASTWEEK and back; ignoreNoData lets the switch
            // happen even when that week is empty.
            SYSMgr_Rank.RANKTYPE reverseType = m_type == SYSMgr_Rank.RANKTYPE.LASTWEEK ? SYSMgr_Rank.RANKTYPE.THISWEEK : SYSMgr_Rank.RANKTYPE.LASTWEEK;
            FrTabSetTable(reverseType, 1, 100, true);
        }
    }

    private IEnumerator GetRewardDataList() {
        // The request is disposed after it finishes, and the popup then opens for the current
        // m_type.
        using (var reqAsync = GameMgr.Instance.Rank.RequestVSModeRankRewardList()) {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
        }
        m_rewardViewController.ShowView(gameObject, m_type);
    }

    private IEnumerator Fr_IESetData() {
        // The friend list is fully fetched before it is sliced, so FrTabSetTable reads complete
        // data.
        yield return StartCoroutine(GameMgr.Instance.Rank.NetRequestMyFriendVSRankList());
        FrTabSetTable(m_type, 1, 100);
    }

    private void FrTabSetTable(SYSMgr_Rank.RANKTYPE type, int offset, int count, bool ignoreNoData = false) {
        UI2_RankVS_FriendTabView Friend = m_view.TabList[0].View.GetComponent<UI2_RankVS_FriendTabView>();
        int[] list = GameMgr.Instance.Rank.GetListVsModeFreindRank(type, offset, count);
        // On data, the page replaces the shared key list, records its offset, rebuilds the panel
        // and relabels the week if the type changed. On no data, only a popup appears and the
        // state is kept, unless ignoreNoData also clears the list and switches the type first.
        if (list != null && list.Length > 0) {
            m_dataIndexList.Clear();
            m_dataIndexList.AddRange(list);

            m_offset = offset;
            Friend.DragPanel.Init2(m_dataIndexList.Count, FrTab_SetCell, FrTab_Act_Cell);
            if (type != m_type) {
                m_type = type;
                Friend.SetViewData(m_type);
            }
        } else {
            if (ignoreNoData) {
                m_dataIndexList.Clear();
                m_offset = offset;
                Friend.DragPanel.Init2(0, FrTab_SetCell, FrTab_Act_Cell);
                if (type != m_type) {
                    m_type = type;
                    Friend.SetViewData(m_type);
                }
               
            }
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1172));
        }

    }

    private void FrTab_SetCell(GameObject item, int index) {
        UI2_RankListCellViewControlloer cell = item.GetComponent<UI2_RankListCellViewControlloer>();
        cell.CellIndex = index;

        VSModeRankData data = GameMgr.Instance.Rank.FindFriendRank(m_dataIndexList[index]);
            

        // Both the rank and the win points come from this week's fields for THISWEEK and from last
        // week's fields for any other type.
        int rank = m_type == SYSMgr_Rank.RANKTYPE.THISWEEK ? data.fr_Rank : data.fr_lastRank;
        int winpoint;
        if (m_type == SYSMgr_Rank.RANKTYPE.THISWEEK) {
            winpoint = data.WinPoint;
        }
        else {
            winpoint = data.LastWeekWinPoint;
        }
        string nickname = data.Nickname;
        int level = data.Level;

        cell.View.SetViewData(rank, nickname, level, winpoint, 1);
    }

    private void FrTab_Act_Cell(int cellindex, int code) {
        // Code 0 is ignored. Code 1 opens the profile of that row's user, unless
        // IsCostumeResourceLoad() returns true, in which case nothing happens.
        if (code == 0) {
            return;
        }
        else if (code == 1) {


            if (GameMgr.Instance.IsCostumeResourceLoad()) {
                return;
            }

            // VisitUserAccID is set before ShowUI so the profile popup opens with this row's user.
            GameMgr.Instance.VisitUserAccID = GameMgr.Instance.Rank.FindFriendRank(m_dataIndexList[cellindex]).AccID;

            UI2_ProfilePopupViewController.PROFILETYPE = 1;
            Uimgr.ShowUI(UI2_ViewCode.PROFILE_POPUP);
        }
    }
    #endregion


    #region 월드
    private void Init_WoTab() {
        UI2_RankVS_WorldTabView view = m_view.TabList[1].View.GetComponent<UI2_RankVS_WorldTabView>();

        UIEventListener.Get(view.BtnMyRank).onClick = Act_WoTab;
        UIEventListener.Get(view.BtnIn100).onClick = Act_WoTab;
        UIEventListener.Get(view.BtnUp50).onClick = Act_WoTab;
        UIEventListener.Get(view.BtnDown50).onClick = Act_WoTab;
        UIEventListener.Get(view.BtnLastRank).onClick = Act_WoTab;
        UIEventListener.Get(view.BtnReward).onClick = Act_WoTab;
    }

    private void Act_WoTab(GameObject g) {
        UI2_RankVS_WorldTabView World = m_view.TabList[1].View.GetComponent<UI2_RankVS_WorldTabView>();
        if (World.BtnMyRank == g) {
            // Loads a page of 50 that starts at the player's own world rank.
            StartCoroutine(WoTab_ShowMyRank());
        }
        if (World.BtnIn100 == g) {
            StartCoroutine(IESet_WoTab(m_type, 1, 100));
        }
        if (World.BtnUp50 == g) {
            if (m_woOffset == 0) {
                return;
            }

            StartCoroutine(IESet_WoTab(m_type, Mathf.Max(m_woOffset - 50, 1), 50));
        }
        if (World.BtnDown50 == g) {
            StartCoroutine(IESet_WoTab(m_type, (m_woOffset + m_dataIndexList.Count), 50));
        }
        if (World.BtnLastRank == g) {
            SYSMgr_Rank.RANKTYPE reverseType = m_type == SYSMgr_Rank.RANKTYPE.LASTWEEK ? SYSMgr_Rank.RANKTYPE.THISWEEK : SYSMgr_Rank.RANKTYPE.LASTWEEK;
            StartCoroutine(IESet_WoTab(reverseType, 1, 100, true));
        }
        if (World.BtnReward == g) {
            // The reward popup can only be opened from the world tab's handler.
            StartCoroutine(GetRewardDataList());
        }
    }

    private IEnumerator WoTab_ShowMyRank() {
        // Requests the player's own world rank; the result is then read from VsRankData.
        using (var reqAsync = GameMgr.Instance.Rank.RequestVsModeRank(GameMgr.Instance.Player.AccID)) {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
        }

        VSModeRankData data = GameMgr.Instance.Rank.VsRankData;
        // Clamps the rank to at least 1: a rank of 0 gives an offset of 1, and 257 gives 257.
        int offset = UnityEngine.Mathf.Max(data.Rank, 1);

        int count = 50;

        yield return StartCoroutine(IESet_WoTab(m_type, offset, count));
    }

    private void Set_WoTab() {
        UI2_RankVS_WorldTabView World = m_view.TabList[1].View.GetComponent<UI2_RankVS_WorldTabView>();
            
        // Starts the same own-rank load as the BtnMyRank button.
        StartCoroutine(WoTab_ShowMyRank());
    }

    


    private IEnumerator IESet_WoTab(SYSMgr_Rank.RANKTYPE type, int offset, int count, bool ignoreNoData = false) {
        // The ranking type is sent to the server as a byte.
        using (var reqAsync = GameMgr.Instance.Rank.RequestVsModeRankList((byte)type, offset, count)) {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
        }

        // The table is built after the request ends, and the offset passed here becomes the
        // recorded page start.
        WoTabSetTable(type, offset, count, ignoreNoData);
    }

    private void WoTabSetTable(SYSMgr_Rank.RANKTYPE type, int offset, int count, bool ignoreNoData = false) {
        UI2_RankVS_WorldTabView World = m_view.TabList[1].View.GetComponent<UI2_RankVS_WorldTabView>();
        // Reads the rows from the rank manager's last world response, not by slicing, so offset
        // and count only reach the server request.
        int[] list = GameMgr.Instance.Rank.GetListVsModeRank();
        if (list != null && list.Length > 0) {
            m_dataIndexList.Clear();
            m_dataIndexList.AddRange(list);

            m_woOffset = offset;
            // Rebuilding the panel calls WoTab_SetCell for each row, which reads m_dataIndexList,
            // so the list is filled first.
            World.DragPanel.Init2(m_dataIndexList.Count, WoTab_SetCell, WoTab_Act_Cell);
            if (type != m_type) {
                m_type = type;
                World.SetViewData(m_type);
            }
        } else {
            if (ignoreNoData) {
                m_dataIndexList.Clear();
                m_woOffset = offset;
                World.DragPanel.Init2(0, WoTab_SetCell, WoTab_Act_Cell);
                if (type != m_type) {
                    m_type = type;
                    World.SetViewData(m_type);
                }
                
            }
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1172));
        }
    }

    private void WoTab_SetCell(GameObject item, int index) {
        UI2_RankListCellViewControlloer cell = item.GetComponent<UI2_RankListCellViewControlloer>();
        cell.CellIndex = index;

        // World rows always show Rank and WinPoint, whatever m_type is.
        VSModeRankListData data = GameMgr.Instance.Rank.FindVSmodeRank(m_dataIndexList[index]);
        
        int rank = data.Rank;

        string nickname = data.Nickname;
        int level = data.Level;
        int winpoint = data.WinPoint;

        cell.View.SetViewData(rank, nickname, level, winpoint, 1);
    }

    private void WoTab_Act_Cell(int cellindex, int code) {
        if (code == 0) {
            return;
        } else if (code == 1) {


            if (GameMgr.Instance.IsCostumeResourceLoad()) {
                return;
            }

            // Same profile flow as the friend tab, with the account resolved from the world
            // record.
            GameMgr.Instance.VisitUserAccID = GameMgr.Instance.Rank.FindVSmodeRank(m_dataIndexList[cellindex]).AccID;

            UI2_ProfilePopupViewController.PROFILETYPE = 1;
            Uimgr.ShowUI(UI2_ViewCode.PROFILE_POPUP);
        }
    }
    #endregion

    #endregion

    #region 보여주기/숨기기

    public void Show() {
        if (m_view.gameObject.activeSelf) {
            return;
        }

        // Opening the screen resets the RANKUP alert count.
        NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.RANKUP);

        m_view.gameObject.SetActive(true);
        // The view is activated before the first tab is selected, and that selection loads the
        // tab's data.
        m_tabController.Act_Tab(0);

        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        // Enables the close button only after the open has started.
        IsActiveAble = true;
    }

    public void Hide() {

        if (!m_view.gameObject.activeSelf) {
            return;
        }
            
        // IsActiveAble is cleared first so close and back are ignored during the close animation;
        // the reward popup closes too.
        IsActiveAble = false;
        m_rewardViewController.Hide();
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }


    private void DeActive(ActiveAnimation anim) {
        m_view.gameObject.SetActive(false);
        // Reports the close to Uimgr only after the view is inactive.
        Uimgr.HideComplete(ViewCode);
    }
    #endregion

    #region UI2_Move 구현

    public override void UIRefresh() {
        m_tabController.Act_Tab();
    }


    public override void Back() {
        // Routes through Act so the IsActiveAble guard also applies to back navigation.
        Act(m_view.BtnClose);
    }

    #endregion
}
