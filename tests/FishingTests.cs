using UnityEngine;
using Xunit;

// The fishing battle from the lounge (issues 6, 7): the single mode lists the stages; a stage tapped loads the fishing
// scene, where the boat drives, the casting screen opens, a cast spends the bait and a fish bites; then the hook and the
// note mini-game.
public class FishingTests : SessionTest
{
    const string CAST = "/UI2_UIManager/BattleCasting/view/";

    internal static void WearStarterGear()
    {
        SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
        byte character = GameMgr.Instance.Player.SelectCharacter;
        inven.SetEquipPartsItem(inven.AddEquipItem(Myutility.ConvertCodeToInt(Define.MC_DATA_ROD, 1)), (int)DefineEnum.eParts.ROD, character);
        inven.SetEquipPartsItem(inven.AddEquipItem(Myutility.ConvertCodeToInt(Define.MC_DATA_REEL, 1)), (int)DefineEnum.eParts.REEL, character);
        inven.SetEquipPartsItem(inven.AddEquipItem(Myutility.ConvertCodeToInt(Define.MC_DATA_YACHT, 1)), (int)DefineEnum.eParts.YACHT, character);
    }

    // From the lounge to a cast with five of the bait: the stage list, the fishing scene's boat, the casting screen, the cast.
    internal static void CastFromTheLounge(string nickname, int bait)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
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

        GameMgr.Instance.Inventory.AddUsingItemCount(bait, 5);
        GameMgr.Instance.Player._setBaitCode = bait;
        GameSession.Tap(CAST + "casting/btnCast");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Casting));
        Assert.Equal(4, GameMgr.Instance.Inventory.GetCountUseItemByCode(bait));
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Fight));   // the bait sinks and a fish bites
    }

    internal const string HOOK = "/FishingSceneController/ui_Note/Clone/hook(Clone)";

    // The hook shows its "perfect" ring once the fish under the water is in the ring's place.
    internal static bool HookShows()
    {
        return GameObject.Find(HOOK) != null && GameObject.Find(HOOK + "/hook_jud").GetComponent<Animation>().IsPlaying("perfect");
    }

    // A fish that is not hooked in time gets away: the game's fail popup says so, and its button goes back to casting.
    [Fact]
    public void AFishNotHookedInTimeIsLost()
    {
        CastFromTheLounge("놓친낚시꾼", Define.BAIT_LIST[1]);
        Assert.True(GameSession.RunUntil(HookShows));   // and is let go
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Lose));
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"물고기가 바늘에서 빠졌어요!\"")));
    }

    // With the auto bait (its option is the auto fishing skill) the hooked fish is fought by the note game itself: notes
    // come and are judged, the fish's HP runs down through the swing and the reeling, and the catch shows its result;
    // selling it pays gold and the game goes back to casting, and the first quest's success talk shows.
    [Fact]
    public void AHookedFishIsFoughtByTheNotesCaughtAndSold()
    {
        CastFromTheLounge("낚시꾼", Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(HookShows));
        GameSession.Tap(HOOK);
        Assert.True(FishingSceneController.Instance.AutoFishing);
        FishScript fish = FishingSceneController.Instance.fish.GetComponent<FishScript>();
        Assert.True(GameSession.RunUntil(() => fish.currentHP < fish.MaxHP));   // the hook's damage
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Win));
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/BattleResult/view/labelName") == "붕어"));
        Assert.NotEqual("0", GameSession.Label("/UI2_UIManager/BattleResult/view/labelScore"));

        int gold = (int)GameMgr.Instance.Player.UserBasicInfo.m_gold;
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleResult").GetComponent<UI2_BattleResultViewController>().IsActiveAble));   // shown whole
        GameSession.Tap("/UI2_UIManager/BattleResult/view/btnSell");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode));
        Assert.True((int)GameMgr.Instance.Player.UserBasicInfo.m_gold > gold);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/Mission/questTalkController/view/labelTalkText") == "잘했어! 첫 물고기를 잡았구나."));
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
