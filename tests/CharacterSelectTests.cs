using UnityEngine;
using Xunit;

// Character select from the start: a new guest who has no character yet is shown the two characters, moves to the
// second and picks it; the server keeps the choice and the main lounge opens.
public class CharacterSelectTests : SessionTest
{
    /// <summary>
    /// The selection view's objects are found by this path prefix and the button name.
    /// </summary>
    const string VIEW = GameSession.SELECT_VIEW;

    [Fact]
    public void NewPlayerWithoutCharacterPicksTheSecondAndTheServerKeepsIt()
    {
        Assert.True(GameSession.NewGuest("선장"));
        Assert.True(GameSession.RunUntil(() => GameObject.Find(VIEW + "btnNext") != null));
        Assert.Null(GameObject.Find(VIEW + "btnPreviouse"));   // the first character is shown
        Assert.False(GameObject.Find(VIEW + "btnNext").transform.parent.GetComponent<UI2_CharacterSelectView>().BtnLock.activeInHierarchy);   // it is open: no lock to buy
        Assert.Null(GameObject.Find("/UI2_UIManager/MainLoungeView/view"));

        // One step forward shows the previous button and hides the next one, so the second
        // character is the last in the list.
        GameSession.Tap(VIEW + "btnNext");
        Assert.NotNull(GameObject.Find(VIEW + "btnPreviouse"));
        Assert.Null(GameObject.Find(VIEW + "btnNext"));
        GameSession.Tap(VIEW + "btnSelectCharacter");

        // ReqCount at zero means the choice's request has come back before the server's stored
        // character is read.
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/UI2_UIManager/MainLoungeView/view/topView") != null && RequestAsync.ReqCount == 0));
        Assert.Equal(2, GameMgr.Instance.Player.SelectCharacter);
        Assert.Equal(2, GameServer.Answers.Character(GameMgr.Instance.Player.AccID));
    }
}
