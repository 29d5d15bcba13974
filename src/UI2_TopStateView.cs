/*
 * Shows the player's level, nickname, gold, cash, stamina, experience progress and VIP level in a
 * top status bar, reading every value from the player held by GameMgr.Instance. OnEnable reads all
 * of these except the nickname into cache fields and pushes each one to its widget. Update then
 * reads them again each frame and redraws only those that differ from the cache, updating the
 * cache first. The nickname is drawn only when outside code calls SetView. Small private setters
 * do the formatting, each writing one label, the slider or the stamina widget.
 */
using UnityEngine;
using Bleak;

public class UI2_TopStateView : MonoBehaviour {
	#region SerializeField
	[SerializeField] private UILabel m_labelLevel;
	[SerializeField] private UILabel m_labelNickname;
	[SerializeField] private UILabel m_labelExpRate;
	[SerializeField] private UILabel m_labelExpRateShadow;
	[SerializeField] private UISlider m_sliderExpRate;

	[SerializeField] private UILabel m_labelGold;
	[SerializeField] private UILabel m_labelCash;
	[SerializeField] private UI2_WidgetStamina m_widgetStamina;
	
	[SerializeField] private GameObject m_btnGoldCharge;
	[SerializeField] private GameObject m_btnCashCharge;
	[SerializeField] private GameObject m_btnStaminaCharge;
	
	[SerializeField] private GameObject m_btnMail;
	[SerializeField] private GameObject m_btnMenue;
	[SerializeField] private GameObject m_btnChating;
	
	public GameObject m_btnVIp;
	public UILabel m_labelVip;

	
	public UILabel LabelLevel { get { return m_labelLevel; } set { m_labelLevel = value; } }
	public UILabel LabelNickname { get { return m_labelNickname; } set { m_labelNickname = value; } }
	public UILabel LabelExpRate { get { return m_labelExpRate; } set { m_labelExpRate = value; } }
	public UISlider SliderExpRate { get { return m_sliderExpRate; } set { m_sliderExpRate = value; } }
	
	public UILabel LabelGold { get { return m_labelGold; } set { m_labelGold = value; } }
	public UILabel LabelCash { get { return m_labelCash; } set { m_labelCash = value; } }
	
	public GameObject BtnGoldCharge { get { return m_btnGoldCharge; } set { m_btnGoldCharge = value; } }
	public GameObject BtnCashCharge { get { return m_btnCashCharge; } set { m_btnCashCharge = value; } }
	public GameObject BtnStaminaCharge { get { return m_btnStaminaCharge; } set { m_btnStaminaCharge = value; } }
	
	public GameObject BtnMail { get { return m_btnMail; } set { m_btnMail = value; } }
	public GameObject BtnMenue { get { return m_btnMenue; } set { m_btnMenue = value; } }
	public GameObject BtnChating { get { return m_btnChating; } set { m_btnChating = value; } }
	
	#endregion
	

	public void SetView()
	{
		GameMgr gameMgr = GameMgr.Instance;
		SetNickname(gameMgr.Player.GetNickName());
	}

	/// <summary>
	/// Seeds the cache so that Update redraws only values that change after enabling. Unity runs
	/// OnEnable before the first Update of an enabled component, so the comparisons never start
	/// from default zeros.
	/// </summary>
	void OnEnable()
	{
		GameMgr gameMgr = GameMgr.Instance;
		m_level = gameMgr.Player.Level;
		m_gold = gameMgr.Player.CurrentMoney(false);
		m_cash = gameMgr.Player.CurrentMoney(true);
		m_stamina = gameMgr.Player.CurrentStamina;
		m_maxStamina = gameMgr.Player.MaxStamina;		
        m_currentExp = gameMgr.Player.ExpProgress;
		m_vipLevel = gameMgr.Player.UserBasicInfo.m_vipLevel;
		m_remainTime = gameMgr.Player.RemainTimeStaminaRecovery;
		
		SetLevel(m_level);
		SetGold(m_gold);
		SetCash(m_cash);
		SetStamina(m_stamina, m_maxStamina, m_remainTime);
		SetExp(m_currentExp);
		SetVIPLevel(m_vipLevel);
	}
	
	/// <summary>
	/// Last values drawn; Update compares fresh player values against these to skip redundant label
	/// writes.
	/// </summary>
	int m_level, m_gold, m_cash;
	int m_stamina, m_maxStamina;
	float m_currentExp;
	int m_vipLevel;
	int m_remainTime;

	void Update()
	{
		GameMgr gameMgr = GameMgr.Instance;
		int level = gameMgr.Player.Level;
		int gold = gameMgr.Player.CurrentMoney(false);
		int cash = gameMgr.Player.CurrentMoney(true);
		int stamina = gameMgr.Player.CurrentStamina;
		int maxStamina = gameMgr.Player.MaxStamina;
        float currentExp = gameMgr.Player.ExpProgress;
		int vipLevel = gameMgr.Player.UserBasicInfo.m_vipLevel;
		int remainTime = gameMgr.Player.RemainTimeStaminaRecovery;
		
		if (level != m_level) {
			m_level = level;
			SetLevel(level);
		}
		
		if (gold != m_gold) {
			m_gold = gold;
			SetGold(gold);
		}
		
		if (cash != m_cash) {
			m_cash = cash;
			SetCash(cash);
		}
		
		// Stamina, its cap and the recovery countdown share one widget, so a change in any of the
		// three redraws all three together.
		if (stamina != m_stamina || maxStamina != m_maxStamina || remainTime != m_remainTime) {
			m_stamina = stamina;
			m_maxStamina = maxStamina;
			m_remainTime = remainTime;
			SetStamina(stamina, maxStamina, remainTime);
		}
		
		// The floats are compared exactly, so any change in progress, however small, redraws both
		// the label and the slider.
		if (currentExp != m_currentExp) {
			m_currentExp = currentExp;
			SetExp(currentExp);
		}
		
		if (vipLevel != m_vipLevel) {
			m_vipLevel = vipLevel;
			SetVIPLevel(vipLevel);
		}
	}

	
	void SetGold(int gold)
	{
		// Example: 1234567 becomes "1,234,567" and 0 becomes "0"; the group separator follows the
		// current culture.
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
		// The widget takes the cap first, then the current value, then the seconds left until
		// recovery.
		m_widgetStamina.SetData(max, stamina, remainSec);
	}
	
	void SetLevel(int level)
	{
		m_labelLevel.text = string.Format( "Lv.{0}",level.ToString() );
	}
	
	void SetNickname(string nickname)
	{
		m_labelNickname.text = nickname;
	}
	
	void SetExp(float expRate)
	{
		// The rate is multiplied by 100 and truncated, not rounded: 0.456 gives 45.6, which is
		// cast to 45 and shown as "45%".
		m_labelExpRate.text = string.Format("{0}%", (((int)(expRate * 100f)).ToString()) );
		m_sliderExpRate.Set(expRate, true);
	}
	
	void SetVIPLevel(int vipLevel)
	{
		// A negative level leaves the label unchanged. Any other level indexes
		// Define.VIPColorText, so it must be below that table's length; the NGUI markup colours
		// the text with that entry, and [-] ends the colour.
		if (vipLevel < 0) return;
        m_labelVip.text = string.Format("[{0}]VIP{1}[-]", Define.VIPColorText[vipLevel], vipLevel.ToString());
	}
}
