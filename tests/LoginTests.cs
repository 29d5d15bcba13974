using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The login job from the start, as a user types it on the login screen, against the server stand-in
// (in-process on a free 127.0.0.1 port): a new guest joins and reaches the lounge; a wrong password shows the error popup;
// a refused e-mail join says why.
public class LoginTests : SessionTest
{
    const string VIEW = "/UI2_UIManager/LoginView/view/";
    [Fact]
    public void NewGuestJoinsWithTheTypedNicknameAndReachesTheLounge()
    {
        GameSession.Tap(VIEW + "btnGuestLogin");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "inputNickName").GetComponent<UIInput>().selected));   // no account yet: the nickname is asked
        GameSession.Type(VIEW + "inputNickName", "낚시왕");
        Assert.True(GameSession.ToTheLounge());   // a new account picks its character first

        const string TOP = "/UI2_UIManager/MainLoungeView/view/topView/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TOP + "labelNickname") == "낚시왕"));
        Assert.Equal(GameMgr.LOUNGE_SCENE, Application.loadedLevelName);
        Assert.Equal("Lv.1", GameSession.Label(TOP + "labelLevel"));
        Assert.Equal("1,000", GameSession.Label(TOP + "labelGold"));
        Assert.True(GameMgr.Instance.Player.AccID > 0);
        // After login both the chat and battle sockets are connected and ready.
        Assert.Equal(NetworkState.READY, NetworkManager.GetSocketInstance(SeverType.CHAT).State);
        Assert.Equal(NetworkState.READY, NetworkManager.GetSocketInstance(SeverType.BATTLE).State);
        Assert.Null(GameObject.Find(VIEW + "btnGuestLogin"));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));   // every request of the login and the lounge answered
    }

    [Fact]
    public void WrongPasswordShowsTheErrorPopupAndStaysOnTheLoginScreen()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "fisher@sea.kr", "어부", "right");
        GameSession.Type(VIEW + "inputID", "fisher@sea.kr");
        GameSession.Type(VIEW + "inputPassword", "wrong");
        GameSession.Tap(VIEW + "btnLogin");

        // The quotes make the match a whole label, not a part of some other text.
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"" + SYSMgr_Localize.GetText(1016) + "\"")));
        Assert.Equal("비밀번호가 틀렸습니다.", SYSMgr_Localize.GetText(1016));
        Assert.Equal(GameMgr.LOGIN_SCENE, Application.loadedLevelName);
        Assert.NotNull(GameObject.Find(VIEW + "btnLogin"));
        // A failed login leaves no account id.
        Assert.Equal(0, GameMgr.Instance.Player.AccID);
        Assert.Equal(0, RequestAsync.ReqCount);

        // OK closes the popup; the screen takes the next try.
        Transform popup = GameObject.Find("/GameMgr/PopupLayer80").transform.GetChild(0);
        UICamera.Tap(popup.Find("mainBtn").gameObject);
        // Gives the popup time to close before the checks.
        PlayerLoop.Run(1.5f);
        Assert.Empty(UI_PopupMgr.IndexList);
        // Unity's bool operator is false for a destroyed object: the popup itself is gone, not
        // only hidden.
        Assert.False(popup);
    }

    // A refused e-mail join says why: a taken nickname by the nickname check's popup, then a taken id by the game's text.
    [Fact]
    public void RefusedMailJoinSaysWhy()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "taken@sea.kr", "선점", "pw");
        // The text must show while the login view is active again, so a message is not read
        // mid-switch.
        Func<string, bool> says = text => Program.Show().Contains("\"" + text + "\"") && UI2_UIManager.Instance.GetUIController(UI2_ViewCode.LoginView).IsActiveAble;
        GameSession.Type(VIEW + "inputID", "new@sea.kr");
        GameSession.Type(VIEW + "inputPassword", "pw");
        GameSession.Type(VIEW + "inputNickName", "선점");
        GameSession.Tap(VIEW + "btnJoin");
        Assert.True(GameSession.RunUntil(() => says("이미 사용 중인 닉네임입니다.")));

        // The password stays from the first try; only the id and nickname are typed again.
        GameSession.Type(VIEW + "inputID", "taken@sea.kr");
        GameSession.Type(VIEW + "inputNickName", "새이름");
        GameSession.Tap(VIEW + "btnJoin");
        Assert.True(GameSession.RunUntil(() => says("사용할 수 없는 아이디입니다.")));
        Assert.Equal(GameMgr.LOGIN_SCENE, Application.loadedLevelName);
        Assert.Equal(0, GameMgr.Instance.Player.AccID);
    }
}
