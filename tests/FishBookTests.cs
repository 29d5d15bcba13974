using UnityEngine;
using Xunit;

// The fish book: from the lounge it lists the stage's maps and fish with what was caught; a card turns over to its
// record and the world's; the bonus tab shows the collection bonuses, one taken; the fishing scene's big fish zones and today's fish.
public class FishBookTests : SessionTest
{
    const string BOOK = "/UI2_UIManager/FishBook/view/";
    const string CARDS = BOOK + "tab0/View/dragPanel/Grid/cardLine/";
    const string RESULT = "/UI2_UIManager/BattleResult/view/";
    static readonly int CA009 = Myutility.ConvertCodeToInt(32, 9), CA010 = Myutility.ConvertCodeToInt(32, 10);   // zone 5's 붕어 and 대왕 잉어

    // From the lounge to a catch (the auto bait plays the note game) and its result screen.
    internal static void CatchOne(string nickname)
    {
        // BAIT_LIST[0] is the auto bait, so the note game plays itself without taps.
        FishingTests.CastFromTheLounge(nickname, Define.BAIT_LIST[0]);
        Assert.True(GameSession.RunUntil(FishingTests.HookShows));
        GameSession.Tap(FishingTests.HOOK);
        // IsActiveAble waits until the result screen is shown whole.
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleResult").GetComponent<UI2_BattleResultViewController>().IsActiveAble));
    }

