using UnityEngine;
using Xunit;

// The mailbox: rewards that the game mails (a level-up's) are listed from the top bar's mail button and their
// attachments taken once.
public class MailTests : SessionTest
{
    const string MAIL = "/UI2_UIManager/MailBox/view/dragPanel/Grid/mailLine/cell/", LEVELUP = "/GameMgr/LevelUpViewController/";

    [Fact]
    public void ALevelUpsRewardsComeToTheMailboxAndTheGoldIsTaken()
    {
        Assert.True(GameSession.JoinAsGuest("우편왕"));
        PlayerMgrScript player = GameMgr.Instance.Player;
        // Counts from the alerts already there, so only the two new mails are measured.
        int alerts = NewAlertHandler.GetAlertCount(NewAlertHandler.eAlert.MAIL);
        player.StartCoroutine(player.AddExp(120));   // level 2: 500 gold and 5 cash, mailed
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVELUP + "levelUpView/btnOK") != null));
        GameSession.Tap(LEVELUP + "levelUpView/btnOK");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVELUP + "shopView/btnClose") != null));
        GameSession.Tap(LEVELUP + "shopView/btnClose");
        // Both the gold mail and the cash mail must reach the server, and no request may still
        // wait, before the mailbox is opened.
        Assert.True(GameSession.RunUntil(() => GameServer.Mail.Of(player.AccID).Count == 2 && RequestAsync.ReqCount == 0));
        Assert.True(GameSession.RunUntil(() => NewAlertHandler.GetAlertCount(NewAlertHandler.eAlert.MAIL) == alerts + 2));   // the server's mail alerts

        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/topView/btnMail");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(MAIL + "_reward/GOLD/TEXT") == "500"));
        Assert.Equal("레벨업 보상", GameSession.Label(MAIL + "_lbTitle"));
        // CurrentMoney(false) is gold here; the later test reads cash with CurrentMoney(true).
        int gold = player.CurrentMoney(false);
        GameSession.Tap(MAIL + "_btnReceive");
        UIDraggablePanel2 list = GameObject.Find("/UI2_UIManager/MailBox/view/dragPanel").GetComponent<UIDraggablePanel2>();
        Assert.True(GameSession.RunUntil(() => !list.GetCellViewController<UI2_MailCellViewController>(0).View._btnReceive.activeSelf));   // taken: its button goes
        Assert.Equal(gold + 500, player.CurrentMoney(false));
        // The first mail is the gold one. The server marks it received, while the second stays
        // untaken.
        Assert.Equal(GameServer.Mail.RECEIVED, GameServer.Mail.Of(player.AccID)[0].State);
        Assert.True(list.GetCellViewController<UI2_MailCellViewController>(1).View._btnReceive.activeSelf);   // the cash is still there
    }

    // Mail past what the list's area shows (six lines): the treasure sea's relic pieces mailed six times, then a level-up's rewards,
    // reached by a drag as the player types it (a line held, dragged, let go) and taken; a mail's pieces go to the relic pieces.
    [Fact]
    public void MailPastTheListsAreaIsReachedByADrag()
    {
        const string GRID = "/UI2_UIManager/MailBox/view/dragPanel/Grid/";
        Assert.True(GameSession.JoinAsGuest("우편끝까지"));
        PlayerMgrScript player = GameMgr.Instance.Player;
        RelicInfo relic = GameMgr.Instance.SysRelic.Relic;
        // Six mails of 3 relic pieces each fill the six lines the list's area shows.
        for (int i = 0; i < 6; i++) player.StartCoroutine(GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.TREASURE, relic.GetCode(0), 3, false));
        Assert.True(GameSession.RunUntil(() => GameServer.Mail.Of(player.AccID).Count == 6));
        player.StartCoroutine(player.AddExp(120));   // level 2: 500 gold and 5 cash, mailed after the pieces
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVELUP + "levelUpView/btnOK") != null));
        GameSession.Tap(LEVELUP + "levelUpView/btnOK");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(LEVELUP + "shopView/btnClose") != null));
        GameSession.Tap(LEVELUP + "shopView/btnClose");
        Assert.True(GameSession.RunUntil(() => GameServer.Mail.Of(player.AccID).Count == 8 && RequestAsync.ReqCount == 0));

        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/topView/btnMail");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(GRID + "cell_0/cell/_lbTitle") == "보물찾기 보상"));
        Program.Run("tap " + GRID + "cell_0/cell/_btnReceive");
        // Taking the first mail adds its 3 pieces to relic code 0.
        Assert.True(GameSession.RunUntil(() => relic.GetRelicCount(relic.GetCode(0)) == 3 && RequestAsync.ReqCount == 0));
        // Finds the listing line of a cell whose cash reward reads 5. Only the level-up's cash
        // mail has it.
        System.Func<string> cash = () => System.Array.Find(Program.Show().Split('\n'), l => l.StartsWith(GRID) && l.EndsWith("/cell/_reward/CASH/TEXT  \"5\""));
        Assert.Null(cash());   // the eighth mail, past the list's area
        // The drag is pressed and released on the same line, as a player holds it.
        Program.Run("press " + GRID + "cell_3/cell");
        Program.Run("drag -400 0");   // two lines on
        Program.Run("release " + GRID + "cell_3/cell");
        string line = cash();
        Assert.NotNull(line);
        int before = player.CurrentMoney(true);
        // Cuts the found line back to its cell path (through "/cell/", 6 characters) and appends
        // the receive button.
        Program.Run("tap " + line.Substring(0, line.IndexOf("/cell/") + 6) + "_btnReceive");
        // Cash rises by the mail's 5 once it is taken.
        Assert.True(GameSession.RunUntil(() => player.CurrentMoney(true) == before + 5));
    }
}
