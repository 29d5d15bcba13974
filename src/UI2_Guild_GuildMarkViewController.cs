/*
 * Lets the player pick a guild mark. Init gives each icon in m_markList the mark with number i + 1
 * and wires its tap. A tap finds the tapped icon's position, sends that number to the opening
 * screen's ChangeGuildMark and closes the window. Show and Hide play the open and close animations
 * and use IsActiveAble to shut off input while closing.
 */
using UnityEngine;

// 길드 마크 고르기 창: 고른 마크 번호(1부터)를 부른 화면의 ChangeGuildMark로 보낸다.
public class UI2_Guild_GuildMarkViewController : MonoUI2, UI2_Move {
    [SerializeField]
    private GameObject m_view;
    [SerializeField]
    private GameObject m_btnClose;
    [SerializeField]
    private UIIcon[] m_markList = new UIIcon[0];

    private GameObject m_parent;

    public override void Init() {
        UIEventListener.Get(m_btnClose).onClick = Act_Close;
        for (int i = 0; i < m_markList.Length; i++) {
            // The first icon gets mark number 1, not 0, matching the number sent on a tap.
            m_markList[i].SetIcon(Myutility.ConvertCodeToInt(Define.IC_MAIN_GUILDMARK, i + 1));
            UIEventListener.Get(m_markList[i].gameObject).onClick = Act_Mark;
        }

        Myutility.SafeActive(m_view, false);
        this.ViewCode = UI2_ViewCode.GUILD_MARKLIST;
    }

    public override bool ViewActiveSelf {
        get {
            return m_view.activeSelf;
        }
    }

    /// <summary>
    /// The opener has to be stored before a mark tap, since the choice is sent back to it.
    /// </summary>
    public void ShowView(GameObject g) {
        m_parent = g;
        Uimgr.ShowUI(ViewCode);
    }

    private void Act_Mark(GameObject g) {
        if (IsActiveAble == false) {
            return;
        }

        // The tapped object is matched against each icon; for the third icon (i = 2), mark 3 is
        // sent.
        for (int i = 0; i < m_markList.Length; i++) {
            if (m_markList[i].gameObject == g) {
                m_parent.SendMessage("ChangeGuildMark", i + 1);
                break;
            }
        }
        // The window closes after any tap that gets past the IsActiveAble check, even if no icon
        // matched.
        Uimgr.HideUI(ViewCode);
    }

    private void Act_Close(GameObject g) {
        if (IsActiveAble == false) {
            return;
        }

        Uimgr.HideUI(ViewCode);
    }

    #region Base Func
    public void Show() {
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
        // Input is turned off before the reverse animation, so a mark tapped during closing is
        // ignored.
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }
    /// <summary>
    /// Runs at the end of the close animation and reports the hide to Uimgr only after the view is
    /// off.
    /// </summary>
    void DeActive(ActiveAnimation anim) {
        m_view.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }
    public override void UIRefresh() {
    }

    public override void Back() {
        Act_Close(m_btnClose);
    }
    #endregion
}
