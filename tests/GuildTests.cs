using UnityEngine;
using Xunit;

// The guild from the lounge (level 5 and up): a guild is made with its name and mark, asked to join from the guild list,
// managed by its master (notice, intro, mark, the join list, members' positions) and its skills levelled up.
public class GuildTests : SessionTest
{
    const string GUILD = "/UI2_UIManager/Guild/view/", MY = GUILD + "tab1/View/", MANAGE = GUILD + "tab2/View/";
    const string POPUP = "/GameMgr/PopupLayer80/POPUP_ONE/mainBodyLabel", OK = "/GameMgr/PopupLayer80/POPUP_ONE/mainBtn";

    public override void Dispose() { GameServer.Answers.NewGold = GameServer.Answers.START_GOLD; base.Dispose(); }

    // A new player who reached level 5, with gold for the guild.
    static void Join(string nickname)
    {
        // Set before the guest joins so the new account is created with this gold; 100,000 covers
        // a guild (30,000) and a skill level-up (10,000).
        GameServer.Answers.NewGold = 100000;
        Assert.True(GameSession.JoinAsGuest(nickname));
        // Only the client's copy of the level is raised, not through play; two seconds of frames
        // then pass before any tap.
        GameMgr.Instance.Player.UserBasicInfo.m_level = (DInt)5;
        PlayerLoop.Run(2f);
    }

    // The guild screen from the lounge.
    static void OpenGuild()
    {
        GameSession.Tap("/UI2_UIManager/MainLoungeView/view/btnGuild");
        // Waits for all open requests to be answered as well as for the first tab, so a later tap
        // does not race the guild screen's own loading.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameObject.Find(GUILD + "tab0/Tab") != null));
    }

    static GameServer.Guild.Info OwnGuild(string name)
    {
        GameServer.Guild.Info guild;
        // Made at the server with mark 1, with no UI involved; anything other than SUCCESS fails
        // the test at once.
        Assert.Equal(GameServer.Answers.SUCCESS, GameServer.Guild.Create(GameMgr.Instance.Player.AccID, name, 1, out guild));
        return guild;
    }

