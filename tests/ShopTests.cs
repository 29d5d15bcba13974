using UnityEngine;
using Xunit;

// The shop's jobs from the lounge, as a user taps them: the cloth shop sells for gold; the cash charge buys through the store's billing, which answers unpaid here.
public class ShopTests : SessionTest
{
    const string CHARGE = "/GameMgr/CashCharageViewController/view/";

    [Fact]
    public void CashChargeListsTheChargesAndAnUnpaidPurchaseShowsTheFailureAndKeepsTheCash()
    {
        StoreBilling.SetPaidForTest(false);
        Assert.True(GameSession.JoinAsGuest("상점손님"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelNickname") == "상점손님"));
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/topView/btnCashCharge");
        const string CELL = CHARGE + "dragPanel/Grid/cashLine/cell/cellView/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CHARGE + "title") == "캐시"));
        Assert.Equal("캐시 100", GameSession.Label(CELL + "itemNameView/GRADE/GRADE_4/TEXT"));
        Assert.Equal("₩1,100", GameSession.Label(CELL + "price/money4/labelSaleAfterPrice"));

        GameSession.Tap(CELL + "btnBuy");
        Assert.Equal("캐시 100을(를) 충전하시겠습니까?", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel") == "fail:BILLING_UNAVAILABLE"));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.Equal("10", GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelCash"));
        Assert.Equal(10, (int)GameMgr.Instance.Player.UserBasicInfo.m_cash);
    }

    [Fact]
    public void ClothShopListsItsItemWithThePriceAndBuyingWithGoldPaysAndTheServerHoldsTheItem()
    {
        Assert.True(GameSession.JoinAsGuest("옷가게"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelNickname") == "옷가게"));
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnShop");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/B_CLOTH/Button") != null));
        GameSession.Tap("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/B_CLOTH/Button");
        const string CELL = "/UI2_UIManager/Shop_Cloth/dragPanel/Grid/shopLine/cell/cellView/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CELL + "itemNameView/GRADE/GRADE_2/TEXT") == "낡은 셔츠"));
        Assert.Equal("1,000", GameSession.Label(CELL + "price/money0/labelSaleAfterPrice"));

        GameSession.Tap(CELL + "btnBuy");
        Assert.Equal("낡은 셔츠", GameSession.Label("/UI2_UIManager/Shop_Cloth/popupViewController/view/itemDetailInfoView/itemName/GRADE/GRADE_2/TEXT"));
        GameSession.Tap("/UI2_UIManager/Shop_Cloth/popupViewController/view/btnBuy");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel") == "구매가 완료되었습니다."));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.Equal("0", GameSession.Label("/UI2_UIManager/Shop_Cloth/topView/labelGold"));
        Assert.Contains(GameServer.Items.Of(GameMgr.Instance.Player.AccID), e => e.Code == Myutility.ConvertCodeToInt(1, 1001));
    }
}
