/*
 * Top bar for battle, showing level, nickname, experience progress, gold, cash, stamina and a
 * clean point count taken from the player held by GameMgr.Instance. The nickname is written once
 * each time the component is enabled. Every other value is re-read each frame and written to its
 * label, the slider or the stamina widget, with no cached comparison. The display therefore
 * follows the player's values as they change.
 */
using UnityEngine;
using Bleak;

public class UI2_TopStateView_Battle : MonoBehaviour {
	
	
	#region SerializeField
	[SerializeField] private UILabel m_labelLevel;
    [SerializeField] private UILabel m_labelNickname;
    [SerializeField] private UILabel m_labelExpRate;
	[SerializeField] private UILabel m_labelExpRateShadow;
	[SerializeField] private UISlider m_sliderExpRate;

	[SerializeField] private UILabel m_labelGold;
	[SerializeField] private UILabel m_labelCash;
	[SerializeField] private UI2_WidgetStamina m_widgetStamina;
	[SerializeField] private UILabel m_labelCleanPoint;
	
	[SerializeField] private GameObject m_btnGoldCharge;
	[SerializeField] private GameObject m_btnCashCharge;
	[SerializeField] private GameObject m_btnStaminaCharge;
	
	[SerializeField] private GameObject m_btnMenu;
	
	[SerializeField] private GameObject m_btnChating;
	
	public UILabel LabelLevel { get { return m_labelLevel; } set { m_labelLevel = value; } }
    public UILabel LabelNickname { get { return m_labelNickname; } set { m_labelNickname = value; } }
    public UILabel LabelExpRate { get { return m_labelExpRate; } set { m_labelExpRate = value; } }
	public UISlider SliderExpRate { get { return m_sliderExpRate; } set { m_sliderExpRate = value; } }
	
	public UILabel LabelGold { get { return m_labelGold; } set { m_labelGold = value; } }
	public UILabel LabelCash { get { return m_labelCash; } set { m_labelCash = value; } }
	public UILabel LabelCleanPoint { get { return m_labelCleanPoint; } set { m_labelCleanPoint = value; } }
	
	public GameObject BtnGoldCharge { get { return m_btnGoldCharge; } set { m_btnGoldCharge = value; } }
	public GameObject BtnCashCharge { get { return m_btnCashCharge; } set { m_btnCashCharge = value; } }
	public GameObject BtnStaminaCharge { get { return m_btnStaminaCharge; } set { m_btnStaminaCharge = value; } }
	
	public GameObject BtnMenu { get { return m_btnMenu; } set { m_btnMenu = value; } }
	
	public GameObject BtnChating { get { return m_btnChating; } set { m_btnChating = value; } }
	
	#endregion
	
	void OnEnable()
	{
		GameMgr gameMgr = GameMgr.Instance;
		// Only the nickname is set on enable; Update never refreshes it.
		SetNickname(gameMgr.Player.GetNickName());
	}
	
	/// <summary>
	/// Unlike the other top bars, nothing is cached here, so every label and the slider are
	/// rewritten each frame whether or not the value changed.
	/// </summary>
	void Update()
	{
		GameMgr gameMgr = GameMgr.Instance;
		int gold = gameMgr.Player.CurrentMoney(false);
		int cash = gameMgr.Player.CurrentMoney(true);
		int stamina = gameMgr.Player.CurrentStamina;
		int maxStamina = gameMgr.Player.MaxStamina;
        float currentExp = gameMgr.Player.ExpProgress;
		int cp = gameMgr.Player.CleanPoint;
		int remainTime = gameMgr.Player.RemainTimeStaminaRecovery;
		
		SetLevel(gameMgr.Player.Level);
		SetGold(gold);
		SetCash(cash);
		SetStamina(stamina, maxStamina, remainTime);
		SetExp(currentExp);
		SetCleanPoint(cp);
	}

	
	void SetGold(int gold)
	{
		m_labelGold.text = gold.ToString("#,0");	
	}
	
	void SetCash(int cash)
	{
		m_labelCash.text = cash.ToString("#,0");	
	}

	void SetStamina(int stamina, int max)
	{
		m_widgetStamina.SetData(max, stamina, 0);
	}
	
	void SetStamina(int stamina, int max, int remainSec)
	{
		// The widget receives the cap first, then the current stamina, then the seconds left until
		// recovery.
		m_widgetStamina.SetData(max, stamina, remainSec);
	}
	
	void SetCleanPoint(int point)
	{
		// Uses the same grouping as gold and cash: 12000 shows as "12,000".
		m_labelCleanPoint.text = point.ToString("#,0");	
	}
	
	void SetLevel(int level)
	{
		// Example: level 7 shows as "Lv.7".
		m_labelLevel.text = string.Format( "Lv.{0}",level.ToString() );
	}
	
	void SetNickname(string nickname)
	{
		m_labelNickname.text = nickname;
	}
	
	void SetExp(float expRate)
	{
		// The label truncates to a whole percent: 0.999 becomes 99.9, which is cast to 99 and
		// shown as "99%". The slider gets the unscaled value.
		m_labelExpRate.text = string.Format("{0}%", (((int)(expRate * 100f)).ToString()) );
		m_sliderExpRate.Set(expRate, true);
	}
}
