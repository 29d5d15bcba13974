using UnityEngine;
using Xunit;

// The 1vs1 VS mode from the lounge: from level 15 with fishing gear, the duel choice opens the 1vs1 view; a random
// match (the server stand-in's opponent: an account it holds, whose score stays 0) is ready and moves to the fishing scene;
// a caught fish wins the game; the game's end shows the result; the friend duel lists friends; the rank popup opens the VS
// rank's friend and world tabs.
public class VersusTests : SessionTest
{
    const string VS = "/UI2_UIManager/VSMode/view/";
    const string RESULT = "/UI2_UIManager/VSMODEResult/view/";

    /// <summary>
    /// Tests end the game early by setting GameSeconds to 0, so it is put back to the full time
    /// before the base teardown; otherwise the next test's game would be over as soon as it
    /// started.
    /// </summary>
    public override void Dispose() { GameServer.Versus.GameSeconds = GameServer.Versus.TIMEOVERSEC; base.Dispose(); }

    // A level-15 player with a rod, a reel and a yacht worn, in the lounge.
    static void Level15WithGear(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        // The level is set on the client only; the VS entry check reads this value.
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)15;
        FishingTests.WearStarterGear();
        PlayerLoop.Run(2f);
    }

    static void OpenVersus()
    {
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnVSMode");
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.IsActiveSelf(UI2_ViewCode.DUAL_SELECT)));
        GameSession.Tap("/UI2_UIManager/DUAL_SELECT/view/btnVSMode");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VS + "1v1View/btnDuelRandom") != null));
    }

    // From the lounge to a random match's VS battle in the fishing scene, against the account that joined before the player.
    static void RandomMatchToTheBattle(string rival, string nickname)
    {
        // The rival must join before the player: the random match pairs the player with that
        // earlier account, and the player's label check waits for the rival's name.
        GameServer.Answers.Join(GameServer.Answers.MAIL + rival + "@sea.kr", rival, "pw");
        Level15WithGear(nickname);
        OpenVersus();
        GameSession.Tap(VS + "1v1View/btnDuelRandom");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VS + "waitingView") != null));   // waits for the match
        // The rival's name and the ready button's OFF state together mark a finished match with
        // its rule drawn; tapping ready earlier would be too soon.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VS + "player2/labelID") == rival && GameObject.Find(VS + "btnReady/OFF") != null));   // matched, the rule set
        // A random match runs in VSMODE_MATCHING, and an accepted invite or friend duel in
        // VSMODE_FRIEND.
        Assert.Equal(DefineEnum.eGameMode.VSMODE_MATCHING, GameMgr.Instance.GameMode);
        GameSession.Tap(VS + "btnReady");
        // The battle counts as started only once the fishing scene is loaded and in DrivingMode.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        Assert.Equal(SYSMgr_VSMode.eVSMODPLAYSTATE.START, GameMgr.Instance.Vsmode.PlayState);
    }

    [Fact]
    public void VersusViewOpensFromTheLounge()
    {
        Level15WithGear("대결입문");
        OpenVersus();
        Assert.Equal("대결입문", GameSession.Label(VS + "player1/labelID"));
        Assert.Equal("승점 0", GameSession.Label(VS + "player1/labelVictory"));
        // "????" stands for an opponent not yet matched; the same label returns when an opponent
        // leaves.
        Assert.Equal("????", GameSession.Label(VS + "player2/labelID"));
        // The lounge view is hidden once the VS view is open.
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/MainLoungeView/view") == null));
    }

    // The boat's 1vs1 info shows both players; the rule view shows the rule that the player (the room master) drew.
    [Fact]
    public void RandomMatchWaitsAndStartsAVersusBattle()
    {
        RandomMatchToTheBattle("맞수", "대결왕");
        const string INFO = "/UI2_UIManager/BattleBoat/view/VSModeObject/";
        // On the boat, the rival is player1 and the game's own player is player0.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(INFO + "player1/labelNickName") == "맞수"));
        Assert.Equal("대결왕", GameSession.Label(INFO + "player0/labelNickName"));
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnVSRule");
        Assert.True(GameSession.RunUntil(() => !string.IsNullOrEmpty(GameSession.Label("/UI2_UIManager/VSMODE_RULE/view/labelRule"))));
        Assert.Equal("맞수", GameSession.Label("/UI2_UIManager/VSMODE_RULE/view/player1/labelNickname"));
    }

    // Time is up with no fish caught: a draw, both players' ranking points unchanged; OK goes back to the lounge.
    [Fact]
    public void ResultShowsADrawWithBothPlayersAndTheirRankingPoints()
    {
        RandomMatchToTheBattle("무승부상대", "무승부");
        GameServer.Versus.GameSeconds = 0;   // the game's time is up
        Assert.True(GameSession.RunUntil(() => GameObject.Find(RESULT + "btnOK") != null));
        Assert.NotNull(GameObject.Find("/UI2_UIManager/VSMODEResult/effectView/draw"));
        Assert.Equal("무승부", GameSession.Label(RESULT + "player0/labelWin_Lose"));
        Assert.Equal("무승부", GameSession.Label(RESULT + "player1/labelWin_Lose"));
        Assert.Equal("무승부상대", GameSession.Label(RESULT + "player1/labelName"));
        Assert.Equal("0", GameSession.Label(RESULT + "player0/labelScore"));
        Assert.Equal("-", GameSession.Label(RESULT + "player0/labelRankScore"));
        Assert.Equal("0", GameSession.Label(RESULT + "player1/labelScore"));
        Assert.Equal("-", GameSession.Label(RESULT + "player1/labelRankScore"));
        GameSession.Tap(RESULT + "btnOK");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE));
    }

    // A fish caught under the rule drawn (here the target fish, the stage's first) scores 1 against the opponent's 0: time up,
    // the player wins; after the catch's own result (its VS OK) the VS result shows the win and both players' ranking points.
    [Fact]
    public void ACaughtFishWinsTheGame()
    {
        RandomMatchToTheBattle("패배상대", "대결승자");
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleCasting/view/casting/btnCast") != null));
        FishingTests.Cast(Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(FishingTests.HookShows));
        GameSession.Tap(FishingTests.HOOK);
        const string CATCH = "/UI2_UIManager/BattleResult/view/btnVSModeOK";   // the catch's result, its score sent
        // The catch result's OK button can exist before the view accepts input, so the test also
        // waits for IsActiveAble before going on.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CATCH) != null && GameObject.Find("/UI2_UIManager/BattleResult").GetComponent<UI2_BattleResultViewController>().IsActiveAble));
        // Player 0 is the game's own player; one fish under the rule counts as a score of 1.
        Assert.Equal(1, GameMgr.Instance.Vsmode.GetVSDataByPlayer(0).Score);
        GameServer.Versus.GameSeconds = 0;
        // The test waits until the win is settled before tapping the catch's VS OK, so the VS
        // result opened by that tap has its outcome.
        Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Vsmode.VSResult == DefineEnum.eVSMODEWINSTATE.WIN));
        GameSession.Tap(CATCH);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(RESULT + "btnOK") != null));
        Assert.Equal("승리", GameSession.Label(RESULT + "player0/labelWin_Lose"));
        // A win here shows a score of 10 and a rank change of +10, while the losing opponent shows
        // 0 and -5; in a draw both rank changes show "-".
        Assert.Equal("10", GameSession.Label(RESULT + "player0/labelScore"));
        Assert.Equal("+10", GameSession.Label(RESULT + "player0/labelRankScore"));
        Assert.Equal("패배", GameSession.Label(RESULT + "player1/labelWin_Lose"));
        Assert.Equal("패배상대", GameSession.Label(RESULT + "player1/labelName"));
        Assert.Equal("0", GameSession.Label(RESULT + "player1/labelScore"));
        Assert.Equal("-5", GameSession.Label(RESULT + "player1/labelRankScore"));
    }

    // A friend at level 15 (as the stand-in keeps the level its client sent) is listed to challenge; the invite makes it the opponent.
    [Fact]
    public void FriendDuelListsFriendsToChallenge()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "sailor@sea.kr", "뱃사람친구", "pw");
        int pal = GameServer.Answers.AccID(GameServer.Answers.MAIL + "sailor@sea.kr");
        // Without this the friend stays at level 1 and is left off the friend list, as the last
        // test shows.
        GameServer.Answers.KeepLevel(pal, 15);
        Level15WithGear("친구대결");
        GameServer.Friends.Befriend(GameMgr.Instance.Player.AccID, pal);
        OpenVersus();
        GameSession.Tap(VS + "1v1View/btnDuelFriend");
        const string CELL = "/UI2_UIManager/VSMODE_FRIENDLIST/view/dragPanel/Grid/friendLine/cell/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CELL + "_lbName") == "뱃사람친구"));
        Assert.Equal("Lv.15", GameSession.Label(CELL + "_lbLevel"));
        GameSession.Tap(CELL + "_btnOk");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VS + "player2/labelID") == "뱃사람친구"));
        Assert.Equal(DefineEnum.eGameMode.VSMODE_FRIEND, GameMgr.Instance.GameMode);
    }

    // The rank popup's VS rank: the friend tab (friends and the player) first, the world tab the accounts that played a random match.
    [Fact]
    public void VersusRankShowsFriendAndWorldTabs()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "champ@sea.kr", "대결챔피언", "pw");
        int champ = GameServer.Answers.AccID(GameServer.Answers.MAIL + "champ@sea.kr");
        GameServer.Versus.Record record = GameServer.Versus.Of(champ);
        // The points are set far above any other test's record so this account ranks first on both
        // tabs even when earlier tests' records remain.
        record.Games = 100; record.Wins = 100; record.Points = 100000;   // an earlier play's best (above any other test's)
        Assert.True(GameSession.JoinAsGuest("순위구경"));
        GameServer.Friends.Befriend(GameMgr.Instance.Player.AccID, champ);
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRank");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/RankList/view/_btnVsRank") != null));
        GameSession.Tap("/UI2_UIManager/RankList/view/_btnVsRank");
        const string RANK = "/UI2_UIManager/RANK_VSMODE/view/";
        const string LINE = "/View/dragPanel/Grid/rankLine/cell/";
        // The friend tab lists friends together with the player; the friend with the highest
        // points is ranked first.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RANK + "tab0" + LINE + "_lbName") == "대결챔피언"));   // the friends' best first
        Assert.Equal("1", GameSession.Label(RANK + "tab0" + LINE + "_lbRank"));
        GameSession.Tap(RANK + "tab1/Tab");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(RANK + "tab1" + LINE + "_lbName") != null));
        Assert.Equal("대결챔피언", GameSession.Label(RANK + "tab1" + LINE + "_lbName"));
        // The world tab shows points with a thousands separator and the 점 suffix.
        Assert.Equal("100,000점", GameSession.Label(RANK + "tab1" + LINE + "_lbScore"));
    }

    // The other player's side after both are matched, the game's player ready: ready and loaded, the game on in the fishing scene.
    static void BothReady(OtherPlayer other, string nickname)
    {
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VS + "player2/labelID") == nickname && GameObject.Find(VS + "btnReady/OFF") != null));
        GameSession.Tap(VS + "btnReady");
        other.Request(0xC12, new GameServer.PacketWriter());
        other.Request(0xC16, new GameServer.PacketWriter());
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
    }

    // Another connected player's invite shows the lounge's VS alert; its popup accepts: one room, the inviter (the
    // room's master) sets the rule, both ready; the inviter's points show on the boat, and at time up each side gets its result.
    [Fact]
    public void AnotherPlayersInviteIsReceivedAcceptedAndPlayed()
    {
        Level15WithGear("초대받은이");
        using (OtherPlayer other = new OtherPlayer(m_server.Port, "초대한이"))
        {
            other.Request(1332, new GameServer.PacketWriter().Write(other.AccID));   // its battle server's init: connected
            other.Request(0xC04, new GameServer.PacketWriter().Write(GameMgr.Instance.Player.AccID));
            Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/MainLoungeView/view/btnVSAlert") != null));
            GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnVSAlert");
            Assert.True(GameSession.RunUntil(() => GameObject.Find("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn") != null));
            GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
            Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Vsmode.IsSetVsPlayerInfo));   // accepted, both told
            // The other is told who accepted, by the player's account ID.
            Assert.Equal(GameMgr.Instance.Player.AccID, other.Next(0xC11).ReadInt());
            GameServer.PacketWriter rule = new GameServer.PacketWriter().Write((int)DefineEnum.VSRuleType.ONLYMANY).Write(GameMgr.Instance.Stage.GetFishingStageCode(0));
            // The rule's target entries are left as zeros, 4 * 2 bytes each, so a TARGET_COUNT of
            // 3 would send 24 zero bytes after the rule type and the stage code.
            other.Request(0xC20, rule.WriteZeros(4 * 2 * GameServer.Versus.TARGET_COUNT));
            BothReady(other, "초대한이");
            Assert.Equal(DefineEnum.eGameMode.VSMODE_FRIEND, GameMgr.Instance.GameMode);
            other.Request(0xC1A, new GameServer.PacketWriter().Write(1));
            // The other's reported progress appears on the player1 side of the boat, as "1".
            Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/BattleBoat/view/VSModeObject/player1/labelProgress") == "1"));
            GameServer.Versus.GameSeconds = 0;
            // The other reported a progress of 1 while the player caught nothing, so the other is
            // told it won and the player's own result becomes a loss.
            Assert.Equal((byte)DefineEnum.eVSMODEWINSTATE.WIN, other.Next(0xC23).ReadByte());
            Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Vsmode.VSResult == DefineEnum.eVSMODEWINSTATE.LOSE));
        }
    }

    // The player waits for a random match; another connected player, also waiting, is paired with it.
    OtherPlayer WaitingAndMatched(string nickname, string rival)
    {
        Level15WithGear(nickname);
        OpenVersus();
        GameSession.Tap(VS + "1v1View/btnDuelRandom");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VS + "waitingView") != null));
        OtherPlayer other = new OtherPlayer(m_server.Port, rival);
        other.Request(1332, new GameServer.PacketWriter().Write(other.AccID));
        other.Request(0xC00, new GameServer.PacketWriter().Write(1));
        return other;
    }

    // Two connected players that both wait for a random match are paired: the first waiting sets the rule, both play one game.
    [Fact]
    public void TwoWaitingPlayersAreRandomMatched()
    {
        using (OtherPlayer other = WaitingAndMatched("먼저기다림", "나중기다림"))
        {
            Assert.Equal(GameMgr.Instance.Player.AccID, other.Next(0xC11).ReadInt());
            BothReady(other, "나중기다림");   // the game's player, the room's master, set the rule
            Assert.Equal(SYSMgr_VSMode.eVSMODPLAYSTATE.START, GameMgr.Instance.Vsmode.PlayState);
            GameServer.Versus.GameSeconds = 0;
            // Neither side caught anything before time ran out, so the result is a draw.
            Assert.Equal((byte)DefineEnum.eVSMODEWINSTATE.Draw, other.Next(0xC23).ReadByte());
        }
    }

    // A matched player that leaves after both are ready, before the game is loaded: the VS screen goes back to its lobby.
    [Fact]
    public void AnOpponentWhoLeavesBeforeTheStartEndsTheMatch()
    {
        using (OtherPlayer other = WaitingAndMatched("남은이", "떠난이"))
        {
            Assert.True(GameSession.RunUntil(() => GameSession.Label(VS + "player2/labelID") == "떠난이" && GameObject.Find(VS + "btnReady/OFF") != null));
            GameSession.Tap(VS + "btnReady");
            other.Request(0xC12, new GameServer.PacketWriter());
            // After the player's ready and the other's request, the state is READY, before the
            // fishing scene's start.
            Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Vsmode.PlayState == SYSMgr_VSMode.eVSMODPLAYSTATE.READY));
            PlayerLoop.Run(2f);   // the game loaded, waiting for the other's
            other.Request(0xC1E, new GameServer.PacketWriter());
            Assert.True(GameSession.RunUntil(() => GameSession.Label(VS + "player2/labelID") == "????"));
            // The opponent's leaving resets the play state to NONE as well as the label.
            Assert.Equal(SYSMgr_VSMode.eVSMODPLAYSTATE.NONE, GameMgr.Instance.Vsmode.PlayState);
        }
    }

    // The VS mode opens from level 15 with fishing gear worn; a friend duel lists only friends who can play (level 15 or more):
    // with none, the game says so.
    [Fact]
    public void VersusNeedsLevel15GearAndAFriendAtLevel15()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "newbie@sea.kr", "초보친구", "pw");   // a friend at level 1
        Assert.True(GameSession.JoinAsGuest("대결새내기"));
        GameServer.Friends.Befriend(GameMgr.Instance.Player.AccID, GameServer.Answers.AccID(GameServer.Answers.MAIL + "newbie@sea.kr"));
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnVSMode");
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"레벨 15부터 플레이 가능해요!\"")));
        UI_PopupMgr.ClearPopup();
        // Level 15 is now met but the rod is taken off, so only the missing gear keeps the duel
        // choice closed.
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)15;
        FishingTests.TakeOffTheRod();
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnVSMode");   // no gear worn
        PlayerLoop.Run(1f);
        // Without gear worn, the duel choice view never opens.
        Assert.False(UI2_UIManager.Instance.IsActiveSelf(UI2_ViewCode.DUAL_SELECT));

        UI_PopupMgr.ClearPopup();
        FishingTests.WearStarterGear();
        OpenVersus();
        GameSession.Tap(VS + "1v1View/btnDuelFriend");
        // The only friend is level 1, so the friend list is empty and its view stays closed.
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"대결할 수 있는 친구가 없어요. (접속 중, 레벨 15 이상)\"")));
        Assert.False(UI2_UIManager.Instance.IsActiveSelf(UI2_ViewCode.VSMODE_FRIENDLIST));
    }
}
