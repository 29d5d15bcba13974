using UnityEngine;
using Xunit;

// The inventory's other jobs from the lounge, as a user taps them: taking an item off, enchanting it, unlocking slots.
public class ItemJobTests : SessionTest
{
    const string INVEN = "/UI2_UIManager/Inventory/";
    const string TOP = INVEN + "infoPopupViewController/avata/female/top";

    [Fact]
    public void TakingAWornItemOffUndressesTheCharacter()
    {
        InventoryTests.OpenInventory();
        GameSession.Tap(InventoryTests.CELL);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(InventoryTests.POPUP + "btnWear") != null));
        GameSession.Tap(InventoryTests.POPUP + "btnWear");
        // The figure wearing the shirt, the popup closed and every request answered: only then is
        // the list read.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(TOP + "/female_top-002_001") != null && GameObject.Find(InventoryTests.POPUP + "btnWear") == null && RequestAsync.ReqCount == 0));
        Assert.Null(GameObject.Find(InventoryTests.CELL));   // worn: out of the list, in its parts slot
        // parts1 is the top's slot, the one whose enchant label shows the worn shirt.
        GameSession.Tap(INVEN + "view/parts1/btnTouch");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(InventoryTests.POPUP + "labelBtnWear") == "해제"));
        GameSession.Tap(InventoryTests.POPUP + "btnWear");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(TOP + "/female_top-001") != null && GameObject.Find(InventoryTests.CELL) != null && RequestAsync.ReqCount == 0));   // the basic top again
        Assert.Null(GameObject.Find(TOP + "/female_top-002_001"));
        // 0 means nothing is worn as top.
        Assert.Equal(0L, GameServer.Items.Parts(GameMgr.Instance.Player.AccID, GameMgr.Instance.Player.SelectCharacter)[Define.MC_DATA_TOP]);
    }

    // Unlocking costs 10 cash and gives the category three slots more; the server keeps the count for the next login.
    [Fact]
    public void UnlockingSlotsCostsCashAndTheServerKeepsIt()
    {
        InventoryTests.OpenInventory();
        GameSession.Tap(INVEN + "view/btnUnlock");
        Assert.Equal("인벤토리 슬롯을 늘릴까요?", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/mainBodyLabel"));
        Assert.Equal("10", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/price/money1/lebelPrice"));   // its cash price
        UICamera.Tap(GameObject.Find("/GameMgr/PopupLayer80").transform.GetChild(0).Find("mainBtn").gameObject);
        // 12 slots plus the 3 of one unlock make 15.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(INVEN + "view/labelSlotCount") == "1/15" && RequestAsync.ReqCount == 0));
        // A new account's 10 cash all goes on the unlock.
        Assert.Equal("0", GameSession.Label(INVEN + "view/topView/labelCash"));
        // The first entry is the unlock count of the shirt's category.
        Assert.Equal(new short[] { 1, 0, 0, 0 }, GameServer.Items.Unlocks(GameMgr.Instance.Player.AccID));
    }

    // The game's rolls of 0..99 (Random.Range(0, 100)) come out as the number given; the others as before.
    class Roll : System.Random
    {
        readonly int m_value;
        public Roll(int value) : base(1) { m_value = value; }
        /// <summary>
        /// Only rolls with an upper bound of 100 are fixed; the fixed seed keeps the other draws
        /// the same from run to run.
        /// </summary>
        public override int Next(int min, int max) { return max == 100 ? m_value : base.Next(min, max); }
    }

    /// <summary>
    /// UnityEngine.Random draws from this private static field; setting it changes every roll the
    /// game makes.
    /// </summary>
    static readonly System.Reflection.FieldInfo s_rng = typeof(Random).GetField("s_rng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
    /// <summary>
    /// Saved when the test is built, so Dispose can put the game's own generator back.
    /// </summary>
    readonly object m_rng = s_rng.GetValue(null);
    public override void Dispose() { s_rng.SetValue(null, m_rng); base.Dispose(); }

    const string ENCHANT = "/UI2_UIManager/ITEMENCHANT/";

    // Taps the normal enchant with the roll given and waits until its effect, which shows the item's enchant, is over.
    static void Enchant(int roll, string shown)
    {
        s_rng.SetValue(null, new Roll(roll));
        GameSession.Tap(ENCHANT + "view/btnNormalEnchant");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(ENCHANT + "effectView") != null));
        // A roll of 63 or more fails, as the odds are 62 of 100; both effects show the enchant the
        // item had before the try.
        Assert.Equal(shown, GameSession.Label(ENCHANT + (roll >= 63 ? "effectView/FAIL/_fail" : "effectView/SUCCESS/_success") + "_effectItemSlots/ENCHANT/Label"));
        Assert.True(GameSession.RunUntil(() => GameObject.Find(ENCHANT + "effectView") == null && RequestAsync.ReqCount == 0));
    }

    // A +2 shirt succeeds with 62 of 100 (Define.SYS_ENCHANTNORMAL_SUCESS): a roll of 63 fails, 62 succeeds; each try costs
    // 10% of its price a level (+3: 30% of 1,000 gold, 299 in its float sum), success or not.
    [Fact]
    public void EnchantingCostsGoldAndSucceedsByTheGamesOdds()
    {
        InventoryTests.OpenInventory();
        GameSession.Tap(InventoryTests.CELL);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(InventoryTests.POPUP + "btnEnchant") != null));
        GameSession.Tap(InventoryTests.POPUP + "btnEnchant");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(ENCHANT + "view/btnNormalEnchant") != null));
        Assert.Equal("299", GameSession.Label(ENCHANT + "view/btnNormalEnchant/PRICE/PREFAB_PRICE_1/money0/lebelPrice"));
        Enchant(63, "+2");
        Assert.Equal("+2", GameSession.Label(ENCHANT + "view/itemDetailInfo/itemSlot/ENCHANT/Label"));
        // 1,000 less the 299 of the failed try.
        Assert.Equal("701", GameSession.Label(INVEN + "view/topView/labelGold"));
        Assert.Equal(2, GameServer.Items.Of(GameMgr.Instance.Player.AccID).Find(e => e.ID == 77).Enchant);
        Enchant(62, "+2");
        Assert.Equal("+3", GameSession.Label(ENCHANT + "view/itemDetailInfo/itemSlot/ENCHANT/Label"));
        // 701 less 299: the second try still cost the +2 price, since the level rose only after
        // it.
        Assert.Equal("402", GameSession.Label(INVEN + "view/topView/labelGold"));
        Assert.Equal(3, GameServer.Items.Of(GameMgr.Instance.Player.AccID).Find(e => e.ID == 77).Enchant);
    }

    // The rules these jobs rest on: an item at its most enchant (10 of 10) opens no enchant screen but the game's notice;
    // the slots unlocked come from the server at login; with no cash left no slot unlocks (the game offers the cash charge).
    [Fact]
    public void MaxEnchantIsRefusedAndUnlockedSlotsComeFromTheServer()
    {
        // Changed on the server before the login, so the client gets them from the login's answer:
        // 12 slots plus two unlocks of 3 make 18.
        InventoryTests.LoginWithShirt(acc => { GameServer.Items.Of(acc).Find(e => e.ID == 77).Enchant = 10; GameServer.Items.Unlocks(acc)[0] = 2; });
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnInventory");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(INVEN + "view/labelSlotCount") == "1/18"));
        GameSession.Tap(InventoryTests.CELL);
        Assert.True(GameSession.RunUntil(() => GameObject.Find(InventoryTests.POPUP + "btnEnchant") != null));
        GameSession.Tap(InventoryTests.POPUP + "btnEnchant");
        Assert.Equal("더 이상 강화할 수 없습니다.", GameSession.Label("/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel"));
        Assert.Null(GameObject.Find(ENCHANT + "view"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_ONE/mainBtn");
        // Only the client's cash is zeroed; the server's unlock count is checked below to stay 2.
        GameMgr.Instance.Player.UserBasicInfo.m_cash = 0;
        GameSession.Tap(INVEN + "view/btnUnlock");
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel") == "캐시가 부족합니다. 충전할까요?"));
        Assert.Equal("1/18", GameSession.Label(INVEN + "view/labelSlotCount"));
        Assert.Equal(2, GameServer.Items.Unlocks(GameMgr.Instance.Player.AccID)[0]);
    }
}
