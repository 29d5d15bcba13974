using UnityEngine;
using Xunit;

// The options screen from the lounge menu: a switch turned off stays off after the game starts again.
public class OptionTests : SessionTest
{
    const string TOP = "/UI2_UIManager/MainLoungeView/view/topView/";
    const string VIEW = "/UI2_UIManager/OPTION/view/";

    [Fact]
    public void SoundSwitchedOffInTheOptionsStaysOffAfterARestart()
    {
        Assert.True(GameSession.JoinAsGuest("설정"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TOP + "labelNickname") == "설정"));
        GameSession.Tap(TOP + "btnMenue");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/LOUNGE_MENU/view/btnGameSetting") != null));
        GameSession.Tap("/UI2_UIManager/LOUNGE_MENU/view/btnGameSetting");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "onBGM") != null));   // a new device: every switch on
        Assert.NotNull(GameObject.Find(VIEW + "onGraphicQuality"));

        GameSession.Tap(VIEW + "btnBGM");
        GameSession.Tap(VIEW + "btnGraphicQuality");
        // A switch changes on the tap itself, with no frame needed.
        Assert.Null(GameObject.Find(VIEW + "onBGM"));
        Assert.Null(GameObject.Find(VIEW + "onGraphicQuality"));
        // Effect sound was not tapped and stays on, since each switch is kept alone.
        Assert.NotNull(GameObject.Find(VIEW + "onEffectSound"));
        // Half a second of frames for the audio to follow the switch.
        PlayerLoop.Run(0.5f);
        Assert.False(SYSMgr_Audio.Instance.GetComponents<AudioSource>()[0].enabled);   // the music has stopped
        GameSession.Tap(VIEW + "btnClose");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW) == null));

        PlayerLoop.Reset();   // the game ends and starts again on the same device
        Scenes.Boot();
        // Wait until the login scene is up and the settings have been read.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOGIN_SCENE && GameMgr.Instance.GameSetting != null));
        PlayerLoop.Run(1f);
        Assert.False(GameMgr.Instance.GameSetting.BGM);
        Assert.False(GameMgr.Instance.GameSetting.GraphicQuality);
        Assert.True(GameMgr.Instance.GameSetting.EffectSound);
    }
}

// The rules the options rest on: a device without a save file has every switch on; each switch and the notice's
// "hide today" are saved alone and read back by the next start, and every change is announced.
public class GameSettingRuleTests : System.IDisposable
{
    /// <summary>
    /// A fresh temporary folder per test, so no save file from another run is read. Dispose deletes
    /// it.
    /// </summary>
    readonly string m_path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fishing-setting-" + System.Guid.NewGuid().ToString("N"));
    int m_changes;

    /// <summary>
    /// The change event is static, so Dispose must unsubscribe or the count would carry into other
    /// tests.
    /// </summary>
    public GameSettingRuleTests() { Application.persistentDataPath = m_path; SYSMgr_GameSetting.OnChangeSave += Changed; }
    public void Dispose() { SYSMgr_GameSetting.OnChangeSave -= Changed; PlayerLoop.Reset(); if (System.IO.Directory.Exists(m_path)) System.IO.Directory.Delete(m_path, true); }
    void Changed() { m_changes++; }

    static SYSMgr_GameSetting Start() { SYSMgr_GameSetting s = new GameObject("setting").AddComponent<SYSMgr_GameSetting>(); s.Init(); return s; }

    [Fact]
    public void SwitchesStartOnAndEachIsKeptAlone()
    {
        SYSMgr_GameSetting first = Start();
        Assert.True(first.BGM && first.Controller && first.EffectSound && first.GraphicQuality && first.Vibration && first.PushAlert);
        Assert.False(first.IsHideNotice);
        Assert.True(System.IO.File.Exists(m_path + "/savedata/" + Define.OPTION_FILENAME));   // the first start writes the file

        int before = m_changes;
        first.Vibration = false;
        first.PushAlert = false;
        first.IsHideNotice = true;
        // Three changes are saved by one call and announced once.
        first.SetGameSystem();
        Assert.Equal(before + 1, m_changes);

        // A second instance reads the same file, as the next start would.
        SYSMgr_GameSetting next = Start();
        Assert.False(next.Vibration);
        Assert.False(next.PushAlert);
        Assert.True(next.BGM && next.Controller && next.EffectSound && next.GraphicQuality);
        Assert.True(next.IsHideNotice);
    }
}
