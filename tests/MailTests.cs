using UnityEngine;
using Xunit;

// The mailbox (issue 15): rewards that the game mails (a level-up's) are listed from the top bar's mail button and their
// attachments taken once.
public class MailTests : SessionTest
{
    const string MAIL = "/UI2_UIManager/MailBox/view/dragPanel/Grid/mailLine/cell/", LEVELUP = "/GameMgr/LevelUpViewController/";

    [Fact]
    public void ALevelUpsRewardsComeToTheMailboxAndTheGoldIsTaken()
    {
        Assert.True(GameSession.JoinAsGuest("우편왕"));
        PlayerMgrScript player = GameMgr.Instance.Player;
        int alerts = NewAlertHandler.GetAlertCount(NewAlertHandler.eAlert.MAIL);
        player.StartCoroutine(player.AddExp(120));   // level 2: 500 gold and 5 cash, mailed
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVELUP + "levelUpView/btnOK") != null));
        GameSession.Tap(LEVELUP + "levelUpView/btnOK");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVELUP + "shopView/btnClose") != null));
        GameSession.Tap(LEVELUP + "shopView/btnClose");
        Assert.True(GameSession.RunUntil(() => GameServer.Mail.Of(player.AccID).Count == 2 && RequestAsync.ReqCount == 0));
        Assert.True(GameSession.RunUntil(() => NewAlertHandler.GetAlertCount(NewAlertHandler.eAlert.MAIL) == alerts + 2));   // the server's mail alerts

        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/topView/btnMail");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(MAIL + "_reward/GOLD/TEXT") == "500"));
        Assert.Equal("레벨업 보상", GameSession.Label(MAIL + "_lbTitle"));
        int gold = player.CurrentMoney(false);
        GameSession.Tap(MAIL + "_btnReceive");
        UIDraggablePanel2 list = GameObject.Find("/UI2_UIManager/MailBox/view/dragPanel").GetComponent<UIDraggablePanel2>();
        Assert.True(GameSession.RunUntil(() => !list.GetCellViewController<UI2_MailCellViewController>(0).View._btnReceive.activeSelf));   // taken: its button goes
        Assert.Equal(gold + 500, player.CurrentMoney(false));
        Assert.Equal(GameServer.Mail.RECEIVED, GameServer.Mail.Of(player.AccID)[0].State);
        Assert.True(list.GetCellViewController<UI2_MailCellViewController>(1).View._btnReceive.activeSelf);   // the cash is still there
    }
}
