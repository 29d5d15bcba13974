using UnityEngine;
using Xunit;

// The fishing battle from the lounge (issues 6, 7): the single mode lists the stages; a stage tapped loads the fishing
// scene, where the boat drives, the casting screen opens and a cast spends the bait and throws the line, and a fish bites.
public class FishingTests : SessionTest
{
    const string CAST = "/UI2_UIManager/BattleCasting/view/";

    static void WearStarterGear()
    {
        SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
        byte character = GameMgr.Instance.Player.SelectCharacter;
        inven.SetEquipPartsItem(inven.AddEquipItem(Myutility.ConvertCodeToInt(Define.MC_DATA_ROD, 1)), (int)DefineEnum.eParts.ROD, character);
        inven.SetEquipPartsItem(inven.AddEquipItem(Myutility.ConvertCodeToInt(Define.MC_DATA_REEL, 1)), (int)DefineEnum.eParts.REEL, character);
        inven.SetEquipPartsItem(inven.AddEquipItem(Myutility.ConvertCodeToInt(Define.MC_DATA_YACHT, 1)), (int)DefineEnum.eParts.YACHT, character);
    }

    [Fact]
    public void AStageFromTheLoungeLoadsTheSceneWhereTheBoatDrivesAndACastBringsABite()
    {
        Assert.True(GameSession.JoinAsGuest("낚시꾼"));
        WearStarterGear();
        GameMgr.Instance.Mission.SetQuest(11200010);   // the first story quest, as the quest list gives a new user
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnSingleMode");
        Assert.Equal("초록 호수", GameSession.Label("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell/_lbStageName"));
        GameSession.Tap("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        Assert.Equal(DefineEnum.eGameMode.SINGLE, GameMgr.Instance.GameMode);

        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode && GameObject.Find(CAST + "casting/btnCast") != null));

        GameMgr.Instance.Inventory.AddUsingItemCount(Define.BAIT_LIST[1], 5);   // five baits, the first chosen
        GameMgr.Instance.Player._setBaitCode = Define.BAIT_LIST[1];
        GameSession.Tap(CAST + "casting/btnCast");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Casting));
        Assert.Equal(4, GameMgr.Instance.Inventory.GetCountUseItemByCode(Define.BAIT_LIST[1]));
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Fight));   // the bait sinks and a fish bites
    }

    // Fishing needs a rod, a reel and a yacht worn: a new user without them is told so and stays in the lounge.
    [Fact]
    public void WithoutGearTheSingleModeStaysShut()
    {
        Assert.True(GameSession.JoinAsGuest("맨손"));
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnSingleMode");
        PlayerLoop.Run(1f);
        Assert.False(GameObject.Find("/UI2_UIManager/SingleMode").GetComponent<UI2_SingleModeViewController>().ViewActiveSelf);
        Assert.Equal(GameMgr.LOUNGE_SCENE, Application.loadedLevelName);
    }
}
