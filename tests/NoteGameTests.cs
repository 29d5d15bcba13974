using UnityEngine;
using Xunit;

// The note game's fever, bars, skills and marble skills, in fights reached from the lounge as FishingTests does.
public class NoteGameTests : SessionTest
{
    const string UI = "/FishingSceneController/ui_Note/";
    /// <summary>
    /// Marble codes are built from the marble data kind and each marble's number.
    /// </summary>
    static readonly int FLAME = Myutility.ConvertCodeToInt(Define.MC_DATA_MARBLE, 1003), WIND = Myutility.ConvertCodeToInt(Define.MC_DATA_MARBLE, 2001), LUCK = Myutility.ConvertCodeToInt(Define.MC_DATA_MARBLE, 3001);

    static CsNoteManager Notes { get { return FishingSceneController.Instance.Cs_NoteMgr; } }
    static FishScript Fish { get { return FishingSceneController.Instance.fish.GetComponent<FishScript>(); } }
    static UISlider Bar(string name) { return GameObject.Find(UI + "UI/" + name + "/Progress Bar").GetComponent<UISlider>(); }

    static void Hook()
    {
        Assert.True(GameSession.RunUntil(FishingTests.HookShows));
        GameSession.Tap(FishingTests.HOOK);
        // The hook has landed once the fish has lost HP.
        Assert.True(GameSession.RunUntil(() => Fish.currentHP < Fish.MaxHP));
    }

    // To the casting screen with a marble in a red, green or blue socket of the worn rod (or, not worn, of a rod in the bag), then a
    // cast with the bait and the hook.
    static void HookWithAMarble(string nickname, int marble, bool worn, int bait)
    {
        FishingTests.ToTheCastingScreen(nickname);
        WearAMarble(marble, worn);
        FishingTests.Cast(bait);
        Hook();
    }

    // The marble in the socket of its colour (red, green, blue) of the worn rod (or, not worn, of a rod in the bag).
    internal static void WearAMarble(int marble, bool worn)
    {
        int acc = GameMgr.Instance.Player.AccID;
        // For a worn rod this is the selected character's rod part; otherwise a new rod is put in
        // the bag.
        long item = worn ? GameMgr.Instance.Inventory.GetPatsIDs(GameMgr.Instance.Player.SelectCharacter)[(int)DefineEnum.eParts.ROD] : GameMgr.Instance.Inventory.AddEquipItem(Myutility.ConvertCodeToInt(Define.MC_DATA_ROD, 1));
        long[] socket = new long[3];
        // The colour attribute runs from 1 to 3 and the socket index from 0 to 2. For example,
        // colour 2 (green) puts marble 9 in socket[1].
        socket[GameMgr.Instance.Database.FindData<MarbleData>(marble).GetAttribute(MarbleData.eInt.Color) - 1] = 9;
        GameServer.Marbles.Give(acc, 9, marble, 0);
        // The socket colours are red, green and blue in that order, matching the index above.
        GameServer.Marbles.GiveSocket(acc, new GameServer.Marbles.Socket { ID = 1, EquipID = item, Count = 1, Color = new[] { SYSMgr_MarbleSocket.COLOR_RED, SYSMgr_MarbleSocket.COLOR_GREEN, SYSMgr_MarbleSocket.COLOR_BLUE }, MarbleID = socket });
        bool loaded = false;   // the marbles and sockets, as the login asks them
        // Both lists are asked for together, and loaded is set once both have answered.
        GameMgr.Instance.RequestWait(() => loaded = true, GameMgr.Instance.SysMarble.RequestMarbleList(acc), GameMgr.Instance.SysMarble.RequestSocketList(acc));
        Assert.True(GameSession.RunUntil(() => loaded));
        GameMgr.Instance.SysMarble.Setup();
    }

    static bool NoteOnScreen()
    {
        foreach (Transform note in FishingSceneController.Instance.ui_Note.transform.Find("Clone"))
            if (note.gameObject.activeSelf && (note.name.StartsWith("note_nor") || note.name.StartsWith("note_twin") || note.name.StartsWith("slide") || note.name.StartsWith("trap"))) return true;
        return false;
    }

