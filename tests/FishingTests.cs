using UnityEngine;
using Xunit;

// The fishing battle from the lounge: the single mode lists the stages; a stage tapped loads the fishing
// scene, where the boat drives, the casting screen opens, a cast spends the bait and a fish bites; then the hook and the
// note mini-game.
public class FishingTests : SessionTest
{
    const string CAST = "/UI2_UIManager/BattleCasting/view/";

    // A rod, a reel and a yacht worn, as fishing needs: a new account wears them from the start (the server stand-in gives them, as
    // the game's server does); a part left empty (the gear taken off) gets the starter item.
    internal static void WearStarterGear()
    {
        // Only parts whose worn itemID is 0 get the starter item, so gear already worn stays. The
        // new item is worn by the selected character.
        SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
        byte character = GameMgr.Instance.Player.SelectCharacter;
        int[] codes = { Define.MC_DATA_ROD, Define.MC_DATA_REEL, Define.MC_DATA_YACHT };
        DefineEnum.eParts[] parts = { DefineEnum.eParts.ROD, DefineEnum.eParts.REEL, DefineEnum.eParts.YACHT };
        for (int i = 0; i < parts.Length; i++)
            if (inven.FindPartsItemByparsIndex((int)parts[i]).itemID == 0)
                inven.SetEquipPartsItem(inven.AddEquipItem(Myutility.ConvertCodeToInt(codes[i], 1)), (int)parts[i], character);
    }

    // The worn rod taken off: no gear for fishing.
    internal static void TakeOffTheRod()
    {
        SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
        inven.ReleaseEquipPartsItem(inven.FindPartsItemByparsIndex((int)DefineEnum.eParts.ROD).itemID, (int)DefineEnum.eParts.ROD, GameMgr.Instance.Player.SelectCharacter);
    }

    // From the lounge to the boat: the stage list, the fishing scene's intro, the boat.
    internal static void ToTheBoat(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        WearStarterGear();
        // Two seconds let the lounge settle before its buttons are tapped.
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnSingleMode");
        Assert.Equal("초록 호수", GameSession.Label("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell/_lbStageName"));
        GameSession.Tap("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell");
        // The scene has fully started once its state reaches DrivingMode.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        Assert.Equal(DefineEnum.eGameMode.SINGLE, GameMgr.Instance.GameMode);

        // Two more seconds cover the fishing scene's intro before the boat is driven.
        PlayerLoop.Run(2f);
    }

    // The joypad drives the boat: the stick held forward speeds it up (its speed on the pad); to the right it turns and slows.
    [Fact]
    public void TheJoypadDrivesTheBoat()
    {
        const string PAD = "/UI2_UIManager/BattleBoat/view/gearLeft/gear/pad";
        ToTheBoat("운전연습");
        Transform yacht = Object.FindObjectOfType<YachtControlScript>().transform;
        // The pad has to be pressed before the drag moves the stick.
        Program.Run("press " + PAD);
        Program.Run("drag 0 50");
        PlayerLoop.Run(3f);
        Assert.True(yacht.position.z > 5f);
        // 100 is the full forward reading shown on the pad.
        Assert.Equal("100", GameSession.Label("/UI2_UIManager/BattleBoat/view/gearLeft/gear/labelVelocityLeft"));
        // Dragged right and back, the stick has no forward part left, so the boat turns and loses
        // speed.
        Program.Run("drag 50 -50");
        PlayerLoop.Run(1f);
        Assert.True(yacht.eulerAngles.y > 10f);
        Assert.True(int.Parse(GameSession.Label("/UI2_UIManager/BattleBoat/view/gearLeft/gear/labelVelocityLeft")) < 100);   // no more forward gear
    }

