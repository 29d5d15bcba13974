/*
 * Exposes the racing play screen's inspector-assigned widgets to its controller and plays its
 * feedback animations. The controller rotates the two public needle transforms. It also calls
 * SetCombo and SetJudge, which activate the matching animation and restart it from the beginning.
 */
using UnityEngine;

public class UI2_RacingPlayView : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ReadyCount;

    [SerializeField]
    private GameObject m_Control;

    [SerializeField]
    private GameObject m_btnStop;
    [SerializeField]
    private GameObject m_btnRight;
    [SerializeField]
    private GameObject m_btnLeft;

    [SerializeField]
    private UILabel m_labelSpeed;

	/// <summary>
	/// Rotated around z by the controller, the speed needle each frame and the fuel needle while it
	/// eases.
	/// </summary>
	public Transform _speedNeedle;
	public Transform _fuelNeedle;

	[SerializeField]
    private UILabel m_labelTime;
    
    [SerializeField]
    private UILabel m_labelRecord;

    [SerializeField]
    private Animation m_animCombo;

    [SerializeField]
    private UILabel m_labelCombo;

    /// <summary>
    /// One animation per judge grade, chosen by SetJudge.
    /// </summary>
    [SerializeField]
    private Animation m_animPerfect;
    [SerializeField]
    private Animation m_animGreat;
    [SerializeField]
    private Animation m_animGood;
    [SerializeField]
    private Animation m_animBad;
    [SerializeField]
    private Animation m_animMiss;

    public GameObject ReadyCount { get { return m_ReadyCount; } set { m_ReadyCount = value; } }
    public GameObject Control { get { return m_Control; } set { m_Control = value; } }
    public GameObject BtnStop { get { return m_btnStop; } set { m_btnStop = value; } }
    public GameObject BtnRight { get { return m_btnRight; } set { m_btnRight = value; } }
    public GameObject BtnLeft { get { return m_btnLeft; } set { m_btnLeft = value; } }
    public UILabel LabelSpeed { get { return m_labelSpeed; } set { m_labelSpeed = value; } }

    public UILabel LabelTime { get { return m_labelTime; } set { m_labelTime = value; } }
    public UILabel LabelRecord { get { return m_labelRecord; } set { m_labelRecord = value; } }


    public void SetSharkFury(int furyLevel)
    {
    }

    public void SetSpeedUpAnim(bool isPlay)
    {

    }

    public void SetHPChangeAnim(bool isUp, float percent)
    {

    }

    /// <summary>
    /// Stop before Play restarts the animation, so a new combo replays it even if the previous one
    /// is still running.
    /// </summary>
    public void SetCombo(int comboNum)
    {
        m_animCombo.gameObject.SetActive(true);
        m_labelCombo.text = string.Format("COMBO                               {0}", comboNum);
        m_animCombo.Stop();
        m_animCombo.Play();
    }

    /// <summary>
    /// Matches the five grade names exactly and case-sensitively; any other string plays nothing. A
    /// grade's object is activated here but not deactivated.
    /// </summary>
    public void SetJudge(string judge)
    {
        if (judge == "Perfect")
        {
            m_animPerfect.gameObject.SetActive(true);
            m_animPerfect.Stop();
            m_animPerfect.Play();
        }
        else if(judge == "Great")
        {
            m_animGreat.gameObject.SetActive(true);
            m_animGreat.Stop();
            m_animGreat.Play();
        }
        else if (judge == "Good")
        {
            m_animGood.gameObject.SetActive(true);
            m_animGood.Stop();
            m_animGood.Play();
        }
        else if (judge == "Bad")
        {
            m_animBad.gameObject.SetActive(true);
            m_animBad.Stop();
            m_animBad.Play();
        }
        else if (judge == "Miss")
        {
            m_animMiss.gameObject.SetActive(true);
            m_animMiss.Stop();
            m_animMiss.Play();
        }
    }
}
