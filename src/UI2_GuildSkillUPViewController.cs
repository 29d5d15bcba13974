/*
 * Runs a guild skill upgrade panel. ShowView stores the calling object, shows the remaining skill
 * points (the total from guild level and contribution, minus the sum of every skill's level), and
 * fills a drag panel with one cell per guild skill. Pressing a cell either confirms and runs
 * SkillUpRoutine, or shows a description popup. The routine checks level, points and gold, spends
 * gold, sends its requests in order, and then calls ShowView again to redraw. Show and Hide play
 * the open and close animation and switch IsActiveAble, which every click handler checks first.
 */
using UnityEngine;
using System.Collections;

public class UI2_GuildSkillUPViewController : MonoUI2, UI2_Move {
    private const string LEVELFORMAT = "Lv.{0}";
    private const string MAXLEVEL = "MAX";
    #region Variables
    [SerializeField]
    private UI2_GuildSkillUPView m_view;
    #endregion

    /// <summary>
    /// Set only by ShowView. Hide sends it a "Reflesh" message, so ShowView must run before the
    /// view is hidden.
    /// </summary>
    private GameObject m_parent;

    /// <summary>
    /// ViewCode set here is the key passed to Uimgr for every show, hide and hide-complete call.
    /// </summary>
    public override void Init() {
        UIEventListener.Get(m_view.BtnClose).onClick = Act_Close;

        Myutility.SafeActive(m_view.gameObject, false);
        this.ViewCode = UI2_ViewCode.GUILD_SKILLLIST;
    }

#region properties

    public override bool ViewActiveSelf {
        get {
            return m_view.gameObject.activeSelf;
        }
    }

#endregion

#region event delegate
    /// <summary>
    /// The cell count is Define.SYS_GUILD_SKILLCOUNT. SetCell fills each cell and Act_Cell receives
    /// its clicks.
    /// </summary>
    private void Act_MakeCell() {
        m_view.DragPanel.Init2(Define.SYS_GUILD_SKILLCOUNT,
                               SetCell,
                               Act_Cell);
    }

    /// <summary>
    /// The cell index is also used as the skill index, so cell order follows the player's skill
    /// order. If no SkillTypeData matches the skill code, the name shown is empty.
    /// </summary>
    void SetCell(GameObject item, int index) {
		var skillCell = item.GetComponent<UI2_Guild_SkillController>();
        var skio = GameMgr.Instance.Player.GetSkill(index);
        skillCell.CellIndex = index;

        var skillTypeData = GameMgr.Instance.Database.FindData<SkillTypeData>(skio.skillCode);
        string skState = (skillTypeData==null) ? string.Empty : skillTypeData.GetText();

        var guildData = GameMgr.Instance.Guild.MyGuildInfoData;
        int level = skio.level;
        int nowValue = Define.SYS_GUILD_SKILLVALUE(index, level);
        // The next-level value is computed even for a skill at max level. Only the level label
        // changes there.
        int futureValue = Define.SYS_GUILD_SKILLVALUE(index, level+1);
        int needGold = Define.SYS_GUILD_GETGOLD_SKILLUP(level);
        int needGuildPoint = Define.SYS_GUILD_GETPOINT_SKILLUP(level);
        skillCell.View.SetViewData(skState, GetLevelText(level), nowValue, futureValue, needGold, needGuildPoint);
    }

    private string GetLevelText(int level) {
        // Level 10 is the cap, the same one SkillUpRoutine enforces. For example, 3 gives "Lv.3"
        // and 10 gives "MAX".
        if(level >= 10) {
            return MAXLEVEL;
        } else {
            return string.Format(LEVELFORMAT, level.ToString());
        }
    }

    /// <summary>
    /// Code 0 asks for upgrade confirmation and code 1 shows skill info. Any other code does
    /// nothing.
    /// </summary>
    void Act_Cell(int cellindex, int code) {
        if (IsActiveAble == false) {
            return;
        }

        if (code == 0) {
            // The upgrade coroutine starts only from the popup's callback, with ActComplete passed
            // along to TaskCoroutine.
            UI_PopupMgr.CreatePopup(string.Empty,
                                    SYSMgr_Localize.GetText(5097),
                                    string.Empty,
                                    SYSMgr_Localize.GetText(1495),
                                    SYSMgr_Localize.GetText(1424),
                () => { TaskCoroutine.StartCoroutine(this, ActComplete, this.SkillUpRoutine(cellindex)); });
        }
        else if(code == 1) {
            ShowAlertSkillInfoi(cellindex);
        }
    }
#endregion

#region public methods