    // The casting screen's bait list sells a bait: the first (the auto bait) chosen, its buy button, the popup's buy.
    [Fact]
    public void TheCastingScreenSellsTheBait()
    {
        ToTheCastingScreen("미끼손님");
        GameSession.Tap(CAST + "BOTTOM/CASTING/BAIT_LIST/LIST/1");
        GameSession.Tap(CAST + "LEFT/BAIT/BUTTON_BUY/Button");
        Assert.Equal("자동 낚시", GameSession.Label("/UI2_UIManager/BattleCasting/_root/shopPopup(Clone)/view/itemDetailInfoView/DETAIL/INFO/grid/state3/TITLE"));
        GameSession.Tap("/UI2_UIManager/BattleCasting/_root/shopPopup(Clone)/view/btnBuy");
        // START_BAITS is a new account's count of the bait; one more means the buy has landed.
        Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Inventory.GetCountUseItemByCode(Define.BAIT_LIST[0]) == GameServer.Items.START_BAITS + 1));   // one more than a new account's
        // Buying the bait also makes it the bait to cast.
        Assert.Equal(Define.BAIT_LIST[0], GameMgr.Instance.Player._setBaitCode);
    }

    // Then the casting screen.
    internal static void ToTheCastingScreen(string nickname)
    {
        ToTheBoat(nickname);
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode && GameObject.Find(CAST + "casting/btnCast") != null));
    }

    // Then a cast with five of the bait, to the bite.
    internal static void CastFromTheLounge(string nickname, int bait)
    {
        ToTheCastingScreen(nickname);
        Cast(bait);
    }

    // From the casting screen: a cast with five more of the bait, to the bite.
    internal static void Cast(int bait)
    {
        // Five are added before counting so a cast never runs short. held is the count the cast
        // should take one from.
        GameMgr.Instance.Inventory.AddUsingItemCount(bait, 5);
        int held = GameMgr.Instance.Inventory.GetCountUseItemByCode(bait);
        GameMgr.Instance.Player._setBaitCode = bait;
        GameSession.Tap(CAST + "casting/btnCast");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Casting));
        Assert.Equal(held - 1, GameMgr.Instance.Inventory.GetCountUseItemByCode(bait));
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Fight));   // the bait sinks and a fish bites
    }

    internal const string HOOK = "/FishingSceneController/ui_Note/Clone/hook(Clone)";

    // The hook shows its "perfect" ring once the fish under the water is in the ring's place.
    internal static bool HookShows()
    {
        // The perfect clip marks the moment a hook tap is judged.
        return GameObject.Find(HOOK) != null && GameObject.Find(HOOK + "/hook_jud").GetComponent<Animation>().IsPlaying("perfect");
    }

    // A fish that is not hooked in time gets away: the game's fail popup says so, and its button goes back to casting.
    [Fact]
    public void AFishNotHookedInTimeIsLost()
    {
        CastFromTheLounge("놓친낚시꾼", Define.BAIT_LIST[1]);
        Assert.True(GameSession.RunUntil(HookShows));   // and is let go
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Lose));
        // The fail popup's text is found in the printed label list, whichever popup holds it.
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"물고기가 바늘에서 빠졌어요!\"")));
    }

    // A hook tapped while its ring misses the fish is not judged: the hook runs out its time and the fish gets away.
    [Fact]
    public void AHookTappedOnAMissRunsOutAndTheFishIsLost()
    {
        CastFromTheLounge("헛챔낚시꾼", Define.BAIT_LIST[1]);
        // Tapping is held back until the ring plays its miss clip.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(HOOK) != null && GameObject.Find(HOOK + "/hook_jud").GetComponent<Animation>().IsPlaying("miss")));
        GameSession.Tap(HOOK);
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Lose));
    }

    // With the auto bait (its option is the auto fishing skill) the hooked fish is fought by the note game itself: the note
    // set's notes come (normal, twin, hold, slide, trap) and are judged, the fish's HP runs down through the swing and the
    // reeling, and the catch shows its result;
    // selling it pays gold and the game goes back to casting, and the first quest's success talk shows.
    [Fact]
    public void AHookedFishIsFoughtByTheNotesCaughtAndSold()
    {
        CastFromTheLounge("낚시꾼", Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(HookShows));
        GameSession.Tap(HOOK);
        // The auto bait's option turns on auto fishing once the fish is hooked.
        Assert.True(FishingSceneController.Instance.AutoFishing);
        FishScript fish = FishingSceneController.Instance.fish.GetComponent<FishScript>();
        Assert.True(GameSession.RunUntil(() => fish.currentHP < fish.MaxHP));   // the hook's damage
        System.Collections.Generic.HashSet<string> seen = new System.Collections.Generic.HashSet<string>();   // the notes that came on screen
        Assert.True(GameSession.RunUntil(() =>
        {
            // Each note shows only for a while, so the names are gathered on every frame until the
            // win.
            foreach (Transform note in FishingSceneController.Instance.ui_Note.transform.Find("Clone")) if (note.gameObject.activeSelf) seen.Add(note.name.Replace("(Clone)", ""));
            return FishingSceneController.Instance.FishingState == eFishingState.Win;
        }));
        foreach (string note in new[] { "note_nor", "note_twin", "note_hold_left", "note_hold_right", "slide_short_left_up_down", "trap_1" })
            Assert.Contains(note, seen);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/BattleResult/view/labelName") == "붕어"));
        Assert.NotEqual("0", GameSession.Label("/UI2_UIManager/BattleResult/view/labelScore"));

        // The gold is kept before the sale so the payment can be seen.
        int gold = (int)GameMgr.Instance.Player.UserBasicInfo.m_gold;
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleResult").GetComponent<UI2_BattleResultViewController>().IsActiveAble));   // shown whole
        GameSession.Tap("/UI2_UIManager/BattleResult/view/btnSell");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode));
        Assert.True((int)GameMgr.Instance.Player.UserBasicInfo.m_gold > gold);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/Mission/questTalkController/view/labelTalkText") == "잘했어! 첫 물고기를 잡았구나."));
    }

    // The game's next roll (Random.Range) comes out as its lowest, the first share of a draw; the others as before.
    class LowRoll : System.Random
    {
        bool m_rolled;
        public LowRoll() : base(12345) { }
        /// <summary>
        /// Only the first Next returns its min. The fixed seed makes every later draw repeat from
        /// run to run.
        /// </summary>
        public override int Next(int min, int max) { if (m_rolled) return base.Next(min, max); m_rolled = true; return min; }
    }

    // The king marble (BO1004, from the normal lotto) worn: its passive boss chance puts the step's boss, its second fish, into the
    // draw of the fish that bite, before the others (without it the lowest roll draws the step's 붕어); a cast at the start (the
    // fifth step) draws its 대왕 잉어 (CA010), fought as the boss.
    [Fact]
    public void WithTheKingMarbleWornTheBossBites()
    {
        ToTheCastingScreen("대왕낚시꾼");
        NoteGameTests.WearAMarble(Myutility.ConvertCodeToInt(Define.MC_DATA_MARBLE, 1004), true);
        // Random's private static s_rng is set through reflection, so the next Random.Range draws
        // from LowRoll.
        typeof(Random).GetField("s_rng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new LowRoll());
        Cast(Define.BAIT_LIST[0]);
        Assert.Equal(eBattleType.BOSS, FishingSceneController.Instance.m_battleType);
        // Sub code 10 of the fish is the 대왕 잉어, CA010.
        Assert.Equal(Myutility.ConvertCodeToInt(Define.MC_DATA_FISH, 10), FishingSceneController.Instance.m_fishData.fishBasecode);
    }

    // After a fever (the wind marble worn) the camera follows the fish again: the next cast's hook tapped is judged as the first,
    // and the fish is hooked and fought.
    [Fact]
    public void AfterAFeverTheNextHookIsJudged()
    {
        NoteGameTests.Fever("피버뒤낚시꾼");
        Assert.True(GameSession.RunUntil(() =>   // a new record's ranks closed, the fish sold
        {
            // Whichever of the rank popup and the result screen is standing is closed, until the
            // cast button shows.
            if (GameObject.Find("/UI2_UIManager/RANK_FISH/view/btnClose") != null) GameSession.Tap("/UI2_UIManager/RANK_FISH/view/btnClose");
            else if (GameObject.Find("/UI2_UIManager/BattleResult/view/btnSell") != null) GameSession.Tap("/UI2_UIManager/BattleResult/view/btnSell");
            return GameObject.Find(CAST + "casting/btnCast") != null;
        }));
        Cast(Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(HookShows));
        GameSession.Tap(HOOK);
        FishScript fish = FishingSceneController.Instance.fish.GetComponent<FishScript>();
        Assert.True(GameSession.RunUntil(() => fish.currentHP < fish.MaxHP));
    }

    const string NOTE = "/FishingSceneController/ui_Note/Clone/note_nor(Clone)";

    // A note is judged by the tap's time in its one-second ring: at once bad (little damage), at two thirds good, near the
    // end perfect (the most damage); a note let run out is a miss (no damage, the fish gets farther).
    [Fact]
    public void NotesAreJudgedByTheTapsTiming()
    {
        CastFromTheLounge("박자낚시꾼", Define.BAIT_LIST[1]);
        Assert.True(GameSession.RunUntil(HookShows));
        GameSession.Tap(HOOK);
        FishScript fish = FishingSceneController.Instance.fish.GetComponent<FishScript>();
        CsNoteManager notes = FishingSceneController.Instance.Cs_NoteMgr;
        int[] damage = new int[4];
        float[] farther = new float[4];
        // The ring lasts 30 frames, one second: 20 frames is two thirds of it and 27 frames nine
        // tenths.
        int[] frames = { 0, 20, 27, 40 };   // bad, good, perfect, missed (the ring is gone at 30 frames)
        for (int i = 0; i < frames.Length; i++)
        {
            Assert.True(GameSession.RunUntil(() => GameObject.Find(NOTE) != null));
            int hp = fish.currentHP;
            float distance = notes.CurrDistance;
            for (int f = 0; f < frames[i]; f++) PlayerLoop.Frame();
            // A note let run out may be gone already, so it is only tapped if it still stands.
            if (GameObject.Find(NOTE) != null) GameSession.Tap(NOTE);
            // One frame lets the judgement land before HP and distance are read.
            PlayerLoop.Frame();
            damage[i] = hp - fish.currentHP;
            farther[i] = notes.CurrDistance - distance;
            // The loop waits for this note to go, so the next round meets a fresh note.
            Assert.True(GameSession.RunUntil(() => GameObject.Find(NOTE) == null));
        }
        Assert.True(0 < damage[0] && damage[0] < damage[1] && damage[1] < damage[2]);
        Assert.Equal(0, damage[3]);
        Assert.True(farther[3] > 0);
    }

    // The first story quest (catch a fish) completes with the first catch: after the sale its success talk pages on, the
    // complete view shows the quest, and its OK pays the reward: the quest's exp (to level 2, the level-up view) and its
    // item by mail.
    [Fact]
    public void TheFirstCatchCompletesTheFirstQuest()
    {
        CastFromTheLounge("의뢰낚시꾼", Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(HookShows));
        GameSession.Tap(HOOK);
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleResult") != null && GameObject.Find("/UI2_UIManager/BattleResult").GetComponent<UI2_BattleResultViewController>().IsActiveAble));
        GameSession.Tap("/UI2_UIManager/BattleResult/view/btnSell");
        const string TALK = "/GameMgr/Mission/questTalkController/view/", DONE = "/GameMgr/Mission/questCompleteController/view/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "잘했어! 첫 물고기를 잡았구나."));
        GameSession.Tap(TALK + "btnTouch");
        Assert.Equal("그 물고기는 팔거나 수족관에 넣을 수 있어.", GameSession.Label(TALK + "labelTalkText"));
        GameSession.Tap(TALK + "btnTouch");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(DONE + "labelTitle") == "첫 번째 의뢰"));
        Assert.Equal("물고기 잡기", GameSession.Label(DONE + "labelTarget"));
        // A second lets the complete view settle before OK is tapped.
        PlayerLoop.Run(1f);
        GameSession.Tap(DONE + "btnOK");
        // The quest's exp is enough to take a new account from level 1 to level 2.
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/LevelUpViewController/effectView/labelLevel") == "2"));
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"보상이 우편함으로 지급되었습니다.\"")));
    }

    // The battle menu (the top bar's menu button) leaves the map: asked and confirmed, the game goes back to the lounge.
    [Fact]
    public void TheBattleMenuLeavesTheMapForTheLounge()
    {
        ToTheCastingScreen("돌아가는낚시꾼");
        GameSession.Tap(CAST + "topView/btnMenu");
        GameSession.Tap("/UI2_UIManager/BATTLE_MENU/view/btnMapOut");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel") == "여기까지 하고 라운지로 돌아갈까요?"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        // The nickname label shows the lounge has been set up again for the same player.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE && GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelNickname") == "돌아가는낚시꾼"));
        Assert.Equal(DefineEnum.eGameMode.NONE, GameMgr.Instance.GameMode);
    }

    // The boat screen's mini map shows the stage's steps; a step chosen shows its name and its fish, and the fast move takes
    // the boat there.
    [Fact]
    public void TheMiniMapMovesTheBoatToAStep()
    {
        ToTheBoat("지도보는낚시꾼");
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/minimap");
        const string MAP = "/UI2_UIManager/MINIMAP/view/";
        // Area2 is the map's second step, which is index 1 for GetStepPosition and GetStepIndex.
        GameSession.Tap(MAP + "mapPosition/M-001-000/Area2");
        Assert.Equal("2구역", GameSession.Label(MAP + "labelZoneName"));
        Assert.Equal("붕어", GameSession.Label(MAP + "fishList/fish0/labelFishName"));   // the step's fish
        Assert.Equal("대왕 잉어", GameSession.Label(MAP + "fishList/fish1/labelFishName"));
        Assert.Null(GameObject.Find(MAP + "fishList/fish2"));
        GameSession.Tap(MAP + "btnFastMove");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.yacht.transform.position == FishingSceneController.Instance.GetStepPosition(1)));
        // there the step map (data/Resources/M-Minimap/M-001-002.png) reads the second step, on water, and the game says so
        Vector2 place = FishingSceneController.Instance.PlayerPositionInMinimap();
        Assert.Equal(1, FishingSceneController.Instance.GetStepIndex(place.x, place.y));
        Assert.True(FishingSceneController.Instance.IsFishing(place.x, place.y));
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/LabelAlert") == "2구역에 들어왔어요."));
    }

    // Fishing needs a rod, a reel and a yacht worn: a user who took the rod off is told so and stays in the lounge.
    [Fact]
    public void WithoutGearTheSingleModeStaysShut()
    {
        Assert.True(GameSession.JoinAsGuest("맨손"));
        TakeOffTheRod();
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnSingleMode");
        // A second gives any view time to open before the check that none did.
        PlayerLoop.Run(1f);
        Assert.False(GameObject.Find("/UI2_UIManager/SingleMode").GetComponent<UI2_SingleModeViewController>().ViewActiveSelf);
        Assert.Equal(GameMgr.LOUNGE_SCENE, Application.loadedLevelName);
    }
}
