using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The login job from the start, as a user types it on the login screen, against the server stand-in
// (in-process on a free 127.0.0.1 port): a new guest joins and reaches the lounge; a wrong password shows the error popup.
public class LoginTests : IDisposable
{
    const string VIEW = "/UI2_UIManager/LoginView/view/";
    readonly GameServer.Server m_server = new GameServer.Server(0) { Log = s => { } };

    public LoginTests()
    {
        Environment.SetEnvironmentVariable(NetworkManager.LOGIN_SERVER_SETTING, "127.0.0.1:" + m_server.Port);
        typeof(SYSMgr_Audio).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);   // a new play: statics start afresh
        Debug.Verbose = false;
        Scenes.Boot();
        PlayerLoop.Run(2f);
        Assert.Equal(GameMgr.LOGIN_SCENE, Application.loadedLevelName);
    }

    public void Dispose()
    {
        UI_PopupMgr.IndexList.Clear();
        PlayerLoop.Reset();
        Debug.Verbose = true;
        Environment.SetEnvironmentVariable(NetworkManager.LOGIN_SERVER_SETTING, null);
        m_server.Dispose();
    }

    static void Tap(string name) { UICamera.Tap(GameObject.Find(VIEW + name)); PlayerLoop.Frame(); }
    static void Type(string name, string text) { GameObject.Find(VIEW + name).GetComponent<UIInput>().Submit(text); PlayerLoop.Frame(); }

    // Frames until done, for at most 20 seconds of wall time (the server answers on its own threads).
    static bool RunUntil(Func<bool> done)
    {
        for (Stopwatch wall = Stopwatch.StartNew(); !done() && wall.Elapsed.TotalSeconds < 20; Thread.Sleep(1)) PlayerLoop.Frame();
        return done();
    }

    static string Label(string path)
    {
        GameObject label = GameObject.Find(path);
        return label == null ? null : label.GetComponent<UILabel>().text;
    }

    [Fact]
    public void NewGuestJoinsWithTheTypedNicknameAndReachesTheLounge()
    {
        Tap("btnGuestLogin");
        Assert.True(RunUntil(() => GameObject.Find(VIEW + "inputNickName").GetComponent<UIInput>().selected));   // no account yet: the nickname is asked
        Type("inputNickName", "낚시왕");

        const string TOP = "/UI2_UIManager/MainLoungeView/view/topView/";
        Assert.True(RunUntil(() => Label(TOP + "labelNickname") == "낚시왕"));
        Assert.Equal(GameMgr.LOUNGE_SCENE, Application.loadedLevelName);
        Assert.Equal("Lv.1", Label(TOP + "labelLevel"));
        Assert.Equal("1,000", Label(TOP + "labelGold"));
        Assert.True(GameMgr.Instance.Player.AccID > 0);
        Assert.Equal(NetworkState.READY, NetworkManager.GetSocketInstance(SeverType.CHAT).State);
        Assert.Equal(NetworkState.READY, NetworkManager.GetSocketInstance(SeverType.BATTLE).State);
        Assert.Null(GameObject.Find(VIEW + "btnGuestLogin"));
        Assert.True(RunUntil(() => RequestAsync.ReqCount == 0));   // every request of the login and the lounge answered
    }

    [Fact]
    public void WrongPasswordShowsTheErrorPopupAndStaysOnTheLoginScreen()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "fisher@sea.kr", "어부", "right");
        Type("inputID", "fisher@sea.kr");
        Type("inputPassword", "wrong");
        Tap("btnLogin");

        Assert.True(RunUntil(() => Program.Show().Contains("\"" + SYSMgr_Localize.GetText(1016) + "\"")));
        Assert.Equal("비밀번호가 틀렸습니다.", SYSMgr_Localize.GetText(1016));
        Assert.Equal(GameMgr.LOGIN_SCENE, Application.loadedLevelName);
        Assert.NotNull(GameObject.Find(VIEW + "btnLogin"));
        Assert.Equal(0, GameMgr.Instance.Player.AccID);
        Assert.Equal(0, RequestAsync.ReqCount);

        // OK closes the popup; the screen takes the next try.
        Transform popup = GameObject.Find("/GameMgr/PopupLayer80").transform.GetChild(0);
        UICamera.Tap(popup.Find("mainBtn").gameObject);
        PlayerLoop.Run(1.5f);
        Assert.Empty(UI_PopupMgr.IndexList);
        Assert.False(popup);
    }
}
