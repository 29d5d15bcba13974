using UnityEngine;
using Xunit;

// The friend screen from the lounge: the add tab finds a user by name and sends a friend request; a friend deleted
// stays deleted for both.
public class FriendTests : SessionTest
{
    /// <summary>
    /// LISTED is the name on the first line of the list tab (tab3). It reads null once the list
    /// holds no one.
    /// </summary>
    const string FRIEND = "/UI2_UIManager/Friend/view/", LISTED = FRIEND + "tab3/View/dragPanel/Grid/friendLine/cell/_lbName";

    [Fact]
    public void AddTabFindsAUserByNameAndSendsAFriendRequest()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "gull@sea.kr", "갈매기단짝", "pw");
        Assert.True(GameSession.JoinAsGuest("친구찾기"));
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble));   // the lounge has come in
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnFreind");
        // The tab is tapped only after it exists and the screen's opening requests are answered,
        // so the tap lands on a settled screen.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(FRIEND + "tab1/Tab") != null && RequestAsync.ReqCount == 0));
        GameSession.Tap(FRIEND + "tab1/Tab");
        GameSession.Type(FRIEND + "tab1/View/inputName", "갈매기");
        const string NAME = FRIEND + "tab1/View/dragPanel/Grid/friendLine/cell/_lbName";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(NAME) == "갈매기단짝"));
        GameSession.Tap(FRIEND + "tab1/View/dragPanel/Grid/friendLine/cell/_btnOk");
        // The account is read back from the server by the same mail key it was joined with.
        int pal = GameServer.Answers.AccID(GameServer.Answers.MAIL + "gull@sea.kr");
        Assert.True(GameSession.RunUntil(() => GameServer.Friends.Asked(GameMgr.Instance.Player.AccID, pal)));
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameSession.Label(NAME) == null));   // the asked user leaves the list
    }

    // A new guest with one friend (a mail account) opens the friend screen's list and sees the friend: the friend's accID.
    internal static int OpenListWithFriend(string nickname, string mail, string friend)
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + mail, friend, "pw");
        int pal = GameServer.Answers.AccID(GameServer.Answers.MAIL + mail);
        Assert.True(GameSession.JoinAsGuest(nickname));
        GameServer.Friends.Befriend(GameMgr.Instance.Player.AccID, pal);
        // The friendship is made at the server first. A second of frames passes before the friend
        // screen asks for its list.
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnFreind");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(FRIEND + "tab3/Tab") != null && RequestAsync.ReqCount == 0));
        GameSession.Tap(FRIEND + "tab3/Tab");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(LISTED) == friend && RequestAsync.ReqCount == 0));
        return pal;
    }

    [Fact]
    public void AFriendDeletedStaysDeletedForBoth()
    {
        int pal = OpenListWithFriend("친구정리", "gone@sea.kr", "떠난친구");
        GameSession.Tap(FRIEND + "tab3/View/btnDelete");
        PlayerLoop.Run(1f);
        // Going to another tab and back makes the list tab ask the server again, so the checks
        // below see the server's state.
        GameSession.Tap(FRIEND + "tab0/Tab");
        GameSession.Tap(FRIEND + "tab3/Tab");   // the list asked again
        Assert.True(GameSession.RunUntil(() => GameObject.Find(FRIEND + "tab3/View") != null && RequestAsync.ReqCount == 0));
        PlayerLoop.Run(1f);
        Assert.Null(GameSession.Label(LISTED));
        Assert.Equal("( 0 / 40 )", GameSession.Label("/UI2_UIManager/Friend/uicollection/LB_FRIENDCOUNT"));
        // The pair is asked in the other order too: the friend no longer has this player either.
        Assert.False(GameServer.Friends.Are(pal, GameMgr.Instance.Player.AccID));
    }
}
