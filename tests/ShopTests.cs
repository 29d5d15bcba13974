using UnityEngine;
using Xunit;

// The shop's jobs from the lounge, as a user taps them: the cloth shop sells for gold; the cash charge buys through the store's billing, which answers unpaid here.
public class ShopTests : SessionTest
{
    const string CHARGE = "/GameMgr/CashCharageViewController/view/";

    // A new guest in the lounge opens the top bar's charge list (its button; the list's title).
    static void OpenCharge(string nickname, string button, string title)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelNickname") == nickname));
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/topView/" + button);
        // The title tells which of the two lists opened.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CHARGE + "title") == title));
    }

    // A charge line's buy button asks the question, whose OK buys.
    static void Buy(string cell, string question)
    {
        GameSession.Tap(cell + "btnBuy");
        Assert.Equal(question, GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
    }

    /// <summary>
    /// The store's billing is set to unpaid, so the purchase fails with its code and the new
    /// guest's 10 cash stays.
    /// </summary>
    [Fact]
    public void CashChargeListsTheChargesAndAnUnpaidPurchaseShowsTheFailureAndKeepsTheCash()
    {
        StoreBilling.SetPaidForTest(false);
        const string CELL = CHARGE + "dragPanel/Grid/cashLine/cell/cellView/";
        OpenCharge("상점손님", "btnCashCharge", "캐시");
        Assert.Equal("캐시 100", GameSession.Label(CELL + "itemNameView/GRADE/GRADE_4/TEXT"));
        Assert.Equal("₩1,100", GameSession.Label(CELL + "price/money4/labelSaleAfterPrice"));
        Buy(CELL, "캐시 100을(를) 충전하시겠습니까?");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel") == "fail:BILLING_UNAVAILABLE"));
        // Requests drain before the cash is read, so no answer still on its way is missed.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.Equal("10", GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelCash"));
        // Both the label and the player's data keep the 10.
        Assert.Equal(10, (int)GameMgr.Instance.Player.UserBasicInfo.m_cash);
    }

    // The top bar's gold charge lists the gold exchange table's charges (main 226) with their cash prices; one bought pays its cash
    // for its gold.
    [Fact]
    public void GoldChargeBuysGoldForCash()
    {
        const string CELL = CHARGE + "dragPanel/Grid/cell_0/cell/cellView/";
        OpenCharge("골드손님", "btnGoldCharge", "골드");
        Assert.Equal("골드 5,000", GameSession.Label(CELL + "itemNameView/GRADE/GRADE_4/TEXT"));
        Assert.Equal("10", GameSession.Label(CELL + "price/money1/labelSaleAfterPrice"));
        Buy(CELL, "골드 5,000을(를) 충전하시겠습니까?");
        // A new guest's 1,000 gold plus the 5,000 bought makes 6,000. The 10 cash price leaves 0.
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelGold") == "6,000" && RequestAsync.ReqCount == 0));
        Assert.Equal("0", GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelCash"));
    }

    /// <summary>
    /// The new guest's 1,000 gold pays the shirt's 1,000 exactly, leaving 0. The server's item list
    /// for the account then holds the shirt's code.
    /// </summary>
    [Fact]
    public void ClothShopListsItsItemWithThePriceAndBuyingWithGoldPaysAndTheServerHoldsTheItem()
    {
        Assert.True(GameSession.JoinAsGuest("옷가게"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/MainLoungeView/view/topView/labelNickname") == "옷가게"));
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnShop");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/B_CLOTH/Button") != null));
        GameSession.Tap("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/B_CLOTH/Button");
        const string CELL = "/UI2_UIManager/Shop_Cloth/view/dragPanel/Grid/shopLine/cell/cellView/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CELL + "itemNameView/GRADE/GRADE_2/TEXT") == "낡은 셔츠"));
        Assert.Equal("1,000", GameSession.Label(CELL + "price/money0/labelSaleAfterPrice"));

        GameSession.Tap(CELL + "btnBuy");
        Assert.Equal("낡은 셔츠", GameSession.Label("/UI2_UIManager/Shop_Cloth/popupViewController/view/itemDetailInfoView/itemName/GRADE/GRADE_2/TEXT"));
        GameSession.Tap("/UI2_UIManager/Shop_Cloth/popupViewController/view/btnBuy");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel") == "구매가 완료되었습니다."));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.Equal("0", GameSession.Label("/UI2_UIManager/Shop_Cloth/view/topView/labelGold"));
        Assert.Contains(GameServer.Items.Of(GameMgr.Instance.Player.AccID), e => e.Code == Myutility.ConvertCodeToInt(1, 1001));
    }

    // Taps the object at the path by the player's typed command, once it shows (and the screen has settled).
    static void Tap(string path)
    {
        // The path, as the assert's message, names the object that never showed.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(path) != null), path);
        PlayerLoop.Run(1f);
        // The tap goes in as a typed command, the way a user drives the session.
        Program.Run("tap " + path);
    }

    // A new guest's 1,000 gold buys the starter rod, reel and yacht in the gear shop (its list's lines cell_0..cell_2), the
    // inventory wears them (a worn item leaves its tab's list) and the lounge's single mode then enters the fishing scene.
    [Fact]
    public void ANewGuestBuysAndWearsTheStarterGearAndGoesFishing()
    {
        const string SHOP = "/UI2_UIManager/Shop_Gear/", INVEN = "/UI2_UIManager/Inventory/";
        Assert.True(GameSession.JoinAsGuest("첫장비손님"));
        Program.Run("wait x");   // a mistyped command only prints its usage; the typed session goes on
        Tap("/UI2_UIManager/MainLoungeView/view/btnShop");
        Tap("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/A_GEAR/Button");
        // Each line takes its buy button, then the detail popup's buy, then the result popup's OK.
        for (int i = 0; i < 3; i++)
        {
            Tap(SHOP + "view/dragPanel/Grid/cell_" + i + "/cell/cellView/btnBuy");
            Tap(SHOP + "popupViewController/view/btnBuy");
            Tap("/GameMgr/PopupLayer80/POPUP_ONE/mainBtn");
        }
        // 1,000 less 900 for the three items leaves 100.
        Assert.Equal("100", GameSession.Label(SHOP + "view/topView/labelGold"));
        Tap(SHOP + "view/topView/btnBack");
        Tap("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/TOP/PREFAB_TOP_BACK/btnBack");
        Tap("/UI2_UIManager/MainLoungeView/view/btnInventory");
        foreach (DefineEnum.eParts part in new[] { DefineEnum.eParts.ROD, DefineEnum.eParts.REEL, DefineEnum.eParts.YACHT })
        {
            string tab = part == DefineEnum.eParts.YACHT ? "3" : "2";   // the gear tab, the boat tab
            Tap(INVEN + "view/btnTab" + tab);
            // The rod and the reel share the gear tab. Once the rod is worn it leaves the list, so
            // the reel is then cell_0 as well.
            Tap(INVEN + "view/tab" + tab + "/dragPanel/Grid/cell_0/cell");
            Tap(INVEN + "infoPopupViewController/view/btnWear");
            // The next part starts only once this one is set and the server has answered.
            Assert.True(GameSession.RunUntil(() => GameMgr.Instance.Inventory.FindPartsItemByparsIndex((int)part).itemID != 0 && RequestAsync.ReqCount == 0));
        }
        Tap(INVEN + "view/topView/btnBack");
        Tap("/UI2_UIManager/MainLoungeView/view/btnSingleMode");
        Tap("/UI2_UIManager/SingleMode/view/dragPanel/Grid/stageLine/cell");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.FISHING_SCENE));
    }
}
