/*
 * Tests the inventory screen by logging an e-mail account into the lounge, opening the inventory
 * and tapping its cells, then checking both the labels shown and what GameServer records
 * afterwards. LoginWithShirt seeds a fresh account with item 77 before login, and can take a
 * callback to seed more. OpenInventory builds on it, and ItemJobTests reuses both. Server-side
 * checks wait for RequestAsync.ReqCount to reach 0, so the game's requests have been answered
 * first.
 */
using UnityEngine;
using Xunit;

// The inventory from the lounge, as a user taps it: it lists the items that the server stand-in holds for the account.
public class InventoryTests : SessionTest
{
    /// <summary>
    /// Counts logins across all tests; Interlocked keeps parallel tests from drawing the same
    /// number.
    /// </summary>
    static int s_players;
    // An e-mail account that the server holds a shirt (AB1001, enchanted +2) for, as the shop would have left it, logs in (its id,
    // password "pw").
    internal static string LoginWithShirt(System.Action<int> give = null)
    {
        // The counter plus the current ticks makes each id new, both within a run and across runs
        // against the same server.
        string id = "inven" + System.Threading.Interlocked.Increment(ref s_players) + "." + System.DateTime.Now.Ticks + "@sea.kr";
        // The nickname comes from the id's hash code, so each account asks for a different
        // nickname.
        GameServer.Answers.Join(GameServer.Answers.MAIL + id, "가방" + id.GetHashCode(), "pw");
        // Item 77, with the shirt's code and enchant 2, is what the other tests look for by e.ID
        // == 77 and the "+2" label.
        GameServer.Items.Give(GameServer.Answers.AccID(GameServer.Answers.MAIL + id), 77, Myutility.ConvertCodeToInt(1, 1001), 2);
        if (give != null) give(GameServer.Answers.AccID(GameServer.Answers.MAIL + id));   // and what else the server holds for the account
        // The account exists on the server before the login screen is typed into, so the login
        // loads its items.
        GameSession.Type(GameSession.LOGIN_VIEW + "inputID", id);
        GameSession.Type(GameSession.LOGIN_VIEW + "inputPassword", "pw");
        GameSession.Tap(GameSession.LOGIN_VIEW + "btnLogin");
        Assert.True(GameSession.ToTheLounge());
        return id;
    }

    [Fact]
    public void InventoryListsTheItemsTheServerHolds()
    {
        LoginWithShirt();
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnInventory");
        // The slot count label appears only once the inventory view has built.
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/Inventory/view/labelSlotCount") != null));
        string screen = Program.Show();
        Assert.Contains("\"낡은 셔츠", screen);
        // One item held out of 12 slots; ItemJobTests reads 1/15 after one unlock and 1/18 after
        // two.
        Assert.Equal("1/12", GameSession.Label("/UI2_UIManager/Inventory/view/labelSlotCount"));
    }

    /// <summary>
    /// Path of the first item line's cell in the first tab; shared with ItemJobTests.
    /// </summary>
    internal const string CELL = "/UI2_UIManager/Inventory/view/tab0/dragPanel/Grid/itemLine/cell";
    internal const string POPUP = "/UI2_UIManager/Inventory/infoPopupViewController/view/";

    /// <summary>
    /// Shared setup that ends with the shirt's cell on screen, ready to be tapped.
    /// </summary>
    internal static void OpenInventory()
    {
        LoginWithShirt();
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnInventory");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CELL) != null));
    }

    [Fact]
    public void TappingAnItemShowsItsInfoPopupWithItsStats()
    {
        OpenInventory();
        GameSession.Tap(CELL);
        const string DETAIL = POPUP + "iteminfoCollection/itemDetail/";
        // The detail's level label appearing marks the popup as filled.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(DETAIL + "labelLevel") != null));
        Assert.Equal("낡은 셔츠", GameSession.Label(DETAIL + "itemName/GRADE/GRADE_2/TEXT"));
        Assert.Equal("+2", GameSession.Label(DETAIL + "itemSlot/ENCHANT/Label"));
        Assert.Equal("상의", GameSession.Label(DETAIL + "labelWearParts"));
        Assert.Equal("[fffd7e]2[-]/[ffffff]10[-]", GameSession.Label(DETAIL + "DETAIL/INFO/grid/state0/TEXT"));   // enchant 2 of 10
        Assert.StartsWith("[fefc7d]5[-]", GameSession.Label(DETAIL + "DETAIL/INFO/grid/state1/TEXT"));
        // The action button reads as wear while the item is not worn; ItemJobTests sees it change
        // once worn.
        Assert.Equal("착용", GameSession.Label(POPUP + "labelBtnWear"));
    }

