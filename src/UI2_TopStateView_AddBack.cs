/*
 * Keeps gold, cash, stamina and VIP level in a top bar up to date from the player held by
 * GameMgr.Instance, and exposes serialized back, charge, menu and chat button references for other
 * code to wire. OnEnable caches the current values, draws them and then sets IsInited. After that,
 * Update re-reads the values each frame and redraws only those that changed. Both methods do
 * nothing while GameMgr.Instance is null.
 */
using UnityEngine;
using Bleak;

public class UI2_TopStateView_AddBack : MonoBehaviour {
	#region SerializeField
	[SerializeField] private UILabel m_labelGold;
	[SerializeField] private UILabel m_labelCash;
	[SerializeField] private UI2_WidgetStamina m_widgetStamina;
	
	[SerializeField] private GameObject m_btnBack;
	[SerializeField] private GameObject m_btnGoldCharge;
	[SerializeField] private GameObject m_btnCashCharge;
	[SerializeField] private GameObject m_btnStaminaCharge;
	
	[SerializeField] private GameObject m_btnMenu;
	
	[SerializeField] private GameObject m_btnChating;
	
	public GameObject m_btnVIp;
	public UILabel m_labelVip;
	
	public UILabel LabelGold { get { return m_labelGold; } set { m_labelGold = value; } }
	public UILabel LabelCash { get { return m_labelCash; } set { m_labelCash = value; } }
	
	public GameObject BtnBack { get { return m_btnBack; } set { m_btnBack = value; } }
	public GameObject BtnGoldCharge { get { return m_btnGoldCharge; } set { m_btnGoldCharge = value; } }
	public GameObject BtnCashCharge { get { return m_btnCashCharge; } set { m_btnCashCharge = value; } }
	public GameObject BtnStaminaCharge { get { return m_btnStaminaCharge; } set { m_btnStaminaCharge = value; } }
	
	public GameObject BtnMenu { get { return m_btnMenu; } set { m_btnMenu = value; } }
	
	public GameObject BtnChating { get { return m_btnChating; } set { m_btnChating = value; } }

	#endregion

	int m_gold, m_cash;
	int m_stamina, m_maxStamina;
	int m_vipLevel;
	int m_remainTime;
	
	void OnEnable()
	{
		GameMgr gameMgr = GameMgr.Instance;
		if (gameMgr == null) return;	//튜토리얼 시작	//가능한 몇몇 초기화 상태
		m_gold = gameMgr.Player.CurrentMoney(false);
		m_cash = gameMgr.Player.CurrentMoney(true);
		m_stamina = gameMgr.Player.CurrentStamina;
		m_maxStamina = gameMgr.Player.MaxStamina;
		m_vipLevel = gameMgr.Player.UserBasicInfo.m_vipLevel;
		m_remainTime = gameMgr.Player.RemainTimeStaminaRecovery;
		
		SetGold(m_gold);
		SetCash(m_cash);
		SetStamina(m_stamina, m_maxStamina, m_remainTime);
		SetVIPLevel(m_vipLevel);
		
		// Set only after the cache is filled. On a first enable where GameMgr was missing it stays
		// false, so Update draws nothing until a later OnEnable finds the manager.
		IsInited = true;
	}
	
	bool IsInited = false;


	void Update()
	{
		GameMgr gameMgr = GameMgr.Instance;
		if (gameMgr == null) return;	//튜토리얼 시작	//가능한 몇몇 초기화 상태
		// Keeps Update from comparing against cache fields that were never filled from the player.
		if (IsInited == false) return;
		
		int gold = gameMgr.Player.CurrentMoney(false);
		int cash = gameMgr.Player.CurrentMoney(true);
		int stamina = gameMgr.Player.CurrentStamina;
		int maxStamina = gameMgr.Player.MaxStamina;
        float currentExp = gameMgr.Player.ExpProgress;
		int vipLevel = gameMgr.Player.UserBasicInfo.m_vipLevel;
		int remainTime = gameMgr.Player.RemainTimeStaminaRecovery;		

		if (gold != m_gold) {
			m_gold = gold;
			SetGold(gold);			
		}
		
		if (cash != m_cash) {
			m_cash = cash;
			SetCash(cash);
		}
		
		// The three stamina values feed one widget, so a change in any of them redraws it with all
		// three.
		if (stamina != m_stamina || maxStamina != m_maxStamina || remainTime != m_remainTime) {
			m_stamina = stamina;
			m_maxStamina = maxStamina;
			m_remainTime = remainTime;
			SetStamina(stamina, maxStamina, remainTime);
		}
		
		if (vipLevel != m_vipLevel)
		{
			m_vipLevel = vipLevel;
			SetVIPLevel(vipLevel);
		}
	}

	void SetGold(int gold)
	{
		// Example: 98765 shows as "98,765".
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
		// Argument order is cap, current value, then seconds until recovery.
		m_widgetStamina.SetData(max, stamina, remainSec);
	}
	

	void SetVIPLevel(int vipLevel)
	{
		// A negative level is ignored. Any other level must be a valid index into
		// Define.VIPColorText, whose entry colours the text up to the closing [-] tag.
		if (vipLevel < 0) return;
        m_labelVip.text = string.Format("[{0}]VIP{1}[-]", Define.VIPColorText[vipLevel], vipLevel.ToString());
    }
}
