/*
 * Drives the VIP popup and the lotto from the lounge as a new guest, and checks both the labels
 * and GameServer's records. OpenLotto and Reopen handle the screen changes by waiting on each
 * controller's IsActiveAble and ViewActiveSelf. Held reads the account's lotto state on the
 * server: its pattern codes, per-product remaining flags and sent time. Some tests change that
 * state directly to force a refresh. The jackpot test skips the screens and calls SYSMgr_Jackpot's
 * requests through GameMgr.RequestWait.
 */
using UnityEngine;
using Xunit;

// The lotto and the VIP popup from the lounge, as a new guest taps them, and the lotto's and the jackpot's rules
// against the server stand-in.
public class LottoVipTests : SessionTest
{
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";
    const string LOTTO = "/UI2_UIManager/Lotto/view/";
    /// <summary>
    /// The product grid's first line cell, whose name labels are read.
    /// </summary>
    const string PRODUCT = LOTTO + "dragPanel/Grid/productLine/cell/cellView/";
    const string POPUP = "/GameMgr/PopupLayer80/POPUP_ONE/";

    /// <summary>
    /// NewGold is static and one test raises it, so it goes back to START_GOLD before the next test
    /// logs in.
    /// </summary>
    public override void Dispose() { GameServer.Answers.NewGold = GameServer.Answers.START_GOLD; base.Dispose(); }

