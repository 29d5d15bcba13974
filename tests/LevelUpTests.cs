using UnityEngine;
using Xunit;

// The level-up view: exp that reaches the next level, added the way a catch adds it (PlayerMgrScript.AddExp), shows
// the level reached, then its rewards (LevelRewardData, sent to the mailbox), then the level's shop; closing it ends the event.
public class LevelUpTests : SessionTest
{
    const string VIEW = "/GameMgr/LevelUpViewController/";

    [Fact]
    public void ExpToTheNextLevelShowsTheLevelAndItsRewards()
    {
        Assert.True(GameSession.JoinAsGuest("레벨업"));
        PlayerMgrScript player = GameMgr.Instance.Player;
        // AddExp is a coroutine, so it runs on the player's object.
        player.StartCoroutine(player.AddExp(120));
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "effectView") != null));
        Assert.Equal(2, player.Level);
        // Level 1 needs 100 (99 gives 0.99 below): 120 leaves 20 of the 250 that level 2 needs.
        Assert.Equal(20f / 250f, player.ExpProgress);   // what is left over counts toward level 3
        Assert.Equal("2", GameSession.Label(VIEW + "effectView/labelLevel"));

        Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "levelUpView/btnOK") != null));
        Assert.Equal("500", GameSession.Label(VIEW + "levelUpView/reward0/GOLD/TEXT"));
        Assert.Equal("5", GameSession.Label(VIEW + "levelUpView/reward1/CASH/TEXT"));
        Assert.Null(GameObject.Find(VIEW + "levelUpView/reward2/GOLD"));

        GameSession.Tap(VIEW + "levelUpView/btnOK");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "shopView/btnClose") != null));
        GameSession.Tap(VIEW + "shopView/btnClose");
        Assert.True(GameSession.RunUntil(() => !GameMgr.Instance.LevelUpViewController.IsActive && GameObject.Find(VIEW + "shopView") == null));
        Assert.False(GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LEVELUP));
        // Three seconds give a reopened view time to show.
        PlayerLoop.Run(3f);
        Assert.Null(GameObject.Find(VIEW + "levelUpView"));   // closed, it does not come back
    }

    // Exp short of the level's need is only added (no view); from level 60 on, exp adds nothing.
    [Fact]
    public void ExpShortOfTheLevelIsKeptAndTheTopLevelTakesNone()
    {
        Assert.True(GameSession.JoinAsGuest("경험치"));
        PlayerMgrScript player = GameMgr.Instance.Player;
        player.StartCoroutine(player.AddExp(99));
        Assert.True(GameSession.RunUntil(() => player.ExpProgress == 0.99f && RequestAsync.ReqCount == 0));
        // Four seconds in which a view would have time to show.
        PlayerLoop.Run(4f);
        Assert.Equal(1, player.Level);
        Assert.False(GameMgr.Instance.LevelUpViewController.IsActive);
        Assert.Null(GameObject.Find(VIEW + "effectView"));

        // Set on the client only, to reach the top level at once.
        player.UserBasicInfo.m_level = (DInt)60;
        Assert.False(player.IsCheckAddExp(10));
        player.StartCoroutine(player.AddExp(1000));
        PlayerLoop.Run(1f);
        Assert.Equal(60, player.Level);
        // The 99 added before is still there: the 1,000 was not added.
        Assert.Equal(99, (int)player.UserBasicInfo.m_currlevelExp);
    }

    // Exp over two levels (a new user's tenth catch or so) reaches level 3: its exp and reward rows are in the data.
    [Fact]
    public void ExpOverTwoLevelsReachesLevelThree()
    {
        Assert.True(GameSession.JoinAsGuest("레벨셋"));
        PlayerMgrScript player = GameMgr.Instance.Player;
        // 100 for level 1, 250 for level 2, and 10 left over toward level 3's 600.
        player.StartCoroutine(player.AddExp(360));
        Assert.True(GameSession.RunUntil(() => player.Level == 3 && RequestAsync.ReqCount == 0));
        Assert.Equal(10f / 600f, player.ExpProgress);
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "effectView/labelLevel") == "3"));
    }

    // A second level-up while the first one's view is open (a catch's exp, then a quest's) shows when that view is closed.
    [Fact]
    public void ASecondLevelUpShowsWhenTheFirstIsClosed()
    {
        Assert.True(GameSession.JoinAsGuest("연속레벨"));
        PlayerMgrScript player = GameMgr.Instance.Player;
        player.StartCoroutine(player.AddExp(120));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "effectView/labelLevel") == "2"));
        // 20 left from the first plus 250 reach level 3 with 20 over.
        player.StartCoroutine(player.AddExp(250));
        Assert.True(GameSession.RunUntil(() => player.Level == 3 && RequestAsync.ReqCount == 0));
        for (int level = 2; level <= 3; level++)
        {
            Assert.Equal(level.ToString(), GameSession.Label(VIEW + "effectView/labelLevel"));
            Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "levelUpView/btnOK") != null));
            GameSession.Tap(VIEW + "levelUpView/btnOK");
            Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "shopView/btnClose") != null));
            GameSession.Tap(VIEW + "shopView/btnClose");
            // On the last pass the label goes away, which also ends the wait.
            Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "effectView/labelLevel") != level.ToString()));
        }
        Assert.False(GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LEVELUP));
    }
}
