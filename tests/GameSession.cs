using System;
using System.Reflection;
using Xunit;
using System.Threading;
using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;

// What the tests of the jobs share: the typed commands of the player, run on the game's frames,
// and the way into the lounge as a new guest.
public static class GameSession
{
    public const string LOGIN_VIEW = "/UI2_UIManager/LoginView/view/";

    public static void Tap(string path) { UICamera.Tap(GameObject.Find(path)); PlayerLoop.Frame(); }
    public static void Type(string path, string text) { GameObject.Find(path).GetComponent<UIInput>().Submit(text); PlayerLoop.Frame(); }

    // Frames until done, for at most 600 seconds of the game's time: as in the start, a frame that the network waits on takes
    // its real time (the server answers on its own threads), so the bound is the same on a busy machine as on an idle one.
    public static bool RunUntil(Func<bool> done)
    {
        for (int i = 0; !done() && i < 600 / PlayerLoop.FrameStep; i++)
        {
            Stopwatch clock = Stopwatch.StartNew();
            PlayerLoop.Frame();
            do Thread.Sleep(1); while (NetworkManager.Busy && clock.ElapsedMilliseconds < PlayerLoop.FrameStep * 1000);
        }
        return done();
    }

    // Runs act while the server stand-in refuses the request code (its result byte 0), then waits until that request has been
    // answered and the answer taken; the code's own answer is put back after.
    public static void Refused(int code, Action act)
    {
        Action<GameServer.PacketReader, GameServer.PacketWriter, GameServer.Server> answer = GameServer.Answers.ByCode[code];
        bool asked = false;
        GameServer.Answers.ByCode[code] = (q, a, s) => { asked = true; a.Write((byte)0); };
        try { act(); Assert.True(RunUntil(() => asked)); PlayerLoop.Run(1f); }
        finally { GameServer.Answers.ByCode[code] = answer; }
    }

    public static string Label(string path)
    {
        GameObject label = GameObject.Find(path);
        return label == null ? null : label.GetComponent<UILabel>().text;
    }

    // From the login screen: a new guest joins with the nickname, picks the first character and the game reaches the lounge.
    public static bool JoinAsGuest(string nickname)
    {
        return NewGuest(nickname) && ToTheLounge();
    }

    // From the login screen: a new guest is asked for its nickname and joins with it (the game logs it in).
    public static bool NewGuest(string nickname)
    {
        Tap(LOGIN_VIEW + "btnGuestLogin");
        if (!RunUntil(() => GameObject.Find(LOGIN_VIEW + "inputNickName").GetComponent<UIInput>().selected)) return false;
        Type(LOGIN_VIEW + "inputNickName", nickname);
        return true;
    }

    public const string SELECT_VIEW = "/UI2_UIManager/CharacterSelectView/view/";

    // After a login: an account without a character (a new one) meets the character select and picks the first; then the lounge.
    public static bool ToTheLounge()
    {
        Func<bool> lounge = () => Application.loadedLevelName == GameMgr.LOUNGE_SCENE && UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble && RequestAsync.ReqCount == 0;
        if (!RunUntil(() => lounge() || (GameObject.Find(SELECT_VIEW + "btnSelectCharacter") != null && RequestAsync.ReqCount == 0))) return false;
        if (!lounge()) Tap(SELECT_VIEW + "btnSelectCharacter");
        return RunUntil(lounge);
    }

    // From the login screen: an e-mail account (not a guest), joined at the server, logs in and the game reaches the lounge.
    public static bool LogInWithMail(string nickname)
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + nickname + "@sea.kr", nickname, "pw");
        Type(LOGIN_VIEW + "inputID", nickname + "@sea.kr");
        Type(LOGIN_VIEW + "inputPassword", "pw");
        Tap(LOGIN_VIEW + "btnLogin");
        return ToTheLounge();
    }
}

// A test that plays the game from its start against the server stand-in (in-process on a free 127.0.0.1 port):
// it begins on the login screen and ends with every object gone.
public abstract class SessionTest : IDisposable
{
    protected readonly GameServer.Server m_server = new GameServer.Server(0) { Log = s => { } };

    protected SessionTest()
    {
        Environment.SetEnvironmentVariable(NetworkManager.LOGIN_SERVER_SETTING, "127.0.0.1:" + m_server.Port);
        typeof(SYSMgr_Audio).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);   // a new play: statics start afresh
        ((System.Collections.IDictionary)typeof(GameEventHandler).GetField("eventList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();   // no level-up of an earlier play waits
        typeof(UnityEngine.Random).GetField("s_rng", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(12345));   // the same draws as a new process
        Debug.Verbose = false;
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fishing-test-" + Guid.NewGuid().ToString("N"));
        RequestAsync.ReqCount = 0;   // a new play: no request of an earlier play is still counted as open
        RequestAsync.NetCount = 0;
        PlayerPrefs.Reload();   // a new device: its own PlayerPrefs and save files, no guest key from an earlier play
        Scenes.Boot();
        PlayerLoop.Run(2f);
        Assert.Equal(GameMgr.LOGIN_SCENE, Application.loadedLevelName);
    }

    public virtual void Dispose()
    {
        UI_PopupMgr.IndexList.Clear();
        typeof(UI_PopupMgr).GetField("m_zIndex", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);   // the popups' numbering starts afresh too
        PlayerLoop.Reset();
        Debug.Verbose = true;
        Environment.SetEnvironmentVariable(NetworkManager.LOGIN_SERVER_SETTING, null);
        m_server.Dispose();
        System.IO.Directory.Delete(Application.persistentDataPath, true);
    }
}
