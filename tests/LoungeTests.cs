using UnityEngine;
using Xunit;

// The lounge from the start, as a new guest reaches it: its top bar and the top bar's menu.
public class LoungeTests : SessionTest
{
    const string TOP = "/UI2_UIManager/MainLoungeView/view/topView/";
    const string MENU = "/UI2_UIManager/LOUNGE_MENU/view";

    /// <summary>
    /// A new guest's starting values as the top bar formats them: gold with a thousands separator,
    /// and stamina as current over max.
    /// </summary>
    [Fact]
    public void TopBarShowsTheNewPlayersNameLevelMoneyAndStamina()
    {
        Assert.True(GameSession.JoinAsGuest("상단바"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TOP + "labelNickname") == "상단바"));
        Assert.Equal("Lv.1", GameSession.Label(TOP + "labelLevel"));
        Assert.Equal("1,000", GameSession.Label(TOP + "labelGold"));
        Assert.Equal("10", GameSession.Label(TOP + "labelCash"));
        Assert.Equal("10/10", GameSession.Label(TOP + "widgetStamina/labelStamina"));
    }

    /// <summary>
    /// The menu exists only while open. It is absent before the tap, found after it, and gone after
    /// close, while the menu button stays.
    /// </summary>
    [Fact]
    public void MenuButtonOpensTheLoungeMenuAndCloseHidesIt()
    {
        Assert.True(GameSession.JoinAsGuest("메뉴"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TOP + "labelNickname") == "메뉴"));
        Assert.Null(GameObject.Find(MENU));
        GameSession.Tap(TOP + "btnMenue");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(MENU + "/btnGameSetting") != null));
        Assert.NotNull(GameObject.Find(MENU + "/btnProfile"));
        GameSession.Tap(MENU + "/btnClose");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(MENU) == null));
        Assert.NotNull(GameObject.Find(TOP + "btnMenue"));
    }

    // The menu's logout asks, then goes back to the login screen, where the guest logs in again to the lounge, at the level
    // that its play reached.
    [Fact]
    public void LogOutGoesBackToTheLoginWhereTheGuestLogsInAgain()
    {
        Assert.True(GameSession.JoinAsGuest("나가기"));
        GameMgr.Instance.Player.StartCoroutine(GameMgr.Instance.Player.AddExp(120));   // as a catch adds it: level 2
        PlayerLoop.Run(2f);   // the lounge's opening
        GameSession.Tap(TOP + "btnMenue");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(MENU + "/btnLogOut") != null));
        GameSession.Tap(MENU + "/btnLogOut");
        // Program.Show prints the scene as lines of paths and quoted label texts, so the question
        // is matched with its quotes.
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"로그아웃 할까요?\"")));
        // The two-button popup's main button confirms the logout.
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/LoginView/view/btnGuestLogin") != null));
        GameSession.Tap("/UI2_UIManager/LoginView/view/btnGuestLogin");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TOP + "labelNickname") == "나가기"));
        // Level 2 after logging in again shows that the exp added before the logout was kept for
        // this guest.
        Assert.Equal("Lv.2", GameSession.Label(TOP + "labelLevel"));
    }
}

// The lounge's alert line and the network wait window, both held by the game manager.
public class LoungeAlertTests : SessionTest
{
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";

    // The fishing button without a rod, a reel and a yacht worn queues its alert: the line plays its texts one after another.
    [Fact]
    public void TheAlertLinePlaysTheQueuedTexts()
    {
        Assert.True(GameSession.JoinAsGuest("장비없음"));
        FishingTests.TakeOffTheRod();
        PlayerLoop.Run(1f);
        GameSession.Tap(LOUNGE + "btnSingleMode");
        // The line shows its first queued text at once. The rod notice (1118) comes only after it,
        // which RunUntil waits for.
        Assert.Equal("알림", GameSession.Label("/GameMgr/LabelAlert"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/LabelAlert") == SYSMgr_Localize.GetText(1118)));
        // Pins text 1118 to the rod notice, so a changed text table fails here and not only in the
        // line's check.
        Assert.StartsWith("낚시를 하려면", SYSMgr_Localize.GetText(1118));
    }

    // The window shows while a request waits for its answer (the mailbox's list) and goes once it has come.
    [Fact]
    public void TheNetworkWindowShowsWhileARequestWaits()
    {
        const string WINDOW = "/GameMgr/NetworkWindow/window";
        Assert.True(GameSession.JoinAsGuest("기다림"));
        PlayerLoop.Run(1f);
        Assert.Null(GameObject.Find(WINDOW));
        GameSession.Tap(LOUNGE + "topView/btnMail");
        // A single frame: the mailbox's request is still waiting, so the window must already show.
        PlayerLoop.Frame();
        Assert.NotNull(GameObject.Find(WINDOW));
        // Both must hold: no request waiting and the window gone.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameObject.Find(WINDOW) == null));
    }
}
