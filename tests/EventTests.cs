using UnityEngine;
using Xunit;

// The game's running events, as the server stand-in serves them from its Events.tsv: the lounge's event buttons and
// the catch event's mission, an event's value in play (the lotto event's discount); the event shop; the clean points that the
// boat gathers in the sea and the clean shop at the stage's NPC.
public class EventTests : SessionTest
{
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";

    [Fact]
    public void TheRunningEventsShowTheirButtonsTheCatchMissionAndTheirValues()
    {
        Assert.True(GameSession.JoinAsGuest("이벤트"));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));
        foreach (string kind in new[] { "CATCH", "GOLD", "CLEAN", "SALE", "EXP", "CASH", "CASH2", "SHOP" })
            Assert.NotNull(GameObject.Find(LOUNGE + "_eventGrid/" + kind + "/btnEvent"));
        GameSession.Tap(LOUNGE + "_eventGrid/CATCH/btnEvent");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/EventMission/view/labelTitle") == "물고기 잡이 이벤트"));
        Assert.Equal("붕어", GameSession.Label("/UI2_UIManager/EventMission/view/fish0/labelName"));
        Assert.Equal("0/3", GameSession.Label("/UI2_UIManager/EventMission/view/fish0/labelCount"));
        Assert.Null(GameObject.Find("/UI2_UIManager/EventMission/view/fish2"));
        GameSession.Tap("/UI2_UIManager/EventMission/view/btnClose");

        GameSession.Tap(LOUNGE + "btnLotto");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/Lotto/view/normal/labelText") == "골드 4,500으로 일반 복권을 뽑아요."));   // 10% off
    }

    [Fact]
    public void TheEventShopSellsItsItemForTheMoneyItNames()
    {
        const string SHOP = "/UI2_UIManager/EVENT_SHOP/";
        Assert.True(GameSession.JoinAsGuest("이벤트상점"));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));
        GameSession.Tap(LOUNGE + "_eventGrid/SHOP/btnEvent");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(SHOP + "view/dragPanel/Grid/cell_0/cell/cellView/price/money0/labelSaleAfterPrice") == "200"));
        Assert.Equal("5", GameSession.Label(SHOP + "view/dragPanel/Grid/cell_1/cell/cellView/price/money1/labelSaleAfterPrice"));   // cash
        Assert.Equal("30", GameSession.Label(SHOP + "view/dragPanel/Grid/cell_2/cell/cellView/price/money5/labelSaleAfterPrice"));   // clean points

        GameSession.Tap(SHOP + "view/dragPanel/Grid/cell_0/cell/cellView/btnBuy");
        GameSession.Tap(SHOP + "popupViewController/view/btnBuy");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel") == "구매가 완료되었습니다."));
        Assert.Equal("800", GameSession.Label(SHOP + "view/topView/labelGold"));
        Assert.Equal(1, GameMgr.Instance.Inventory.GetCountUseItemByCode(Myutility.ConvertCodeToInt(Define.MC_DATA_BAIT, 2)));
    }

    // The boat driven ahead runs into the stage's three clean objects (10 points each, doubled by the clean event) and then
    // comes near the shop's NPC, which stops it and opens the clean shop: five event baits for 50 points; the server keeps the rest.
    [Fact]
    public void TheBoatGathersCleanPointsAndTheCleanShopAtItsNpcSellsForThem()
    {
        const string SHOP = "/UI2_UIManager/CLEANSHOP/";
        FishingTests.ToTheBoat("청소부");
        Program.Run("press /UI2_UIManager/BattleBoat/view/gearLeft/gear/pad");
        Program.Run("drag 0 50");
        PlayerMgrScript player = GameMgr.Instance.Player;
        Assert.True(GameSession.RunUntil(() => GameObject.Find(SHOP + "view") != null));
        Assert.True(FishingSceneController.Instance.yacht.GetComponent<YachtControlScript>().VeloCity < 10f);   // the NPC cut the full 20 to a fifth
        Program.Run("release /UI2_UIManager/BattleBoat/view/gearLeft/gear/pad");
        Assert.True(player.CleanPoint >= 60);
        for (int i = 0; i < 4; i++) ScoreFlying.ShowEffect(ScoreFlying.eType.SCORE, "10");   // a fourth score while the three still fly
        Assert.All(new[] { 0, 1, 2 }, i => Assert.NotNull(GameObject.Find("/UI2_UIManager/BattleBoat/view/SCORE" + i)));
        Assert.Equal(player.CleanPoint.ToString("#,0"), GameSession.Label("/UI2_UIManager/BattleBoat/view/topView/labelCleanPoint"));
        Assert.Equal("이벤트 미끼", GameSession.Label(SHOP + "view/dragPanel/Grid/cell_0/cell/cellView/itemNameView/GRADE/GRADE_2/TEXT"));

        int points = player.CleanPoint;
        GameSession.Tap(SHOP + "view/dragPanel/Grid/cell_0/cell/cellView/btnBuy");
        Assert.Equal("50", GameSession.Label(SHOP + "popupViewController/view/priceView/money5/lebelPrice"));
        GameSession.Tap(SHOP + "popupViewController/view/btnBuy");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel") == "구매가 완료되었습니다." && RequestAsync.ReqCount == 0));
        Assert.Equal(points - 50, player.CleanPoint);
        Assert.Equal(5, GameMgr.Instance.Inventory.GetCountUseItemByCode(Myutility.ConvertCodeToInt(Define.MC_DATA_BAIT, 22)));
        Assert.True(GameSession.RunUntil(() => GameServer.CleanPoints.Of(player.AccID) == points - 50));
    }
}
