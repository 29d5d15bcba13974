using System;
using UnityEngine;
using Xunit;

// The championship from the lounge: at level 15 with fishing gear, the duel choice's championship button opens the
// server stand-in's championship (stubs/GameServer/Championship.txt: its first match game, free, runs from its start); the running
// match game is entered and the fishing scene loads in the championship mode; a caught target fish sends its record, which the
// server tells back as the match game's best; the player leaves; once the match game is over its results rank the player first,
// and its rewards list by rank.
public class ChampionshipTests : SessionTest
{
    const string INFO = "/UI2_UIManager/CHAMP_INFO/view/", CELL = INFO + "dragPanel/Grid/cell_0/cell/", RESULT = "/UI2_UIManager/CHAMP_RESULT/view/";
    const string CAST = "/UI2_UIManager/BattleCasting/view/";

    /// <summary>
    /// The championship's start is shared by every test in the process; putting it back to now
    /// undoes the quarter hour moved back below.
    /// </summary>
    public override void Dispose() { GameServer.Championship.Start = DateTime.UtcNow; base.Dispose(); }

    static void OpenChampionship()
    {
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnVSMode");
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.IsActiveSelf(UI2_ViewCode.DUAL_SELECT)));
        GameSession.Tap("/UI2_UIManager/DUAL_SELECT/view/btnChampionShip");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/CHAMP_INFO").GetComponent<UI2_ChampionShipInfoViewController>().IsActiveAble));
    }

    [Fact]
    public void ACatchInTheRunningMatchGameIsItsBestAndItsResultsRankIt()
    {
        GameServer.Championship.Start = DateTime.UtcNow;   // the championship begins: its first match game runs
        Assert.True(GameSession.JoinAsGuest("대회왕"));
        // The championship asks for level 15.
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)15;
        FishingTests.WearStarterGear();
        PlayerLoop.Run(2f);
        OpenChampionship();
        Assert.Equal("초록 호수 낚시 대회", GameSession.Label(INFO + "labelTitle"));
        Assert.Equal("1경기", GameSession.Label(CELL + "labelNumber"));
        Assert.Equal("가장 큰 물고기", GameSession.Label(CELL + "labelRule"));
        GameSession.Tap(CELL + "btnEnter");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        Assert.Equal(DefineEnum.eGameMode.CHAMPIONSHIP, GameMgr.Instance.GameMode);

        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CAST + "casting/btnCast") != null));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CAST + "championShipObject/labelBestRecord") == "-"));   // none yet
        FishingTests.Cast(Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(FishingTests.HookShows));
        GameSession.Tap(FishingTests.HOOK);
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleResult").GetComponent<UI2_BattleResultViewController>().IsActiveAble));
        // The record is taken from the caught fish before the sale, while the result data still
        // holds it.
        string record = Define.GetFishLengthText(GameMgr.Instance.BattleResultData.fishData.length);   // the target fish (붕어), the rule its length
        GameSession.Tap("/UI2_UIManager/BattleResult/view/btnSell");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleCasting").GetComponent<UI2_BattleCastingViewController>().IsActiveAble));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CAST + "championShipObject/labelBestRecord") == record));   // sent, told back as the best
        Assert.Equal(record, GameSession.Label(CAST + "championShipObject/labelMyRecord"));

        GameSession.Tap(CAST + "topView/btnMenu");
        GameSession.Tap("/UI2_UIManager/BATTLE_MENU/view/btnMapOut");
        // This confirms leaving the map.
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        // Leaving sends requests, so the test waits for them before moving the clock.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE && RequestAsync.ReqCount == 0));

        GameServer.Championship.Start = GameServer.Championship.Start.AddMinutes(-15);   // a quarter of an hour on: the first match game is over, its results final
        // Two seconds of frames let the lounge settle before the duel choice is tapped again.
        PlayerLoop.Run(2f);
        OpenChampionship();
        GameSession.Tap(INFO + "btnResult");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RESULT + "labelMyRank") == "1위"));
        Assert.Equal("1경기", GameSession.Label(RESULT + "labelMatch"));
        Assert.Equal(record, GameSession.Label(RESULT + "labelMyRecord"));
        Assert.Equal("대회왕", GameSession.Label(RESULT + "dragPanel/Grid/cell_0/cell/_lbName"));
        GameSession.Tap(RESULT + "btnReward");
        const string REWARD = "/UI2_UIManager/CHAMP_RESULT/rewardViewController/uicollection/View/RewardList/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(REWARD + "1/B_PREFAB_REWARD_2/GOLD/TEXT") == "3,000"));   // the first place: 3,000 gold and 10 cash
        Assert.Equal("10", GameSession.Label(REWARD + "1/C_PREFAB_REWARD_2/CASH/TEXT"));
        Assert.Equal("500", GameSession.Label(REWARD + "4/B_PREFAB_REWARD_2/GOLD/TEXT"));   // the fourth to tenth places
    }
}
