using UnityEngine;
using Xunit;

// Invites, cheers and the share: the friend screen's invite tab invites by e-mail (one a day, counted by the server),
// the friend list cheers a friend (the friend's gift, once a day), and the lounge's share popup shares on Facebook through the
// platform's launcher and invites by SMS.
public class InviteTests : SessionTest
{
    const string FRIEND = "/UI2_UIManager/Friend/view/", SHARE = "/UI2_UIManager/ShareList/view/";

    static void OpenFriends(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname));
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnFreind");
        // The tab alone is not enough; with no request pending, the friend data has arrived before
        // any label is read.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(FRIEND + "tab0/Tab") != null && RequestAsync.ReqCount == 0));
    }

    [Fact]
    public void TheInviteTabInvitesByEmailOnceADay()
    {
        OpenFriends("초대왕");
        Assert.Equal("이메일 초대 (1)", GameSession.Label(FRIEND + "tab0/View/btnEmail/Label"));
        GameSession.Tap(FRIEND + "tab0/View/btnEmail");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(FRIEND + "tab0/View/btnEmail/Label") == "이메일 초대 (0)"));
        Assert.Equal("1", GameSession.Label(FRIEND + "tab0/View/labelInviteCount"));
        // Index 0 is the e-mail count, checked again below; index 3 is the SMS count the share
        // test checks.
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, GameServer.Friends.Invites(GameMgr.Instance.Player.AccID));

        GameSession.Tap(FRIEND + "tab0/View/btnEmail");   // today's e-mail is spent: the game asks, and a second one does not count
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn") != null));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
        // Gives a second send time to reach the server before its count is read.
        PlayerLoop.Run(1f);
        Assert.Equal(1, GameServer.Friends.Invites(GameMgr.Instance.Player.AccID)[0]);
    }

    [Fact]
    public void AFriendIsCheeredOnceADay()
    {
        int pal = FriendTests.OpenListWithFriend("응원단장", "cheer@sea.kr", "응원받이");
        const string CELL = FRIEND + "tab3/View/dragPanel/Grid/friendLine/cell/";
        GameSession.Tap(CELL + "_btnCheer");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CELL + "_cheerDone") != null));
        Assert.Null(GameObject.Find(CELL + "_btnCheer"));
        Assert.True(GameServer.Friends.Cheered(GameMgr.Instance.Player.AccID, pal));
        Assert.Equal(1, GameMgr.Instance.Friend.TodayTotalCheerCount);
    }

    [Fact]
    public void TheSharePopupSharesOnFacebookAndInvitesBySms()
    {
        Assert.True(GameSession.LogInWithMail("공유왕"));   // not a guest: a guest has no Facebook to share on
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/_btnShare");
        Assert.Equal("지금까지 0명을 초대했어요.", GameSession.Label(SHARE + "_labelInviteCount"));
        // Only the calls made after this point, by the Facebook tap, are searched.
        int calls = AndroidJavaClass.Calls.Count;
        GameSession.Tap(SHARE + "_btnFacebookInvite");
        Assert.Contains("com.jaldarex.gfutils.Launcher.ShareLinkToFb", AndroidJavaClass.Calls.GetRange(calls, AndroidJavaClass.Calls.Count - calls));
        GameSession.Tap(SHARE + "_btnSMSInvite");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(SHARE + "_labelInviteCount") == "지금까지 1명을 초대했어요."));
        // Index 3 counts SMS invites.
        Assert.Equal(1, GameServer.Friends.Invites(GameMgr.Instance.Player.AccID)[3]);
    }
}