    // With the wind marble worn (its passive skill: the fever gauge +100 a judgement's step: 100 a bad hit, 200 a good, 400 a
    // perfect, of 1000) the auto bait's hits fill the fever gauge (the skill bar); full, the fever runs: the notes on screen
    // burst, the camera turns to the fever's fish (the map's fever fish), which jump in sets, one set a second, and no note
    // comes; the starter yacht's skill (fever time +3, at every fever) makes eight sets of the fever's five; then the gauge is
    // empty and the fight goes on to the catch.
    [Fact]
    public void TheHitsFillTheFeverWhichRunsItsSetsAndEnds() { Fever("열기낚시꾼"); }

    internal static void Fever(string nickname)
    {
        HookWithAMarble(nickname, WIND, true, Define.BAIT_LIST[0]);
        UISlider gauge = null;
        // The gauge is caught here for the check after the fever, and passing 0.3 shows the hits
        // are filling it.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(UI + "UI/skill") != null && (gauge = Bar("skill")).sliderValue > 0.3f));
        Assert.True(GameSession.RunUntil(() => Notes.CurrState == CsRunNote.STATE_FEVER));
        CsRunFever fever = Notes._feverController;
        Assert.Equal(fever._feverCameraTransObj.transform, FishingSceneController.Instance.cameras[0].GetComponent<ThirdPersonCamera_Mode>().Target);
        float start = Time.time;
        int sets = 0;
        bool noteCame = false;
        bool[] shown = new bool[fever._feverSetList.Length];
        Assert.True(GameSession.RunUntil(() =>
        {
            for (int i = 0; i < shown.Length; i++)
            {
                bool active = fever._feverSetList[i].activeSelf;
                if (active && !shown[i])
                {
                    sets++;
                    // Each set has six fish dummies, and set i begins at i * 6 + 1. For example,
                    // set 2 starts at Fever_Fish_Dummy013/Fish13.
                    Assert.StartsWith("CA-", fever._feverSetList[i]._feverSetMain.transform.Find("Fever_Fish_Dummy" + (i * 6 + 1).ToString("D3") + "/Fish" + (i * 6 + 1).ToString("D2")).GetChild(0).name);
                }
                // Because shown keeps the last frame's state, a set that shows again counts again.
                shown[i] = active;
            }
            // Notes are looked for only after the first second, so the ones bursting at the
            // fever's start are not counted.
            noteCame |= Time.time > start + 1f && NoteOnScreen();
            return Notes.CurrState != CsRunNote.STATE_FEVER;
        }));
        Assert.Equal(8, sets);
        // Eight sets at one a second take about 8 seconds, give or take half a second for the
        // frame steps.
        Assert.InRange(Time.time - start, 7.5f, 8.5f);
        Assert.False(noteCame);
        Assert.True(gauge.sliderValue < 0.05f);
        Assert.True(GameSession.RunUntil(() => FishingSceneController.Instance.FishingState == eFishingState.Win));
    }

    // The fish's HP bar follows the hits (without a marble the fever gauge stays empty: the play value FEVER_ADD is none). At a
    // fifth of its HP the reeling starts, and the tension bar shows the line's tension:
    // it rises as the auto reel winds in; with the auto fishing turned off (its button, then the popup's OK) the line let go
    // slackens and the bar falls, held in again it rises.
    [Fact]
    public void TheHpBarFollowsTheHitsAndTheTensionBarTheReel()
    {
        FishingTests.CastFromTheLounge("장력낚시꾼", Define.BAIT_LIST[0]);
        Hook();
        // The HP has fallen below 60%, and the bar matches currentHP / MaxHP to within 0.02.
        Assert.True(GameSession.RunUntil(() => Fish.currentHP < Fish.MaxHP * 0.6f && Mathf.Abs(Bar("hp").sliderValue - (float)Fish.currentHP / Fish.MaxHP) < 0.02f));
        Assert.True(GameSession.RunUntil(() => Notes.CurrState == CsRunNote.STATE_REEL && GameObject.Find(UI + "UI/Tension") != null));
        Assert.Equal(0f, Notes.CurrFever);
        UISlider tension = Bar("Tension");
        Assert.True(GameSession.RunUntil(() => tension.sliderValue > 0.3f));

        UICamera.Press(GameObject.Find(UI + "UI/AUTO/btnAuto"), true);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel") == "자동 낚시를 끌까요?"));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        // The popup's OK turns the auto fishing off at once, without another frame.
        Assert.False(FishingSceneController.Instance.AutoFishing);
        GameObject reel = GameObject.Find(UI + "Clone/note_reel(Clone)");
        float wound = tension.sliderValue;
        // Letting go of the reel note slackens the line. The bar must fall by 0.2 here, then rise
        // by 0.1 once the note is held again.
        UICamera.Press(reel, false);
        Assert.True(GameSession.RunUntil(() => tension.sliderValue < wound - 0.2f));
        float slack = tension.sliderValue;
        UICamera.Press(reel, true);
        Assert.True(GameSession.RunUntil(() => tension.sliderValue > slack + 0.1f));
    }

