/*
 * Holds the casting screen's widget references and builds small wrappers that find bait widgets by
 * child path. Init must run before _baitInfoSlotView and _baitSlotListView are read. It wraps
 * LEFT/BAIT and BOTTOM/CASTING/BAIT_LIST, and the list wrapper in turn builds eight BaitSlotView
 * entries. BattleUsingItemClass wraps one used-item button, finding its NONE, NORMAL and USE
 * children on first use and showing one of them at a time.
 */
using UnityEngine;

/// <summary>
/// 캐스팅 화면 뷰
/// </summary>
public class UI2_BattleCastingView : MonoBehaviour 
{
    /// <summary>
    /// 상단 뷰
    /// </summary>
    [SerializeField]
    private UI2_TopStateView_Battle m_topView;
    public UI2_TopStateView_Battle TopView { get { return m_topView;} set { m_topView = value; } }
    /// <summary>
    /// 미끼 아이템 슬롯 뷰
    /// </summary>
    [SerializeField]
    private UI2_ItemSlotView m_BaititemSlot;
    /// <summary>
    /// 보트버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnBoatMode;
    public GameObject BtnBoatMode { get { return m_btnBoatMode; } set { m_btnBoatMode = value; } }

	[SerializeField]
	GameObject m_btnAutoMode;
    public GameObject BtnAutoMode { get { return m_btnAutoMode; } set { m_btnAutoMode = value; } }

	[SerializeField]
	GameObject m_btnBait;
    public GameObject BtnBait { get { return m_btnBait; } set { m_btnBait = value; } }
    /// <summary>
    /// 미끼 정보
    /// </summary>
    [SerializeField]
    private GameObject m_objAutoBait;
    public GameObject ObjAutoBait { get { return m_objAutoBait; } set { m_objAutoBait = value; } }
    /// <summary>
    /// 퀘스트 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnQuest;
    public GameObject BtnQuest { get { return m_btnQuest; } set { m_btnQuest = value; } }
    /// <summary>
    /// 퀘스트 정보
    /// </summary>
    [SerializeField]
    private GameObject m_QuestInfo;
    public GameObject QuestInfo { get { return m_QuestInfo; } set { m_QuestInfo = value; } }
    /// <summary>
    /// 지지대
    /// </summary>
    [SerializeField]
    private UI_CastingScript m_casting;
    public UI_CastingScript Casting { get { return m_casting; } set { m_casting = value; } }
    /// <summary>
    /// 골드 정보
    /// </summary>
    [SerializeField]
    private UI2_JackpotGold m_jackpotGold;
    public UI2_JackpotGold JackpotGold { get { return m_jackpotGold; } set { m_jackpotGold = value; } }
    /// <summary>
    /// 랭킹 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnRank;
    public GameObject BtnRank { get { return m_btnRank; } set { m_btnRank = value; } }
    /// <summary>
    /// VS 모드 룰 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btnVSRule;
    public GameObject BtnVSRule { get { return m_btnVSRule; } set { m_btnVSRule = value; } }
    /// <summary>
    /// VS 모드 기록
    /// </summary>
    [SerializeField]
    private GameObject m_VSRecord;
    public GameObject VSRecord { get { return m_VSRecord; } set { m_VSRecord = value; } }
    /// <summary>
    /// 챔피언쉽 모드 오브젝트
    /// </summary>
    [SerializeField]
    private GameObject m_championShipObject;
    public GameObject ChampionShipObject { get { return m_championShipObject; } set { m_championShipObject = value; } }
    /// <summary>
    /// 사용중인 아이템 리스트
    /// </summary>
    [SerializeField]
    private BattleUsingItemClass[] m_usingItemList;
    public BattleUsingItemClass[] UsingItemList { get { return m_usingItemList; } set { m_usingItemList = value;} }

    [SerializeField]
    private UILabel[] m_constLabel;

    /// <summary>
    /// Cached ON and OFF children of the auto button, found on the first SetAutoMode call.
    /// </summary>
    GameObject autoOn;
    GameObject autoOff;

    /// <summary>
    /// Both stay null until Init creates them.
    /// </summary>
    public BaitInfoSlotView _baitInfoSlotView { get; private set; }
    public BaitSlotListView _baitSlotListView { get; private set; }

    [SerializeField]
    public UIGrid _eventGrid;

    // The catch event's button (its mission)
    [SerializeField]
    public GameObject _btnEventMission;

