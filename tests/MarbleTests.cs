using GameServer;
using UnityEngine;
using Xunit;

// The marble socket shop from the lounge, as a user taps it: an item's holes made, marbles put into them and taken
// out, a marble enchanted with enchant jewels, two full marbles combined; the server stand-in keeps each result.
public class MarbleTests : SessionTest
{
    const string EDIT = "/UI2_UIManager/Shop_MarbleEdit/03_UI_SOCKET/";
    const string BODY = EDIT + "BOTTOM/BODY/";
    const string LIST = "/View/Windows/Panel/Grid";
    static readonly int RED = Myutility.ConvertCodeToInt(30, 1001);

    static int AccID { get { return GameMgr.Instance.Player.AccID; } }

    // Logs in with the shirt (id 77) and what give adds, then opens the socket shop from the lounge's shop menu.
    static void OpenSocketShop(System.Action<int> give)
    {
        InventoryTests.LoginWithShirt(give);
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnShop");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/C_SOCKET/Button") != null));
        GameSession.Tap("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/C_SOCKET/Button");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BODY + "A_TAB_HOLE/View") != null));
    }

    // The n-th cell of a tab's list (or a popup's).
    static string Cell(string list, int n)
    {
        Assert.True(GameSession.RunUntil(() => GameObject.Find(list) != null && GameObject.Find(list).transform.childCount > n));
        Transform line = GameObject.Find(list).transform.GetChild(n);
        return list + "/" + line.name + "/cell";
    }

    static void TapCell(string list, int n)
    {
        Transform line = GameObject.Find(list).transform.GetChild(n);
        UICamera.Tap(line.Find("cell").gameObject);
        PlayerLoop.Frame();
    }

    static void ConfirmPopup()
    {
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/GameMgr/PopupLayer80").transform.childCount > 0));
        UICamera.Tap(GameObject.Find("/GameMgr/PopupLayer80").transform.GetChild(0).Find("mainBtn").gameObject);
    }

    // The hole tab lists the socket items without marbles: the first one's holes made again with 5,000 gold held.
    static void MakeTheHoles()
    {
        OpenSocketShop(null);
        GameMgr.Instance.Player.UserBasicInfo.m_gold = 5000;
        Cell(BODY + "A_TAB_HOLE" + LIST, 0);
        TapCell(BODY + "A_TAB_HOLE" + LIST, 0);
        const string INFO = BODY + "A_TAB_HOLE/View/ITEMINFO/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(INFO + "btnBuy") != null));
        Assert.Equal("2,400", GameSession.Label(INFO + "priceView/money0/lebelPrice"));
        GameSession.Tap(INFO + "btnBuy");
        Assert.Equal("소켓 구멍을 새로 뚫을까요?", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/mainBodyLabel"));
        ConfirmPopup();
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Shop_MarbleEdit/ENCHANT_EFFECT_POPUP") != null));
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Shop_MarbleEdit/ENCHANT_EFFECT_POPUP") == null && RequestAsync.ReqCount == 0));
    }

    // Making an item's holes again costs 2,400 gold and gives it 1 to 3 sockets of random colours, which the server keeps.
    [Fact]
    public void MakingAnItemsHolesCostsGoldAndTheServerKeepsTheSockets()
    {
        MakeTheHoles();
        Assert.Equal(2600, PlayerMgrScript.GetCurrentGoods(DefineEnum.eCashType.GOLD));
        Marbles.Socket socket = Assert.Single(Marbles.SocketsOf(AccID));
        Assert.Equal(77L, socket.EquipID);
        EquipSocket kept = GameMgr.Instance.SysMarble.FindSocketInfo(77);
        Assert.Equal(kept.color, socket.Color);
        Assert.InRange(System.Array.FindAll(socket.Color, c => c != 0).Length, 1, 3);
    }

    // Holes that the server does not take cost no gold.
    [Fact]
    public void HolesThatTheServerRefusesCostNoGold()
    {
        GameSession.Refused(5900, MakeTheHoles);
        Assert.Equal(5000, PlayerMgrScript.GetCurrentGoods(DefineEnum.eCashType.GOLD));
        Assert.Empty(Marbles.SocketsOf(AccID));
    }

    // The shirt with one red hole and a red marble: the equip tab's setting popup puts the marble into the hole, the
    // pull-out button takes it out again; the server keeps the socket each time.
    [Fact]
    public void AMarbleGoesIntoAMatchingHoleAndComesOutAgain()
    {
        OpenSocketShop(acc =>
        {
            Marbles.Give(acc, 5, RED, 0);
            Marbles.GiveSocket(acc, new Marbles.Socket { ID = 1, EquipID = 77, Count = 1, Color = new[] { SYSMgr_MarbleSocket.COLOR_RED, 0, 0 } });
        });
        GameSession.Tap(BODY + "B_TAB_EQUIP/Tab");
        Cell(BODY + "B_TAB_EQUIP" + LIST, 0);
        TapCell(BODY + "B_TAB_EQUIP" + LIST, 0);
        const string INFO = BODY + "B_TAB_EQUIP/View/ITEMINFO/POPUP/";
        GameSession.Tap(INFO + "EQUIP/BUTTON_BUY_PRICE");
        const string POPUP = "/UI2_UIManager/Shop_MarbleEdit/_root/PREFAB_POPUP_SOCKET/03_UI_POPUP_SOCKET/POPUP/";
        Cell(POPUP + "Windows/Panel/Grid", 0);
        TapCell(POPUP + "Windows/Panel/Grid", 0);
        GameSession.Tap(POPUP + "EQUIP/BUTTON_EQUIP");
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && Marbles.SocketsOf(AccID)[0].MarbleID[0] == 5));
        Assert.True(GameMgr.Instance.SysMarble.FindMarbleByID(5).isEquip);
        GameSession.Tap(POPUP + "CLOSE/BUTTON_CLOSE");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(POPUP) == null));
        GameSession.Tap(INFO + "UNEQUIP/BUTTON_BUY_PRICE");
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && Marbles.SocketsOf(AccID)[0].MarbleID[0] == 0));
        Assert.False(GameMgr.Instance.SysMarble.FindMarbleByID(5).isEquip);
    }

    // From the inventory's marble tab, the marble's enchant button opens the socket shop's enchant tab: one enchant
    // jewel gives the marble 200 exp (level 1 to 2); the server keeps the marble's exp and the jewels left.
    [Fact]
    public void AMarbleIsEnchantedWithEnchantJewelsFromTheInventory()
    {
        InventoryTests.LoginWithShirt(acc => { Marbles.Give(acc, 5, RED, 0); Marbles.GiveExpMarbles(acc, 3); });
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnInventory");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Inventory/view/btnTab1") != null));
        GameSession.Tap("/UI2_UIManager/Inventory/view/btnTab1");
        const string CELL = "/UI2_UIManager/Inventory/view/tab1/dragPanel/Grid/itemLine/cell";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CELL) != null));
        GameSession.Tap(CELL);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(InventoryTests.POPUP + "btnEnchant") != null));
        GameSession.Tap(InventoryTests.POPUP + "btnEnchant");
        Cell(BODY + "C_TAB_ENCHANT" + LIST, 0);
        TapCell(BODY + "C_TAB_ENCHANT" + LIST, 0);
        const string INFO = BODY + "C_TAB_ENCHANT/View/ITEMINFO/POPUP/";
        Assert.Equal("Lv 1", GameSession.Label(INFO + "PREFAB_MARBLE_INFO_1/labelLevel"));
        GameSession.Tap(INFO + "ENCHANT_MARBLE/MARBLE/BTNZ/_btnPlus");
        Assert.Equal("1", GameSession.Label(INFO + "ENCHANT_MARBLE/MARBLE/BTNZ/_lbCount"));
        GameSession.Tap(INFO + "BUY/BUTTON_BUY_PRICE");
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && Marbles.ExpMarblesOf(AccID) == 2 && GameSession.Label(INFO + "PREFAB_MARBLE_INFO_1/labelLevel") == "Lv 2"));
        Assert.Equal(200, Marbles.MarblesOf(AccID)[0].Exp);
        Assert.Equal("공격력이 7 오른다.", GameSession.Label(INFO + "PREFAB_MARBLE_INFO_1/statuseInfo/TEXT"));
    }

    // Two full (level 3 of 3) red marbles combine into the marble of their composition code (BO1002) with the first's exp;
    // the server drops the two and keeps the new one.
    [Fact]
    public void TwoFullMarblesCombineIntoTheNextMarble()
    {
        OpenSocketShop(acc => { Marbles.Give(acc, 5, RED, 260); Marbles.Give(acc, 6, RED, 260); });
        GameSession.Tap(BODY + "D_TAB_COMPOSITION/Tab");
        Cell(BODY + "D_TAB_COMPOSITION" + LIST, 1);
        TapCell(BODY + "D_TAB_COMPOSITION" + LIST, 0);   // the first marble; the list then holds the others of its grade
        Cell(BODY + "D_TAB_COMPOSITION" + LIST, 0);
        TapCell(BODY + "D_TAB_COMPOSITION" + LIST, 0);
        const string VIEW = BODY + "D_TAB_COMPOSITION/View/";
        Assert.Equal("빛나는 빨간 결정체", GameSession.Label(VIEW + "MARBLE_RESULT/ITEMLIST/NAME/PREFAB_ITEM_NAME_1/GRADE/GRADE_3/TEXT"));
        GameSession.Tap(VIEW + "COMBINE/BUTTON_COMBINE");
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && Marbles.MarblesOf(AccID).Count == 1));
        Marbles.Marble combined = Marbles.MarblesOf(AccID)[0];
        Assert.Equal(Myutility.ConvertCodeToInt(30, 1002), combined.Code);
        Assert.Equal(260, combined.Exp);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/ITEMINFO/view/ItemInfo/itemDetail/itemName/GRADE/GRADE_3/TEXT") == "빛나는 빨간 결정체"));   // the result's info
        Assert.Equal("Lv 3", GameSession.Label("/UI2_UIManager/ITEMINFO/view/ItemInfo/itemDetail/labelLevel"));
    }

    // The rules these jobs rest on: a marble goes only into a free hole of its colour (a red one into a green hole is
    // refused with the game's notice); only full marbles (exp at their max level) are offered for composition.
    [Fact]
    public void AMarbleOfAnotherColourIsRefusedAndOnlyFullMarblesCombine()
    {
        OpenSocketShop(acc =>
        {
            Marbles.Give(acc, 5, RED, 0); Marbles.Give(acc, 6, RED, 260); Marbles.Give(acc, 7, RED, 260);
            Marbles.GiveSocket(acc, new Marbles.Socket { ID = 1, EquipID = 77, Count = 1, Color = new[] { SYSMgr_MarbleSocket.COLOR_GREEN, 0, 0 } });
        });
        GameSession.Tap(BODY + "D_TAB_COMPOSITION/Tab");
        Cell(BODY + "D_TAB_COMPOSITION" + LIST, 1);
        Transform list = GameObject.Find(BODY + "D_TAB_COMPOSITION" + LIST).transform;
        int shown = 0;
        foreach (Transform line in list)
        {
            if (!line.gameObject.activeSelf) continue;   // a line that the list made beyond its marbles
            shown++;
            Assert.Equal("Lv 3", line.Find("cell/cellView/ICON/PREFAB_ITEM_ICON_1/LEVEL/Label").GetComponent<UILabel>().text);
        }
        Assert.Equal(2, shown);   // marbles 6 and 7; not 5 (level 1)
        GameSession.Tap(BODY + "B_TAB_EQUIP/Tab");
        Cell(BODY + "B_TAB_EQUIP" + LIST, 0);
        TapCell(BODY + "B_TAB_EQUIP" + LIST, 0);
        GameSession.Tap(BODY + "B_TAB_EQUIP/View/ITEMINFO/POPUP/EQUIP/BUTTON_BUY_PRICE");
        const string POPUP = "/UI2_UIManager/Shop_MarbleEdit/_root/PREFAB_POPUP_SOCKET/03_UI_POPUP_SOCKET/POPUP/";
        Cell(POPUP + "Windows/Panel/Grid", 0);
        TapCell(POPUP + "Windows/Panel/Grid", 0);   // the red marble of level 1
        GameSession.Tap(POPUP + "EQUIP/BUTTON_EQUIP");
        Assert.Equal("장착할 수 없는 속성입니다.", GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel"));
        PlayerLoop.Run(1f);
        Assert.Equal(0L, Marbles.SocketsOf(AccID)[0].MarbleID[0]);
        Assert.False(GameMgr.Instance.SysMarble.FindMarbleByID(5).isEquip);
    }

    // A relic held (an equip item in the cloth list, code KE001) has no socket: the socket shop opens past it, the hole tab
    // lists the shirt, and each of the four tabs shows.
    [Fact]
    public void TheSocketShopOpensWithARelicHeld()
    {
        OpenSocketShop(InventoryTests.GiveRelic);
        Assert.Equal("낡은 셔츠", GameSession.Label(Cell(BODY + "A_TAB_HOLE" + LIST, 0) + "/cellView/NAME/PREFAB_ITEM_NAME_1/GRADE/GRADE_2/TEXT"));
        foreach (string tab in new[] { "B_TAB_EQUIP", "C_TAB_ENCHANT", "D_TAB_COMPOSITION", "A_TAB_HOLE" })
        {
            GameSession.Tap(BODY + tab + "/Tab");
            Assert.True(GameSession.RunUntil(() => GameObject.Find(BODY + tab + "/View") != null));
        }
    }
}