    [Fact]
    public void AGuildIsMadeWithItsNameAndMarkAndItsMasterChangesNoticeIntroAndMark()
    {
        Join("길드장");
        OpenGuild();
        GameSession.Tap(GUILD + "tab1/Tab");
        GameSession.Tap(MY + "createView/btnChangeMark");
        // Mark objects are named from 0 while the server keeps the mark one higher: mark2 becomes
        // Mark 3 here, and mark4 becomes 5 below.
        GameSession.Tap("/UI2_UIManager/GUILD_MARKLIST/view/mark2");
        GameSession.Type(MY + "createView/inputName", "바다사나이");
        GameSession.Tap(MY + "createView/btnCreateGuild");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(MY + "guildView/_lbName") == "바다사나이"));
        GameServer.Guild.Info guild = GameServer.Guild.Of(GameMgr.Instance.Player.AccID);
        Assert.Equal(3, guild.Mark);
        Assert.Equal("길드가 만들어졌어요!", GameSession.Label(POPUP));
        GameSession.Tap(OK);
        // One member, the master, out of 10.
        Assert.Equal("1/10", GameSession.Label(MY + "guildView/_lbMemberCount"));
        // 100,000 starting gold minus 30,000 for the guild leaves 70,000.
        Assert.Equal(70000, GameMgr.Instance.Player.CurrentMoney(false));   // 30,000 gold spent, as the server read back
        Assert.Equal("길드마스터", GameSession.Label(MY + "guildView/labelPosition"));
        Assert.Equal("길드장", GameSession.Label(MY + "guildView/dragPanel/Grid/memberLine/cell/_lbName"));

        GameSession.Tap(GUILD + "tab2/Tab");
        // The management tab loads its data by request, so this waits until the guild's name has
        // arrived.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameSession.Label(MANAGE + "_lbName") == "바다사나이"));
        GameSession.Type(MANAGE + "inputNotice", "매주 토요일 모여요");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(POPUP) == "변경되었어요."));
        // guild is the server's own record object, so the submitted notice is read back from it
        // directly.
        Assert.Equal("매주 토요일 모여요", guild.Notice);
        GameSession.Tap(OK);
        GameSession.Type(MANAGE + "inputIntro", "초보 환영");
        // The intro waits on the server's value and the popup together, since either may come
        // first.
        Assert.True(GameSession.RunUntil(() => guild.Intro == "초보 환영" && GameSession.Label(POPUP) == "변경되었어요."));
        GameSession.Tap(OK);
        GameSession.Tap(MANAGE + "btnMarkChange");
        GameSession.Tap("/UI2_UIManager/GUILD_MARKLIST/view/mark4");
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && guild.Mark == 5));
    }

    [Fact]
    public void APlayerAsksToJoinAGuildOfTheList()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "captain@sea.kr", "선장님", "pw");
        GameServer.Guild.Info guild;
        // A rival account's guild with mark 2 is made first, so the search below has a guild to
        // find.
        GameServer.Guild.Create(GameServer.Answers.AccID(GameServer.Answers.MAIL + "captain@sea.kr"), "등대지기", 2, out guild);
        Join("가입희망");
        OpenGuild();
        const string RANK = GUILD + "tab0/View/";
        // Waits until the list holds at least one guild before searching, so the search result is
        // not confused with an empty list.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameSession.Label(RANK + "dragPanel/Grid/guildLine/cell/_lbName") != null));
        GameSession.Type(RANK + "input", "등대");   // the search by name
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RANK + "dragPanel/Grid/guildLine/cell/_lbName") == "등대지기"));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(RANK + "labelMaster") == "선장님"));   // the first guild's info
        GameSession.Tap(RANK + "btnJoin");
        // A join request only puts the player into the guild's waiting list; it does not make them
        // a member.
        Assert.True(GameSession.RunUntil(() => guild.Waiting.Contains(GameMgr.Instance.Player.AccID)));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(POPUP) == "길드에 가입을 신청했어요."));
    }

    [Fact]
    public void TheMasterAllowsAJoinAndMakesTheNewMemberASubmaster()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "deckhand@sea.kr", "갑판원", "pw");
        int pal = GameServer.Answers.AccID(GameServer.Answers.MAIL + "deckhand@sea.kr");
        Join("선단장");
        GameServer.Guild.Info guild = OwnGuild("고래잡이");
        // The deckhand's request is placed at the server before the guild screen opens, so the
        // join list has an entry to allow.
        GameServer.Guild.Ask(pal, guild.ID);
        OpenGuild();
        Assert.True(GameSession.RunUntil(() => GameSession.Label(MY + "guildView/_lbName") == "고래잡이"));   // a member's guild opens on its own tab
        GameSession.Tap(GUILD + "tab2/Tab");
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && GameSession.Label(MANAGE + "_lbName") == "고래잡이"));
        GameSession.Tap(MANAGE + "btnJoinList");
        const string JOIN = "/UI2_UIManager/GUILD_JOINLIST/view/dragPanel/Grid/userLine/cell/";
        Assert.True(GameSession.RunUntil(() => GameSession.Label(JOIN + "_lbName") == "갑판원"));
        GameSession.Tap(JOIN + "_btnOk");
        // Allowing the entry moves the account into Members; the tab's count is checked only after
        // the popup closes.
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && guild.Members.ContainsKey(pal)));
        GameSession.Tap("/UI2_UIManager/GUILD_JOINLIST/view/btnClose");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(MANAGE + "_lbMemberCount") == "2/10"));

        GameSession.Tap(GUILD + "tab1/Tab");   // my guild asks for the members anew, the management tab lists them
        // Cell 1 is the second member line (the master's is 0); it is null until the reloaded list
        // holds both members, hence the null check inside the wait.
        UIDraggablePanel2 members = GameObject.Find(GUILD + "tab1").transform.Find("View").GetComponent<UI2_Guild_MyGuildView>().DragPanel;
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && members.GetCellViewController<UI2_GuildMemberCellViewController>(1) != null
            && members.GetCellViewController<UI2_GuildMemberCellViewController>(1).View._lbName.text == "갑판원"));
        GameSession.Tap(GUILD + "tab2/Tab");
        members = GameObject.Find(GUILD + "tab2").transform.Find("View").GetComponent<UI2_Guild_MangementView>().DragPanel;
        Assert.True(GameSession.RunUntil(() => RequestAsync.ReqCount == 0 && members.GetCellViewController<UI2_GuildMemberCellViewController>(1) != null
            && members.GetCellViewController<UI2_GuildMemberCellViewController>(1).View._lbName.text == "갑판원"));
        // The member cell has no fixed path, so its game object is tapped directly.
        UICamera.Tap(members.GetCellViewController<UI2_GuildMemberCellViewController>(1).gameObject);
        Assert.True(GameSession.RunUntil(() => GameSession.Label("/UI2_UIManager/Guild/managementMemverViewController/view/profileInfo/labelNickname") == "갑판원"));
        GameSession.Tap("/UI2_UIManager/Guild/managementMemverViewController/view/btnPosition");
        // The position button makes the chosen member a submaster at the server.
        Assert.True(GameSession.RunUntil(() => guild.Members[pal] == GameServer.Guild.SUBMASTER));
    }

    const string SKILL = "/UI2_UIManager/GUILD_SKILLLIST/view/";

    // A guild master's skill list, its first skill's level up asked and confirmed.
    static void LevelUpTheFirstSkill(string nickname, string guildName)
    {
        Join(nickname);
        OwnGuild(guildName);
        OpenGuild();
        Assert.True(GameSession.RunUntil(() => GameSession.Label(MY + "guildView/_lbName") == guildName));
        GameSession.Tap(MY + "guildView/btnSkillUpgrade");
        // A level-1 guild has one skill point to spend, and the first skill costs 10,000 gold.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(SKILL + "labelRemainPoint") == "1"));   // a level-1 guild's one point
        Assert.Equal("10,000", GameSession.Label(SKILL + "dragPanel/Grid/skillLine/cell/_lbNeedGold"));
        GameSession.Tap(SKILL + "dragPanel/Grid/skillLine/cell/_btnLevelUp");
        Assert.Equal("길드 스킬을 올릴까요?", GameSession.Label("/GameMgr/PopupLayer80/POPUP_TWO/mainBodyLabel"));
        // Only confirms; each caller waits for whatever outcome it expects.
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO/mainBtn");
    }

    [Fact]
    public void AMemberLevelsUpAGuildSkillForGold()
    {
        LevelUpTheFirstSkill("스킬장인", "기술자들");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(SKILL + "labelRemainPoint") == "0"));
        // The level is checked three ways: at the server, in the client's player data and on the
        // skill line.
        Assert.Equal(1, GameServer.Guild.SkillsOf(GameMgr.Instance.Player.AccID)[0]);
        Assert.Equal(1, GameMgr.Instance.Player.GetSkillLevel(0));
        Assert.Equal("Lv.1", GameSession.Label(SKILL + "dragPanel/Grid/skillLine/cell/_lbLevel"));
        // 100,000 minus 10,000 for the skill leaves 90,000.
        Assert.Equal(90000, GameMgr.Instance.Player.CurrentMoney(false));
    }

    // A level up that the server refuses leaves the skill where the server has it.
    [Fact]
    public void ASkillLevelUpThatTheServerRefusesLeavesTheSkill()
    {
        // The whole flow, join included, runs while request code 0x52C is answered with result 0;
        // Refused waits for that answer.
        GameSession.Refused(0x52C, () => LevelUpTheFirstSkill("헛손질", "서툰길드"));
        // After the refusal the client's skill stays at 0 and the one point is still shown.
        Assert.Equal(0, GameMgr.Instance.Player.GetSkillLevel(0));
        Assert.Equal("1", GameSession.Label(SKILL + "labelRemainPoint"));
    }

    // A guild's name: 2 to 10 letters (else no request) and not another guild's; a master does not leave a guild with members.
    [Fact]
    public void AGuildNameTooShortOrTakenMakesNoGuildAndAMasterWithMembersStays()
    {
        GameServer.Answers.Join(GameServer.Answers.MAIL + "rival@sea.kr", "경쟁자", "pw");
        GameServer.Guild.Info taken;
        GameServer.Guild.Create(GameServer.Answers.AccID(GameServer.Answers.MAIL + "rival@sea.kr"), "먼저온길드", 1, out taken);
        Join("늦은길드장");
        OpenGuild();
        GameSession.Tap(GUILD + "tab1/Tab");
        GameSession.Tap(MY + "createView/btnChangeMark");
        GameSession.Tap("/UI2_UIManager/GUILD_MARKLIST/view/mark0");
        GameSession.Type(MY + "createView/inputName", "가");
        GameSession.Tap(MY + "createView/btnCreateGuild");
        // No request is sent for a one-letter name, so the popup is already up after the tap's
        // frame and needs no wait.
        Assert.Equal("길드 이름은 2~10자로 지어 주세요.", GameSession.Label(POPUP));
        GameSession.Tap(OK);
        GameSession.Type(MY + "createView/inputName", "먼저온길드");
        GameSession.Tap(MY + "createView/btnCreateGuild");
        // A name already held by another guild is refused by the server, which then has no guild
        // for this player.
        Assert.True(GameSession.RunUntil(() => GameSession.Label(POPUP) == "이미 있는 길드 이름이에요."));
        Assert.Null(GameServer.Guild.Of(GameMgr.Instance.Player.AccID));
        GameSession.Tap(OK);

        GameServer.Guild.Info guild = OwnGuild("남은길드");
        GameServer.Answers.Join(GameServer.Answers.MAIL + "guild.sailor@sea.kr", "선원", "pw");
        // The sailor is written into the server's members directly, so the client has not been
        // told of the new member.
        guild.Members[GameServer.Answers.AccID(GameServer.Answers.MAIL + "guild.sailor@sea.kr")] = GameServer.Guild.NORMAL;
        // The leave request is sent directly through the guild's request, not through a button,
        // and awaited with no view.
        GameMgr.Instance.RequestWait(null, GameMgr.Instance.Guild.RequestGuildOut(guild.ID));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(POPUP) == "길드원이 남아 있으면 길드마스터는 탈퇴할 수 없어요."));
        // The refusal leaves the player as the guild's master.
        Assert.Equal(GameServer.Guild.MASTER, guild.Members[GameMgr.Instance.Player.AccID]);
    }
}
