using UnityEngine;
using System.Collections;

// The login scene's controller: it opens the login screen, and once the player has logged in it runs the
// patch check, sends the game, chat and battle servers' first requests and moves to the lounge.
public class LoginSceneController : MonoBehaviour, IF_SceneRelease
{
    const string COUNTRY_CODE = "KOR";

    static LoginSceneController instance;

    // Where the patch index (PatchIndex.txt) is read from.
    [SerializeField] private string m_patchServer;

    public static LoginSceneController Instance
    {
        get { return instance; }
    }

    public string PatchServer
    {
        get { return m_patchServer; }
        set { m_patchServer = value; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        GameMgr gm = GameMgr.Instance;
        gm.state = DefineEnum.eUserState.LOGIN;
        gm.ILogin.Init();
        if (s_started != gm) InitSystems(gm);   // once for the game manager: a logout resets its systems (GameMgr.Reset)
        s_started = gm;
        UI2_UIManager.Instance.GetUIController<UI2_LoginViewController>(UI2_ViewCode.LoginView);
        UI2_UIManager.Instance.ShowUI(UI2_ViewCode.LoginView);
    }

    static GameMgr s_started;

    // The game manager's systems start afresh for the user who logs in (the data is loaded by now).
    static void InitSystems(GameMgr gm)
    {
        gm.Player.Init();
        gm.Player.Setup();
        gm.GameSetting.Init();
        gm.Inventory.Init();
        gm.SysMarble.Init();
        gm.SysRelic.Init();
        gm.Friend.Init();
        gm.Guild.Init();
        gm.Tutorial.Init();
        gm.Rank.Init();
        gm.Mission.Init();
        gm.Raid.Init();
        gm.Aquarium.Init();
        gm.FishBook.Init();
        gm.MapIndicate.Init();
        gm.Guide.Init();
        gm.GameEvent.Init();
        gm.Mail.Init();
        gm.Championship.Init();
        gm.Jackpot.Init();
        gm.Lotto.Init();
        gm.Account.Init();
        gm.SysLeaderboard.Init();
        gm.SysTreasureMapPiece.Init();
    }

    public void LoginComplete()
    {
        StartCoroutine(EnterGameRoutine());
    }

    IEnumerator EnterGameRoutine()
    {
        GameMgr gm = GameMgr.Instance;
        PlayerMgrScript player = gm.Player;
        NetworkManager.DisConnectLoginServer();

        gm.PatchMgr.PatchServer = m_patchServer;
        yield return StartCoroutine(gm.PatchMgr.InitPatchInfo());
        bool patched = false;
        gm.PatchMgr.AddBaseDataDownload();
        gm.PatchMgr.IsForceDownLoadResources(result => patched = true);
        while (!patched)
        {
            yield return null;
        }

        using (RequestAsync reqAsync = player.RequestUserInfo(COUNTRY_CODE))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            if (reqAsync.GetResult() != RequestAsync.RES_OK)
            {
                yield break;
            }
        }
        gm.Guide.Reset();   // the guides this account has stepped through (kept by account id)
        foreach (SeverType type in new[] { SeverType.CHAT, SeverType.BATTLE })
        {
            if (!NetworkManager.GetSocketInstance(type).HasAddress)
            {
                continue;
            }
            using (RequestAsync reqAsync = type == SeverType.CHAT ? player.RequestChatServerInit() : player.RequestBattleServerInit())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                if (reqAsync.GetResult() != RequestAsync.RES_OK)
                {
                    yield break;
                }
            }
        }
        bool loaded = false;
        gm.RequestWait(() => loaded = true, gm.Inventory.RequestEquipItemList(player.AccID), gm.Inventory.RequestUsingItemList(player.AccID),
            gm.Inventory.RequestPartsItemList(player.AccID, 1), gm.Inventory.RequestPartsItemList(player.AccID, 2),   // both characters' (1p, 2p): character select dresses both
            gm.Aquarium.RequestAquariumList(), gm.Aquarium.RequestFishListInAqarium(), gm.Mission.RequestQuestList(), gm.Mission.RequestAchieveList(), player.RequestUnlockInvenCount(),
            gm.SysMarble.RequestMarbleList(player.AccID), gm.SysMarble.RequestSocketList(player.AccID), gm.SysMarble.RequestExpMarbleCount(),   // the slots unlocked, the marbles and sockets
            gm.SysTreasureMapPiece.RequestTreasureMapPiece(), gm.SysRelic.RequestRelicList(), gm.SysRelic.RequestRelicItemList(),   // the treasure map pieces, relic pieces and relics
            gm.FishBook.RequestFishBookList(), gm.FishBook.RequestFishBookBonusList(),   // the fish book's records and collection bonuses
            player.RequestTeleportCount(), player.RequestCouponCount(), player.RequestVIPData());   // the teleports used, the lotto coupons, the VIP level
        while (!loaded)
        {
            yield return null;
        }
        gm.Inventory.AllItemCheck();   // the items in the parts lists count as worn
        gm.SysMarble.Setup();   // the marbles in sockets count as worn
        gm.RequestWait(null, player.RequestTime());   // the server's time, by which the aquariums' fish earn reward points
        gm.RequestWait(null, player.RequestCleanPoint());   // the clean points gathered in the sea (the battle's top bar, the clean shop)
        gm.Aquarium.StartRunChekPoint();
        if (gm.Mission.GetListIndexHaveAchievement().Length == 0)   // a new account: its first achievements go to the server
        {
            yield return StartCoroutine(gm.Mission.RegistAchivement());
            using (RequestAsync reqAsync = gm.Mission.RequestAchieveList())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                reqAsync.GetResult();
            }
        }
        if (gm.FishBook.GetCountCardList() == 0)   // a new account: its fish book (every fish, none caught yet) and its bonuses go to the server first
        {
            yield return StartCoroutine(gm.FishBook.RegistFishbook());
            yield return StartCoroutine(gm.FishBook.RegistFishbookBonuse());
            loaded = false;
            gm.RequestWait(() => loaded = true, gm.FishBook.RequestFishBookList(), gm.FishBook.RequestFishBookBonusList());
            while (!loaded)
            {
                yield return null;
            }
        }
        yield return StartCoroutine(gm.SysOtherMission.RequestDailyMissionInfoRoutine());   // the day's and the week's missions
        yield return StartCoroutine(gm.SysOtherMission.RequestWeeklyMissionInfoRoutine());
        gm.MoveToLoungeScene();
    }

    void IF_SceneRelease.SceneRelease()
    {
        UI2_UIManager uiMgr = UI2_UIManager.Instance;
        uiMgr.ClearUI();
        uiMgr.DestroyUI();
        GameMgr.Instance.Sceneloader.CompleteRelease();
    }
}