    [SerializeField]
    public GameObject[] _buffList;

    public void Init()
    {
        // Paths are relative to this object. Each wrapper finds its widgets in its constructor, so
        // the prefab hierarchy must match these paths.
        _baitInfoSlotView = new BaitInfoSlotView(Myutility.FindChildrenByPath(gameObject, "LEFT/BAIT"));
        _baitSlotListView = new BaitSlotListView(Myutility.FindChildrenByPath(gameObject, "BOTTOM/CASTING/BAIT_LIST"));
	}

    public void SetAutoMode(bool state)
    {
		// Each child is looked up only once; later calls reuse the cached object. As a result,
		// exactly one of ON and OFF is visible: true shows ON.
		if(autoOn == null)
			autoOn = Myutility.FindChildrenByPath<Transform>(m_btnAutoMode, "ON").gameObject;
		if(autoOff == null)
			autoOff = Myutility.FindChildrenByPath<Transform>(m_btnAutoMode, "OFF").gameObject;

		autoOn.SetActive(state);
		autoOff.SetActive(!state);
    }

    public void SetUsingItemValue(string text)
    {       
    }
}

/// <summary>
/// 사용중인 아이템 View
/// </summary>
[System.Serializable]
public class BattleUsingItemClass
{
    /// <summary>
    /// 아이템 버튼
    /// </summary>
    [SerializeField]
    private GameObject m_btn;
    public GameObject Btn { get { return m_btn; } set { m_btn = value; } }
    /// <summary>
    /// 추천 아이콘
    /// </summary>
    [SerializeField]
    private GameObject m_recommendIcon;
    /// <summary>
    /// Not serialized, since it is private with no SerializeField. It stays null until Init fills
    /// indexes 0, 1 and 2 with NONE, NORMAL and USE.
    /// </summary>
    private GameObject[] m_stateObject;
    /// <summary>
    /// 아이콘 설정
    /// </summary>
    /// <param name="iconCode">아이템 이미지를 갱신</param>
    public void SetIcon(int iconCode)
    {
        // Each setter starts with this lazy Init, so the first call on a fresh instance finds the
        // children.
        if (m_stateObject == null)
            Init();

        for (int i = 0, count = m_stateObject.Length; i < count; ++i)
        {
            // Sets the same icon code on the ICON under each of the three state children, adding a
            // UIIcon through SafeAddComponentByPath where the helper requires it.
            UIIcon icon = Myutility.SafeAddComponentByPath<UIIcon>(m_stateObject[i], "ICON");
            icon.SetIcon(iconCode);
        }
    }
    /// <summary>
    /// 추천 아이콘 설정
    /// </summary>
    /// <param name="isView">If set to <c>true</c> is view.</param>
    public void SetRecommendIcon(bool isView)
    {
        m_recommendIcon.SetActive(isView);
    }
    /// <summary>
    /// 입력된 텍스트로 정보를 표시
    /// </summary>
    /// <param name="text">버튼에 표시될 텍스트</param>
    public void SetText(string text)
    {
        if (m_stateObject == null)
            Init();

        UILabel lbl = Myutility.FindChildrenByPath<UILabel>(m_btn, "Label");
        // Each call sets the label's scale to 15 on x and y and 0 on z before writing the text.
        lbl.transform.localScale = new Vector3(15,15,0);
        lbl.text = text;
    }
    /// <summary>
    /// 카운트 정보 설정 (뷰의 종류 설정)
    /// </summary>
    /// <param name="state">View object index value</param>
    /// <param name="count">아이템 종류</param>
    public void SetCount(int state, int count)
    {
        if (m_stateObject == null)
            Init();

        // Only the child at index state stays active; e.g. state 2 shows USE and hides NONE and
        // NORMAL. State must be 0, 1 or 2, since it indexes m_stateObject.
        for (int i = 0, icount = m_stateObject.Length; i < icount; ++i)
        {
            if (i == state)
                Myutility.SafeActive(m_stateObject[i], true);
            else
                Myutility.SafeActive(m_stateObject[i], false);
        }

        // For NONE the count is not written; for the other states it goes into that state's
        // panel/NUMBER label.
        if (state != 0)//NONE != state
        {
            UILabel lbl = Myutility.FindChildrenByPath<UILabel>(m_stateObject[state], "panel/NUMBER");
            lbl.text = count.ToString();
        }
    }

