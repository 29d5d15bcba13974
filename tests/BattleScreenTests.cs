using System.Reflection;
using UnityEngine;
using Xunit;

// The fishing scene's screens that the battle opens: the battle menu's fish book over the casting screen and back to
// it, and the jackpot popup that a sale's draw shows.
public class BattleScreenTests : SessionTest
{
    const string CAST = "/UI2_UIManager/BattleCasting/view/";

    // The battle menu's fish book hides the casting screen; its back button shows the casting screen again.
    [Fact]
    public void TheBattleMenusFishBookGoesBackToCasting()
    {
        FishingTests.ToTheCastingScreen("책읽는어부");
        GameSession.Tap(CAST + "topView/btnMenu");
        GameSession.Tap("/UI2_UIManager/BATTLE_MENU/view/btnAlmanac");
        const string BOOK = "/UI2_UIManager/FishBook/view/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(BOOK + "tab0/View/MapDragPanel/Grid/cell_0/cell/_lbMapName") == "초록 호수"));
        // The fish book hides the casting screen, so the cast button is not found.
        Assert.Null(GameObject.Find(CAST + "casting/btnCast"));
        GameSession.Tap(BOOK + "topView/btnBack");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(BOOK) == null && GameObject.Find(CAST + "casting/btnCast") != null));
    }

    // A sale that draws the jackpot (its chance made certain, as the editor sets it) shows the stage, the share drawn and the gold
    // paid; its button closes it over the casting screen.
    [Fact]
    public void ASalesJackpotShowsItsPopup()
    {
        FishBookTests.CatchOne("대박어부");
        SYSMgr_Jackpot jackpot = GameMgr.Instance.Jackpot;
        // RATE_JACKPOT is a private field set by name; renaming it makes GetField give null and
        // this line throw.
        typeof(SYSMgr_Jackpot).GetField("RATE_JACKPOT", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(jackpot, 100);
        GameSession.Tap("/UI2_UIManager/BattleResult/view/btnSell");
        const string POPUP = "/UI2_UIManager/JACKPOT/view/";
        Assert.True(GameSession.RunUntil(() => GameObject.Find(POPUP + "btnOK") != null));
        Assert.Equal("초록 호수", GameSession.Label(POPUP + "labelStage"));
        // The rate label is the drawn share followed by "%".
        Assert.Equal(jackpot.JackpotRate + "%", GameSession.Label(POPUP + "labelRate"));
        Assert.True(jackpot.JackpotMoney > 0);
        // The money shows with thousands separators, in the current culture.
        Assert.Equal(jackpot.JackpotMoney.ToString("#,0"), GameSession.Label(POPUP + "labelMoney"));
        GameSession.Tap(POPUP + "btnOK");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(POPUP) == null && GameObject.Find(CAST + "casting/btnCast") != null));
    }
}
