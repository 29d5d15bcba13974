using UnityEngine;
using Xunit;

// The friend screen from the lounge (issue 15): the add tab finds a user by name and sends a friend request.
public class FriendTests : SessionTest
{
    const string FRIEND = "/UI2_UIManager/Friend/view/";

    [Fact]
    public void AddTabFindsAUserByNameAndSendsAFriendRequest()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "gull@sea.kr", "갈매기단짝", "pw");
        Assert.True(GameSession.JoinAsGuest("친구찾기"));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));   // the lounge has come in
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnFreind");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(FRIEND + "tab1/Tab") != null && RequestAsync.ReqCount == 0));
        GameSession.Tap(FRIEND + "tab1/Tab");
        GameSession.Type(FRIEND + "tab1/View/inputName", "갈매기");
        const string NAME = FRIEND + "tab1/View/dragPanel/Grid/friendLine/cell/_lbName";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(NAME) == "갈매기단짝"));
        GameSession.Tap(FRIEND + "tab1/View/dragPanel/Grid/friendLine/cell/_btnOk");
        int pal = GameServer.Answers.AccID(GameServer.Answers.MAIL + "gull@sea.kr");
        Assert.True(GameSession.RunUntil(() => GameServer.Friends.Asked(GameMgr.Instance.Player.AccID, pal)));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameSession.Label(NAME) == null));   // the asked user leaves the list
    }
}
