using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The aquarium's fish: a catch kept from the fishing result, the kept fish swimming in the aquarium and
// taken out of it, the rewards that the fish earn, and a friend's aquarium visited.
public class AquariumFishTests : SessionTest
{
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";
    const string VIEW = "/UI2_UIManager/Aquarium/view/";
    const string CELL = "/UI2_UIManager/AQUARIUMLIST/view/dragPanel/Grid/aquariumLine/cell/";
    const string RESULT = "/UI2_UIManager/BattleResult/view/";
    const string HOOK = "/FishingSceneController/ui_Note/Clone/hook(Clone)";

    // As FishingTests: starter gear worn, the first quest set, a stage's scene, the casting screen, a cast with the auto
    // bait; the hook tapped, the fish caught by the notes playing themselves, its result shown whole.
    static void CatchAFish(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        FishingTests.WearStarterGear();
        // The quest must be set before the stage is picked, as FishingTests does.
        GameMgr.Instance.Mission.SetQuest(11200010);
        PlayerLoop.Run(2f);
        GameSession.Tap(LOUNGE + "btnSingleMode");
        GameSession.Tap("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleCasting/view/casting/btnCast") != null));
        // Five of the first bait go into the inventory before it is chosen, so the cast has bait
        // to spend.
        GameMgr.Instance.Inventory.AddUsingItemCount(Define.BAIT_LIST[0], 5);
        GameMgr.Instance.Player._setBaitCode = Define.BAIT_LIST[0];
        GameSession.Tap("/UI2_UIManager/BattleCasting/view/casting/btnCast");
        // The hook must exist and its judgement must be playing "perfect" before the tap, so the
        // tap lands in the perfect window.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(HOOK) != null && GameObject.Find(HOOK + "/hook_jud").GetComponent<Animation>().IsPlaying("perfect")));
        GameSession.Tap(HOOK);
        // IsActiveAble waits for the whole result, not just its object, so the keep and sell
        // buttons can be tapped.
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleResult").GetComponent<UI2_BattleResultViewController>().IsActiveAble));
    }

    // The result's keep lists the aquariums; the main one tapped keeps the catch there (the server too), and the game goes
    // back to casting.
    [Fact]
    public void ACaughtFishIsKeptInTheMainAquarium()
    {
        CatchAFish("수족관낚시꾼");
        GameSession.Tap(RESULT + "btnKeep");
        // The list is built after a server answer, so the test waits for the first cell's name and
        // does not read it at once.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CELL + "_lbName") == "바다 수족관"));
        // Nothing is kept yet, and the main aquarium holds five.
        Assert.Equal("0/5", GameSession.Label(CELL + "_lbFishCount"));
        GameSession.Tap(CELL + "_btnSelect");
        // Casting mode alone could come before the keep request ends; the server is checked only
        // once no request is pending.
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode && RequestAsync.ReqCount == 0));
        Assert.Equal(1, GameMgr.Instance.Aquarium.GetFishCountByAquID(GameServer.Aquariums.MAIN));
        // Single also proves the keep sent the fish once, not twice.
        GameServer.Aquariums.Fish kept = Assert.Single(GameServer.Aquariums.FishOf(GameMgr.Instance.Player.AccID));
        Assert.Equal(GameServer.Aquariums.MAIN, kept.AquID);
        Assert.Equal(GameMgr.Instance.BattleResultData.fishData.fishBasecode, kept.Code);
    }

    // A fish kept in the main aquarium (as the result's keep does) and the main aquarium opened from the lounge.
    static void OpenTheAquariumWithAFish(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        // A length of 30 shows as "3.0cm" in the fish list.
        FishData fish = new FishData { fishBasecode = Myutility.ConvertCodeToInt(Define.MC_DATA_FISH, 1), grade = 1, length = 30, weight = 100 };
        // Keep_FishInAquarium only keeps the fish on the client; the request below sends it to the
        // server.
        Assert.True(GameMgr.Instance.Aquarium.Keep_FishInAquarium(GameServer.Aquariums.MAIN, fish));
        GameMgr.Instance.RequestWait(null, GameMgr.Instance.Aquarium.RequestAddFishInAquarium());
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble && RequestAsync.ReqCount == 0));
        GameSession.Tap(LOUNGE + "btnAquarium");
        // The count, then markup, then the capacity: one fish of five.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelCount") == "1 [000000]/ 5[-]"));
    }

    // The aquarium's scene holds the kept fish, each on one of its swimming lines, playing its swim; the lines move.
    [Fact]
    public void TheKeptFishSwimsInTheAquarium()
    {
        OpenTheAquariumWithAFish("헤엄구경");
        // The scene fills after the count shows, so an empty find here means the fish was never
        // placed.
        GameObject fish = GameObject.FindGameObjectWithTag("AquariumFish");
        Assert.NotNull(fish);
        // The fish sits under a line, whose parent is "FishLines".
        Assert.Equal("FishLines", fish.transform.parent.parent.name);
        Assert.True(fish.GetComponent<Animation>().IsPlaying("1"));
        Assert.True(fish.transform.parent.parent.GetComponent<Animation>().isPlaying);
    }

    // The fish list shows the kept fish; tapped, the fish is taken out of the aquarium (the server's too) and its scene.
    [Fact]
    public void AKeptFishIsTakenOutOfTheAquarium()
    {
        OpenTheAquariumWithAFish("물고기놓아주기");
        GameSession.Tap(VIEW + "btnFishList");
        const string FISH = "/UI2_UIManager/FISHLIST/view/dragPanel/Grid/fishLine/cell";
        // The list is built from a server answer, so the test waits for the first cell.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(FISH + "/_lbName") == "붕어"));
        Assert.Equal("3.0cm", GameSession.Label(FISH + "/_lbLength"));   // 30 mm, as the result shows it
        GameSession.Tap(FISH);
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelCount") == "0 [000000]/ 5[-]"));
        Assert.Empty(GameServer.Aquariums.FishOf(GameMgr.Instance.Player.AccID));
        // The fish leaves its scene after the request, so the test waits for that too.
        Assert.True(GameSession.RunUntil(() => GameObject.FindGameObjectWithTag("AquariumFish") == null));
        Assert.Null(GameObject.Find(FISH));
    }

    // The main aquarium was last counted an hour ago (the server keeps the time; a player back after an hour): once the
    // aquarium list brings it, the kept fish earns ten points each five minutes (120 of the aquarium's 200); the reward of
    // that step is taken from the aquarium screen: two baits, and the points start again.
    [Fact]
    public void TheRewardThatTheFishEarnedIsTaken()
    {
        Assert.True(GameSession.JoinAsGuest("수족관보상"));
        SYSMgr_Aquarium aquarium = GameMgr.Instance.Aquarium;
        Assert.True(aquarium.Keep_FishInAquarium(GameServer.Aquariums.MAIN, new FishData { fishBasecode = Myutility.ConvertCodeToInt(Define.MC_DATA_FISH, 1), grade = 1, length = 30, weight = 100 }));
        // One hour back is 3600 s, twelve five-minute steps of ten points each: 120. This must be
        // set before the list request, which reads it.
        GameServer.Aquariums.Of(GameMgr.Instance.Player.AccID)[0].Time = Define.GetCurrentTimeTotalSecondBy1970() - 3600;
        // The fish is added before the list is asked for, so the count includes it.
        GameMgr.Instance.RequestWait(null, aquarium.RequestAddFishInAquarium(), aquarium.RequestAquariumList());
        // The count is made on the list's answer.
        Assert.True(GameSession.RunUntil(() => aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN).CurrentRewardPoint == 120));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble && RequestAsync.ReqCount == 0));
        GameSession.Tap(LOUNGE + "btnAquarium");
        // Points out of the maximum, then what is earned each five minutes.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelNumber") == "120/200 [014ea5](+10/5m)"));
        // At 120 the first reward can be taken and the second cannot.
        Assert.True(GameObject.Find(VIEW + "btnReward1").GetComponent<BoxCollider>().enabled);
        Assert.False(GameObject.Find(VIEW + "btnReward2").GetComponent<BoxCollider>().enabled);
        GameSession.Tap(VIEW + "btnReward1");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel") == "보상을 받을까요?"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        MyAquairiumInfo main = aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN);
        // Taking the reward restarts the count, and the new time reaches the server after the
        // reward itself.
        Assert.True(GameSession.RunUntil(() => GameServer.Aquariums.Of(GameMgr.Instance.Player.AccID)[0].Time == main.LastAddPointTime));   // sent after the reward
        Assert.Equal(0, main.CurrentRewardPoint);
        // The reward is two of the second bait.
        Assert.Equal(2, GameMgr.Instance.Inventory.GetCountUseItemByCode(Define.BAIT_LIST[1]));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelNumber") == "0/200 [014ea5](+10/5m)"));
        Assert.False(GameObject.Find(VIEW + "btnReward1").GetComponent<BoxCollider>().enabled);
    }

    // Another player (an account of the server with a big carp kept in its main aquarium) asked this one to be friends:
    // the request allowed, the friend list's visit opens the friend's profile, whose aquarium button shows the friend's
    // aquarium and fish, without this player's own buttons (list, upgrade, fish list).
    [Fact]
    public void AFriendsAquariumIsVisited()
    {
        // The host is made on the server directly, not by a session, so it never logs in.
        Assert.Equal(GameServer.Answers.SUCCESS, GameServer.Answers.Join("guest:aquarium-host", "수족관주인", null));
        int host = GameServer.Answers.AccID("guest:aquarium-host");
        GameServer.Answers.KeepCharacter(host, 1);   // the host has its character (the first)
        // The host's fish is put only in the server's record, with code 2, grade 2 and length 80.
        GameServer.Aquariums.FishOf(host).Add(new GameServer.Aquariums.Fish { ID = 1, AquID = GameServer.Aquariums.MAIN, Code = Myutility.ConvertCodeToInt(Define.MC_DATA_FISH, 2), Grade = 2, Length = 80, Weight = 500 });
        Assert.True(GameSession.JoinAsGuest("수족관손님"));
        // The host's request is made after this player joins, since it needs this player's
        // account.
        GameServer.Friends.Ask(host, GameMgr.Instance.Player.AccID);
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));
        GameSession.Tap(LOUNGE + "btnFreind");
        const string FRIEND = "/UI2_UIManager/Friend/view/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(FRIEND + "tab2/Tab") != null && RequestAsync.ReqCount == 0));
        GameSession.Tap(FRIEND + "tab2/Tab");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(FRIEND + "tab2/View/dragPanel/Grid/friendLine/cell/_lbName") == "수족관주인"));
        Assert.Null(GameObject.Find(FRIEND + "tab2/View/inputName"));   // the requests' tab holds no search
        GameSession.Tap(FRIEND + "tab2/View/dragPanel/Grid/friendLine/cell/_btnOk");
        // The request is gone from the server once accepted; no request may be pending before the
        // friend tab is read.
        Assert.True(GameSession.RunUntil(() => !GameServer.Friends.Asked(host, GameMgr.Instance.Player.AccID) && RequestAsync.ReqCount == 0));
        GameSession.Tap(FRIEND + "tab3/Tab");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(FRIEND + "tab3/View/labelName") == "수족관주인"));
        // The error count is noted before the visit, so that later check sees only the profile's
        // own errors.
        int errors = Debug.ErrorCount;
        GameSession.Tap(FRIEND + "tab3/View/btnVisit");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/PROFILE_POPUP/view/btnInviteAquarium") != null));
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/PROFILE_POPUP/avata/female_Addinfo(Clone)") != null));   // the friend's character
        // One second lets the profile's camera move before errors are counted.
        PlayerLoop.Run(1f);
        Assert.Equal(errors, Debug.ErrorCount);   // made, and the profile's camera put at its zoom-in point
        GameSession.Tap("/UI2_UIManager/PROFILE_POPUP/view/btnInviteAquarium");
        // The count is the host's one fish of five, read from the server.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelCount") == "1 [000000]/ 5[-]"));
        Assert.True(GameMgr.Instance.IsOtherVisit);
        Assert.Equal("바다 수족관", GameSession.Label(VIEW + "labelAquariumName"));
        // A visit shows none of the owner's buttons.
        Assert.Null(GameObject.Find(VIEW + "btnAquariumList"));
        Assert.Null(GameObject.Find(VIEW + "btnFishList"));
        Assert.True(GameSession.RunUntil(() => GameObject.FindGameObjectWithTag("AquariumFish") != null));
    }

    /// <summary>
    /// Code 2 is a carp; only the grade changes between callers.
    /// </summary>
    static FishData Carp(short grade) { return new FishData { fishBasecode = Myutility.ConvertCodeToInt(Define.MC_DATA_FISH, 2), grade = grade, length = 80, weight = 500 }; }

    // An aquarium holds as many fish as its capacity (5 for the main one): one more is refused with the game's popup.
    [Fact]
    public void AFullAquariumRefusesAFish()
    {
        Assert.True(GameSession.JoinAsGuest("만원수족관"));
        SYSMgr_Aquarium aquarium = GameMgr.Instance.Aquarium;
        // Five fish fill the main aquarium's capacity.
        for (int i = 0; i < 5; i++) Assert.True(aquarium.Keep_FishInAquarium(GameServer.Aquariums.MAIN, Carp(1)));
        // The sixth fish is refused and the count stays at five.
        Assert.False(aquarium.Keep_FishInAquarium(GameServer.Aquariums.MAIN, Carp(1)));
        Assert.Equal(5, aquarium.GetFishCountByAquID(GameServer.Aquariums.MAIN));
        // The popup shows only on a later frame.
        PlayerLoop.Run(0.5f);
        // Program.Show gives the screen's text, with each label in quotes.
        Assert.Contains("\"수족관이 가득 찼어요.\"", Program.Show());
    }

    // The fish earn their points (FishBaseData's, times their grade's rate) for each five minutes since the aquarium's last
    // count, only in an open aquarium, and no more than the aquarium's maximum; below half of it no reward can be taken.
    [Fact]
    public void RewardPointsFollowTheFishTheTimeAndTheMaximum()
    {
        Assert.True(GameSession.JoinAsGuest("수족관점수"));
        SYSMgr_Aquarium aquarium = GameMgr.Instance.Aquarium;
        // At grade 2 the carp earns 50 × 1.1 = 55 points a step.
        Assert.True(aquarium.Keep_FishInAquarium(GameServer.Aquariums.MAIN, Carp(2)));   // 50 points at the rate 1.1
        List<GameServer.Aquariums.Aquarium> kept = GameServer.Aquariums.Of(GameMgr.Instance.Player.AccID);
        long now = Define.GetCurrentTimeTotalSecondBy1970();
        // Both aquariums are set 600 s back, two steps: 2 × 55 = 110 in the main one.
        kept[0].Time = kept[1].Time = now - 600;
        GameMgr.Instance.RequestWait(null, aquarium.RequestAquariumList());
        Assert.True(GameSession.RunUntil(() => aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN).CurrentRewardPoint != 0));
        Assert.Equal(110, aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN).CurrentRewardPoint);
        Assert.Equal(0, aquarium.FindMyAquariumInfoByID(2).CurrentRewardPoint);   // locked
        // 110 + 500 is cut to the maximum, 200.
        aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN).AddRewardPoint(500);
        Assert.Equal(200, aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN).CurrentRewardPoint);

        kept[0].Time = now;   // a new count: nothing earned yet, no reward to take
        GameMgr.Instance.RequestWait(null, aquarium.RequestAquariumList());
        Assert.True(GameSession.RunUntil(() => aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN).CurrentRewardPoint == 0 && RequestAsync.ReqCount == 0));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));
        GameSession.Tap(LOUNGE + "btnAquarium");
        // The rate stays 55 a step at zero points.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelNumber") == "0/200 [014ea5](+55/5m)"));
        for (int i = 0; i < AquariumData.MaxRewardCount; i++) Assert.False(GameObject.Find(VIEW + "btnReward" + i).GetComponent<BoxCollider>().enabled);
    }
}
