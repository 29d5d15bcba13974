using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The race's course: the shark chases the yacht and bites its fuel away; obstacles knock it back;
// recovery items refill the fuel. The yacht steers with the play view's left and right buttons.
public class RacingCourseTests : SessionTest
{
    const string PLAY = "/RacingSceneController/c_UI_Play/view/";

    static RacingSceneController Race { get { return RacingSceneController.Instance; } }
    static Transform Yacht { get { return Race.c_PlayerYacht.transform; } }

    // A level-10 player with a yacht worn starts a race from the lounge's racing view; true once it runs.
    static bool StartRace(string nickname)
    {
        if (!GameSession.JoinAsGuest(nickname)) return false;
        // The racing mode opens only from level 10.
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)10;
        long yacht = GameMgr.Instance.Inventory.AddEquipItem(Myutility.ConvertCodeToInt(8, 1));
        GameMgr.Instance.Inventory.SetEquipPartsItem(yacht, 7, GameMgr.Instance.Player.SelectCharacter);
        // The lounge's opening, before its buttons are tapped.
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRacingMode");
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/RacingMode/view/btnStart");
        return GameSession.RunUntil(() => Race != null && Race.r_State == RacingState.RACING);
    }

    // The nearest active course object of that name ahead of the yacht that stands still in a lane (not a drifting obstacle).
    static Transform Ahead(string name)
    {
        // Each candidate's x is taken before one frame and compared after it. An object that moved
        // sideways in that frame drifts and is dropped.
        Dictionary<Transform, float> xs = new Dictionary<Transform, float>();
        foreach (Transform t in Race.c_Map.GetComponentsInChildren<Transform>())
            if (t.gameObject.name == name && t.position.z > Yacht.position.z) xs[t] = t.localPosition.x;
        PlayerLoop.Frame();
        Transform found = null;
        foreach (KeyValuePair<Transform, float> t in xs)
            if (t.Key.localPosition.x == t.Value && t.Value % Race.LineInterval == 0 && (found == null || t.Key.position.z < found.position.z)) found = t.Key;
        return found;
    }

    // Holds the left or right button until the yacht runs in the lane at x.
    static void SteerTo(float x)
    {
        if (Yacht.localPosition.x == x) return;
        // The button is chosen by the side x lies on. It stays pressed through the wait and is
        // released only once x is reached exactly.
        GameObject button = GameObject.Find(PLAY + (x > Yacht.localPosition.x ? "btnRight" : "btnLeft"));
        UICamera.Press(button, true);
        GameSession.RunUntil(() => Yacht.localPosition.x == x);
        UICamera.Press(button, false);
    }

    [Fact]
    public void SharkChasesTheYachtAndItsBiteEndsTheRace()
    {
        Assert.True(StartRace("상어추격"));
        PlayerLoop.Run(1f);
        Transform shark = GameObject.Find("/RacingSceneController/c_Shark/RacingShark").transform;
        // One second of racing has carried the yacht past 20.
        Assert.True(shark.gameObject.activeInHierarchy && Race.RunDistance > 20);
        Assert.InRange(Yacht.position.z - shark.position.z, 0f, 10f);   // right behind the yacht, which has run away from the start

        float hp = Race.Player_HP;
        // The assignment in the last term keeps hp at the previous frame's fuel and is never
        // negative, so the wait ends on a drop of over 0.5 in one frame, or when the race stops.
        Assert.True(GameSession.RunUntil(() => hp - Race.Player_HP > 0.5f || Race.r_State != RacingState.RACING || (hp = Race.Player_HP) < 0));   // a bite: more than a frame's fuel
        Assert.True(GameObject.Find("/RacingSceneController/c_Shark/RacingShark/Effect/SharkAttack").activeSelf);
        Assert.Equal(0f, Race.Player_HP);   // the bite (20 + 10 a map level) is more than the yacht's 5 of fuel
        Assert.True(GameSession.RunUntil(() => Race.r_State == RacingState.FINISH));
    }

    [Fact]
    public void ObstacleInTheLaneKnocksTheYachtBack()
    {
        Assert.True(StartRace("암초충돌"));
        Transform obstacle = Ahead(Race.ObstacleName);
        SteerTo(obstacle.localPosition.x);
        float top = 0f;
        // top keeps the farthest z reached, and that term stays false. Falling 0.2 behind it is
        // the knock back; the race ending also stops the wait.
        Assert.True(GameSession.RunUntil(() => Yacht.position.z < top - 0.2f || (top = Mathf.Max(top, Yacht.position.z)) < 0 || Race.r_State != RacingState.RACING));
        Assert.Equal(RacingState.RACING, Race.r_State);   // knocked back in the race
        Assert.InRange(obstacle.position.z - Yacht.position.z, 0f, 5f);   // at the obstacle
    }

    [Fact]
    public void RecoveryItemInTheLaneRefillsTheFuel()
    {
        Assert.True(StartRace("연료보급"));
        Transform item = Ahead(Race.RecoveryName);
        SteerTo(item.localPosition.x);
        float hp = Race.Player_HP;
        // hp follows the fuel frame by frame, so any rise over the previous frame ends the wait.
        Assert.True(GameSession.RunUntil(() => Race.Player_HP > hp || Race.r_State != RacingState.RACING || (hp = Race.Player_HP) < 0));
        Assert.Equal(RacingState.RACING, Race.r_State);
        Assert.False(item.gameObject.activeSelf);   // picked up
    }
}
