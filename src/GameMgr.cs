using UnityEngine;
using System.Collections;

// The game's hub: it lives through every scene, holds the data, the scene loader and the popup
// layers, and starts the game once the logo has been shown.
public class GameMgr : MonoBehaviour
{
    public const string LOGIN_SCENE = "Login";
    public const string LOUNGE_SCENE = "Lounge";
    // The version of the packets this build speaks: the login server answers an older one with an update (result 7).
    public const int VERSION_PROTOCAL = 1;
    // The store page of the game, opened when the login server wants a newer build.
    public static string ApkUpdateURL = string.Empty;

    public enum ePlayLogType
    {
        VSMODE,
        RACING,
        RAID,
    }

    // The indicate code of what is on the water itself (not a quest's): the clean shop.
    public static class eFieldType
    {
        public const int WATER = 0;
    }

    // A bait's taste; MIX takes every fish.
    public enum eFishingStyle
    {
        MIX = 5,
    }

    // The last fish caught, for the result screen.
    public BattleResultStruct BattleResultData;

    // What a caught fish sells for: its table price by grade, and what the event, VIP, luck, skills and marbles add.
    public FishSellPriceResult GetFishSellResult(int fishCode, int grade)
    {
        FishSellPriceResult result = new FishSellPriceResult();
        FishBaseData fish = Database.FindData<FishBaseData>(fishCode);
        int price = (int)fish.GetAttribute(FishBaseData.eUInt.SellGold) * Mathf.Max(1, grade);
        ISkillSystem skillSystem = Player;
        result._fishPrice = price;
        result._event = price * GameEvent.GetFishSellEventValue() / 100;
        result._vip = Player.CachVipData != null ? price * Player.CachVipData.GetAttribute(VIPData.eInt.AddFishSellGold) / 100 : 0;
        result._luck = (int)(price * (skillSystem.GetPassiveValue(eNewState.LUCK) + Player.MySkillMgr.GetSkillValue(eSkill.ALL_PASSIVE_LUCK_CONS)) * 0.001f);
        result._skill_1 = price * Player.MySkillMgr.GetSkillValue(eSkill.GOLD_PASSIVE_FISHSELLUP_RATE) / 100;
        result._marbleSkill = (int)(price * skillSystem.GetPassiveValue(eNewState.GOLD_SELLFISH_ADD) * 0.001f);
        return result;
    }

    public enum eMarket
    {
        GOOGLE,
        GF,
        IOS,
    }

    public enum eLoginAPI
    {
        GF,
        VELROVO,
    }

    // The store and the sign-in service this build is made for.
    public static eMarket Market = eMarket.GOOGLE;
    public static eLoginAPI LoginAPI = eLoginAPI.GF;

    static GameMgr instance;

    public LoadAllDataScript Database;
    public Transform PopupLayer80;
    public Transform PopupLayer99;
    public GameObject[] PopupType;
    public UILabelReset LabelAlert;
    public SYSMgr_Stage Stage;
    public DefineEnum.eGameMode GameMode;
    public bool IsForceMoveToLounge;
    public bool IsRejoinRaid;
    public bool IsCatchEventIconEffect;
    public bool doShowGameEventResult;
    public DefineEnum.eUserState state;
    public int StageCode;
    // The user whose profile and aquarium are shown: another user's, or the player's own.
    public int VisitUserAccID;
    // The aquarium that the visit opens.
    public int EnterAquID;
    public bool IsOtherVisit { get { return VisitUserAccID != Player.AccID; } }
    public SYSMgr_GameSetting GameSetting;

    // The game's systems, each a component of the game manager's object.
    public PlayerMgrScript Player;
    public SYSMgr_Inventory Inventory;
    public SYSMgr_MarbleSocket SysMarble;
    public SYSMgr_Relic SysRelic;
    public SYSMgr_Friend Friend;
    public SYSMgr_Guild Guild;
    public SYSMgr_Tutorial Tutorial;
    public SYSMgr_Rank Rank;
    public SYSMgr_Mission Mission;
    public SYSMgr_Raid Raid;
    public SYSMgr_Aquarium Aquarium;
    public SYSMgr_FishBook FishBook;
    public SYSMgr_MapIndicate MapIndicate;
    public SYSMgr_Guide Guide;
    public SYSMgr_GameEvent GameEvent;
    public SYSMgr_MailBox Mail;
    public SYSMgr_ChampionShip Championship;
    public SYSMgr_Jackpot Jackpot;
    public SYSMgr_Lotto Lotto;
    public SYSMgr_Shop Shop;
    public SYSMgr_VSMode Vsmode;
    public ResourcePatchMgr PatchMgr;
    public SYSMgr_Account Account;
    public SYSMgr_Leaderboard SysLeaderboard;
    public SYSMgr_TreasureMapPiece SysTreasureMapPiece;
    // Whether the treasure map content is in this build (its map pieces drop, its mode opens).
    public const bool PATCH_TREASURE_MAP = true;
    // The treasure mode's play data, while a treasure map is played.
    public GDTreasureMode GameDataTreasureMode { get; private set; }
    public UI2_CashChargeViewController CashCharageViewController;
    public UI2_LevelUpViewController LevelUpViewController;
    public UI2_NoticeViewController _noticeViewController;
    public DummyController DummyController;
    public UI2_LicenceUpViewController LicenceUpViewController;

