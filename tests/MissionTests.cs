using UnityEngine;
using Xunit;
using Missions = GameServer.Missions;

// The story quest, the day's and the week's missions, the achievements, the tutorial and the guide, from the lounge.
public class MissionTests : SessionTest
{
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";
    const string TALK = "/GameMgr/Tutorial/questTalkViewController/view/";
    const string DAILY = "/UI2_UIManager/OTHER_MISSION/View/TabDailyMission/View/DragPanel/Grid/missionLine/cell/";
    const string WEEKLY = "/UI2_UIManager/OTHER_MISSION/View/TabWeeklyMission/";

    public MissionTests() { GameMgr.Reset(); }   // no alert counted by an earlier play

    [Fact]
    public void QuestViewShowsTheQuestTheServerKeeps()
    {
        Missions.Of(m_server).Quest = new Missions.Mission { Code = 11200010, Count = 1 };   // the client sent its first catch earlier
        Join("의뢰");
        GameSession.Tap(LOUNGE + "btnQuest");
        const string STORY = "/UI2_UIManager/QUEST/view/tab0/View/content/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(STORY + "labelTitle") == "첫 번째 의뢰"));
        Assert.Equal("물고기 잡기 (1/1)", GameSession.Label(STORY + "labelObject"));
        Assert.Equal("항구의 선장이 낚시를 가르쳐 주겠다고 한다.", GameSession.Label(STORY + "labelStory"));
    }

