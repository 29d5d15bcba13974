/*
 * A ranking screen that pages through leaderboard entries fetched from the server. Clicks go
 * through Act, which starts coroutines that send a request chosen by ViewCode (stage, racing, or
 * otherwise world raid), wait for it, and then call SetTable. SetTable reads the returned rank
 * indexes from GameMgr.Instance.Rank and rebuilds the drag panel. m_type, m_offset and
 * m_dataIndexList are the shared paging state, and they change only when a fetch returns entries
 * or ignoreNoData is set. Show opens on this week's top 100, and Hide plays the reverse animation
 * before DeActive deactivates the view and reports completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_RankViewController : MonoUI2, UI2_Move
{

    /// <summary>
    /// Serialized view that supplies the buttons, the drag panel and the open/close animation used
    /// throughout this controller.
    /// </summary>
    [SerializeField] UI2_RankStageView m_view;

    /// <summary>
    /// Reward sub-panel; it is initialised in Init, shown once a reward list request finishes, and
    /// hidden whenever this view hides.
    /// </summary>
    public UI2_RankRewardViewController m_rewardViewController;

    /// <summary>
    /// Lowest page start; ranks are requested from position 1 upward, so offsets are clamped to at
    /// least this value.
    /// </summary>
    private const int MINOFFSET = 1;

    /// <summary>
    /// Week whose ranking is on screen; only SetTable changes it, so the paging buttons keep
    /// requesting the week last shown.
    /// </summary>
    SYSMgr_Rank.RANKTYPE m_type;
    /// <summary>
    /// Rank position of the first loaded entry; it stays 0 until a page has loaded, and Up50 uses
    /// that 0 to do nothing.
    /// </summary>
    int m_offset = 0;
    /// <summary>
    /// Rank indexes for the loaded page; a cell index is a position in this list, and its Count
    /// sets where Down50 continues.
    /// </summary>
    List<int> m_dataIndexList = new List<int>();

    public override void Init()
    {
        // Every button shares Act, which tells them apart by comparing the clicked GameObject.
        UIEventListener.Get(m_view.BtnMyRank).onClick = Act;
        UIEventListener.Get(m_view.BtnIn100).onClick = Act;
        UIEventListener.Get(m_view.BtnUp50).onClick = Act;
        UIEventListener.Get(m_view.BtnDown50).onClick = Act;
        UIEventListener.Get(m_view.BtnLastRank).onClick = Act;
        UIEventListener.Get(m_view.BtnReward).onClick = Act;
        UIEventListener.Get(m_view.BtnClose).onClick = Act;
        m_rewardViewController.Init();
        // Starts hidden; Show is what activates the view.
        Myutility.SafeActive(m_view.gameObject, false);
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }

    void Act(GameObject g)
    {
        // IsActiveAble is cleared at the start of Hide and set at the end of Show, so clicks are
        // ignored while the view closes or is closed.
        if (!IsActiveAble)
            return;

        if (m_view.BtnMyRank == g)
        {
            StartCoroutine(ShowMyRank(m_type));
        }
        if (m_view.BtnIn100 == g)
        {
            StartCoroutine(IESetData(m_type, 1, 100));
        }
        if (m_view.BtnUp50 == g)
        {
            // Example: with m_offset 120, the request covers 50 ranks starting at 70; with
            // m_offset 30, 30 - 50 = -20 is clamped to 1.
            if (m_offset == 0)
                return;
            int offset = Mathf.Max(m_offset - 50, MINOFFSET);
            int count = 50;
            StartCoroutine(IESetData(m_type, offset, count));
        }
        if (m_view.BtnDown50 == g)
        {
            // Continues right after the loaded page: 100 entries from offset 1 make the next
            // request start at 101.
            int offset = m_offset + m_dataIndexList.Count;
            int count = 50;
            StartCoroutine(IESetData(m_type, offset, count));
        }
        if (m_view.BtnLastRank == g)
        {
            // Toggles between this week and last week; ignoreNoData is true so the table clears
            // and the week switches even when the other week is empty.
            SYSMgr_Rank.RANKTYPE type = m_type == SYSMgr_Rank.RANKTYPE.LASTWEEK ? SYSMgr_Rank.RANKTYPE.THISWEEK : SYSMgr_Rank.RANKTYPE.LASTWEEK;
            StartCoroutine(IESetData(type, 1, 100, true));
        }
        if (m_view.BtnReward == g)
        {
            StartCoroutine(GetRewardDataList());
        }
        if (g == m_view.BtnClose)
        {
            // Closing goes through Uimgr, not straight to Hide.
            Uimgr.HideUI(ViewCode, false);
        }
    }

    /// <summary>
    /// Loads the reward list for the current ranking kind and then opens the reward panel with the
    /// current week, whatever the request returned.
    /// </summary>
    IEnumerator GetRewardDataList()
    {
        // Sub-code index of the current stage; the world raid request does not take it.
        int stageIndex = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode);
        if (ViewCode == UI2_ViewCode.RANK_STAGE)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestStageRankRewardList(stageIndex))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        else if (ViewCode == UI2_ViewCode.RANK_RACING)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestRacingRankRewardList(stageIndex))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        else
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestWorldRaidRankRewardList())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        m_rewardViewController.ShowView(gameObject, m_type);
    }

    /// <summary>
    /// Resets to this week and loads ranks 1 to 100; both Show and UIRefresh use it.
    /// </summary>
    void SetData()
    {
        m_type = SYSMgr_Rank.RANKTYPE.THISWEEK;
        m_view.SetViewData(m_type);
        StartCoroutine(IESetData(m_type, 1, 100));
    }

    /// <summary>
    /// Fetches the player's own rank, then loads a 50-entry page that starts at that rank.
    /// </summary>
    IEnumerator ShowMyRank(SYSMgr_Rank.RANKTYPE type)
    {
        int stageIndex = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode);
        if (ViewCode == UI2_ViewCode.RANK_STAGE)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestStageRank(stageIndex))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        else if (ViewCode == UI2_ViewCode.RANK_RACING)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestYachtRank(stageIndex))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        else
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestWorldRaidMyRank())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }

        RankData data = GameMgr.Instance.Rank.GetMyRankDataWithStageCode(GameMgr.Instance.StageCode);
        // A rank of 0 means the player has no rank for that week. Example: rank 237 loads 50
        // entries starting at rank 237.
        int rank = m_type == SYSMgr_Rank.RANKTYPE.THISWEEK ? data.m_rank : data.m_lastWeekRank;
        if (rank != 0)
        {
            int offset = Mathf.Max(rank, MINOFFSET);
            int count = 50;
            StartCoroutine(IESetData(type, offset, count));
        }
        else
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1172), 0);
        }
    }

    IEnumerator IESetData(SYSMgr_Rank.RANKTYPE type, int offset, int count, bool ignoreNoData = false)
    {
        int stageIndex = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode);
        if (ViewCode == UI2_ViewCode.RANK_STAGE)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestStageListScore((byte)type, stageIndex, offset, count))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        else if (ViewCode == UI2_ViewCode.RANK_RACING)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestYachtListRecord((byte)type, stageIndex, offset, count))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        else
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestWorldRaidRankList((byte)type, offset, count))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        // Runs only after the request has finished, so SetTable reads the freshly received list.
        SetTable(type, offset, count, ignoreNoData);
    }

    /// <summary>
    /// Replaces the page state only when the fetched list is non-empty. Otherwise it keeps the
    /// previous page unless ignoreNoData is set, and it shows the no-data popup in both cases.
    /// </summary>
    void SetTable(SYSMgr_Rank.RANKTYPE type, int offset, int count, bool ignoreNoData = false)
    {
        int[] rankIndexes = GameMgr.Instance.Rank.GetListRank();
        if (rankIndexes != null && rankIndexes.Length != 0)
        {
            m_dataIndexList.Clear();
            m_dataIndexList.AddRange(rankIndexes);
            m_offset = offset;
            // Rebuilds the panel with one cell per index; SetCell fills each cell and Act_Cell
            // handles taps on it.
            m_view.DragPanel.Init2(m_dataIndexList.Count, SetCell, Act_Cell);
            // The header is refreshed only when the week actually changes.
            if (type != m_type)
            {
                m_type = type;
                m_view.SetViewData(m_type);
            }
        }
        else
        {
            if (ignoreNoData)
            {
                m_dataIndexList.Clear();
                m_offset = offset;
                m_view.DragPanel.Init2(0, SetCell, Act_Cell);
                if (type != m_type)
                {
                    m_type = type;
                    m_view.SetViewData(m_type);
                }
            }
            // The popup appears even when ignoreNoData has just cleared the table.
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1172), 0);
        }
    }

    /// <summary>
    /// Fills one cell by mapping its position through m_dataIndexList to the stored rank entry.
    /// </summary>
    void SetCell(GameObject item, int index)
    {
        UI2_RankListCellViewControlloer cell = item.GetComponent<UI2_RankListCellViewControlloer>();
        cell.CellIndex = index;
        RankListData data = GameMgr.Instance.Rank.GetRank(m_dataIndexList[index]);
        int rank = data.m_rank;
        string nickname = data.m_nickname;
        int level = data.m_level;
        long score = data.m_score;
        DefineEnum.eRecordType recordType;
        if (ViewCode == UI2_ViewCode.RANK_STAGE)
            recordType = DefineEnum.eRecordType.POINT;
        else if (ViewCode == UI2_ViewCode.RANK_RACING)
            recordType = DefineEnum.eRecordType.POINT;
        else
            recordType = DefineEnum.eRecordType.POINT;
        cell.View.SetViewData(rank, nickname, level, score, (int)recordType);
    }

    void Act_Cell(int cellindex, int code)
    {
        // Code 1 opens the tapped player's profile, but nothing happens while
        // IsCostumeResourceLoad reports true.
        if (code == 1)
        {
            if (GameMgr.Instance.IsCostumeResourceLoad(null))
                return;
            // The account id is stored before ShowUI so that the profile popup can read it when it
            // opens.
            GameMgr.Instance.VisitUserAccID = GameMgr.Instance.Rank.GetRank(m_dataIndexList[cellindex]).m_accID;
            UI2_ProfilePopupViewController.PROFILETYPE = 1;
            Uimgr.ShowUI(UI2_ViewCode.PROFILE_POPUP, null);
        }
    }

    public void Show()
    {
        // Opening an already visible view does nothing, so SetData is not run twice.
        if (m_view.gameObject.activeSelf)
            return;
        // Opening the ranking screen clears the pending rank-up alert count.
        NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.RANKUP);
        m_view.gameObject.SetActive(true);
        SetData();
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        IsActiveAble = true;
    }

    public void Hide()
    {
        if (!m_view.gameObject.activeSelf)
            return;
        // Input is disabled before the closing animation starts.
        IsActiveAble = false;
        m_rewardViewController.Hide();
        // When the reverse animation ends, DeActive runs and finishes the hide.
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);
        // Tells the UI manager that hiding is done, only after the view is inactive.
        Uimgr.HideComplete(ViewCode);
    }

    /// <summary>
    /// A refresh reloads this week's top 100 and drops the current page.
    /// </summary>
    public override void UIRefresh()
    {
        SetData();
    }

    public override void Back()
    {
        // The back action behaves exactly like the close button.
        Act(m_view.BtnClose);
    }
	
}
