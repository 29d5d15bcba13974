/*
 * Show(type) stores the kind in m_type. ShowRoutine then requests that kind's banners, waits while
 * m_notice is updating, and asks Uimgr to show the screen only if at least one banner exists,
 * starting at index 0. SetBanner, the tap handler and UIRefresh all read m_type and m_index. Next
 * is hidden on the last banner, so the index never passes the count.
 */
using UnityEngine;
using System.Collections;

// The notice banners: asks the server for the banners of a kind, waits for their images, then shows
// them one by one; a tap on a banner opens its page, Next goes to the next one, Close ends.
public class UI2_NoticeViewController : MonoUI2, UI2_Move
{
    [SerializeField] private SYSMgr_Notice m_notice;

    [SerializeField] private GameObject m_view;
    [SerializeField] private GameObject m_btnClose;
    [SerializeField] private GameObject m_btnNext;
    [SerializeField] private UITexture m_texBanner;

    private SYSMgr_Notice.eNoticeType m_type;
    private int m_index;

    public override void Init()
    {
        ViewCode = UI2_ViewCode.Notice;

        UIEventListener.Get(m_btnClose).onClick = Act;
        UIEventListener.Get(m_btnNext).onClick = Act;
        UIEventListener.Get(m_texBanner.gameObject).onClick = Act;

        m_notice.Init();
        Myutility.SafeActive(m_view, false);
    }

    /// <summary>
    /// Init also runs from Awake, so the listeners and m_notice are ready before any Show(type).
    /// </summary>
    void Awake()
    {
        Init();
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.activeSelf; }
    }

    public void Show(SYSMgr_Notice.eNoticeType type)
    {
        m_type = type;
        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine()
    {
        using (RequestAsync reqAsync = m_notice.RequestBannerList(m_type))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            // A failed request ends here, and nothing shows.
            if (reqAsync.GetResult() != RequestAsync.RES_OK)
                yield break;
        }

        // Checks once per frame until the notice manager stops updating, so the banner textures
        // are ready before SetBanner reads them.
        while (m_notice.isUpdate)
            yield return null;

        if (m_notice.GetCountNotice(m_type) == 0)
            yield break;

        m_index = 0;
        SetBanner();
        Uimgr.ShowUI(ViewCode);
    }

    private void SetBanner()
    {
        m_texBanner.mainTexture = m_notice.GetBannerTexture(m_type, m_index);
        // Next shows only if another banner follows: with 3 banners it shows at indices 0 and 1
        // and is hidden at 2.
        Myutility.SafeActive(m_btnNext, m_index + 1 < m_notice.GetCountNotice(m_type));
    }

    private void Act(GameObject g)
    {
        if (IsActiveAble == false)
            return;

        if (g == m_btnClose)
        {
            Uimgr.HideUI(ViewCode);
        }
        else if (g == m_btnNext)
        {
            m_index++;
            SetBanner();
        }
        else if (g == m_texBanner.gameObject)
        {
            string url = m_notice.GetNoticeURL(m_type, m_index);
            // A banner without a link does nothing when tapped.
            if (!string.IsNullOrEmpty(url))
                Application.OpenURL(url);
        }
    }

    /// <summary>
    /// This Show only animates the view in; ShowRoutine's SetBanner has already set the banner.
    /// </summary>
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
        SetBanner();
    }

    public override void Back()
    {
        Act(m_btnClose);
    }
}
