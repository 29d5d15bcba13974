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
}