    [Fact]
    public void SellingAnItemPaysGoldAndTheServerNoLongerHoldsIt()
    {
        OpenInventory();
        GameSession.Tap(CELL);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(POPUP + "btnSell") != null));
        GameSession.Tap(POPUP + "btnSell");
        // The sell confirmation is the first child of PopupLayer80, and its main button confirms.
        Transform popup = GameObject.Find("/GameMgr/PopupLayer80").transform.GetChild(0);
        UICamera.Tap(popup.Find("mainBtn").gameObject);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/Inventory/view/topView/labelGold") == "1,050"));   // 5% of its price 1,000
        // Gold can show before the sell request is answered, so the server is checked only once no
        // request is pending.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        Assert.DoesNotContain(GameServer.Items.Of(GameMgr.Instance.Player.AccID), e => e.ID == 77);
    }

    [Fact]
    public void WearingAnItemPutsItOnTheCharacter()
    {
        OpenInventory();
        GameSession.Tap(CELL);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(POPUP + "btnWear") != null));
        const string TOP = "/UI2_UIManager/Inventory/infoPopupViewController/avata/female/top";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(TOP) != null));   // the screen's figure as the player is dressed: no top yet
        Assert.Equal(0, GameObject.Find(TOP).transform.childCount);
        GameSession.Tap(POPUP + "btnWear");
        // The worn shirt's model appears as a child of the figure's top.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(TOP + "/female_top-002_001") != null));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        // The character's parts, indexed by Define.MC_DATA_TOP, hold the shirt's item id 77.
        Assert.Equal(77L, GameServer.Items.Parts(GameMgr.Instance.Player.AccID, GameMgr.Instance.Player.SelectCharacter)[Define.MC_DATA_TOP]);
        Assert.Equal("+2", GameSession.Label("/UI2_UIManager/Inventory/view/parts1/view/ENCHANT/Label"));   // the worn slot shows its enchant
    }

    // The server holds a relic (KE001, an equip item in the cloth list) for the account, as the relic shop's exchange leaves it.
    internal static void GiveRelic(int acc)
    {
        // Item 78 is given without an enchant argument, and the relic record below points at it by
        // ItemID.
        GameServer.Items.Give(acc, 78, 16400010);
        GameServer.Treasure.GiveRelic(acc, new GameServer.Treasure.RelicItem { ID = 1, ItemID = 78, Code = 16400010, Level = 1, States = new[] { 5000, 5000, 5000, 5000, 5000, 5000 } });
    }

    [Fact]
    public void ARelicHeldShowsItsOwnInfoAndIsWorn()
    {
        // GiveRelic runs as the give callback, after the shirt and before login.
        LoginWithShirt(GiveRelic);
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnInventory");
        // The relic is looked for in the cell named cell_1.
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Inventory/view/tab0/dragPanel/Grid/cell_1/cell") != null));
        GameSession.Tap("/UI2_UIManager/Inventory/view/tab0/dragPanel/Grid/cell_1/cell");
        const string RELIC = POPUP + "iteminfoCollection/relicDetail/";
        // A relic fills relicDetail rather than itemDetail.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RELIC + "labelWearParts") == "모자"));
        Assert.Equal("낡은 투구", GameSession.Label(RELIC + "itemName/GRADE/GRADE_2/TEXT"));
        GameSession.Tap(POPUP + "btnWear");
        // Back to 1/12 once the worn relic leaves the list and only the shirt remains.
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/Inventory/view/labelSlotCount") == "1/12"));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        // Checked in any part slot rather than a fixed index.
        Assert.Contains(78L, GameServer.Items.Parts(GameMgr.Instance.Player.AccID, GameMgr.Instance.Player.SelectCharacter));
    }
}