    void OpenLotto(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));
        GameSession.Tap(LOUNGE + "btnLotto");
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.Lotto).IsActiveAble));
    }

    // Back to the lounge (once it has gone) and into the lotto again.
    void Reopen()
    {
        // Back is tapped only after the lounge view has gone inactive behind the lotto, so the tap
        // lands on a finished screen change.
        Assert.True(GameSession.RunUntil(() => !UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).ViewActiveSelf));
        GameSession.Tap(LOTTO + "topView/btnBack");
        // Both conditions are needed: the lounge is usable and the lotto view has actually closed
        // before it is tapped again.
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble
            && !UI2_UIManager.Instance.GetUIController(UI2_ViewCode.Lotto).ViewActiveSelf));
        GameSession.Tap(LOUNGE + "btnLotto");
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.Lotto).IsActiveAble));
    }

    /// <summary>
    /// The server-side lotto record for the logged-in account, read live on each call.
    /// </summary>
    GameServer.Lotto.Held Held() { return GameServer.Lotto.Of(GameMgr.Instance.Player.AccID); }

    [Fact]
    public void TheVipPopupShowsTheLevelThePointsToTheNextAndEachLevelsBonuses()
    {
        Assert.True(GameSession.JoinAsGuest("귀빈"));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));
        GameSession.Tap(LOUNGE + "topView/btnVIp");
        const string VIP = "/UI2_UIManager/VIP/view/";
        // A new guest is VIP 0 with no charge points.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIP + "labelCurrentVipLevel") == "VIP 0"));
        Assert.Equal("VIP 1", GameSession.Label(VIP + "labelNextVipLevel"));
        Assert.Equal("0/10000", GameSession.Label(VIP + "labelSliderRate"));
        Assert.Equal("VIP 1 혜택", GameSession.Label(VIP + "labelHead"));
        Assert.StartsWith("누적 충전 10,000\n골드 1,000 지급\n스태미나 최대치 +1", GameSession.Label(VIP + "labelBody"));
        // The right arrow pages the benefits to the next VIP level.
        GameSession.Tap(VIP + "btnRightArrow");
        Assert.Equal("VIP 2 혜택", GameSession.Label(VIP + "labelHead"));
        Assert.Contains("공격력 +20", GameSession.Label(VIP + "labelBody"));
    }

    [Fact]
    public void TheNormalLottoDrawsAProductOfItsPatternForGoldAndPaysItIntoTheInventory()
    {
        // Starting with 10,000 gold pays for the 4,500 draw and leaves 5,500.
        GameServer.Answers.NewGold = 10000;
        OpenLotto("복권왕");
        // A nonzero code means the login gave the normal lotto a pattern.
        Assert.NotEqual(0, Held().Codes[0]);
        // Remain[0] holds a 1 for each normal product not yet drawn, so a fresh pattern counts
        // PRODUCTS.
        Assert.Equal(GameServer.Lotto.PRODUCTS, System.Array.FindAll(Held().Remain[0], b => b == 1).Length);
        GameSession.Tap(LOTTO + "btnLeft");
        Assert.Equal("낡은 셔츠", GameSession.Label(PRODUCT + "NAME/PREFAB_ITEM_NAME_1/GRADE/GRADE_2/TEXT"));
        Assert.Equal("낡은 셔츠", GameSession.Label(LOTTO + "dragPanel/Grid/cell_6/cell/cellView/NAME/PREFAB_ITEM_NAME_1/GRADE/GRADE_2/TEXT"));   // a line for each product in the clipped area
        Assert.Equal("골드 4,500으로 일반 복권을 뽑아요.", GameSession.Label(LOTTO + "normal/labelText"));   // 5,000 less the running lotto event's 10%

        // btnSelect2 draws for gold, while btnSelect1 draws with a coupon.
        GameSession.Tap(LOTTO + "normal/btnSelect2");
        const string PRIZE = "/UI2_UIManager/ITEMINFO/view/ItemInfo/itemDetail/itemName/GRADE/GRADE_2/TEXT";
        // The item info popup shows the prize once the draw is answered.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(PRIZE) == "낡은 셔츠" && GameObject.Find(PRIZE) != null));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.Equal("5,500", GameSession.Label(LOTTO + "topView/labelGold"));
        // One product's flag is cleared by the draw.
        Assert.Equal(GameServer.Lotto.PRODUCTS - 1, System.Array.FindAll(Held().Remain[0], b => b == 1).Length);
        Assert.Contains(GameServer.Items.Of(GameMgr.Instance.Player.AccID), e => e.Code == Myutility.ConvertCodeToInt(1, 1001));
    }

    [Fact]
    public void ADrawWithoutTheMoneyOrTheCouponShowsTheShortageAndDrawsNothing()
    {
        // Left at START_GOLD, the account cannot pay for a gold draw.
        OpenLotto("빈털터리");
        GameSession.Tap(LOTTO + "normal/btnSelect2");
        Assert.Equal("골드가 부족합니다.", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel"));
        // subBtn declines the offer, so no request is sent.
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/subBtn");
        GameSession.Tap(LOTTO + "prenium/btnSelect2");
        Assert.Equal("캐시가 부족합니다. 충전할까요?", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/subBtn");
        GameSession.Tap(LOTTO + "normal/btnSelect1");
        Assert.Equal("일반 쿠폰이 부족합니다.", GameSession.Label(POPUP + "mainBodyLabel"));
        // Nothing drawn or charged: both patterns are still full and the gold is unchanged.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.Equal(GameServer.Lotto.PRODUCTS, System.Array.FindAll(Held().Remain[0], b => b == 1).Length);
        Assert.Equal(GameServer.Lotto.PRODUCTS, System.Array.FindAll(Held().Remain[1], b => b == 1).Length);
        Assert.Equal(GameServer.Answers.START_GOLD, (int)GameMgr.Instance.Player.UserBasicInfo.m_gold);
    }

    // A pattern gives each of its 15 products once; then the lotto has none left (and eleven draws need eleven left).
    [Fact]
    public void APatternGivesEachProductOnceThenNoneRemain()
    {
        OpenLotto("바닥");
        SYSMgr_Lotto lotto = GameMgr.Instance.Lotto;
        // Drawing through SYSMgr_Lotto directly takes every premium product without the screen.
        for (int i = 0; i < GameServer.Lotto.PRODUCTS; i++)
        {
            int code, count;
            lotto.GetLottoItem(SYSMgr_Lotto.eLottoType.PREMIUM, out code, out count);
            // Every product of the premium pattern has the same code.
            Assert.Equal(Myutility.ConvertCodeToInt(8, 1), code);
        }
        // With none left, the premium lotto reports it cannot draw, and the button shows the
        // notice instead.
        Assert.False(lotto.IsLottoable(SYSMgr_Lotto.eLottoType.PREMIUM));
        GameSession.Tap(LOTTO + "prenium/btnSelect2");
        Assert.Equal("남은 상품이 없습니다.", GameSession.Label(POPUP + "mainBodyLabel"));
    }

    // The lottos keep their patterns until the server's refresh time passes after they were last sent: then they get new ones;
    // the reset buys a new pattern for the lotto shown.
    [Fact]
    public void TheLottosGetNewPatternsOnceTheRefreshTimeHasPassedOrForTheResetPrice()
    {
        OpenLotto("새날");
        // A copy, because the record's array may change once the server sends a new pattern.
        int[] codes = (int[])Held().Codes.Clone();
        Reopen();
        // Reopening within the refresh time keeps both patterns.
        Assert.Equal(codes, Held().Codes);

        Held().Time -= 86400;   // sent yesterday
        Reopen();
        // Both patterns change after the refresh time has passed.
        Assert.True(GameSession.RunUntil(() => Held().Codes[0] != codes[0] && Held().Codes[1] != codes[1]));

        codes = (int[])Held().Codes.Clone();
        GameSession.Tap(LOTTO + "btnReset");   // the premium lotto shown: a new pattern for its reset price, 10 cash
        Assert.True(GameSession.RunUntil(() => Held().Codes[1] != codes[1] && RequestAsync.ReqCount == 0));
        // Only the lotto shown is reset; the normal pattern stays.
        Assert.Equal(codes[0], Held().Codes[0]);
        // The guest's cash is spent on the reset.
        Assert.Equal("0", GameSession.Label(LOTTO + "topView/labelCash"));
    }

    // The jackpot's requests (the fishing battle sends them): a stage's pot grows by what sold fish save, a jackpot pays its
    // share of the pot in gold and the server lists the winner.
    [Fact]
    public void AStagesPotGrowsWithTheSavingsAndAJackpotPaysItsShare()
    {
        Assert.True(GameSession.JoinAsGuest("대박"));
        SYSMgr_Jackpot jackpot = GameMgr.Instance.Jackpot;
        // Stage 3 saves 400 + 600 = 1,000 and stage 4 saves 50; the pots are kept per stage.
        GameMgr.Instance.RequestWait(null, jackpot.RequestMoneySavingInStage(3, 400), jackpot.RequestMoneySavingInStage(3, 600), jackpot.RequestMoneySavingInStage(4, 50));
        // Waits until all three savings are answered before the total is asked.
        Assert.True(GameSession.RunUntil(() => RequestAsync.NetCount == 0));
        GameMgr.Instance.RequestWait(null, jackpot.RequestSavingTotalMoneyInStage(3));
        Assert.True(GameSession.RunUntil(() => jackpot.StageTotalJackpotMoney == 1000));
        // A 30 share of the 1,000 pot pays 300 and leaves 700, as the next asserts show.
        GameMgr.Instance.RequestWait(null, jackpot.RequestJackpotMoney(3, 30));
        Assert.True(GameSession.RunUntil(() => jackpot.JackpotMoney == 300 && GameMgr.Instance.Player.CurrentMoney(false) == GameServer.Answers.START_GOLD + 300));
        // m_server is the session's GameServer, whose jackpot records are read per stage.
        Assert.Equal(700, GameServer.Jackpot.Of(m_server, 3).Pot);
        Assert.Equal("대박", GameServer.Jackpot.Of(m_server, 3).Winners[0].Nick);
        // The jackpot on stage 3 leaves stage 4's pot untouched.
        Assert.Equal(50, GameServer.Jackpot.Of(m_server, 4).Pot);
    }
}
