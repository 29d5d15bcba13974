using UnityEngine;
using Xunit;

// Racing mode from the lounge: it opens from level 10; a new user is told so and stays in the lounge.
public class RacingTests : SessionTest
{
    [Fact]
    public void NewUserTappingRacingIsToldItOpensAtLevel10()
    {
        Assert.True(GameSession.JoinAsGuest("경주초보"));
        PlayerLoop.Run(2f);   // the lounge's opening
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRacingMode");
        // The screen text puts labels in double quotes; matching with the quotes excludes a longer
        // label that contains this text.
        Assert.True(GameSession.RunUntil(() => Program.Show().Contains("\"레벨 10부터 플레이 가능해요!\"")));
        // The racing view stays inactive.
        Assert.False(GameObject.Find("/UI2_UIManager/RacingMode").GetComponent<UI2_RacingMoveViewController>().ViewActiveSelf);
        Assert.Equal(GameMgr.LOUNGE_SCENE, Application.loadedLevelName);
    }

    // A level-10 player with a yacht: the racing view shows it with the records and the remaining count; Start runs the
    // race in the racing scene until the fuel is out, the record goes to the server and the game comes back to the lounge;
    // the server keeps the races used, so the view shows one race fewer left.
    [Fact]
    public void RacingViewOpensAndARaceSendsItsRecord()
    {
        Assert.True(GameSession.JoinAsGuest("경주왕"));
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)10;   // a player who reached level 10
        long yacht = GameMgr.Instance.Inventory.AddEquipItem(Myutility.ConvertCodeToInt(8, 1));   // a yacht bought and worn
        GameMgr.Instance.Inventory.SetEquipPartsItem(yacht, 7, GameMgr.Instance.Player.SelectCharacter);
        PlayerLoop.Run(2f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRacingMode");
        const string VIEW = "/UI2_UIManager/RacingMode/view/";
        // The view fills in after the tap. Its yacht name is waited for before the other labels
        // are read.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelYachtName") == "초보 요트"));
        Assert.Equal("100km/h", GameSession.Label(VIEW + "labelMaxSpeed"));
        // The yacht's fuel, the 5 that the shark's bite empties in the course tests.
        Assert.Equal("5/5", GameSession.Label(VIEW + "labelHP"));
        Assert.Equal("0점", GameSession.Label(VIEW + "labelMyRecord"));
        // No race used yet: the full count.
        Assert.Equal(GameMgr.Instance.Player.MaxKeyCount.ToString(), GameSession.Label(VIEW + "labelRemainCount"));

        GameSession.Tap(VIEW + "btnStart");
        // The scene loads first, and only then does the controller reach RACING.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == MainLoungeSceneController.RACING_SCENE));
        Assert.True(GameSession.RunUntil(() => RacingSceneController.Instance != null && RacingSceneController.Instance.r_State == RacingState.RACING));
        PlayerLoop.Run(2f);   // short of the course's first obstacles, 150 m out
        Assert.True(RacingSceneController.Instance.RunDistance > 0 && RacingSceneController.Instance.PlayerSpeed > 0);   // the yacht speeds along
        // With no input the race runs until the fuel is out and returns to the lounge on its own.
        Assert.True(GameSession.RunUntil(() => Application.loadedLevelName == GameMgr.LOUNGE_SCENE));
        Assert.True(GameMgr.Instance.Rank.GetMyRankDataWithStageCode(GameMgr.Instance.Stage.GetRacingStageCode(0)).m_score > 0);   // the server's record

        // The view opened again asks the server for the races used: the race started counts, one left fewer.
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_ONE/mainBtn");   // the record's popup
        // The racing button is tapped only once the lounge view can take input again.
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnRacingMode");
        // The count shown comes from the server, which kept the race just run.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelRemainCount") == (GameMgr.Instance.Player.MaxKeyCount - 1).ToString()));
    }
}
