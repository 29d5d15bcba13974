using UnityEngine;

// The device's services the game calls directly. Vibration(ms): vibrate (ms > 0; 0 asks for none),
// unless the option screen's vibration setting is off.
public static class PlatformUtil
{
    public static void Vibration(float ms)
    {
        GameMgr gm = GameMgr.Instance;
        if (ms <= 0f || (gm != null && gm.GameSetting != null && !gm.GameSetting.Vibration))
            return;
        Handheld.Vibrate();
    }
}
