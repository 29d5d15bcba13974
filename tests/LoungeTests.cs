using UnityEngine;
using Xunit;

// The lounge from the start, as a new guest reaches it: its top bar and the top bar's menu.
public class LoungeTests : SessionTest
{
    const string TOP = "/UI2_UIManager/MainLoungeView/view/topView/";
    const string MENU = "/UI2_UIManager/LOUNGE_MENU/view";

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
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"로그아웃 할까요?\"")));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/LoginView/view/btnGuestLogin") != null));
        GameSession.Tap("/UI2_UIManager/LoginView/view/btnGuestLogin");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TOP + "labelNickname") == "나가기"));
        Assert.Equal("Lv.2", GameSession.Label(TOP + "labelLevel"));
    }
}
