using UnityEngine;
using Xunit;

// The raid: the casting screen's raid item bought and set, a cast finds a raid (the server stand-in makes it from
// RaidData) and its battle sends the damage; the lounge's raid list shows the raid and joins it; a won raid's reward is taken
// from the list of raids over.
public class RaidTests : SessionTest
{
    const string CAST = "/UI2_UIManager/BattleCasting/view/";
    const string RESULT = "/UI2_UIManager/RaidResult/view/";
    const string LIST = "/UI2_UIManager/RaidList/view/";
    const string RUNNING = LIST + "tab0/View/dragPanel/Grid/raidLine/cell/cellView/";
    const string OVER = LIST + "tab1/View/dragPanel/Grid/raidLine/cell/cellView/";
    const string NOTE = "/FishingSceneController/ui_Note/Clone/note_nor(Clone)";
    const int RAID_ITEM = 1000110;   // AK011, the first of the casting screen's using items

    public override void Dispose() { GameServer.Raid.RankSeconds = GameServer.Raid.RANK_SECONDS; base.Dispose(); }

    // From the lounge to the casting screen; the raid item bought there for gold and set, a cast with the bait finds a raid.
    static void CastWithTheRaidItem(string nickname, int bait)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        FishingTests.WearStarterGear();
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnSingleMode");
        GameSession.Tap("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode && GameObject.Find(CAST + "casting/btnCast") != null));
        GameSession.Tap(CAST + "usingItem0");   // none held: the buy popup
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleCasting/_root/shopPopup/view/btnBuy") != null));
        GameSession.Tap("/UI2_UIManager/BattleCasting/_root/shopPopup/view/btnBuy");
        // Waiting for no pending request as well lets the gold below be read after the purchase's
        // answer.
        Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Inventory.GetCountUseItemByCode(RAID_ITEM) == 1 && RequestAsync.ReqCount == 0));
        Assert.Equal(900, (int)GameMgr.Instance.Player.UserBasicInfo.m_gold);
        // Now that one is held, the same tap sets the item.
        GameSession.Tap(CAST + "usingItem0");
        Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Player.GetUsingItemState(RAID_ITEM)));
        // The bait is given and chosen directly. BAIT_LIST[0] is the auto bait that beats the
        // fish; BAIT_LIST[1] needs the notes tapped.
        GameMgr.Instance.Inventory.AddUsingItemCount(bait, 5);
        GameMgr.Instance.Player._setBaitCode = bait;
        GameSession.Tap(CAST + "casting/btnCast");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.FightRaid));
    }

    static bool ResultShown()
    {
        // The view object is looked for first, and its controller is asked only once it exists.
        return GameObject.Find("/UI2_UIManager/RaidResult") != null && UI2_UIManager.Instance.GetUIController<UI2_RaidResultViewController>(UI2_ViewCode.RaidResult).IsActiveAble;
    }

    // The result's exit goes back to casting (the raid was found in the single mode), the battle menu to the lounge, whose
    // raid button opens the raid list.
    static void FromTheResultToTheRaidList()
    {
        GameSession.Tap(RESULT + "btnExit");
        // CastingMode comes before the cast button exists, so both are waited for.
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode && GameObject.Find(CAST + "casting/btnCast") != null));
        GameSession.Tap(CAST + "topView/btnMenu");
        GameSession.Tap("/UI2_UIManager/BATTLE_MENU/view/btnMapOut");
        // Confirms leaving the map.
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE && RequestAsync.ReqCount == 0));
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRaid");
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.IsActiveSelf(UI2_ViewCode.RaidList) && RequestAsync.ReqCount == 0));
    }

    // With the raid item set, the cast finds a raid: the server's raid of the RaidData row (its fish, the fish's HP), the
    // item spent. Three notes hit, then the fish gets away: the battle's damage goes to the server, and the result shows it
    // with the raid's HP left; retry joins the raid again for its stamina and fights the fish with that HP.
    [Fact]
    public void ACastFindsARaidAndItsBattleSendsTheDamage()
    {
        CastWithTheRaidItem("레이드발견", Define.BAIT_LIST[1]);
        RaidInfo raid = GameMgr.Instance.Raid.CurrentRaid;
        // The raid of the RaidData row, with its fish's HP of 600.
        Assert.Equal(Myutility.ConvertStrCodeToIntCode("OM001"), raid.RaidCode);
        Assert.Equal("레이드발견", raid.FinderNickname);
        Assert.Equal(600, FishingSceneController.Instance.fish.GetComponent<FishScript>().MaxHP);
        Assert.Equal(0, GameMgr.Instance.Inventory.GetCountUseItemByCode(RAID_ITEM));
        for (int i = 0; i < 3; i++)
        {
            Assert.True(GameSession.RunUntil(() => GameObject.Find(NOTE) != null));
            for (int f = 0; f < 27; f++) PlayerLoop.Frame();   // its ring near the end: perfect
            GameSession.Tap(NOTE);
            // Each note is waited out before the next is looked for, so the same path finds the
            // next clone.
            Assert.True(GameSession.RunUntil(() => GameObject.Find(NOTE) == null));
        }
        Assert.True(GameSession.RunUntil(ResultShown));
        // StackDmg is the battle's damage that was sent to the server.
        int damage = FishingSceneController.Instance.Cs_NoteMgr.StackDmg;
        Assert.True(damage > 0);
        Assert.Equal("거대 메기", GameSession.Label(RESULT + "labelFishName"));
        Assert.Equal(damage.ToString(), GameSession.Label(RESULT + "labelDamage"));
        // With a damage of 150 this reads "450/600".
        Assert.Equal((600 - damage) + "/600", GameSession.Label(RESULT + "labelRemainHP"));
        // The only member.
        Assert.Equal("1위", GameSession.Label(RESULT + "labelRank"));

        int stamina = GameMgr.Instance.Player.CurrentStamina;
        GameSession.Tap(RESULT + "btnRetry");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.FightRaid));
        Assert.Equal(stamina - 2, GameMgr.Instance.Player.CurrentStamina);   // RaidData's stamina
        Assert.Equal(2, GameMgr.Instance.Raid.CurrentRaid.MyBattleCount);   // the find's battle and this one
        Assert.Equal(600 - damage, FishingSceneController.Instance.fish.GetComponent<FishScript>().currentHP);
    }

    // The lounge's raid list shows the raid found (its fish, finder, HP, battles, stamina); its join spends the stamina and
    // loads the fishing scene in the raid mode, straight into the raid's battle; the result's exit then goes to the lounge.
    [Fact]
    public void TheRaidListShowsTheRaidAndJoinsIt()
    {
        CastWithTheRaidItem("레이드참가", Define.BAIT_LIST[1]);
        // The manual bait with no note tapped deals no damage, so the HP below stays full.
        Assert.True(GameSession.RunUntil(ResultShown));   // no note hit: the fish gets away
        FromTheResultToTheRaidList();
        Assert.Equal("거대 메기", GameSession.Label(RUNNING + "labelFishName"));
        Assert.Equal("레이드참가", GameSession.Label(RUNNING + "labelFinderNickname"));
        Assert.Equal("Lv1", GameSession.Label(RUNNING + "labelLevel"));
        Assert.Equal("600/600", GameSession.Label(RUNNING + "labelCurrentHP"));
        // NGUI colour markup around the count.
        Assert.Equal("[fffd7e]1[-]", GameSession.Label(RUNNING + "labelBattleCount"));   // the finder fought it
        Assert.Equal("2", GameSession.Label(RUNNING + "labelUsingStamina"));

        int stamina = GameMgr.Instance.Player.CurrentStamina;
        GameSession.Tap(RUNNING + "btnJoin");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.FightRaid));
        // Joined from the list, the game is in the raid mode, not the single mode the raid was
        // found in.
        Assert.Equal(DefineEnum.eGameMode.RAID, GameMgr.Instance.GameMode);
        Assert.Equal(stamina - 2, GameMgr.Instance.Player.CurrentStamina);
        Assert.Equal(2, GameMgr.Instance.Raid.CurrentRaid.MyBattleCount);   // the find's battle and this one
        // The find's battle dealt no damage.
        Assert.Equal(600, FishingSceneController.Instance.fish.GetComponent<FishScript>().currentHP);
        Assert.True(GameSession.RunUntil(ResultShown));
        // In the raid mode the exit leads to the lounge, not back to casting.
        GameSession.Tap(RESULT + "btnExit");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE));
    }

    // A raid won (the auto bait fights its fish to HP 0) is over: the list of raids over shows it while its ranks are counted
    // (its reward not yet: the game says so), then won; its reward is taken once (the server mails it), and its info shows the
    // finder's battle and the ranks with the members' levels.
    [Fact]
    public void AWonRaidsRewardIsTakenFromTheRaidsOver()
    {
        CastWithTheRaidItem("레이드보상", Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(ResultShown));
        int damage = FishingSceneController.Instance.Cs_NoteMgr.StackDmg;
        // The auto bait took the fish to 0, and a beaten raid offers no retry.
        Assert.Equal("0/600", GameSession.Label(RESULT + "labelRemainHP"));
        Assert.Null(GameObject.Find(RESULT + "btnRetry"));
        FromTheResultToTheRaidList();
        // The raid over has left the running tab.
        Assert.Null(GameObject.Find(RUNNING + "labelFishName"));
        // The list is asked for again at each tap of the tab; it is tapped again below once the
        // rank wait is cut.
        GameSession.Tap(LIST + "tab1/Tab");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(OVER + "labelCurrentHP") == "순위 집계 중"));
        GameSession.Tap(OVER + "btnGetReward");
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"순위를 집계하고 있어요. 잠시 후에 보상을 받으세요.\"")));

        // With no wait, the server counts the ranks at once.
        GameServer.Raid.RankSeconds = 0;   // the ranks counted
        GameSession.Tap(LIST + "tab1/Tab");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(OVER + "labelCurrentHP") == "레이드 성공"));
        GameSession.Tap(OVER + "btnGetReward");
        // Once taken, the reward button gives way to the info button.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(OVER + "btnGetReward") == null && GameObject.Find(OVER + "btnShowInfo2") != null));
        GameSession.Tap(OVER + "btnShowInfo2");
        const string INFO = "/UI2_UIManager/RaidInfo/view/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(INFO + "labelUserCount") == "참여 1명"));
        Assert.Equal("1위", GameSession.Label(INFO + "labelRank"));
        Assert.Equal(damage.ToString(), GameSession.Label(INFO + "labelTotalDmg"));
        Assert.Equal("0/600", GameSession.Label(INFO + "labelRemainHP"));
        Assert.Equal("1", GameSession.Label(INFO + "labelBattleCount"));   // the finder's battle
        Assert.Equal("Lv.1", GameSession.Label(INFO + "dragPanel/Grid/cell_0/cell/_lbLevel"));   // the member's level
        Assert.Contains(GameServer.Mail.Of(GameMgr.Instance.Player.AccID), m => m.Code == Myutility.ConvertStrCodeToIntCode("MM001") && m.Count == 3000);   // the first rank's reward, mailed
    }

    // A friend's raid: the other player, the game's friend, finds a raid and hits it; the game's raid list shows it
    // (its finder, the HP left), joins it and fights it; the ranks count both, and the other's beating it ends it for the members.
    [Fact]
    public void AFriendsRaidIsJoinedAndBothRankInIt()
    {
        Assert.True(GameSession.JoinAsGuest("레이드친구"));
        using (OtherPlayer other = new OtherPlayer(m_server.Port, "레이드발견자"))
        {
            other.Request(0xB10, new GameServer.PacketWriter().Write(GameMgr.Instance.Player.AccID));   // it allows the game's request: friends
            // Each Request waits for its answer code, one above, so each step is done on the
            // server before the next starts.
            other.Request(0x1408, new GameServer.PacketWriter().Write((int)eRaidType.FRIEND));
            other.Request(0x1410, new GameServer.PacketWriter().Write(100));   // its battle's damage
            PlayerLoop.Run(2f);
            GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRaid");
            Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.IsActiveSelf(UI2_ViewCode.RaidList) && RequestAsync.ReqCount == 0));
            Assert.Equal("레이드발견자", GameSession.Label(RUNNING + "labelFinderNickname"));
            // 600 less the other's 100.
            Assert.Equal("500/600", GameSession.Label(RUNNING + "labelCurrentHP"));
            GameSession.Tap(RUNNING + "btnJoin");
            Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.FightRaid));
            // The fish starts with the raid's HP left, not its full 600.
            Assert.Equal(500, FishingSceneController.Instance.fish.GetComponent<FishScript>().currentHP);
            Assert.True(GameSession.RunUntil(() => GameObject.Find(NOTE) != null));
            for (int f = 0; f < 27; f++) PlayerLoop.Frame();
            GameSession.Tap(NOTE);
            Assert.True(GameSession.RunUntil(ResultShown));
            int damage = FishingSceneController.Instance.Cs_NoteMgr.StackDmg;
            // With a damage of 80 this reads "420/600".
            Assert.Equal((500 - damage) + "/600", GameSession.Label(RESULT + "labelRemainHP"));
            // A damage of exactly 100 ties with the other's, and the tie goes to the game's
            // account.
            bool first = damage >= 100;   // the game's account, the older, first at a tie
            Assert.Equal(first ? "레이드친구" : "레이드발견자", GameSession.Label(RESULT + "dragPanel/Grid/cell_0/cell/_lbName"));
            Assert.Equal(first ? "레이드발견자" : "레이드친구", GameSession.Label(RESULT + "dragPanel/Grid/cell_1/cell/_lbName"));
            Assert.Equal(first ? "1위" : "2위", GameSession.Label(RESULT + "labelRank"));

            // 1000 is more than the 500 or less left, so the raid ends.
            other.Request(0x1410, new GameServer.PacketWriter().Write(1000));   // the other beats it: the end to both
            // The end reaches the other's connection as its own packet. Null would mean none came
            // within the read timeout.
            Assert.NotNull(other.Next(0x1412));
        }
    }

    // How many times the screen shows the text (the popups' labels among them).
    static int Shown(string text)
    {
        string shown = Program.Show(), quoted = "\"" + text + "\"";
        int count = 0;
        // Each search starts one past the last hit, so every showing counts once. The result is 0
        // when the text is absent.
        for (int at = shown.IndexOf(quoted); at >= 0; at = shown.IndexOf(quoted, at + 1)) count++;
        return count;
    }

    // The raid button needs fishing gear, as fishing does: without it (the rod taken off) the list stays shut and the lounge stays.
    [Fact]
    public void TheRaidListNeedsFishingGear()
    {
        Assert.True(GameSession.JoinAsGuest("맨손레이드"));
        FishingTests.TakeOffTheRod();
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRaid");
        // A fixed wait: nothing opening gives no condition to wait for.
        PlayerLoop.Run(1f);
        Assert.False(UI2_UIManager.Instance.IsActiveSelf(UI2_ViewCode.RaidList));
        Assert.NotNull(GameObject.Find("/UI2_UIManager/MainLoungeView/view"));
    }

    // A raid found today: the raid item is not set again that day (the game says so). The server refuses to join a raid over
    // (the game says it is not running) and its reward while its ranks are counted (the same), then gives it once (the game
    // says it was taken).
    [Fact]
    public void ARaidOverIsNotJoinedAndItsRewardIsTakenOnce()
    {
        CastWithTheRaidItem("레이드규칙", Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(ResultShown));
        long id = GameMgr.Instance.Raid.CurrentRaid.RaidID;
        GameSession.Tap(RESULT + "btnExit");
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.CastingMode && GameObject.Find(CAST + "casting/btnCast") != null));
        // Given directly, skipping the shop.
        GameMgr.Instance.Inventory.AddUsingItemCount(RAID_ITEM, 1);   // as bought
        GameSession.Tap(CAST + "usingItem0");
        // Exactly once: a single refusal shows a single message.
        Assert.True(GameSession.RunUntil(() => Shown("레이드 출현권은 스테이지에서 하루에 한 번 쓸 수 있어요.") == 1));
        Assert.False(GameMgr.Instance.Player.GetUsingItemState(RAID_ITEM));

        SYSMgr_Raid raid = GameMgr.Instance.Raid;
        const string NOT_RUNNING = "진행 중인 레이드가 아닙니다.";
        GameMgr.Instance.RequestWait(null, raid.RequestRaidJoin(id));
        // The refusals are counted on the screen together: the second is 2, not 1.
        Assert.True(GameSession.RunUntil(() => Shown(NOT_RUNNING) == 1));
        GameMgr.Instance.RequestWait(null, raid.RequestRaidGetReward(id));
        Assert.True(GameSession.RunUntil(() => Shown(NOT_RUNNING) == 2));
        GameServer.Raid.RankSeconds = 0;
        bool taken = false;
        // The callback runs only on a granted request.
        GameMgr.Instance.RequestWait(() => taken = true, raid.RequestRaidGetReward(id));
        Assert.True(GameSession.RunUntil(() => taken));
        // The reward, once taken, is refused the second time.
        GameMgr.Instance.RequestWait(null, raid.RequestRaidGetReward(id));
        Assert.True(GameSession.RunUntil(() => Shown("이미 보상을 받았습니다.") == 1));
    }
}