    static void OpenTheBook()
    {
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/topView/btnMenue");
        GameSession.Tap("/UI2_UIManager/LOUNGE_MENU/view/btnFishBook");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BOOK + "tab0/View") != null));
    }

    static bool PopupSays(string text)
    {
        // Every popup sits under this one layer, so a label with the text anywhere in it counts.
        return System.Array.Exists(GameObject.Find("/GameMgr/PopupLayer80").GetComponentsInChildren<UILabel>(), l => l.text == text);
    }

    // A catch's records come back at once (the result's friends' and world's best), the battle menu leads back to the lounge, and
    // the book lists the stage with the fish caught: zone 5's 붕어 with its grade, the others not caught.
    [Fact]
    public void TheBookListsTheMapsAndTheFishCaughtThisRun()
    {
        CatchOne("도감왕");
        Assert.Equal("도감왕", GameSession.Label(RESULT + "friendBestRecord/labelID"));   // the friends' best: the player's own
        Assert.False(string.IsNullOrEmpty(GameSession.Label(RESULT + "worldBestRecord/labelID")));   // the world's best: whoever holds it
        short grade = GameMgr.Instance.BattleResultData.fishData.grade;
        // A new record opens the rank popup over the result, and it must be closed before selling.
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/RANK_FISH/view/btnClose") != null));   // the new record's ranks
        GameSession.Tap("/UI2_UIManager/RANK_FISH/view/btnClose");
        GameSession.Tap(RESULT + "btnSell");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/BattleCasting").GetComponent<UI2_BattleCastingViewController>().IsActiveAble));
        GameSession.Tap("/UI2_UIManager/BattleCasting/view/topView/btnMenu");
        GameSession.Tap("/UI2_UIManager/BATTLE_MENU/view/btnMapOut");
        Assert.Equal("여기까지 하고 라운지로 돌아갈까요?", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        // ReqCount at zero makes sure the return's requests are done before the book is opened.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE && RequestAsync.ReqCount == 0));

        PlayerLoop.Run(2f);
        OpenTheBook();
        Assert.Equal("초록 호수", GameSession.Label(BOOK + "tab0/View/MapDragPanel/Grid/mapLine/cell/_lbMapName"));
        // Cells follow the fish sub code from 1: CA009 is in cell8, CA010 in cell9, and sub code 1
        // in cell0.
        Assert.Equal("붕어", GameSession.Label(CARDS + "cell8/cardView/labelFishName"));
        // The grade child is named after the best grade caught; grade0 marks a fish not yet
        // caught.
        Assert.NotNull(GameObject.Find(CARDS + "cell8/cardView/grade" + grade));
        Assert.Equal("대왕 잉어", GameSession.Label(CARDS + "cell9/cardView/labelFishName"));
        Assert.NotNull(GameObject.Find(CARDS + "cell9/cardView/grade0"));   // not caught
    }

    // A card opens with the world's best records of its fish from the server; a tap turns it over (its clip CARDFLIP) to the
    // back, which holds the player's record and the world record with its holder.
    [Fact]
    public void AFishCardTurnsOverToItsRecord()
    {
        Assert.True(GameSession.JoinAsGuest("카드뒤집기"));
        PlayerLoop.Run(2f);
        // The arguments are the fish code, grade 3, length 520 and weight 2100. The front and the
        // back of the card check them below.
        FishData fish = new FishData(Myutility.ConvertCodeToInt(32, 1), 3, 520, 2100);
        Assert.Equal((int)eAlmanacRegister.New, GameMgr.Instance.FishBook.ADDCard(fish));   // what a catch of it does and sends
        // The book and world record requests are sent as a catch would send them, and are waited
        // on before the book opens.
        GameMgr.Instance.RequestWait(null, GameMgr.Instance.FishBook.RequestFishBookUpdate(fish), GameMgr.Instance.FishBook.RequestWorldRecordUpdate(fish));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));

        OpenTheBook();
        GameSession.Tap(CARDS + "cell0");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/FISHCARD/view/btnCard/front/cardFront/grade3") != null));
        GameObject card = GameObject.Find("/UI2_UIManager/FISHCARD/view/btnCard");
        // The true argument takes in inactive children too; without it the back would be missed,
        // because it starts hidden.
        UI2_FishCardBack back = card.GetComponentsInChildren<UI2_FishCardBack>(true)[0];
        Assert.False(back.gameObject.activeInHierarchy);
        GameSession.Tap("/UI2_UIManager/FISHCARD/view/btnCard");
        Assert.True(card.GetComponent<Animation>().IsPlaying("CARDFLIP"));
        Assert.Equal(1f, card.GetComponent<Animation>()["CARDFLIP"].speed);   // turning to the back
        // The back's labels are read while it may still be inactive, so inactive ones are
        // included.
        UILabel[] labels = back.GetComponentsInChildren<UILabel>(true);
        System.Func<string, string> text = name => System.Array.Find(labels, l => l.name == name).text;
        Assert.Equal(Define.GetFishLengthText(520) + " / " + Define.GetFishWeightText(2100), text("labelMyBestRecord"));
        // With no other catch of this fish, the world's best record is the player's own.
        Assert.Equal(text("labelMyBestRecord"), text("labelWordBestRecord"));
        Assert.Equal("카드뒤집기", text("labelWordBestRecorderNickname"));
    }

    // A catch that completes a collection bonus takes it (its popup, the reward to the mailbox); the bonus tab then shows it done
    // beside the one still open, whose fish list marks the fish not caught yet.
    [Fact]
    public void TheBonusTabShowsTheBonusesOneTaken()
    {
        Assert.True(GameSession.JoinAsGuest("보너스사냥꾼"));
        PlayerLoop.Run(2f);
        int stage = GameMgr.Instance.Stage.GetFishingStageCode(0);
        // CA009 at grade 1 completes the first bonus (첫 붕어) and counts toward the second one.
        GameMgr.Instance.StartCoroutine(GameMgr.Instance.FishBook.CheckFishBonusListComplete(stage, new FishData(CA009, 1, 300, 100)));   // as a catch of it runs
        Assert.True(GameSession.RunUntil(() => PopupSays("도감 보너스를 달성했어요!") && PopupSays("보상이 우편함으로 지급되었습니다.")));

        OpenTheBook();
        GameSession.Tap(BOOK + "tab1/Tab");
        // Show prints one label per line: its path, two spaces, then its text in quotes.
        string[] lines = Program.Show().Split('\n');
        string cells = BOOK + "tab1/View/bonusDragPanel/Grid/cell_{0}/cell/";
        Assert.Contains(string.Format(cells, 0) + "_lbTitle  \"첫 붕어\"", lines);
        Assert.Contains(string.Format(cells, 1) + "_lbTitle  \"호수의 두 물고기\"", lines);
        Assert.Contains(string.Format(cells, 1) + "_reward/GOLD/TEXT  \"3,000\"", lines);
        UI2_AlmanacBonusListCellViewController[] bonuses = GameObject.Find(BOOK + "tab1/View/bonusDragPanel/Grid").GetComponentsInChildren<UI2_AlmanacBonusListCellViewController>();
        // The cells are matched by CellIndex, not by their place in the array.
        UI2_AlmanacBonusListCellViewController first = System.Array.Find(bonuses, b => b.CellIndex == 0), second = System.Array.Find(bonuses, b => b.CellIndex == 1);
        Assert.True(first.View._complete.activeSelf);
        Assert.False(second.View._complete.activeSelf);

        // The fish list button is tapped through the view's field, because it is not reached by a
        // path here.
        UICamera.Tap(second.View._btnFishList);
        // One frame lets the tap be handled before the list is awaited.
        PlayerLoop.Frame();
        const string LIST = "/UI2_UIManager/FISHBOOKBONUSE_FISHLIST/view/grid/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(LIST + "card1/cardFront/labelFishName") == "대왕 잉어"));
        Assert.Null(GameObject.Find(LIST + "card0/cardFront/block"));   // caught
        Assert.NotNull(GameObject.Find(LIST + "card1/cardFront/block"));   // not yet
    }

    // The fishing scene sets out its stage's big fish zones where the data puts them (FishTypeZoneIndexData, FishTypeZoneData:
    // the position in centimetres, the zone's fish); today's fish (TodayFishData, by the day of the month and the stage) bites bigger.
    [Fact]
    public void TheFishingSceneHasItsBigFishZonesAndTodaysFish()
    {
        FishingTests.CastFromTheLounge("대물찾기", Define.BAIT_LIST[1]);
        LoadAllDataScript db = GameMgr.Instance.Database;
        // The first index row is the one for the stage being played, as the next line checks.
        FishTypeZoneIndexData index = db.FindData<FishTypeZoneIndexData>(db.GetCodeArray(Define.MC_DATA_FISHTYPEZONEINDEX)[0]);
        Assert.Equal(GameMgr.Instance.StageCode, index.GetAttribute(FishTypeZoneIndexData.eInt.StageCode));
        // Only zones active in the hierarchy count. The index row's Count says how many are set
        // out.
        BigFishingZone[] zones = System.Array.FindAll(System.Array.ConvertAll(Object.FindObjectsOfType(typeof(BigFishingZone)), z => (BigFishingZone)z), z => z.gameObject.activeInHierarchy);
        Assert.Equal(index.GetAttribute(FishTypeZoneIndexData.eInt.Count), zones.Length);
        foreach (BigFishingZone zone in zones)
        {
            FishTypeZoneData data = db.FindData<FishTypeZoneData>(zone.GetFishTypeZoneCode());
            // Positions are stored in centimetres: a PosX of 1500 stands at x 15, and y is always
            // 0.
            Assert.Equal(new Vector3(data.GetAttribute(FishTypeZoneData.eInt.PosX) * 0.01f, 0, data.GetAttribute(FishTypeZoneData.eInt.PosZ) * 0.01f), zone.transform.position);
        }
        // No zone code repeats: the set of codes is as large as the zone list.
        Assert.Equal(zones.Length, new System.Collections.Generic.HashSet<int>(System.Array.ConvertAll(zones, z => z.GetFishTypeZoneCode())).Count);

        // Today's row has main code 234 and the local day of the month as its sub code, so the 7th
        // reads row 234/7.
        TodayFishData today = db.FindData<TodayFishData>(Myutility.ConvertCodeToInt(234, Define.GetCurrentTime().ToLocalTime().Day));
        // The row's int attributes are indexed by the stage's sub code, so each stage has its own
        // fish of the day.
        int todays = today.GetAttribute((TodayFishData.eInt)Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode));
        Assert.NotEqual(CA010, todays);
        // On the big fish rate, today's fish is 2000 above a fish that is not today's, here CA010.
        Assert.Equal(2000, FishingSceneController.Instance.GetBigFishRate(todays, 0) - FishingSceneController.Instance.GetBigFishRate(CA010, 0));
    }

    // The book keeps the best of each fish: a first catch is new, a higher grade or a longer fish of the same grade betters it,
    // anything less leaves it.
    [Fact]
    public void TheBookKeepsTheBestOfEachFish()
    {
        Assert.True(GameSession.JoinAsGuest("도감규칙"));
        SYSMgr_FishBook book = GameMgr.Instance.FishBook;
        Assert.Equal(11, book.GetCountCardList());   // the server's book for a new account: every fish (the raid's too), none caught
        Assert.Equal(0, book.FindAlmanacCardByFishCode(CA009).grade);
        Assert.Equal((int)eAlmanacRegister.New, book.ADDCard(new FishData(CA009, 2, 300, 100)));
        // A lower grade changes nothing (0), whatever its length or weight.
        Assert.Equal(0, book.ADDCard(new FishData(CA009, 1, 900, 900)));
        // At the same grade, a length no longer than the kept 300 changes nothing, even with a
        // heavier weight.
        Assert.Equal(0, book.ADDCard(new FishData(CA009, 2, 300, 900)));
        // Length 350 at the same grade betters the record even though it weighs less, so weight is
        // not compared.
        Assert.Equal((int)eAlmanacRegister.Update, book.ADDCard(new FishData(CA009, 2, 350, 90)));
        Assert.Equal((int)eAlmanacRegister.Update, book.ADDCard(new FishData(CA009, 3, 100, 50)));
        Assert.Equal(3, book.FindAlmanacCardByFishCode(CA009).grade);
        // The card keeps the best catch's own length, 100, not the longest length seen.
        Assert.Equal(100, book.FindAlmanacCardByFishCode(CA009).length);
    }

    // A bonus counts a fish of its stage caught at its grade or better, once; it is done when each of its fish is counted.
    [Fact]
    public void ABonusIsDoneWhenEachOfItsFishIsCaught()
    {
        Assert.True(GameSession.JoinAsGuest("보너스규칙"));
        int stage = GameMgr.Instance.Stage.GetFishingStageCode(0);
        MyFishBookBonusData bonus = new MyFishBookBonusData(Myutility.ConvertCodeToInt(33, 2));   // 붕어 and 대왕 잉어 of zone 5, grade 1
        // stage plus NextSubCode is the next stage's code.
        Assert.False(bonus.CompleteCheckBonusFishData(stage + Myutility.NextSubCode(), new FishData(CA009, 1, 1, 1)));   // another stage
        Assert.False(bonus.CompleteCheckBonusFishData(stage, new FishData(CA010, 0, 1, 1)));   // below the grade
        Assert.True(bonus.CompleteCheckBonusFishData(stage, new FishData(CA009, 1, 1, 1)));
        Assert.False(bonus.IsComplete);
        Assert.False(bonus.CompleteCheckBonusFishData(stage, new FishData(CA009, 5, 1, 1)));   // counted already
        Assert.True(bonus.CompleteCheckBonusFishData(stage, new FishData(CA010, 2, 1, 1)));
        Assert.True(bonus.IsComplete);
        Assert.Equal(1, bonus.GetCheck(4));   // the slots without a fish count as done
    }
}
