using UnityEngine;
using Xunit;

// The fishing stage's ranks: the stage rank from the boat (this week's list with the player's own rank, last week's,
// the reward list) and the caught fish's best records (friends' and world's).
public class StageRankTests : SessionTest
{
    const string RANK = "/UI2_UIManager/RANK_STAGE/view/";
    const string POPUP = "/GameMgr/PopupLayer80/POPUP_ONE/";

    // From the lounge (logged in) to the fishing scene's boat.
    static void ToTheBoat()
    {
        FishingTests.WearStarterGear();
        GameMgr.Instance.Mission.SetQuest(11200010);   // the first story quest, as the quest list gives a new user
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnSingleMode");
        GameSession.Tap("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell");
        // The callers tap the boat's rank button next, so the wait lasts until the scene plays in
        // DrivingMode, not only until it loads.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        PlayerLoop.Run(1f);
    }

    /// <summary>
    /// Closes the one-button popup and waits until it is gone, so a later wait for the same popup
    /// is not met by this one.
    /// </summary>
    static void ClosePopup()
    {
        GameSession.Tap(POPUP + "mainBtn");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(POPUP + "mainBtn") == null));
    }

    /// <summary>
    /// Returns the first line of show's output under the rank's list that ends with the text, or
    /// null when none does, so RunUntil can poll on it. Show prints a label's text after two
    /// spaces, quoted.
    /// </summary>
    static string Cell(string text) { return System.Array.Find(Program.Show().Split('\n'), l => l.StartsWith(RANK + "dragPanel") && l.EndsWith(text)); }

    // The boat's rank button opens the stage's rank, this week's list; the player without a score has no rank of its own to
    // show; with the best score that a catch sends, the list holds the player, and "my rank" lists from the player's own place.
    [Fact]
    public void TheStageRankListsTheWorldAndThePlayersOwn()
    {
        Assert.True(GameSession.JoinAsGuest("스테이지왕"));
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)7;   // the level that its client sends
        ToTheBoat();
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnRank");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RANK + "labelWeek") == "이번 주 순위" && RequestAsync.ReqCount == 0));
        GameSession.Tap(RANK + "btnMyRank");
        // No score has been sent yet, so "my rank" answers with the no-rank popup.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(POPUP + "mainBodyLabel") == "순위 정보가 없습니다."));

        int stage = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode);
        GameMgr.Instance.RequestWait(null, GameMgr.Instance.Rank.RequestStageUpdateScore(stage, 987654));   // the best score that a catch sends
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        GameSession.Tap(RANK + "btnIn100");
        // The score went in first, so the world's list holds at least the rank 1 line.
        Assert.True(GameSession.RunUntil(() => Cell("_lbRank  \"1\"") != null));   // the world's first hundred
        GameSession.Tap(RANK + "btnMyRank");
        Assert.True(GameSession.RunUntil(() => Cell("_lbName  \"스테이지왕\"") != null));   // from the player's own place
        Assert.NotNull(Cell("_lbScore  \"987,654점\""));
        Assert.NotNull(Cell("_lbLevel  \"Lv.7\""));   // the player's level, not a new account's
        // "my rank" lists from the player's own place, so the list's first rank is the player's.
        int mine = GameMgr.Instance.Rank.GetMyRankDataWithStageCode(GameMgr.Instance.StageCode).m_rank;
        Assert.NotNull(Cell("_lbRank  \"" + mine + "\""));
        Assert.Equal(mine, GameMgr.Instance.Rank.GetRank(0).m_rank);

        string line = Cell("_lbName  \"스테이지왕\"");   // a line's profile, over the rank; its close leaves the rank
        // The profile button sits beside the name label under the same line: the line's path up to
        // "/_lbName", with "/_btnProfile" after it.
        GameSession.Tap(line.Substring(0, line.IndexOf("/_lbName")) + "/_btnProfile");
        const string PROFILE = "/UI2_UIManager/PROFILE_POPUP/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(PROFILE + "view/myProfile/labelNickname") == "스테이지왕"));
        GameSession.Tap(PROFILE + "view/Btn_Close");
        // Both must hold: the profile is closed and the rank is still open under it.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(PROFILE + "view") == null && GameObject.Find(RANK + "btnMyRank") != null));
    }

    // A catch that betters the player's record opens the fish's ranks: the friends' best (the player's own) and the world's.
    [Fact]
    public void ACaughtFishShowsItsBestRecordsInTheFishRank()
    {
        FishBookTests.CatchOne("물고기순위");
        const string FISH = "/UI2_UIManager/RANK_FISH/view/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(FISH + "tab0/View/rank1/labelID") == "물고기순위"));
        FishData caught = GameMgr.Instance.BattleResultData.fishData;
        // The size label carries one trailing space after the length text.
        Assert.Equal(Define.GetFishLengthText(caught.length) + " ", GameSession.Label(FISH + "tab0/View/rank1/labelSize"));
        // The record's date is today's date in UTC.
        Assert.Equal(System.DateTime.UtcNow.ToString("yyyy/MM/dd"), GameSession.Label(FISH + "tab0/View/rank1/labelDate"));
        Assert.Equal(string.Empty, GameSession.Label(FISH + "tab0/View/rank2/labelID"));   // no other record
        GameSession.Tap(FISH + "tab1/Tab");
        Assert.False(string.IsNullOrEmpty(GameSession.Label(FISH + "tab1/View/rank1/labelID")));   // the world's best, whoever holds it
        GameSession.Tap(FISH + "btnClose");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(FISH) == null));
    }

    // After a week ended by the server's clock this week's list is empty, the rank's week button shows last week's (the player's
    // score of the week past) and its reward button the rewards by place of the week shown, as the operators' file sets them.
    [Fact]
    public void TheStageRankShowsLastWeeksListAndItsRewards()
    {
        Assert.True(GameSession.JoinAsGuest("지난주순위"));
        ToTheBoat();
        GameMgr.Instance.RequestWait(null, GameMgr.Instance.Rank.RequestStageUpdateScore(Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode), 99999999));   // a score this week, above any that the other tests send
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        // WeekStart moved back one whole week makes the server's week end now.
        System.DateTime ended = GameServer.Ranks.WeekStart = System.DateTime.UtcNow.AddSeconds(-GameServer.Ranks.WeekSeconds);   // the week's time is up
        // The wait ends once the server starts the next week, which moves WeekStart past the value
        // set.
        Assert.True(GameSession.RunUntil(() => GameServer.Ranks.WeekStart > ended));
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnRank");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(POPUP + "mainBodyLabel") == "순위 정보가 없습니다."));   // none this week yet
        // The popup is closed before the week button is tapped.
        ClosePopup();
        GameSession.Tap(RANK + "btnLastRank");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RANK + "labelWeek") == "지난 주 순위" && Cell("_lbName  \"지난주순위\"") != null));
        Assert.NotNull(Cell("_lbScore  \"99,999,999점\""));
        GameSession.Tap(RANK + "btnReward");
        const string REWARD = "/UI2_UIManager/RANK_STAGE/rewardViewController/uicollection/View/";
        // Waits for the first reward line before reading the list.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(REWARD + "RewardList/1") != null));
        Assert.Equal("3,000", GameSession.Label(REWARD + "RewardList/1/B_PREFAB_REWARD_2/GOLD/TEXT"));   // the first place's gold and cash
        Assert.Equal("5", GameSession.Label(REWARD + "RewardList/1/C_PREFAB_REWARD_2/CASH/TEXT"));
        Assert.Equal("4~10위", GameSession.Label(REWARD + "RewardList/4/A_RANK/NUMBER"));
        Assert.Equal("순위 밖", GameSession.Label(REWARD + "RewardList/5/A_RANK/NUMBER"));   // every place after
        Assert.Null(GameObject.Find(REWARD + "RewardList/6"));   // the file's five lines
        GameSession.Tap(REWARD + "BtnClose");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(REWARD) == null));
    }
}