    const string JEWEL = UI + "Clone/JEWEL_ACTIVE(Clone)/JEWEL_ACTIVE/1/GameObject/Label";

    // The flame marble's active skill (+300 of the hook's damage on a perfect hook, every time) fires on the perfect hook: the
    // hook deals its 300 besides the gear's own 81, and the battle shows the marble's name.
    [Fact]
    public void AMarbleInTheWornRodAddsItsSkillToThePerfectHook()
    {
        HookWithAMarble("결정체낚시꾼", FLAME, true, Define.BAIT_LIST[1]);
        // The gear's 81 plus the flame marble's 300 makes 381 damage on the hook.
        Assert.Equal(81 + 300, Fish.MaxHP - Fish.currentHP);
        Assert.True(GameSession.RunUntil(() => GameSession.Label(JEWEL) == "불꽃 결정체"));
    }

    // Only the worn items' marbles count: in a rod in the bag it adds nothing and shows nothing.
    [Fact]
    public void AMarbleInAnItemNotWornAddsNothing()
    {
        HookWithAMarble("가방결정체낚시꾼", FLAME, false, Define.BAIT_LIST[1]);
        Assert.Equal(81, Fish.MaxHP - Fish.currentHP);
        // A second of frames, so the marble's name would have shown by now if it were going to.
        PlayerLoop.Run(1f);
        Assert.Null(GameSession.Label(JEWEL));
    }

    // The luck marble (its passive skill: the item chance, every catch) in the worn rod of a player past the tutorial: each caught fish
    // drops its items (exp jewels or the stage's treasure map pieces), shown one by one; catches go on until pieces come, which the
    // server keeps for the treasure mode to spend.
    [Fact]
    public void AWornLuckMarbleMakesCatchesDropTreasureMapPieces()
    {
        const string INFO = "/UI2_UIManager/ITEMINFO/view/", RESULT = "/UI2_UIManager/BattleResult/view/", CAST = "/UI2_UIManager/BattleCasting/view/casting/btnCast";
        GameServer.Missions.Of(m_server).Quest = new GameServer.Missions.Mission { Code = 11200020 };
        HookWithAMarble("행운낚시꾼", LUCK, true, Define.BAIT_LIST[0]);
        // The first fish is already hooked, so it counts as catch 1.
        int acc = GameMgr.Instance.Player.AccID, catches = 1;
        while (true)
        {
            bool shown = false;
            Assert.True(GameSession.RunUntil(() =>
            {
                // Each shown item is closed with its OK. The result screen counts only after at
                // least one item was shown.
                if (GameObject.Find(INFO + "btnOK") != null) { shown = true; GameSession.Tap(INFO + "btnOK"); }
                return shown && GameObject.Find(INFO) == null && GameObject.Find(RESULT + "btnSell") != null;
            }));
            // The loop stops at the first pieces, or after four catches; with no pieces by then,
            // the assert below fails.
            if (GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCount(0) > 0 || catches == 4) break;
            Assert.True(GameSession.RunUntil(() =>   // a new record's ranks closed, the fish sold
            {
                if (GameObject.Find("/UI2_UIManager/RANK_FISH/view/btnClose") != null) GameSession.Tap("/UI2_UIManager/RANK_FISH/view/btnClose");
                else if (GameObject.Find(RESULT + "btnSell") != null) GameSession.Tap(RESULT + "btnSell");
                return GameObject.Find(CAST) != null;
            }));
            GameSession.Tap(CAST);
            Hook();
            catches++;
        }
        int pieces = GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCount(0);
        Assert.True(pieces > 0);
        Assert.True(GameSession.RunUntil(() => GameServer.Treasure.MapPiecesOf(acc)[0] == pieces));
    }
}
