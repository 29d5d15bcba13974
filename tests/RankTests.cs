using UnityEngine;
using Xunit;

// The ranks from the lounge: the rank popup's racing and raid ranks list the records that the server holds; a
// week's end pays the rank rewards; the Velrovo build's leaderboard posts the score that exp adds.
public class RankTests : SessionTest
{
    const string RANK = "/UI2_UIManager/RANK_RACING/view/";
    const string RAID = "/UI2_UIManager/Rank_Raid/view/";
    /// <summary>
    /// LoginAPI is static. It is kept here and restored in Dispose because the Velrovo test changes
    /// it.
    /// </summary>
    readonly GameMgr.eLoginAPI m_loginAPI = GameMgr.LoginAPI;

    public override void Dispose() { GameMgr.LoginAPI = m_loginAPI; base.Dispose(); }

    /// <summary>
    /// The first line of the screen text inside the view's drag panel that contains the text. It is
    /// null when no line does.
    /// </summary>
    static string Cell(string text, string rank = RANK) { return System.Array.Find(Program.Show().Split('\n'), l => l.StartsWith(rank + "dragPanel") && l.Contains(text)); }

    [Fact]
    public void RacingRankShowsTheWorldListWithThePlayersRecord()
    {
        Assert.True(GameSession.JoinAsGuest("요트왕"));
        // The racing map's index from the first racing stage's code.
        int map = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.Stage.GetRacingStageCode(0));
        GameMgr.Instance.Rank.RequestYachtRank(map);                 // as the racing screen asks when it opens
        GameMgr.Instance.Rank.RequestYachtUpdateRecord(map, 1234);   // the record a race's end sends
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));

        PlayerLoop.Run(2f);   // the lounge's opening
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRank");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/RankList/view/_btnRaceRank") != null));
        GameSession.Tap("/UI2_UIManager/RankList/view/_btnRaceRank");
        Assert.True(GameSession.RunUntil(() => Cell("\"요트왕\"") != null));
        // The server's 1234, shown with a thousands separator.
        Assert.NotNull(Cell("\"1,234점\""));   // the record as the server holds it
        Assert.NotNull(Cell("\"Lv.1\""));
        Assert.Equal("이번 주 순위", GameSession.Label(RANK + "labelWeek"));
    }

    // The rank popup's raid rank lists the world's damage to the raids: the player's own after its raid battle sent it.
    [Fact]
    public void RaidRankListsThePlayersRaidDamage()
    {
        Assert.True(GameSession.JoinAsGuest("레이드순위"));
        GameMgr.Instance.Raid.RequestRaidFind(0);          // as a cast with the raid item finds one
        GameMgr.Instance.Raid.RequestRaidSendDamage(321);  // the damage that its battle sends
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));

        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRank");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/RankList/view/_btnRaidRank") != null));
        GameSession.Tap("/UI2_UIManager/RankList/view/_btnRaidRank");
        // Matched the way the screen text writes a label's name and then its quoted text.
        Assert.True(GameSession.RunUntil(() => Cell("_lbRank  \"1\"", RAID) != null));   // the world's first
        GameSession.Tap(RAID + "btnMyRank");
        // My rank asks the server for the player's place, so the wait covers the answer too.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && Cell("\"레이드순위\"", RAID) != null));   // from the player's own place
        Assert.NotNull(Cell("\"321점\"", RAID));
        RankData mine = GameMgr.Instance.Rank.GetMyRankDataWithStageCode(SYSMgr_Rank.RAIDSTAGECODE);
        Assert.Equal(321, mine.m_score);
        // The place shown is the one the server gave the player.
        Assert.NotNull(Cell("_lbRank  \"" + mine.m_rank + "\"", RAID));
    }

    // A week ended by the server's clock: the player placed first in last week's stage rank is told that its reward waits, the
    // lounge's stage reward button shows and, tapped, takes it: mailed once, by its place as the operators' file sets it.
    [Fact]
    public void AWeeksEndMailsTheRankRewardOnce()
    {
        const string REWARD1 = "/UI2_UIManager/MainLoungeView/view/gridRankReward/btnRankReward1";
        Assert.True(GameSession.JoinAsGuest("주간보상"));
        // The score makes the player first in the week whose rewards are paid.
        GameMgr.Instance.RequestWait(null, GameMgr.Instance.Rank.RequestStageUpdateScore(0, 99999999));   // the best score that a catch sends
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        // Moving the start back a full week leaves no time in it.
        System.DateTime ended = GameServer.Ranks.WeekStart = System.DateTime.UtcNow.AddSeconds(-GameServer.Ranks.WeekSeconds);   // the week's time is up
        // The server starts a new week, so the start moves past the time set.
        Assert.True(GameSession.RunUntil(() => GameServer.Ranks.WeekStart > ended));
        PlayerLoop.Run(2f);
        GameMgr.Instance.CheckModeAlert();   // as the lounge asks past the tutorial
        Assert.True(GameSession.RunUntil(() => GameObject.Find(REWARD1) != null));
        GameSession.Tap(REWARD1);
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameObject.Find(REWARD1) == null));
        // Asked again: no reward should show any more.
        GameMgr.Instance.CheckModeAlert();   // taken: none waits any more
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.Null(GameObject.Find(REWARD1));
        var mail = GameServer.Mail.Of(GameMgr.Instance.Player.AccID).FindAll(m => m.Type == (int)DefineEnum.eRegistItemType.RANK);
        // Exactly two rank mails, gold then cash; a second take would add more.
        Assert.Equal(new[] { 3000, 5 }, mail.ConvertAll(m => m.Count).ToArray());   // the first place's gold and cash
    }

    // In the Velrovo build exp adds to the leaderboard's score and posts it; the server keeps it and answers it back.
    [Fact]
    public void VelrovoLeaderboardPostsTheScoreThatExpAdds()
    {
        Assert.True(GameSession.JoinAsGuest("점수판"));
        // Set after joining, so the join itself ran under the usual login API.
        GameMgr.LoginAPI = GameMgr.eLoginAPI.VELROVO;
        PlayerMgrScript player = GameMgr.Instance.Player;
        player.StartCoroutine(player.AddExp(40));   // as a catch or a quest's reward adds exp
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && (int)player.UserBasicInfo.m_score == 40));
        // Zeroed on the client, so the 40 awaited next can only come from the server's answer.
        player.UserBasicInfo.m_score = (DInt)0;
        GameMgr.Instance.RequestWait(null, GameMgr.Instance.SysLeaderboard.RequestScore());
        Assert.True(GameSession.RunUntil(() => (int)player.UserBasicInfo.m_score == 40));
    }
}
