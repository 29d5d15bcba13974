using UnityEngine;
using Xunit;

// The ranks from the lounge: the rank popup's racing rank lists the records that the server holds (issues 10, 16).
public class RankTests : SessionTest
{
    const string RANK = "/UI2_UIManager/RANK_RACING/view/";

    static string Cell(string text) { return System.Array.Find(Program.Show().Split('\n'), l => l.StartsWith(RANK + "dragPanel") && l.Contains(text)); }

    [Fact]
    public void RacingRankShowsTheWorldListWithThePlayersRecord()
    {
        Assert.True(GameSession.JoinAsGuest("요트왕"));
        int map = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.Stage.GetRacingStageCode(0));
        GameMgr.Instance.Rank.RequestYachtRank(map);                 // as the racing screen asks when it opens
        GameMgr.Instance.Rank.RequestYachtUpdateRecord(map, 1234);   // the record a race's end sends
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));

        PlayerLoop.Run(2f);   // the lounge's opening
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRank");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/RankList/view/_btnRaceRank") != null));
        GameSession.Tap("/UI2_UIManager/RankList/view/_btnRaceRank");
        Assert.True(GameSession.RunUntil(() => Cell("\"요트왕\"") != null));
        Assert.NotNull(Cell("\"1,234점\""));   // the record as the server holds it
        Assert.NotNull(Cell("\"Lv.1\""));
        Assert.Equal("이번 주 순위", GameSession.Label(RANK + "labelWeek"));
    }
}
