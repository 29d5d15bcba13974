/*
 * Lists the guild's pending join requests and answers them. ShowView keeps the opening screen,
 * builds the list from the guild manager's request keys and asks Uimgr to show this view. A tap on
 * a cell starts a server request that accepts it on code 0 and rejects it on any other code. After
 * the server answers 1, the request is dropped locally and the list is rebuilt. Show and Hide play
 * the open and close animations, and IsActiveAble shuts off input while the view closes; closing
 * also sends "Reflesh" to the opening screen.
 */
using System.Collections;
using UnityEngine;

// 길드 가입 신청 목록 창: 셀마다 0 수락, 1 거절.
public class UI2_GuildJoinListViewController : MonoUI2, UI2_Move {
    [SerializeField]
    private GameObject m_view;
    [SerializeField]
    private GameObject m_btnClose;
    [SerializeField]
    private GameObject m_objectNone;
    [SerializeField]
    private UIDraggablePanel2 m_dragPanel;

    private GameObject m_parent;
    /// <summary>
    /// Keys of the pending requests, in display order: cell N shows the request keyed by
    /// m_indexList[N]. It starts empty so its Length can be read before the first fill.
    /// </summary>
    private int[] m_indexList = new int[0];

    public override void Init() {
        UIEventListener.Get(m_btnClose).onClick = Act_Close;

        Myutility.SafeActive(m_view, false);
        this.ViewCode = UI2_ViewCode.GUILD_JOINLIST;
    }

    public override bool ViewActiveSelf {
        get {
            return m_view.activeSelf;
        }
    }

    /// <summary>
    /// The opener is stored here because Hide later sends "Reflesh" to it.
    /// </summary>
    public void ShowView(GameObject g) {
        m_parent = g;
        SetList();
        Uimgr.ShowUI(ViewCode);
    }

    private void SetList() {
        m_indexList = GameMgr.Instance.Guild.GetListJoinRequestList();
        // The "none" marker shows only when there are zero requests.
        Myutility.SafeActive(m_objectNone, m_indexList.Length == 0);
        // The panel gets the cell count, the fill callback and the tap callback; each rebuild
        // replaces the old cells.
        m_dragPanel.Init2(m_indexList.Length, SetCell, Act_Cell);
    }

    void SetCell(GameObject item, int index) {
        UI2_FriendRequestCellViewController cell = item.GetComponent<UI2_FriendRequestCellViewController>();
        cell.CellIndex = index;

        // m_indexList[index] is a request key for the guild manager, not a position in its list.
        UserSimpleData data = GameMgr.Instance.Guild.FindRequestUserData(m_indexList[index]);
        cell.View.SetViewData(data.NickName, data.Licence, data.Level);
        cell.View.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(data.AccID));
    }

    void Act_Cell(int cellindex, int code) {
        if (IsActiveAble == false) {
            return;
        }

        // The request key is read now, before the routine runs. Code 0 means accept and any other
        // code means reject.
        TaskCoroutine.StartCoroutine(this, ActComplete, AnswerRoutine(m_indexList[cellindex], code == 0));
    }

    private IEnumerator AnswerRoutine(int index, bool allow) {
        SYSMgr_Guild guild = GameMgr.Instance.Guild;
        int guildID = GameMgr.Instance.Player.GuildID;
        int accID = guild.FindRequestUserData(index).AccID;

        // Both request kinds go through one using block, so the request is disposed on every path
        // out of it, including the early yield break.
        using (RequestAsync reqAsync = allow ? guild.RequestJoinAllow(guildID, accID) : guild.RequestJoinReject(guildID, accID)) {
            yield return NetworkManager.WaitRequest(reqAsync);
            // A result other than 1 ends the routine here, so the local list and the cells stay as
            // they were.
            if (reqAsync.GetResult() != 1) {
                yield break;
            }
        }

        // The request is removed only after the server accepted the answer. SetList then rebuilds
        // the cells, and the indexes of the requests below it move up by one.
        guild.RemoveRequestJoinList(index);
        SetList();
    }

    private void Act_Close(GameObject g) {
        if (IsActiveAble == false) {
            return;
        }

        Uimgr.HideUI(ViewCode);
    }

    #region Base Func
    public void Show() {
        // Returns early when already open, so a second Show does not replay the animation.
        if (m_view.activeSelf) {
            return;
        }
        m_view.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        IsActiveAble = true;
    }
    public void Hide() {
        if (!m_view.activeSelf) {
            return;
        }
        // Input is turned off before the close animation starts, so taps during the animation are
        // ignored.
        IsActiveAble = false;
        m_parent.SendMessage("Reflesh");
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }
    /// <summary>
    /// Runs when the reverse animation ends: it deactivates the view and only then tells Uimgr the
    /// hide is complete.
    /// </summary>
    void DeActive(ActiveAnimation anim) {
        m_view.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }
    public override void UIRefresh() {
    }

    /// <summary>
    /// Back follows the same path as the close button, including the IsActiveAble check.
    /// </summary>
    public override void Back() {
        Act_Close(m_btnClose);
    }
    #endregion
}
