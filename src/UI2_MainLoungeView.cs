/*
 * Holds references to the main lounge screen's widgets: the top status view, the buttons for menus
 * and game modes, alert markers, raid display parts and several grids. It contains no logic, and
 * other code reads these references to attach handlers or change what is shown. Most entries are
 * private serialized fields behind get/set properties. The later entries are public fields used
 * directly, and some of them also carry SerializeField.
 */
using UnityEngine;

public class UI2_MainLoungeView : MonoBehaviour {
	
	[SerializeField] private UI2_TopStateView m_topView;
	public UI2_TopStateView TopView{
		set{m_topView = value;} 
		get{return m_topView;}
	}
	
	[SerializeField] private GameObject m_btnNotice;
	public GameObject BtnNotice{
		set{m_btnNotice = value;} 
		get{return m_btnNotice;}
	}
	
	[SerializeField] private GameObject m_btnQuest;
	public GameObject BtnQuest{
		set{m_btnQuest = value;} 
		get{return m_btnQuest;}
	}
	
	[SerializeField] private GameObject m_btnRank;
	public GameObject BtnRank{
		set{m_btnRank = value;} 
		get{return m_btnRank;}
	}
	
	[SerializeField] private GameObject m_btnInventory;
	public GameObject BtnInventory{
		set{m_btnInventory = value;} 
		get{return m_btnInventory;}
	}
	
	[SerializeField] private GameObject m_btnAquarium;
	public GameObject BtnAquarium{
		set{m_btnAquarium = value;} 
		get{return m_btnAquarium;}
	}

	//친구
	[SerializeField] public UIGrid _freindAlertGrid;

	[SerializeField] private GameObject m_btnFreind;
	public GameObject BtnFreind{
		set{m_btnFreind = value;} 
		get{return m_btnFreind;}
	}

	
	[SerializeField] private GameObject m_btnGuild;
	public GameObject BtnGuild{
		set{m_btnGuild = value;} 
		get{return m_btnGuild;}
	}

	[SerializeField] private GameObject m_btnLotto;
	public GameObject BtnLotto{
		set{m_btnLotto = value;} 
		get{return m_btnLotto;}
	}
	
	[SerializeField] private GameObject m_btnShop;
	public GameObject BtnShop{
		set{m_btnShop = value;} 
		get{return m_btnShop;}
	}

	[SerializeField] private GameObject m_btnSingleMode;
	public GameObject BtnSingleMode{
		set{m_btnSingleMode = value;} 
		get{return m_btnSingleMode;}
	}
	
	[SerializeField] private GameObject m_btnVSMode;
	public GameObject BtnVSMode{
		set{m_btnVSMode = value;} 
		get{return m_btnVSMode;}
	}

	//레이싱 모드
	[SerializeField] private GameObject m_btnRacingMode;
	public GameObject BtnRacingMode{
		set{m_btnRacingMode = value;} 
		get{return m_btnRacingMode;}
	}

	//랭킹보상
	[SerializeField] private GameObject[] m_btnRankRewardList;
	public GameObject[] BtnRankRewardList{
		set{m_btnRankRewardList = value;} 
		get{return m_btnRankRewardList;}
	}

	/// <summary>
	/// The grid is named for rank rewards and is exposed separately from the button array.
	/// </summary>
	[SerializeField] private UIGrid m_gridRankReward;
	public UIGrid GridRankReward {
		set {
			m_gridRankReward = value;
		} 
		get { return m_gridRankReward; }
	}

	[SerializeField] private GameObject m_btnVSAlert;
	public GameObject BtnVSAlert {
		set {
			m_btnVSAlert = value;
		} 
		get {
			return m_btnVSAlert;
		}
	}

	/// <summary>
	/// The raid entries form one group: the button, its alert object, an icon, and a label for the
	/// raid fish name.
	/// </summary>
	[SerializeField] private GameObject m_btnRaid;
	public GameObject BtnRaid {
		set {
			m_btnRaid = value;
		} 
		get {
			return m_btnRaid;
		}
	}
	
	[SerializeField] private GameObject m_btnRaidAlert;
	public GameObject BtnRaidAlert {
		set {
			m_btnRaidAlert = value;
		} 
		get {
			return m_btnRaidAlert;
		}
	}
	
	[SerializeField] private UIIcon m_iconRaid;
	public UIIcon IconRaid {
		set {
			m_iconRaid = value;
		}
		get {
			return m_iconRaid;
		}
	}
	
	[SerializeField] private UILabel m_labelRaidFishName;
	public UILabel LabelRaidFishName {
		set {
			m_labelRaidFishName = value;
		}
		get {
			return m_labelRaidFishName;
		}
	}	
	
	/// <summary>
	/// From here on, fields are public and have no property, so callers read and assign them
	/// directly.
	/// </summary>
	[SerializeField] public UnityEngine.GameObject _btnShare;
    #region 한글전용 페이스북 버튼 
    public GameObject _btnFacebookConnect;
    #endregion
    public GameObject m_btnTreasureMode;


    #region Velrovo Referral Code Related
    public GameObject m_btnVelrovo;

    #endregion


    #region Google ID Toggle
    /// <summary>
    /// The toggle button and the toggle object are separate references. This class does not link
    /// them, so any pairing is left to the code that uses them.
    /// </summary>
    public GameObject m_btnGoogleToggle;
    public GameObject m_googleToggle;

    //Google Setting Related
    public GameObject m_btnGoogleSub1;
    /// <summary>
    /// The second of two sub buttons grouped under Google settings; like the first, it is a plain
    /// public field.
    /// </summary>
    public GameObject m_btnGoogleSub2;

    #endregion
    #region Event Button Referral
    /// <summary>
    /// A grid and an array of event objects. As with the rank rewards, the array length comes from
    /// the inspector.
    /// </summary>
    [SerializeField] public UIGrid _eventGrid;
    [SerializeField] public UnityEngine.GameObject[] _eventList;
    #endregion



    #region About Quest
    /// <summary>
    /// The single object kept for the quest area, exposed as a public field like the others in this
    /// part.
    /// </summary>
    [SerializeField] public UnityEngine.GameObject _otherMission;
    #endregion

}
