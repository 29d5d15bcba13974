using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The treasure map mode and the relics: the map select from the lounge, the treasure sea's scene (sailing,
// floating items, salvage, the kraken), its result, and the relic shop's tabs against the server stand-in.
public class TreasureTests : SessionTest
{
    const string SELECT = "/UI2_UIManager/TM_MapSelect/view/";

    const string BOAT = "/UI2_UIManager/TM_BoatMode/view/";
    const string SALVAGE = "/UI2_UIManager/TM_Salvage/uicollection/View/";
    const string RESULT = "/UI2_UIManager/TM_Result/uicollection/VIEW/";
    const string PAD = BOAT + "gearLeft/gear/pad", BOAT_SEEN = "objPlayer/Player_MoveYaot";
    const int PIECE = 3600010;   // CE001, the first map's piece

    static void OpenMapSelect(string nickname, int pieces)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        FishingTests.WearStarterGear();
        GameMgr.Instance.SysTreasureMapPiece.AddTreasureMapPiece(PIECE, pieces);   // as a catch's drop adds them
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnTreasureMode");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(SELECT + "dragPanel/Grid/mapLine/cell/_lbTitle") == "첫 번째 보물섬"));
    }

    // The lounge's treasure button opens the map select: the first map with the pieces kept and needed, what it drops,
    // and its three helping items with the count kept and their price.
    [Fact]
    public void MapSelectShowsTheMapsAndThePiecesKept()
    {
        OpenMapSelect("보물지도", 2);
        Assert.Equal("2", GameSession.Label(SELECT + "dragPanel/Grid/mapLine/cell/_lbHaveCount"));
        Assert.Equal("1", GameSession.Label(SELECT + "dragPanel/Grid/mapLine/cell/_lbSpendCount"));
        Assert.Equal("유물 조각", GameSession.Label(SELECT + "getItemDragPanel/Grid/itemLine/cell/cellView/NAME/PREFAB_ITEM_NAME_1/GRADE/GRADE_1/TEXT"));
        Assert.Equal("가속 부스터", GameSession.Label(SELECT + "useItem0/NAME/PREFAB_ITEM_NAME_1/GRADE/GRADE_2/TEXT"));   // grade 1
        Assert.Equal("X 0", GameSession.Label(SELECT + "useItem0/labelKeep"));
        Assert.Equal("100", GameSession.Label(SELECT + "useItem2/labelPrice"));
    }

    // When the server does not take the spent piece, the entry stops in the lounge and the piece is still held.
    [Fact]
    public void AnEntryThatTheServerRefusesKeepsThePiece()
    {
        OpenMapSelect("조각보관", 1);
        int acc = GameServer.Answers.CurrentAccID, kept = GameServer.Treasure.MapPiecesOf(acc)[0];
        GameSession.Refused(6154, () => GameSession.Tap(SELECT + "btnOnEnterRoot"));
        Assert.Equal(GameMgr.LOUNGE_SCENE, Application.loadedLevelName);
        Assert.Equal(1, GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCount(0));
        Assert.Equal(kept, GameServer.Treasure.MapPiecesOf(acc)[0]);
    }

    // The map select's enter button spends the map's piece (the server keeps the count) and loads the treasure sea, where
    // the sailing screen shows the boat's HP, the kraken's distance and the time once the kraken's entrance has played.
    static TreasureModeSceneController EnterTheTreasureSea(string nickname)
    {
        OpenMapSelect(nickname, 1);
        GameSession.Tap(SELECT + "btnOnEnterRoot");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.TREASURE_SCENE));
        Assert.Equal(0, GameServer.Treasure.MapPiecesOf(GameServer.Answers.CurrentAccID)[0]);
        TreasureModeSceneController scene = TreasureModeSceneController.Instance;
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BOAT + "btnReturn") != null && scene.IsPlay() && !scene.TmKraken.IsPlayAni));
        Assert.Equal("800/800", GameSession.Label(BOAT + "topView/lbBoatHP"));
        return scene;
    }

    // What show prints of the sea's objects whose path (under the scene) matches: each path with its place, the heading in its
    // y (none printed: 0), as the user reads them; the nearest to the boat first.
    static List<KeyValuePair<string, Vector3>> Seen(string path)
    {
        List<KeyValuePair<string, Vector3>> seen = new List<KeyValuePair<string, Vector3>>();
        foreach (Match m in Regex.Matches(Program.Show(), "^(/TreasureModeSceneController/" + path + ")  at \\((\\S+), \\S+, (\\S+)\\)(?: heading (\\d+))?$", RegexOptions.Multiline))
            seen.Add(new KeyValuePair<string, Vector3>(m.Groups[1].Value, new Vector3(float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
                m.Groups[4].Success ? float.Parse(m.Groups[4].Value) : 0f, float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture))));
        Vector3 boat = path == BOAT_SEEN ? Vector3.zero : Seen(BOAT_SEEN)[0].Value;
        seen.Sort((p, q) => Distance(p.Value, boat).CompareTo(Distance(q.Value, boat)));
        return seen;
    }

    static float Distance(Vector3 p, Vector3 q) { return new Vector2(p.x - q.x, p.z - q.z).magnitude; }

    // The user's way over a place: the gear's stick held, turned toward it and pushed a fifth forward (slow enough to stop on it)
    // by typed drags until show prints the boat that near, then drawn back to the middle and let go; the boat comes to a stop.
    static void SailTo(TreasureModeSceneController scene, Vector3 place, float near)
    {
        int x = 0, y = 0;
        Program.Run("press " + PAD);
        for (int i = 0; i < 1000 && Distance(Seen(BOAT_SEEN)[0].Value, place) > near; i++)
        {
            Vector3 boat = Seen(BOAT_SEEN)[0].Value;
            double bearing = System.Math.Atan2(place.x - boat.x, place.z - boat.z) * 180 / System.Math.PI - boat.y;
            int turn = (int)System.Math.Clamp(((bearing % 360) + 540) % 360 - 180, -50, 50);
            Program.Run("drag " + (turn - x) + " " + (10 - y));
            x = turn; y = 10;
            Program.Run("wait 0.2");
        }
        Program.Run("drag " + -x + " " + -y);
        Program.Run("release " + PAD);
        Assert.True(GameSession.RunUntil(() => scene.TmPlayer.yacht.VeloCity == 0));
    }

    // Over the nearest treasure box, stopped: the salvage screen's button held until the box comes up.
    static void SalvageTheNearestBox(TreasureModeSceneController scene)
    {
        KeyValuePair<string, Vector3> box = Seen("objStage/TreasureBoxObj_\\d+")[0];
        SailTo(scene, box.Value, 1f);
        GameSession.Tap(BOAT + "btnChangeSalvageModeLeft");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(SALVAGE + "Btn_Salvage") != null));
        Assert.Equal("FishingPos", scene.TmPlayer.avata.Character.transform.parent.tag);   // the avatar stands at the boat's cast point
        Program.Run("press " + SALVAGE + "Btn_Salvage");
        Assert.True(GameSession.RunUntil(() => scene.GameInfo.treasureBoxCount.Data == 1));
        Program.Run("release " + SALVAGE + "Btn_Salvage");
        Assert.Equal(100f, scene.GameInfo.treasureProgress[scene.GameInfo.salvageBoxIndex].Data);
        Assert.Null(GameObject.Find(box.Key));   // the box is up: hidden
    }

    // The gear drives the boat; a floating item that it reaches is picked up (an ancient item or repair parts) and another
    // floats up; over a box the boat stops and salvages it.
    [Fact]
    public void TheBoatSailsPicksUpFloatingItemsAndSalvagesABox()
    {
        TreasureModeSceneController scene = EnterTheTreasureSea("보물선장");
        GDTreasureMode info = scene.GameInfo;
        SailTo(scene, Seen("objStage/FloatingObj_\\d+")[0].Value, 1.5f);
        Assert.True(info.acientItemCount.Data + info.repairItemCount.Data > 0);
        SalvageTheNearestBox(scene);
    }

    // In the treasure sea, a box salvaged and back in boat mode, the return button asks whether to go back to the lounge.
    static TreasureModeSceneController ReturnAfterABox(string nickname)
    {
        TreasureModeSceneController scene = EnterTheTreasureSea(nickname);
        SalvageTheNearestBox(scene);
        GameSession.Tap(SALVAGE + "Btn_BoatMode");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BOAT + "btnReturn") != null));
        PlayerLoop.Run(1f);
        GameSession.Tap(BOAT + "btnReturn");
        return scene;
    }

    // Returning from the sea ends the play: the boxes' drops (relic pieces) go to the mailbox, the score to the gold, and the
    // result view counts the boxes' items, the ancient items and the repair parts and lists what was gained; its exit goes
    // back to the lounge.
    [Fact]
    public void ReturningShowsTheResultOfTheItemsGained()
    {
        ReturnAfterABox("인양왕");
        Assert.Contains("\"여기까지 하고 라운지로 돌아갈까요?\"", Program.Show());
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(RESULT + "ExitBtn") != null));
        Assert.Matches("^X[12]$", GameSession.Label(RESULT + "LB_BoxCount"));   // a box drops one or two items
        Assert.Equal("X0", GameSession.Label(RESULT + "LB_TreasureObjCount"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RESULT + "ItemSlot/root/cellObj/uicollection/Name/GRADE/GRADE_1/TEXT") == "유물 조각"));
        GameSession.Tap(RESULT + "ExitBtn");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE));
    }

    // The time that runs out while the return popup is open ends the play; the popup's OK then pays nothing more:
    // the box's items are mailed once.
    [Fact]
    public void TheReturnPopupAfterTheTimeRanOutPaysOnce()
    {
        TreasureModeSceneController scene = ReturnAfterABox("시간초과");
        scene.GameInfo.gameTime.Data = 1000;   // the last second
        Assert.True(GameSession.RunUntil(() => GameObject.Find(RESULT + "ExitBtn") != null));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0));
        PlayerLoop.Run(2f);
        Assert.InRange(GameServer.Mail.Of(GameServer.Answers.CurrentAccID).FindAll(m => m.Type == (int)DefineEnum.eRegistItemType.TREASURE).Count, 1, 2);
    }

    // The kraken that comes within sight chases the boat; when it reaches it, it sinks it (its attack clip) and the game says so;
    // the popup's button goes back to the lounge.
    [Fact]
    public void TheKrakenChasesAndSinksTheBoat()
    {
        TreasureModeSceneController scene = EnterTheTreasureSea("크라켄밥");
        scene.TmPlayer.yacht.transform.position = scene.TmKraken.Trans.position + new Vector3(8f, 0f, 0f);
        Assert.True(GameSession.RunUntil(() => scene.IsResultState()));
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"크라켄에게 보트가 부서졌습니다!\"")));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_ONE/mainBtn");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE));
    }

    // Rules of the sea: a map needs its pieces (the game says so and stays in the lounge); salvage needs the boat stopped and
    // a box under it; repair needs the boat hurt.
    [Fact]
    public void TheSeaKeepsItsRules()
    {
        OpenMapSelect("조각없음", 0);
        GameSession.Tap(SELECT + "btnOnEnterRoot");
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"보물 지도 조각이 부족합니다.\"")));
        PlayerLoop.Run(1f);
        Assert.Equal(GameMgr.LOUNGE_SCENE, Application.loadedLevelName);
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_ONE/mainBtn");

        GameMgr.Instance.SysTreasureMapPiece.AddTreasureMapPiece(PIECE, 1);
        GameSession.Tap(SELECT + "btnOnEnterRoot");
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.TREASURE_SCENE));
        TreasureModeSceneController scene = TreasureModeSceneController.Instance;
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BOAT + "btnReturn") != null && scene.IsPlay() && !scene.TmKraken.IsPlayAni));
        for (int i = 0; i < 10; i++) { scene.TmPlayer.yacht._joypad.vertical = 1f; PlayerLoop.Frame(); }
        GameSession.Tap(BOAT + "btnChangeSalvageModeLeft");   // still moving
        Assert.Contains("\"배를 멈춰야 인양할 수 있습니다.\"", Program.Show());
        Assert.Null(GameObject.Find(SALVAGE + "Btn_Salvage"));

        scene.TmPlayer.yacht._joypad.vertical = 0f;
        Assert.True(GameSession.RunUntil(() => scene.TmPlayer.yacht.VeloCity == 0));
        GameSession.Tap(BOAT + "btnChangeSalvageModeLeft");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(SALVAGE + "Btn_Salvage") != null));
        UICamera.Press(GameObject.Find(SALVAGE + "Btn_Salvage"), true);   // no box under the boat
        Assert.Contains("\"보물 상자 위에서만 인양할 수 있습니다.\"", Program.Show());
        UICamera.Press(GameObject.Find(SALVAGE + "Btn_Salvage"), false);
        UICamera.Press(GameObject.Find(SALVAGE + "Btn_Repair"), true);   // the boat is whole
        Assert.Contains("\"보트가 이미 튼튼합니다.\"", Program.Show());
        UICamera.Press(GameObject.Find(SALVAGE + "Btn_Repair"), false);
        Assert.Equal(0, scene.GameInfo.treasureBoxCount.Data);
    }

    const string RELICS = "/UI2_UIManager/Shop_Relics/";
    static int s_players;

    // An e-mail account that the server holds relic pieces (and what else give adds) for logs in and opens the relic shop.
    static int OpenRelicShop(int pieces, System.Action<int> give = null)
    {
        string id = "relic" + System.Threading.Interlocked.Increment(ref s_players) + "." + System.DateTime.Now.Ticks + "@sea.kr";
        GameServer.Answers.Join(GameServer.Answers.MAIL + id, "유물" + id.GetHashCode(), "pw");
        int acc = GameServer.Answers.AccID(GameServer.Answers.MAIL + id);
        GameServer.Treasure.GiveRelicPieces(acc, 0, pieces);
        if (give != null) give(acc);
        GameSession.Type(GameSession.LOGIN_VIEW + "inputID", id);
        GameSession.Type(GameSession.LOGIN_VIEW + "inputPassword", "pw");
        GameSession.Tap(GameSession.LOGIN_VIEW + "btnLogin");
        Assert.True(GameSession.ToTheLounge());
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnShop");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/D_RELICS/Button") != null));
        GameSession.Tap("/UI2_UIManager/Shop_Lounge/03_UI_SHOP_LOUNGE/RIGHT/BTNZ/D_RELICS/Button");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(RELICS + "view") != null));
        return acc;
    }

    // The exchange tab lists what relic pieces buy; exchanging spends five pieces for the relic, which the server keeps.
    [Fact]
    public void RelicPiecesAreExchangedForARelic()
    {
        int acc = OpenRelicShop(7);
        const string TAB = RELICS + "relicTab/uicollection/";
        Assert.Equal("5", GameSession.Label(TAB + "Lb_NeedPiece"));
        Assert.Equal("7", GameSession.Label(TAB + "RelicObj_1/Lb_Count"));
        GameSession.Tap(TAB + "Btn_Exchange");
        Assert.True(GameSession.RunUntil(() => GameServer.Treasure.RelicsOf(acc).Count == 1 && GameServer.Treasure.RelicPiecesOf(acc)[0] == 2));
        Assert.Equal(GameServer.Treasure.RelicsOf(acc)[0].ItemID, GameMgr.Instance.SysRelic.RelicItemList[0].itemID);   // the relic is an equip item too
        Assert.All(GameServer.Treasure.RelicsOf(acc)[0].States, v => Assert.NotEqual(0, v / 1000));   // its six states drawn from its row, shown in whole units
        Assert.True(GameSession.RunUntil(() => GameSession.Label(TAB + "RelicObj_1/Lb_Count") == "2"));
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"교환이 완료되었습니다.\"")));
    }

    // The enchant tab lists the relics held: five pieces counted in raise the chosen relic to level 2 for gold; the server keeps it.
    [Fact]
    public void RelicPiecesEnchantARelic()
    {
        int acc = OpenRelicShop(7, InventoryTests.GiveRelic);   // KE001, enchanted with the first relic piece kind (ten exp a piece, level 2 at fifty)
        GameSession.Tap(RELICS + "view/btnTab1");
        const string TAB = RELICS + "enchantTab/uicollection/";
        GameSession.Tap(TAB + "ListWindow/Grid/itemLine/cell");
        for (int i = 0; i < 5; i++) GameSession.Tap(TAB + "Btn_Count/_btnPlus");
        int gold = (int)GameMgr.Instance.Player.UserBasicInfo.m_gold;
        GameSession.Tap(TAB + "Btn_Enchant");
        Assert.True(GameSession.RunUntil(() => GameServer.Treasure.RelicsOf(acc)[0].Level == 2 && GameServer.Treasure.RelicPiecesOf(acc)[0] == 2));
        Assert.Equal(gold - 50, (int)GameMgr.Instance.Player.UserBasicInfo.m_gold);
    }

    // The re-state tab rolls a relic's states again for gold and a relic piece; the server keeps the count of re-states.
    [Fact]
    public void ARelicIsReStated()
    {
        int acc = OpenRelicShop(3, InventoryTests.GiveRelic);
        GameSession.Tap(RELICS + "view/btnTab2");
        const string TAB = RELICS + "reStateTab/uicollection/";
        GameSession.Tap(TAB + "ListWindow/Grid/itemLine/cell");
        GameSession.Tap(TAB + "Btn_Restate");
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        Assert.True(GameSession.RunUntil(() => GameServer.Treasure.RelicsOf(acc)[0].RestateCount == 1 && GameServer.Treasure.RelicPiecesOf(acc)[0] == 2));
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"능력치가 다시 정해졌습니다.\"")));
    }

    // Rules of the relic shop: an exchange needs the pieces (the game says so; nothing is spent or sent); an enchant with no
    // piece counted in does nothing.
    [Fact]
    public void RelicsNeedTheirPieces()
    {
        int acc = OpenRelicShop(3, InventoryTests.GiveRelic);
        GameSession.Tap(RELICS + "relicTab/uicollection/Btn_Exchange");
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"유물 조각이 부족합니다.\"")));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_ONE/mainBtn");
        PlayerLoop.Run(1f);
        Assert.Equal(3, GameServer.Treasure.RelicPiecesOf(acc)[0]);
        Assert.Single(GameServer.Treasure.RelicsOf(acc));

        GameSession.Tap(RELICS + "view/btnTab1");
        GameSession.Tap(RELICS + "enchantTab/uicollection/ListWindow/Grid/itemLine/cell");
        GameSession.Tap(RELICS + "enchantTab/uicollection/Btn_Enchant");
        PlayerLoop.Run(1f);
        Assert.Equal(1, GameServer.Treasure.RelicsOf(acc)[0].Level);
        Assert.Equal(3, GameMgr.Instance.SysRelic.Relic.GetRelicCount(GameMgr.Instance.SysRelic.Relic.GetCode(0)));
    }
}