    public void ShowView(GameObject g) {
        m_parent = g;
        int guildLevel = GameMgr.Instance.Guild.MyGuildInfoData.Level;
        int contribution = GameMgr.Instance.Player.GuildContributionPoint;
        // Each skill level costs one point. For example, if GetSkillPoint returns 12 and the
        // levels are 3, 2 and 0, then 5 are spent and 7 are shown. The result can be negative.
        int totalPoint = Define.GetSkillPoint(guildLevel, contribution);
        int spendPoint = 0;
        for(int i = 0, imax = Define.SYS_GUILD_SKILLCOUNT; i < imax; i++) {
            int level = GameMgr.Instance.Player.GetSkillLevel(i);
            spendPoint += level;
        }
        int remainPoint = totalPoint - spendPoint;
        m_view.LabelRemainPoint.text = remainPoint.ToString();

        // Cells are rebuilt on every call, so levels changed by SkillUpRoutine appear when it
        // calls back here.
        Act_MakeCell();
        Uimgr.ShowUI(ViewCode);
    }

#endregion

    private void Act_Close(GameObject g) {
        if (IsActiveAble == false) {
            return;
        }

        Uimgr.HideUI(ViewCode);
    }

    private void ShowAlertSkillInfoi(int skillIndex) {
        var skio = GameMgr.Instance.Player.GetSkill(skillIndex);
        int level = skio.level;

        // The description text is formatted with the skill's value at its current level.
        var skillVaue = Define.SYS_GUILD_SKILLVALUE(skillIndex, level);
        var skillTypeData = GameMgr.Instance.Database.FindData<SkillTypeData>(skio.skillCode);

        string skState = (skillTypeData==null) ? string.Empty : skillTypeData.GetText();
        string skDesc = (skillTypeData==null) ? string.Empty : skillTypeData.GetSkillText(skillVaue);
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),
                                string.Format("{0}\n{1}", skState, skDesc));
    }

    private IEnumerator SkillUpRoutine(int skillIndex) {
        GuildInfoData guildData = GameMgr.Instance.Guild.MyGuildInfoData;
        int haveGold = GameMgr.Instance.Player.CurrentMoney(false);
        int t_level = GameMgr.Instance.Player.GetSkillLevel(skillIndex);
        int needGold = Define.SYS_GUILD_GETGOLD_SKILLUP(t_level);

        int guildLevel = GameMgr.Instance.Guild.MyGuildInfoData.Level;
        int contribution = GameMgr.Instance.Player.GuildContributionPoint;
        int totalPoint = Define.GetSkillPoint(guildLevel, contribution);
        int spendPoint = 0;

        // The max-level check runs before the point check, so a maxed skill always gets the
        // max-level message.
        if (t_level >= 10) {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),
                                    SYSMgr_Localize.GetText(1762));
            yield break;
        }

        for (int i = 0, imax = Define.SYS_GUILD_SKILLCOUNT; i < imax; i++) {
            int level = GameMgr.Instance.Player.GetSkillLevel(i);
            spendPoint += level;
        }

        int remainPoint = totalPoint - spendPoint;
        // Zero or negative remaining points stop the upgrade before any gold is checked.
        if(remainPoint <= 0) {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),
                                    SYSMgr_Localize.GetText(1627));
            yield break;
        }
        
        // The cost is passed as a negative amount, asking whether gold can drop by needGold.
        bool enableLevelUp = GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, (-1) * needGold);

        if (enableLevelUp) {
            // Gold is deducted first, then the user info is requested, then the skill-up. The
            // local skill level rises only when the skill-up result is 1.
            yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(global::PlayerMgrScript.ActionSort.GUILDSKILL, DefineEnum.eCashType.GOLD, (-1) * needGold));

            using (var reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo()) {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
            }

            using (var reqAsync = GameMgr.Instance.Player.RequestGuildSkillUp(skillIndex)) {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult == 1) GameMgr.Instance.Player.GuildSkillUp(skillIndex);
            }
        }
        // This also runs when the gold check fails, so the panel is redrawn with no popup.
        ShowView(m_parent);
    }
    #region Base Func
    /// <summary>
    /// Returns early when already open, so the opening animation is not restarted. Input is enabled
    /// as soon as the animation starts.
    /// </summary>
    public void Show() {
        if(m_view.gameObject.activeSelf) {
            return;
        }
        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        IsActiveAble = true;
    }
    public void Hide() {
        if (!m_view.gameObject.activeSelf) {
            return;
        }
        // Input is disabled before the reverse animation, and the parent is told to refresh before
        // the view closes.
        IsActiveAble = false;
        m_parent.SendMessage("Reflesh");
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }
    /// <summary>
    /// Runs as the callback of the reverse animation, then reports hide completion to Uimgr.
    /// </summary>
    void DeActive(ActiveAnimation anim) {
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }
    public override void UIRefresh() {
    }

    /// <summary>
    /// Goes through Act_Close, so Back is ignored while IsActiveAble is false.
    /// </summary>
    public override void Back() {
        Act_Close(m_view.BtnClose);
    }
    #endregion
}