    // A new user's lounge starts tutorial 1: the captain's two pages, then the fishing button (the new account wears a rod, a
    // reel and a yacht) leads on to tutorial 2's talk, which the opened tackle box (the casting screen) ends; the bait that the
    // new account holds is chosen and cast (it is spent), and the first fish is caught.
    [Fact]
    public void TheTutorialRunsFromTheLoungesTalkToTheFirstCatch()
    {
        Join("초보");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "어서 와! 여기는 라운지야."));
        GameSession.Tap(TALK + "btnTouch");
        Assert.Equal("가운데 버튼을 눌러 낚시를 시작해 봐.", GameSession.Label(TALK + "labelTalkText"));
        GameSession.Tap(TALK + "btnTouch");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(TALK + "labelTalkText") == null));
        GameSession.Tap(LOUNGE + "btnSingleMode");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "잘했어! 이제 낚시할 곳을 골라 봐."));
        GameSession.Tap(TALK + "btnTouch");
        GameSession.Tap("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell");
        // The fishing scene must be loaded and the boat in driving mode before the boat's fishing
        // button is tapped.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE && FishingSceneController.Instance.FishingState == eFishingState.DrivingMode));
        Assert.Equal(SYSMgr_Tutorial.eTutorialState.DOING, GameMgr.Instance.Tutorial.State);
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        const string CAST = "/UI2_UIManager/BattleCasting/view/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CAST + "casting/btnCast") != null));
        Assert.Equal(SYSMgr_Tutorial.eTutorialState.NONE, GameMgr.Instance.Tutorial.State);   // the tutorial is over: the cast checks the bait
        // Bait list item 1 is the bait the new account holds.
        GameSession.Tap(CAST + "BOTTOM/CASTING/BAIT_LIST/LIST/1");
        GameSession.Tap(CAST + "casting/btnCast");
        Assert.True(GameSession.RunUntil(FishingTests.HookShows));
        // The cast spends one of the START_BAITS baits.
        Assert.Equal(GameServer.Items.START_BAITS - 1, GameMgr.Instance.Inventory.GetCountUseItemByCode(GameServer.Items.START_BAIT));
        GameSession.Tap(FishingTests.HOOK);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/BattleResult/view/labelName") == "붕어"));
    }

    [Fact]
    public void GuideScreensOpenWithTheShopAndStepAwayByTaps()
    {
        Join("안내");
        GameSession.Tap(LOUNGE + "btnShop");
        const string GUIDE = "/GameMgr/Guide/screenListRoot/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(GUIDE + "140") != null));
        Assert.Equal(0f, Time.timeScale);   // the game waits while the guide shows
        GameSession.Tap(GUIDE + "140");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(GUIDE + "141") != null));
        GameSession.Tap(GUIDE + "141");
        Assert.Null(GameObject.Find(GUIDE + "141"));
        // Time runs again once the last guide screen is tapped away.
        Assert.Equal(1f, Time.timeScale);
        GameMgr.Instance.Guide.StartGuid(13100140);   // a guide stepped through does not show again
        Assert.False(GameMgr.Instance.Guide.IsGuideScreen());
    }

    // A race counts the day's race mission: it completes, and the lounge's mission button shows its new mark until opened.
    [Fact]
    public void ARaceCompletesTheDailyMissionAndMarksTheLoungesMissionButton()
    {
        Join("일일경주");
        Assert.Null(GameObject.Find(LOUNGE + "_otherMission/newAlert"));
        Race();
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LOUNGE + "_otherMission/newAlert") != null));
        Assert.Equal(1, Missions.Of(m_server).Daily[0].Count);   // the server keeps the count

        GameSession.Tap(LOUNGE + "_otherMission");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(DAILY + "_lbCount") == "1/1"));
        Assert.Equal("경주 1회 하기", GameSession.Label(DAILY + "_lbText"));
        Assert.NotNull(GameObject.Find(DAILY + "_btnGetReward"));
        // Opening the mission list clears the lounge's mark.
        Assert.Null(GameObject.Find(LOUNGE + "_otherMission/newAlert"));
    }

    // The day's list shows what the server keeps (a race done earlier today); its reward goes to the mailbox and the server
    // keeps it taken; the week's tab lists the week's missions.
    [Fact]
    public void ACompletedDailyMissionPaysItsRewardAndTheWeeklyTabListsItsMissions()
    {
        Missions.Other race = Missions.Of(m_server).Daily[0];
        // Count 1 and state 1 mean complete but not paid; state 2 is paid.
        race.Count = 1; race.State = 1;
        Join("보상");
        GameSession.Tap(LOUNGE + "_otherMission");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(DAILY + "_btnGetReward") != null));
        Assert.Equal("100", GameSession.Label(DAILY + "_reward/GOLD/TEXT"));
        GameSession.Tap(DAILY + "_btnGetReward");
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"보상이 우편함으로 지급되었습니다.\"")));
        Assert.Equal(2, race.State);
        // The line now shows its completed-reward button.
        Assert.NotNull(GameObject.Find(DAILY + "_btnCompleteReward"));

        GameSession.Tap(WEEKLY + "Tab");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(WEEKLY + "View/DragPanel/Grid/missionLine/cell/_lbText") == "일일 미션 5회 완료"));
        Assert.Equal("0/5", GameSession.Label(WEEKLY + "View/DragPanel/Grid/missionLine/cell/_lbCount"));
    }

    // A new account's first achievements go to the server at login; the menu's achievement button lists them.
    [Fact]
    public void AchievementListShowsTheNewAccountsFirstAchievements()
    {
        Join("업적");
        // The login registered exactly one achievement, 19200010, at the server.
        Assert.Equal(19200010, Assert.Single(Missions.Of(m_server).Achieves).Code);
        GameSession.Tap(LOUNGE + "topView/btnMenue");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/LOUNGE_MENU/view/btnAchievement") != null));
        GameSession.Tap("/UI2_UIManager/LOUNGE_MENU/view/btnAchievement");
        const string LIST = "/UI2_UIManager/ACHIEVEMENT/view/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(LIST + "dragPanel/Grid/achieveLine/cell/_lbText") == "두 번째 수족관"));
        Assert.Equal("0/1", GameSession.Label(LIST + "dragPanel/Grid/achieveLine/cell/_lbCount"));
        Assert.Equal("500", GameSession.Label(LIST + "dragPanel/Grid/achieveLine/cell/_reward/GOLD/TEXT"));
        // None of the listed achievements is complete.
        Assert.Equal("0/1", GameSession.Label(LIST + "labelCompleteCount"));
    }

    // The rules these rest on: the story quest's state follows what the server keeps of it; a mission's reward is paid once it is
    // complete only; an account that holds achievements gets none registered again.
    [Theory]
    [InlineData(0, SYSMgr_Mission.QuestState.TALK)]
    [InlineData(1, SYSMgr_Mission.QuestState.COMPLETE)]
    [InlineData(2, SYSMgr_Mission.QuestState.END)]
    public void FirstQuestStateFollowsTheKeptState(short kept, SYSMgr_Mission.QuestState state)
    {
        // Kept state 0 gives TALK, 1 gives COMPLETE and 2 gives END, while the quest code stays
        // 11200010 in each.
        Missions.Of(m_server).Quest = new Missions.Mission { Code = 11200010, State = kept };
        Join("상태" + kept);
        Assert.Equal(11200010, GameMgr.Instance.Mission.GetCurrentMainQuestCode());
        Assert.Equal(state, GameMgr.Instance.Mission.currentQuestState);
    }

    [Fact]
    public void AQuestWhoseRewardWasTakenStaysEnded()
    {
        // Count 1 and state 2 mean done and paid. The quest stays on 11200020 and ended, not moved
        // on.
        Missions.Of(m_server).Quest = new Missions.Mission { Code = 11200020, Count = 1, State = 2 };
        Join("보상받은의뢰");
        Assert.Equal(11200020, GameMgr.Instance.Mission.GetCurrentMainQuestCode());
        Assert.Equal(SYSMgr_Mission.QuestState.END, GameMgr.Instance.Mission.currentQuestState);
    }

    [Fact]
    public void AnUnfinishedMissionPaysNoReward()
    {
        Join("미완료");
        bool paid = false, refused = false;
        // Asks for the daily race reward before any race; either callback ends the wait.
        StaticCoroutine.StartRoutine(GameMgr.Instance.SysOtherMission.SendDailyRewardRoutine(SYSMgr_OtherMission.MISSION_CODE_DAILY_RACING, () => paid = true, () => refused = true));
        Assert.True(GameSession.RunUntil(() => paid || refused));
        Assert.False(paid);
        Assert.Equal(OtherMyMissionData.MissonComplete.DONE, GameMgr.Instance.SysOtherMission.FindDailyMyMission(SYSMgr_OtherMission.MISSION_CODE_DAILY_RACING).State);
        // The server's state stays 0, so nothing was paid or marked.
        Assert.Equal(0, Missions.Of(m_server).Daily[0].State);
    }

    [Fact]
    public void HeldAchievementsAreNotRegisteredAgain()
    {
        Missions.Of(m_server).Achieves.Add(new Missions.Mission { Code = 19200010, Count = 1, State = 1 });
        Join("업적왕");
        Assert.Equal(1, Assert.Single(Missions.Of(m_server).Achieves).Count);   // not sent again as new (count 0)
        MyMissionData held = GameMgr.Instance.Mission.GetMyAchieveDataByIndex(0);
        Assert.Equal(1, held.CurrentCompleteCount);
        // The held achievement counts as complete on the client, as read from the server.
        Assert.Equal(1, GameMgr.Instance.Mission.GetCountCompleteAchievement());
    }

    // Past the tutorial (the second quest kept), a second aquarium bought meets the first achievement's condition: it counts
    // to 1/1, its complete view shows and goes by itself, and its reward is mailed (the server keeps it taken).
    [Fact]
    public void ASecondAquariumCompletesItsAchievement()
    {
        const string DONE = "/GameMgr/Mission/achivementCompleteController/view/";
        // Quest 11200020 is past the tutorial.
        BuyTheSecondAquarium(11200020, "수족관업적");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(DONE + "labelTitle") == "두 번째 수족관"));
        Assert.Equal("1/1", GameSession.Label(DONE + "progressBar/labelNumber"));
        Assert.Equal("500", GameSession.Label(DONE + "reward/GOLD/TEXT"));
        // State 2 means the reward is taken. The complete view goes by itself, without a tap.
        Assert.True(GameSession.RunUntil(() => Missions.Of(m_server).Achieves[0].State == 2 && GameObject.Find(DONE + "labelTitle") == null));
        Assert.Equal(1, Missions.Of(m_server).Achieves[0].Count);
        Assert.Contains("\"보상이 우편함으로 지급되었습니다.\"", Program.Show());
    }

    // No achievement counts in the tutorial (a new user's first quest), and one whose reward was taken counts no more.
    [Theory]
    [InlineData(11200010, 0, 0)]
    [InlineData(11200020, 1, 2)]
    public void AnAchievementCountsOnlyPastTheTutorialAndOnce(int quest, short count, short state)
    {
        // State 0 adds nothing beforehand, so the achievement registered at login (count 0, state
        // 0) is the one kept. Otherwise the held one must keep its count and state after the buy.
        if (state != 0) Missions.Of(m_server).Achieves.Add(new Missions.Mission { Code = 19200010, Count = count, State = state });
        BuyTheSecondAquarium(quest, "업적규칙" + quest);
        // Aquarium 2 at state 0 with no request waiting marks the buy done. The extra second gives
        // any achievement request time to go out.
        Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Aquarium.FindMyAquariumInfoByID(2).State == 0 && RequestAsync.ReqCount == 0));
        PlayerLoop.Run(1f);
        Missions.Mission kept = Assert.Single(Missions.Of(m_server).Achieves);
        Assert.Equal((count, state), (kept.Count, kept.State));
    }

    // After the first quest's reward (the first catch, its talk, its complete view, the level-up) the captain offers the next
    // quest: his talk pages on, the quest's objective is asked, and accepted his answer shows; the server keeps the new quest.
    [Fact]
    public void TheNextQuestIsAcceptedThroughTheCaptainsTalk()
    {
        const string RESULT = "/UI2_UIManager/BattleResult", TALK = "/GameMgr/Mission/questTalkController/view/";
        FishingTests.CastFromTheLounge("다음의뢰", Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(FishingTests.HookShows));
        GameSession.Tap(FishingTests.HOOK);
        // Waits until the result screen takes taps before selling.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(RESULT) != null && GameObject.Find(RESULT).GetComponent<UI2_BattleResultViewController>().IsActiveAble));
        GameSession.Tap(RESULT + "/view/btnSell");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "잘했어! 첫 물고기를 잡았구나."));
        GameSession.Tap(TALK + "btnTouch");
        GameSession.Tap(TALK + "btnTouch");
        TakeTheReward();

        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "이번엔 붕어를 잡아 볼까?"));
        GameSession.Tap(TALK + "btnTouch");
        Assert.Equal("붕어는 첫 번째 구역에 살아.", GameSession.Label(TALK + "labelTalkText"));
        GameSession.Tap(TALK + "btnTouch");
        Transform ask = System.Linq.Enumerable.Last(System.Linq.Enumerable.Cast<Transform>(GameObject.Find("/GameMgr/PopupLayer80").transform));   // the newest popup
        Assert.Equal("두 번째 의뢰\n\n붕어 잡기", ask.Find("mainBodyLabel").GetComponent<UILabel>().text);
        // Accepts the second quest.
        UICamera.Tap(ask.Find("mainBtn").gameObject);
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "좋아! 붕어를 잡으면 알려 줘."));
        GameSession.Tap(TALK + "btnTouch");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(TALK + "labelTalkText") == null));
        Assert.Equal(SYSMgr_Mission.QuestState.DOING, GameMgr.Instance.Mission.currentQuestState);
        Assert.Equal(11200020, Missions.Of(m_server).Quest.Code);
    }

    // The story quests' end: the last lesson's quest (the second step's 붕어, caught) pays its reward once, on the first step where it is
    // taken, and the quests go on to the code's end quest, which holds nothing to pay at a login or a stage entry; a cast there bites.
    [Fact]
    public void TheLastStoryQuestPaysOnceAndACastOnTheFirstStepBites()
    {
        const string TALK = "/GameMgr/Mission/questTalkController/view/", MAP = "/UI2_UIManager/MINIMAP/view/";
        // The second-note quest, complete (state 1) with its catch counted.
        Missions.Of(m_server).Quest = new Missions.Mission { Code = Define.TUTO_SECONDNOTE_QUESTCODE, Count = 1, State = 1 };
        FishingTests.ToTheBoat("마지막의뢰");
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/minimap");
        GameSession.Tap(MAP + "mapPosition/M-001-000/Area1");
        GameSession.Tap(MAP + "btnFastMove");
        // The move to area 1 is done once its alert shows.
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/LabelAlert") == "1구역에 들어왔어요."));
        GameSession.Tap(MAP + "btnClose");
        GameSession.Tap("/UI2_UIManager/BattleBoat/view/btnFishingMode");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "잘했어! 이제 혼자서도 낚시할 수 있겠구나."));
        GameSession.Tap(TALK + "btnTouch");
        TakeTheReward();
        Assert.True(GameSession.RunUntil(() => Missions.Of(m_server).Quest.Code == Define.END_QUESTCODE));
        Assert.Equal(0, Missions.Of(m_server).Quest.State);   // taken, not complete: a login pays nothing again

        FishingTests.Cast(Define.BAIT_LIST[0]);   // the first step's fish bites
        // Tutorial number 0 is the first step.
        Assert.Equal(0, FishingSceneController.Instance.GetTutoNumber());
        // Exactly one quest mail means the reward was paid once.
        Assert.Single(GameServer.Mail.Of(GameMgr.Instance.Player.AccID), m => m.Type == (int)DefineEnum.eRegistItemType.QUEST);
    }

    // A quest's complete view taken (its reward paid), then its level-up closed.
    static void TakeTheReward()
    {
        const string LEVEL = "/GameMgr/LevelUpViewController/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/GameMgr/Mission/questCompleteController/view/btnOK") != null));
        PlayerLoop.Run(1f);
        GameSession.Tap("/GameMgr/Mission/questCompleteController/view/btnOK");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVEL + "levelUpView/btnOK") != null));
        PlayerLoop.Run(1f);
        GameSession.Tap(LEVEL + "levelUpView/btnOK");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVEL + "shopView/btnClose") != null));
        GameSession.Tap(LEVEL + "shopView/btnClose");
    }

    // A player whose server keeps the quest buys the locked second aquarium from the lounge.
    void BuyTheSecondAquarium(int quest, string nickname)
    {
        // Only the code is set, so count and state are 0.
        Missions.Of(m_server).Quest = new Missions.Mission { Code = quest };
        Join(nickname);
        GameSession.Tap(LOUNGE + "btnAquarium");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Aquarium/view/btnAquariumList") != null));
        GameSession.Tap("/UI2_UIManager/Aquarium/view/btnAquariumList");
        const string CELL = "/UI2_UIManager/AQUARIUMLIST/view/dragPanel/Grid/aquariumLine/cell/";
        // The lock object shows the second aquarium is still locked when its select is tapped.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CELL + "_lockObj") != null));
        GameSession.Tap(CELL + "_btnSelect");
    }

    // A new guest in the lounge, its screen shown and taking taps.
    static void Join(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(LOUNGE + "topView/labelNickname") == nickname));
    }

    // A level-10 player with a yacht races from the lounge and comes back to it.
    void Race()
    {
        // Level 10 and a yacht worn in part slot 7, for the race.
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)10;
        long yacht = GameMgr.Instance.Inventory.AddEquipItem(800010);
        GameMgr.Instance.Inventory.SetEquipPartsItem(yacht, 7, GameMgr.Instance.Player.SelectCharacter);
        PlayerLoop.Run(2f);
        GameSession.Tap(LOUNGE + "btnRacingMode");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/RacingMode/view/btnStart") != null));
        GameSession.Tap("/UI2_UIManager/RacingMode/view/btnStart");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.RACING_SCENE));
        // Back in the lounge scene with its view taking taps before the test goes on.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE && GameObject.Find(LOUNGE + "topView") != null
            && GameObject.Find("/UI2_UIManager/MainLoungeView").GetComponent<UI2_MainLoungeViewController>().IsActiveAble));
    }
}