    Sceneloader m_sceneloader = new Sceneloader();
    ePlayLogType m_playLogType;
    int m_playLogMapCode;
    float m_playLogStartTime;
    bool m_isPlayLog;
    IFG.IFG_Analyze m_analyze;
    IFG.IFG_Login m_login;
    SYSMgr_OtherMission m_sysOtherMission;

    public static GameMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameMgr)) as GameMgr;
            }
            return instance;
        }
    }

    public Sceneloader Sceneloader
    {
        get { return m_sceneloader; }
    }

    // The daily and weekly missions: a plain system, made when first asked for.
    public SYSMgr_OtherMission SysOtherMission
    {
        get
        {
            if (m_sysOtherMission == null)
            {
                m_sysOtherMission = new SYSMgr_OtherMission();
            }
            return m_sysOtherMission;
        }
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        LevelUpViewController.Init();
        UI_PopupMgr.SetPlayableManual(true);   // the alert line plays the texts queued on it
        if (CashCharageViewController != null) CashCharageViewController.Init();
        if (PopupType == null || PopupType.Length == 0)
        {
            PopupType = new GameObject[(int)UI_PopupMgr.POPUPTYPE.END];
            for (int i = 0; i < PopupType.Length; i++)
            {
                PopupType[i] = Resources.Load("Popup/" + ((UI_PopupMgr.POPUPTYPE)i).ToString()) as GameObject;
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void StartGame()
    {
        StartCoroutine(StartGameRoutine());
    }

    IEnumerator StartGameRoutine()
    {
        Database.LoadAllData();
        while (!Database.IsLoad)
        {
            yield return null;
        }
        yield return StartCoroutine(Sceneloader.LoadScene(LOGIN_SCENE, false));
    }

    // Waits for every request's answer; calls back when all of them succeeded.
    public void RequestWait(System.Action callback, params RequestAsync[] requests)
    {
        StartCoroutine(RequestWaitRoutine(callback, requests));
    }

    IEnumerator RequestWaitRoutine(System.Action callback, RequestAsync[] requests)
    {
        bool success = true;
        foreach (RequestAsync request in requests)
        {
            using (request)
            {
                yield return NetworkManager.WaitRequest(request);
                if (request.GetResult() != RequestAsync.RES_OK)
                {
                    success = false;
                }
            }
        }
        if (success && callback != null)
        {
            callback();
        }
    }

    // A name may hold letters and digits only (any script); anything else is a special character.
    public bool CheckIsSpecialCharacterInText(string text)
    {
        foreach (char c in text)
        {
            if (!char.IsLetterOrDigit(c))
            {
                return true;
            }
        }
        return false;
    }

    public void AlertSystemErrorPopup(object error)
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
            string.Format("{0}\n{1}", SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC), error));
    }

    public void AlertNetDBErrorPopup()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR), SYSMgr_Localize.GetText(1137));
    }

    // The server found the client's values tampered with: the game ends once the player has read why.
    public void AlertHackingPopup()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
            SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC), Application.Quit);
    }

    // A content that is not open yet: tells the player so.
    public void LockContentsPopup()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1315));
    }

    // Stops the game's clock (a result or a pause screen); ResumeGame starts it again.
    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    // The platform's sign-in (GF's: guest or GF account).
    public IFG.IFG_Login ILogin
    {
        get
        {
            if (m_login == null)
            {
                m_login = new FGPlatform_Login_GF();
            }
            return m_login;
        }
    }

    // The platform's analytics (GF's for every store this game is sold in).
    public IFG.IFG_Analyze IAnalyze
    {
        get
        {
            if (m_analyze == null)
            {
                m_analyze = new FGPlatform_Analyze_GF();
            }
            return m_analyze;
        }
    }

    // The shop where cash is bought: the platform's own on GF, else the game's cash charge view.
    public void OpenCashShop()
    {
        SYSMgr_Billing.CallBillingShop();
    }

    public void GameQuit()
    {
        Application.Quit();
    }

    // Back on the lounge: asks whether to end the game.
    public void EscapeKey()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)eTextID.NOTICE), SYSMgr_Localize.GetText((int)eTextID.QUIT_GAME), string.Empty,
            SYSMgr_Localize.GetText((int)eTextID.OK), SYSMgr_Localize.GetText((int)eTextID.CANCEL), GameQuit);
    }

    // Asks the server which rank rewards wait: its answer sets the lounge's alerts for them.
    public void CheckModeAlert()
    {
        RequestWait(null, Player.RequestRankRewardCheck());
    }

    // Forgets what the last user left behind in the game's shared state: the alerts and the open popups.
    public static void Reset()
    {
        for (int i = 0; i < (int)NewAlertHandler.eAlert.END; i++)
        {
            NewAlertHandler.ResetAlertCount((NewAlertHandler.eAlert)i);
        }
        UI_PopupMgr.ClearPopup();
    }

    // The user signs out: the player's data goes (every system that keeps the account's state), and the game is back where a
    // sign-in starts.
    public void LogOut()
    {
        Player.Reset();
        Inventory.Reset();
        Tutorial.Reset();
        Mission.Reset();
        SysOtherMission.Reset();
        Aquarium.Reset();
        FishBook.Reset();
        Friend.Reset();
        Guild.Reset();
        Rank.Reset();
        Mail.Reset();
        Championship.Reset();
        Jackpot.Reset();
        Lotto.Reset();
        SysRelic.Reset();
        GameMode = DefineEnum.eGameMode.NONE;
        state = DefineEnum.eUserState.LOGIN;
        StageCode = 0;
    }

    public void MoveToLoginScene()
    {
        StartCoroutine(Sceneloader.LoadScene(LOGIN_SCENE, false));
    }

    public void MoveToLoungeScene()
    {
        StartCoroutine(Sceneloader.LoadScene(LOUNGE_SCENE, true));
    }

    // Whether the screen's UI is shown; UIHide takes it away (to look at a scene) until the next touch.
    bool m_isUIShow = true;
    public bool IsUIShow { get { return m_isUIShow; } }

    public void UIHide()
    {
        m_isUIShow = false;
        UI2_UIManager.Instance.gameObject.SetActive(false);
    }

    void UIShow()
    {
        m_isUIShow = true;
        UI2_UIManager.Instance.gameObject.SetActive(true);
    }

    // True while the costume resources must be downloaded first: the download is offered.
    public bool IsCostumeResourceLoad(System.Action<int> completeCallback = null)
    {
        PatchMgr.AddBaseResourcesDownload();
        return PatchMgr.IsDownLoadResources(completeCallback);
    }

    // A reward is being taken: touches are blocked until GetRewardItemRoutine has the server's answer.
    public void SetGetRewardStart()
    {
        TouchBlockController.Instance.isEnabled = true;
    }

    // Puts a reward item into the player's marbles, relic pieces or inventory, tells the server and logs it; result.state 1 on success.
    public IEnumerator GetRewardItemRoutine(int itemCode, int count, IEResult result, PlayerMgrScript.ActionSort action, PlayerMgrScript.ItemAction itemAction)
    {
        try
        {
            result.state = 0;
            if (Player.IsFullInvenAndPopup(itemCode, count))
            {
                yield break;
            }
            RequestAsync request;
            if (Myutility.GetMainCodeIndexByCode(itemCode) == Define.MC_DATA_MARBLE)
            {
                request = SysMarble.RequestMarbleAdd(SysMarble.AddMarble(itemCode));
            }
            else if (Myutility.GetMainCodeIndexByCode(itemCode) == Define.MC_DATA_RELICPIECE)
            {
                SysRelic.Relic.Add(itemCode, count);   // relic pieces (the treasure sea's boxes): the six counts, sent whole
                request = SysRelic.RequestRelicListUpdate();
            }
            else if (Define.SeparateItemTypeByItemcode(itemCode) == SYSMgr_Inventory.eItemType.USING)
            {
                request = Inventory.RequestUsingItemUpdate(Inventory.AddUsingItemCount(itemCode, count));
            }
            else
            {
                request = Inventory.RequestEquipItemAdd(Inventory.AddEquipItem(itemCode));
            }
            using (request)
            {
                yield return NetworkManager.WaitRequest(request);
                if (request.GetResult() != RequestAsync.RES_OK)
                {
                    yield break;
                }
            }
            NetworkManager.Request(PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.GET, itemAction, itemCode, count), null);
            result.state = 1;
        }
        finally
        {
            TouchBlockController.Instance.isEnabled = false;
        }
    }

    // The Back key: the scene that listens (a battle) asks whether to leave.
    public static event System.Action eventBack;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && eventBack != null)
        {
            eventBack();
        }
        if (!m_isUIShow && Input.GetMouseButtonDown(0))
        {
            UIShow();
        }
    }

    // The scene's controller that lets its resources go when the scene is left.
    IF_SceneRelease m_currentSceneRelease;
    public IF_SceneRelease CurrentSceneRelease { get { return m_currentSceneRelease; } }

    public void SetCurrentSceneRelease(IF_SceneRelease sceneRelease)
    {
        m_currentSceneRelease = sceneRelease;
    }

    // The blur planes of the scene changes in battle (a catch: white; a jump: dark), each playing "Effect_Blur2".
    public GameObject WhiteBlur;
    public GameObject _darkBlur;

    // The progress that the last catch made in the game events, shown until the player closes it.
    public void ShowGameEventProgressUI()
    {
        GaemeEventResult[] results = SYSMgr_GameEvent.GetEventResultList();
        if (results == null || results.Length == 0)
        {
            return;
        }
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        foreach (GaemeEventResult result in results)
        {
            text.AppendLine(string.Format("{0} ({1}/{2})", result.title, result.progress, result.max));
        }
        doShowGameEventResult = true;
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)eTextID.NOTICE), text.ToString().TrimEnd(), () => doShowGameEventResult = false);
    }

    // A raid boss took the bait: the alert label tells it.
    const int TEXT_RAID_APPEAR = 1996;
    public void ShowRaidApearAlert()
    {
        LabelAlert.PlayLabelAni(SYSMgr_Localize.GetText(TEXT_RAID_APPEAR));
    }

    // The patch server did not answer: the game can't go on without its resources.
    public void PatchServerErrorPopup()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
            SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC), GameQuit);
    }

    // The player left the game (home key, a call): keep what is kept across runs before the system may end it.
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerPrefs.Save();
        }
    }

    // The login server wants a newer build: opens the store page of the game and ends this one.
    public void APKUpdateRoutine()
    {
        Application.OpenURL(ApkUpdateURL);
        GameQuit();
    }

    // Play time of a mode, sent to the game server's log when the mode ends.
    public void CreateTreasureData()
    {
        GameDataTreasureMode = new GDTreasureMode();
    }

    public void ReleaseTreasureData()
    {
        GameDataTreasureMode = null;
    }

    // True when the treasure mode's resources (and the map's sea, "DA-nnn") must be downloaded first: the download is offered.
    public bool IsDownLoadTreasureModeResources(int mapCode)
    {
        TreasureMapData mapData = Database.FindData<TreasureMapData>(mapCode);
        PatchMgr.AddBaseTreasureResources();
        PatchMgr.AddDownLoadResources(string.Format("DA-{0}", mapData.GetAttribute(TreasureMapData.eShort.ResourceNumber).ToString("D3")));
        return PatchMgr.IsDownLoadResources(null);
    }

    // True when the racing resources must be downloaded first: the download is offered.
    public bool BaseRacingResourcesLoad()
    {
        PatchMgr.AddBaseRacingResources();
        return PatchMgr.IsDownLoadResources(null);
    }

    public void StartPlayTimeLog(ePlayLogType type, int mapCode)
    {
        m_playLogType = type;
        m_playLogMapCode = mapCode;
        m_playLogStartTime = Time.realtimeSinceStartup;
        m_isPlayLog = true;
    }

    public void EndPlayTimeLog(System.Action callback = null)
    {
        if (!m_isPlayLog)
        {
            if (callback != null) callback();
            return;
        }
        m_isPlayLog = false;
        int playTime = (int)(Time.realtimeSinceStartup - m_playLogStartTime);
        RequestWait(callback, PlayerMgrScript.RequestCommonLog_PlayTime((int)m_playLogType, playTime, m_playLogMapCode));
    }
}
