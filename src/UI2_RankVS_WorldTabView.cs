/*
 * Holds the inspector-assigned parts of the world ranking tab: a draggable list, seven buttons and
 * a week label. UI2_RankVSViewController wires six of the buttons (all except BtnGooglePlay),
 * fills the list from server pages and calls SetViewData when the week changes.
 */
using UnityEngine;

public class UI2_RankVS_WorldTabView : MonoBehaviour {
    [SerializeField]
    private UIDraggablePanel2 m_dragPanel = null;
    [SerializeField]
    private GameObject m_btnMyRank = null;
    [SerializeField]
    private GameObject m_btnIn100 = null;
    [SerializeField]
    private GameObject m_btnUp50 = null;
    [SerializeField]
    private GameObject m_btnDown50 = null;
    /// <summary>
    /// Exposed through BtnGooglePlay; Init_WoTab does not give it a click handler.
    /// </summary>
    [SerializeField]
    private GameObject m_btnGooglePlay = null;
    [SerializeField]
    private GameObject m_btnLastRank = null;
    [SerializeField]
    private GameObject m_btnReward = null;
    [SerializeField]
    private UILabel m_labelWeek = null;

    public UIDraggablePanel2 DragPanel {
        get { return m_dragPanel; }
        set { m_dragPanel = value; }
    }
    public GameObject BtnMyRank {
        get { return m_btnMyRank; }
        set { m_btnMyRank = value; }
    }
    public GameObject BtnIn100 {
        get { return m_btnIn100; }
        set { m_btnIn100 = value; }
    }
    public GameObject BtnUp50 {
        get { return m_btnUp50; }
        set { m_btnUp50 = value; }
    }
    public GameObject BtnDown50 {
        get { return m_btnDown50; }
        set { m_btnDown50 = value; }
    }

    public GameObject BtnGooglePlay {
        get { return m_btnGooglePlay; }
        set { m_btnGooglePlay = value; }
    }

    public GameObject BtnLastRank {
        get { return m_btnLastRank; }
        set { m_btnLastRank = value; }
    }

    public GameObject BtnReward {
        get { return m_btnReward; }
        set { m_btnReward = value; }
    }


    /// <summary>
    /// LASTWEEK shows localized text 1349, and every other type shows 1387; the controller calls
    /// this on tab selection and after each type switch.
    /// </summary>
    public void SetViewData(SYSMgr_Rank.RANKTYPE type) {
        if (type == SYSMgr_Rank.RANKTYPE.LASTWEEK) {
            m_labelWeek.text = SYSMgr_Localize.GetText(1349);
        } else {
            m_labelWeek.text = SYSMgr_Localize.GetText(1387);
        }
    }
}
