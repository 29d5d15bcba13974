using UnityEngine;
using Xunit;

// The chat: the top bar's chat button joins a channel; a message goes to the channel and comes back to it with its
// banned words masked (the word lists: data/Resources/Localize/ChattingFilter, NameFilter).
public class ChatTests : SessionTest
{
    const string CHAT = "/UI2_UIManager/CHATTING_2/";

    [Fact]
    public void TheChatJoinsAChannelAndAMessageComesBackMasked()
    {
        Assert.True(GameSession.JoinAsGuest("수다쟁이"));
        PlayerLoop.Run(1f);
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/topView/btnChating");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CHAT + "view") != null && GameSession.Label(CHAT + "view/labelChat").Contains("1번 채널에 들어왔어요.")));
        GameSession.Type(CHAT + "view/input", "너 바보 같아");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CHAT + "view/labelChat").EndsWith("[6A8FDE]수다쟁이 :[-] 너 ** 같아")));
    }

    // A banned word is masked where it stands as a word of its own (any case), not inside a longer word; a name holding
    // a banned name is told apart.
    [Fact]
    public void TheFiltersMaskBannedWordsStandingAlone()
    {
        SYSMgr_Filter chat = SYSMgr_ChattingFilter.GetInstance(), name = SYSMgr_NameFilter.GetInstance();
        Assert.Equal("***! 그만해", chat.TargetStrToFilteredStr("멍청이! 그만해"));
        Assert.Equal("바보야 안녕", chat.TargetStrToFilteredStr("바보야 안녕"));
        Assert.Equal("** 낚시꾼", name.TargetStrToFilteredStr("gm 낚시꾼"));
        Assert.False(name.IsAbleTargetStr("운영자"));
        Assert.True(name.IsAbleTargetStr("낚시왕"));
    }
}
