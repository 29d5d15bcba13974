/*
 * Init wires the three buttons and starts the view hidden, and ShowView asks the UI manager to
 * show it. Close hides it. The VS button hides this view and the lounge, then shows the VS mode
 * view. The championship button sets the game mode before opening the championship info view.
 * Input is taken only after Show has finished and stops as soon as Hide begins.
 */
using UnityEngine;

// The popup that opens from the lounge's duel button: the player chooses the 1:1 duel or the championship.
public class UI2_DuelChoiceViewController : MonoUI2, UI2_Move
{
    [SerializeField] private GameObject m_view;
    [SerializeField] private GameObject m_btnClose;
    [SerializeField] private GameObject m_btnVSMode;
    [SerializeField] private GameObject m_btnChampionShip;

    public override void Init()
    {
        ViewCode = UI2_ViewCode.DUAL_SELECT;

        UIEventListener.Get(m_btnClose).onClick = Act;
        UIEventListener.Get(m_btnVSMode).onClick = Act;
        UIEventListener.Get(m_btnChampionShip).onClick = Act;

        Myutility.SafeActive(m_view, false);
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.activeSelf; }
    }

    public void ShowView()
    {
        Uimgr.ShowUI(ViewCode);
    }

    private void Act(GameObject g)
    {
        if (IsActiveAble == false)
            return;

        if (g == m_btnClose)
        {
            Uimgr.HideUI(ViewCode);
        }
        else if (g == m_btnVSMode)
        {
            Uimgr.HideUI(ViewCode, false);
            Uimgr.HideUI(UI2_ViewCode.MainLoungeView, false);
            Uimgr.ShowUI(UI2_ViewCode.VSMode);
        }
        else if (g == m_btnChampionShip)
        {
            Uimgr.HideUI(ViewCode, false);
            // The mode is set before the info view opens; that view puts it back to NONE when it
            // is closed or when loading its data fails.
            GameMgr.Instance.GameMode = DefineEnum.eGameMode.CHAMPIONSHIP;
            Uimgr.ShowUI(UI2_ViewCode.CHAMP_INFO);
        }
    }

    public void Show()
    {
        if (m_view.activeSelf)
            return;

        m_view.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        IsActiveAble = true;
    }

    public void Hide()
    {
        if (!m_view.activeSelf)
            return;

        // Input is blocked as soon as hiding starts, so no button acts during the reverse
        // animation.
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    private void DeActive(ActiveAnimation anim)
    {
        m_view.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }

    public override void UIRefresh()
    {
    }

    public override void Back()
    {
        // Back behaves exactly like the close button, including the IsActiveAble check.
        Act(m_btnClose);
    }
}
