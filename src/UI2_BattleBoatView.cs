using UnityEngine;


/// <summary>
/// Holds the scene references of the boat battle screen; UI2_BattleBoatViewController wires clicks
/// to them and turns them on or off per game mode.
/// </summary>
public class UI2_BattleBoatView : MonoBehaviour
{
    /// <summary>
    /// 상단 뷰
    /// </summary>
    [SerializeField]
    private UI2_TopStateView_Battle m_topView;
    public UI2_TopStateView_Battle TopView { get { return m_topView;} set { m_topView = value; } }
    /// <summary>
    /// 랭킹보드 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnRanking;
    public GameObject BtnRanking { get { return m_btnRanking;} set { m_btnRanking = value; } }
    /// <summary>
    /// 낚시 모드 변경 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnFishingMode;
    public GameObject BtnFishingMode { get { return m_btnFishingMode; } set { m_btnFishingMode = value; } }
    /// <summary>
    /// 퀘스트 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnQuest;
    public GameObject BtnQuest { get { return m_btnQuest; } set { m_btnQuest = value; } }
    /// <summary>
    /// VS 모드 룰 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnVSRule;
    public GameObject BtnVSRule { get { return m_btnVSRule; } set { m_btnVSRule = value; } }
    /// <summary>
    /// 퀘스트 정보
    /// </summary>
    [SerializeField]
    private GameObject m_objQuestInfo;
    public GameObject ObjQuestInfo { get { return m_objQuestInfo; } set { m_objQuestInfo = value; } }
    /// <summary>
    /// 미니맵
    /// </summary>
    [SerializeField]
    private UI_CircleNavigation m_minimap;
    /// <summary>
    /// The minimap object itself is a click target; the controller ignores the click in racing
    /// mode.
    /// </summary>
    public UI_CircleNavigation Minimap { get { return m_minimap; } set { m_minimap = value; } }
    /// <summary>
    /// 보트의 경우 이동속도 표시
    /// </summary>
    [SerializeField]
    private UILabel m_labelVelocity;
    public UILabel LabelVelocity { get { return m_labelVelocity; } set { m_labelVelocity = value; } }
    /// <summary>
    /// VS 모드일 경우 사용되는 뷰
    /// </summary>
    [SerializeField]
    private GameObject m_VSModeObject;
    public GameObject VSModeObject { get { return m_VSModeObject; } set { m_VSModeObject = value; } }
    /// <summary>
    /// 챔피언쉽 모드일 경우 사용되는 뷰
    /// </summary>
    [SerializeField]
    private GameObject m_championShipObject;
    public GameObject ChampionShipObject { get { return m_championShipObject; } set { m_championShipObject = value; } }
    /// <summary>
    /// 잭팟 골드 오브젝트
    /// </summary>
    [SerializeField]
    private UI2_JackpotGold m_jackpotObject;
    public UI2_JackpotGold JackpotObject { get { return m_jackpotObject; } set { m_jackpotObject = value; } }
    /// <summary>
    /// 랭크 버튼 - VS 모드에서 사용하는 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnRank;
    public GameObject BtnRank { get { return m_btnRank; } set { m_btnRank = value; } }
    /// <summary>
    /// 순위 
    /// </summary>
    [SerializeField]
    private GameObject m_racingInfo;
    public GameObject RacingInfo { get { return m_racingInfo; } set { m_racingInfo = value; } }
    /// <summary>
    /// 기어박스
    /// </summary>
    [SerializeField]
    private JoyPad.UI_Joypad m_gear;
    /// <summary>
    /// Handed to the boat's YachtControlScript as its _joypad each time a boat is set.
    /// </summary>
    public JoyPad.UI_Joypad Gear { get { return m_gear; } set { m_gear = value; } }

    [SerializeField]
    public UIGrid _eventGrid;

    [SerializeField]
    public GameObject[] _eventList;

    [SerializeField]
    public GameObject _catchEventAlert;

    [SerializeField]
    public GameObject _btnOtherMission;

}
