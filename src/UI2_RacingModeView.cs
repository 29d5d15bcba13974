/*
 * Holds the references of the racing mode screen: the top bar; the left, right, rank and start
 * buttons; and labels for the yacht's name, max speed, HP, the player's and the world record, and
 * the remain, max and VIP bonus counts. There are getters only, so a controller can bind taps and
 * write text, but every reference comes from the serialized fields.
 */
using UnityEngine;

public class UI2_RacingModeView : MonoBehaviour
{
    [SerializeField] private UI2_TopStateView_AddBack m_topView;
    /// <summary>
    /// These four buttons are exposed as objects so a listener can be attached to each.
    /// </summary>
    [SerializeField] private GameObject m_btnLeft;
    [SerializeField] private GameObject m_btnRight;
    [SerializeField] private GameObject m_btnRank;
    [SerializeField] private GameObject m_btnStart;
    [SerializeField] private UILabel m_labelYachtName;
    [SerializeField] private UILabel m_labelMaxSpeed;
    [SerializeField] private UILabel m_labelHP;
    [SerializeField] private UILabel m_labelMyRecord;
    [SerializeField] private UILabel m_labelWorldRecord;
    [SerializeField] private UILabel m_labelRemainCount;
    [SerializeField] private UILabel m_labelMaxCount;
    [SerializeField] private UILabel m_labelVIPBonusCount;

    /// <summary>
    /// The top bar, including its back button.
    /// </summary>
    public UI2_TopStateView_AddBack TopView { get { return m_topView; } }
    public GameObject BtnLeft { get { return m_btnLeft; } }
    public GameObject BtnRight { get { return m_btnRight; } }
    public GameObject BtnRank { get { return m_btnRank; } }
    public GameObject BtnStart { get { return m_btnStart; } }
    public UILabel LabelYachtName { get { return m_labelYachtName; } }
    public UILabel LabelMaxSpeed { get { return m_labelMaxSpeed; } }
    public UILabel LabelHP { get { return m_labelHP; } }
    public UILabel LabelMyRecord { get { return m_labelMyRecord; } }
    public UILabel LabelWorldRecord { get { return m_labelWorldRecord; } }
    public UILabel LabelRemainCount { get { return m_labelRemainCount; } }
    public UILabel LabelMaxCount { get { return m_labelMaxCount; } }
    public UILabel LabelVIPBonusCount { get { return m_labelVIPBonusCount; } }
}