    /// <summary>
    /// 뷰 초기화
    /// </summary>
    public void Init()
    {
        // With no button assigned, m_stateObject stays null.
        if (m_btn == null)
            return;
        m_stateObject = new GameObject[3];
        m_stateObject[0] = Myutility.FindChildrenByPath<Transform>(m_btn, "NONE").gameObject;
        m_stateObject[1] = Myutility.FindChildrenByPath<Transform>(m_btn, "NORMAL").gameObject;
        m_stateObject[2] = Myutility.FindChildrenByPath<Transform>(m_btn, "USE").gameObject;
    }
}

public class BaitInfoSlotView
{
    public GameObject gameObject { get; private set; }
    public UI2_ItemSlotView _itemSlotView { get; private set; }
    public UI2_ItemNameView _nameView { get; private set; }
    public UILabel _lbTast { get; private set; }
    public UILabel _lbState { get; private set; }
    public GameObject _btnBuy { get; private set; }
    public UILabel _lbAuto { get; private set; }

    /// <summary>
    /// Finds the bait info widgets once, from fixed child paths under root. The properties can only
    /// be set inside the class.
    /// </summary>
    public BaitInfoSlotView(GameObject root)
    {
        gameObject = root;
        _itemSlotView = Myutility.FindChildrenByPath<UI2_ItemSlotView>(gameObject, "PREFAB_ITEM_ICON_2");
        _nameView = Myutility.FindChildrenByPath<UI2_ItemNameView>(gameObject, "NAME/PREFAB_ITEM_NAME_1");
        _lbTast = Myutility.FindChildrenByPath<UILabel>(gameObject, "INFO/A_LEVEL/Label");
        _lbState = Myutility.FindChildrenByPath<UILabel>(gameObject, "INFO/A_LEVEL/STAT");
        _btnBuy = Myutility.FindChildrenByPath(gameObject, "BUTTON_BUY/Button");
        _lbAuto = Myutility.FindChildrenByPath<UILabel>(gameObject, "AUTO"); 
    }
}
public class BaitSlotListView
{
    /// <summary>
    /// Slots are named LIST/1 to LIST/8: index i uses i + 1, so slot 0 uses LIST/1.
    /// </summary>
    const string PATHFORMAT_BAITSLOT = "LIST/{0}";
    /// <summary>
    /// Fixed slot count; root must hold this many LIST children.
    /// </summary>
    const int MAXSLOT = 8;
    public GameObject gameObject { get; private set; }
    public GameObject _btnLeftPage { get; private set; }
    public GameObject _btnRightPage { get; private set; }
    public BaitSlotView[] _baitSlotList { get; private set; }
    public UILabel _lbPageCount { get; private set; }
    public BaitSlotListView(GameObject root)
    {
        gameObject = root;

        _baitSlotList = new BaitSlotView[MAXSLOT];

        for (int i = 0, count = _baitSlotList.Length; i < count; ++i)
        {
            _baitSlotList[i] = new BaitSlotView(Myutility.FindChildrenByPath(gameObject, string.Format(PATHFORMAT_BAITSLOT, (i + 1).ToString())));
        }

        // The page buttons and page label are found after the slots, each under its own fixed
        // path.
        _btnLeftPage = Myutility.FindChildrenByPath(gameObject, "BUTTON/BUTTON_LEFT");
        _btnRightPage = Myutility.FindChildrenByPath(gameObject, "BUTTON/BUTTON_RIGHT");

        _lbPageCount = Myutility.FindChildrenByPath<UILabel>(gameObject, "PAGE/Label");
    }  
}

public class BaitSlotView
{
    const string PATHFORMAT_BAITSLOT = "PREFAB_ITEM_ICON_1";
    public GameObject gameObject { get; private set; }
    public UI2_ItemSlotView _baitSlot { get; private set; }
    public GameObject _baitSelection { get; private set; }
    public BaitSlotView(GameObject root)
    {
        gameObject = root;
        // The constant is a plain child name, not a format string.
        _baitSlot = Myutility.FindChildrenByPath<UI2_ItemSlotView>(gameObject, PATHFORMAT_BAITSLOT);
        // SELECT is searched under the found item icon, so PREFAB_ITEM_ICON_1 must exist under
        // root.
        _baitSelection = Myutility.FindChildrenByPath(_baitSlot.gameObject, "SELECT");
    }
}
