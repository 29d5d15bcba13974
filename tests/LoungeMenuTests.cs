using UnityEngine;
using Xunit;

// The lounge menu's profile and connect: the player's own profile and its way back to the lounge; the connect,
// which a guest is refused and an account ties to this device's Facebook user.
public class LoungeMenuTests : SessionTest
{
    const string MENU = "/UI2_UIManager/LOUNGE_MENU/view/";
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";

    /// <summary>
    /// Runs a second of frames before the menu button is tapped, as the other lounge tests do. It
    /// returns only once the menu's profile button exists, so callers can tap menu buttons at once.
    /// </summary>
    static void OpenMenu()
    {
        PlayerLoop.Run(1f);
        GameSession.Tap(LOUNGE + "topView/btnMenue");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(MENU + "btnProfile") != null));
    }

    // The menu's profile hides the lounge and shows the player's own profile; its top bar's back shows the lounge again.
    [Fact]
    public void TheOwnProfileShowsThePlayerAndGoesBackToTheLounge()
    {
        Assert.True(GameSession.JoinAsGuest("내프로필"));
        OpenMenu();
        GameSession.Tap(MENU + "btnProfile");
        const string PROFILE = "/UI2_UIManager/Profile/view/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(PROFILE + "myProfile/labelNickname") == "내프로필"));
        Assert.Equal("Lv.1", GameSession.Label(PROFILE + "myProfile/labelLevel"));
        // The lounge view is gone while the profile shows, not just covered by it.
        Assert.Null(GameObject.Find(LOUNGE));
        Assert.Null(GameObject.Find("/UI2_UIManager/Profile/view/Btn_Close"));   // the top bar's back is its one way back
        GameSession.Tap(PROFILE + "topView/btnBack");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(PROFILE) == null && GameObject.Find(LOUNGE + "btnSingleMode") != null));
    }

    // A guest's connect says so in a popup and opens no screen.
    [Fact]
    public void AGuestsConnectIsRefused()
    {
        Assert.True(GameSession.JoinAsGuest("손님연동"));
        OpenMenu();
        GameSession.Tap(MENU + "btn_Connect");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/GameMgr/PopupLayer80/POPUP_ONE/mainBtn") != null));
        // A guest's refusal must open no connection screen, not merely add a popup over one.
        Assert.Null(GameObject.Find("/UI2_UIManager/ACCOUNT_BIND/view"));
    }

    // An account's connect opens the connection screen; its Facebook button ties the device's Facebook user to the account at
    // the server, whose Facebook login then reaches this account.
    [Fact]
    public void AnAccountConnectsTheDevicesFacebookUser()
    {
        Assert.True(GameSession.LogInWithMail("계정연동"));
        OpenMenu();
        GameSession.Tap(MENU + "btn_Connect");
        const string BIND = "/UI2_UIManager/ACCOUNT_BIND/view/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BIND + "btnFacebook") != null));
        GameSession.Tap(BIND + "btnFacebook");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel") == "계정이 연동되었습니다."));
        // The server's answer for "fb:" plus this device's Facebook ID must be this player's
        // account id. This shows the tie is kept at the server, beyond the popup text.
        Assert.Equal(GameMgr.Instance.Player.AccID, GameServer.Answers.AccID("fb:" + UI2_LoginViewController.FacebookID()));
        GameSession.Tap(BIND + "btnClose");
        // Closing the connection screen removes it.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BIND) == null));
    }
}
