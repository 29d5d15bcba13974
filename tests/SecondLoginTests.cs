using UnityEngine;
using Xunit;

// A logout and a second login in one run: the next login starts clean, and what the server stand-in keeps of the
// account's play comes back.
public class SecondLoginTests : SessionTest
{
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";
    const string TALK = "/GameMgr/Tutorial/questTalkViewController/view/";

    /// <summary>
    /// The gold a new account gets is a static answer that outlives the test. One test raises it to
    /// 5,000, so it goes back to START_GOLD before the next test runs.
    /// </summary>
    public override void Dispose() { GameServer.Answers.NewGold = GameServer.Answers.START_GOLD; base.Dispose(); }

    // The lounge menu's logout, confirmed: the login screen.
    static void LogOut()
    {
        GameSession.Tap(LOUNGE + "topView/btnMenue");
        // Each tap first waits for its object, since the menu, the popup and the login view come
        // up in later frames.
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/LOUNGE_MENU/view/btnLogOut") != null));
        GameSession.Tap("/UI2_UIManager/LOUNGE_MENU/view/btnLogOut");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn") != null));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(GameSession.LOGIN_VIEW + "btnGuestLogin") != null));
    }

    // A new guest logs out while the tutorial talks: the login screen holds no talk, and the guest's second login has the day's and
    // the week's missions as the server sends them (each "all done" mission counts the one other mission, not it twice).
    [Fact]
    public void ALogoutLeavesNothingOfTheAccountToTheNextLogin()
    {
        Assert.True(GameSession.JoinAsGuest("두번접속"));
        // The logout has to come while the tutorial's first talk is on screen.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TALK + "labelTalkText") == "어서 와! 여기는 라운지야."));
        LogOut();
        // A second of frames gives any talk left over from the account time to show again before
        // its absence is checked.
        PlayerLoop.Run(1f);
        Assert.Null(GameObject.Find(TALK + "labelTalkText"));
        GameSession.Tap(GameSession.LOGIN_VIEW + "btnGuestLogin");
        Assert.True(GameSession.ToTheLounge());
        SYSMgr_OtherMission missions = GameMgr.Instance.SysOtherMission;
        Assert.Equal(1, missions.FindDailyMyMission(SYSMgr_OtherMission.MISSION_CODE_DAILY_COMPLETE).MaxCount);
        Assert.Equal(1, missions.FindWeeklyMyMission(SYSMgr_OtherMission.MISSION_CODE_WEEKLY_COMPLETE).MaxCount);
    }

    // A player makes the shirt's socket holes (2,400 gold), unlocks the cloth slots (10 cash), wears the shirt and spends stamina as a
    // cast does, logs out and in again: the gold, cash and stamina stay spent and the shirt worn (it is on the character, not in the list).
    [Fact]
    public void WhatThePlayerSpentAndWoreComesBackAtTheNextLogin()
    {
        // 5,000 less the holes' 2,400 leaves the 2,600 checked before and after the logout.
        GameServer.Answers.NewGold = 5000;
        string id = InventoryTests.LoginWithShirt();
        PlayerLoop.Run(1f);
        GameSession.Tap(LOUNGE + "btnShop");
        const string SOCKET = "/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/C_SOCKET/Button", HOLES = "/UI2_UIManager/Shop_MarbleEdit/03_UI_SOCKET/BOTTOM/BODY/A_TAB_HOLE/View/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(SOCKET) != null));
        GameSession.Tap(SOCKET);
        // GetChild(0) throws on an empty grid, so the wait also needs the grid filled.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(HOLES + "Windows/Panel/Grid") != null && GameObject.Find(HOLES + "Windows/Panel/Grid").transform.childCount > 0));
        UICamera.Tap(GameObject.Find(HOLES + "Windows/Panel/Grid").transform.GetChild(0).Find("cell").gameObject);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(HOLES + "ITEMINFO/btnBuy") != null));
        GameSession.Tap(HOLES + "ITEMINFO/btnBuy");
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/mainBtn");
        // ReqCount at 0 means the purchase's answer is in, so the server holds the new gold before
        // the next step.
        Assert.True(GameSession.RunUntil(() => PlayerMgrScript.GetCurrentGoods(DefineEnum.eCashType.GOLD) == 2600 && RequestAsync.ReqCount == 0));
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/Shop_MarbleEdit/03_UI_SOCKET/TOP/PREFAB_TOP_BACK/btnBack");
        GameSession.Tap("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/TOP/PREFAB_TOP_BACK/btnBack");

        Assert.True(GameSession.RunUntil(() => GameObject.Find(LOUNGE + "btnInventory") != null));
        GameSession.Tap(LOUNGE + "btnInventory");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(InventoryTests.CELL) != null));
        GameSession.Tap("/UI2_UIManager/Inventory/view/btnUnlock");
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/Inventory/view/labelSlotCount") == "1/15" && RequestAsync.ReqCount == 0));
        GameSession.Tap(InventoryTests.CELL);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(InventoryTests.POPUP + "btnWear") != null));
        GameSession.Tap(InventoryTests.POPUP + "btnWear");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(InventoryTests.CELL) == null && RequestAsync.ReqCount == 0));
        GameSession.Tap("/UI2_UIManager/Inventory/view/topView/btnBack");

        // Stamina goes from 10 to 7 here and to 6 in the second round. UpdateUserInfo sends it.
        GameMgr.Instance.Player.ProcessStaminaWithAddValue(-3);
        GameMgr.Instance.Player.UpdateUserInfo();
        // The logout waits for every request, or the stamina might not reach the server before the
        // account leaves.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LOUNGE + "topView/btnMenue") != null && RequestAsync.ReqCount == 0));
        LogOutAndIn(id);
        Assert.True(GameSession.RunUntil(() => GameSession.Label(LOUNGE + "topView/labelGold") == "2,600"));
        Assert.Equal("0", GameSession.Label(LOUNGE + "topView/labelCash"));
        Assert.Equal("7/10", GameSession.Label(LOUNGE + "topView/widgetStamina/labelStamina"));
        GameSession.Tap(LOUNGE + "btnInventory");
        // The worn shirt is off the list: 0 of 15, where it was 1 of 15 before it was worn.
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/Inventory/view/labelSlotCount") == "0/15"));
        Assert.Null(GameObject.Find(InventoryTests.CELL));
        Assert.Equal(77L, GameMgr.Instance.Inventory.FindPartsItemByparsIndex((int)DefineEnum.eParts.TOP).itemID);

        GameSession.Tap("/UI2_UIManager/Inventory/view/topView/btnBack");   // the character already chosen, its updates go out as well
        GameMgr.Instance.Player.ProcessStaminaWithAddValue(-1);
        GameMgr.Instance.Player.UpdateUserInfo();
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LOUNGE + "topView/btnMenue") != null && RequestAsync.ReqCount == 0));
        LogOutAndIn(id);
        Assert.True(GameSession.RunUntil(() => GameSession.Label(LOUNGE + "topView/widgetStamina/labelStamina") == "6/10"));
    }

    /// <summary>
    /// Logs back in with the given id and the password "pw", which the account must have been made
    /// with.
    /// </summary>
    static void LogOutAndIn(string id)
    {
        LogOut();
        GameSession.Type(GameSession.LOGIN_VIEW + "inputID", id);
        GameSession.Type(GameSession.LOGIN_VIEW + "inputPassword", "pw");
        GameSession.Tap(GameSession.LOGIN_VIEW + "btnLogin");
        Assert.True(GameSession.ToTheLounge());
    }
}
