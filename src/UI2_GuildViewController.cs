/*
 * Runs a three-tab guild screen: a guild ranking list with search, the player's own guild (or a
 * create form when the player has no guild), and a management page. Each tab action stores its
 * index in m_selectedViewIndex, asks the guild manager for server data through
 * GameMgr.RequestWait, and fills that tab's view in the completion callback from the manager's
 * cached data and the index lists kept in guildIndexList and guildMemberIndexList. Multi-step work
 * such as donating, creating, leaving or raising member capacity runs as coroutines that chain
 * requests in a fixed order. Init must run before any tab is selected, since it wires every button
 * and builds the tab and top-bar controllers. Show and Hide gate button handling through
 * IsActiveAble and report the screen's state to Uimgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_GuildViewController : MonoUI2, UI2_Move
{
	/// <summary>
	/// Tab list order is fixed by the code: index 0 is the ranking view, 1 the player's own guild,
	/// 2 management.
	/// </summary>
	[SerializeField]
	private UI2_GuildView m_view;
	private UI2_TopBackAddViewController m_topViewController;
	private UI2_GeneralTabViewController m_tabViewController;
	[SerializeField]
	private UI2_GuildMemberViewController m_memberViewController;
	/// <summary>
	/// This and the next two serialized references are overwritten in Init with the controllers
	/// Uimgr holds for their view codes.
	/// </summary>
	[SerializeField]
	private UI2_Guild_GuildMarkViewController m_markViewController;
	[SerializeField]
	private UI2_GuildManegementMemberViewController m_managementMemverViewController;
	[SerializeField]
	private UI2_GuildSkillUPViewController m_skillUpViewController;
	[SerializeField]
	private UI2_GuildJoinListViewController m_joinListViewController;
	/// <summary>
	/// Snapshot taken by SetGuildManagementInfo; the notice and intro submit handlers restore input
	/// text from it, so it is set only once the management tab has been filled.
	/// </summary>
	private GuildInfoData guildInfo;
	/// <summary>
	/// Amount picked when the donation popup opened, read back by the parameterless Donate when the
	/// confirm button fires.
	/// </summary>
	private int _donateGold;
	/// <summary>
	/// Index of the tab whose action ran last; data callbacks use it to find which tab view to
	/// fill, and Back and Reflesh read it.
	/// </summary>
	private int m_selectedViewIndex;
	/// <summary>
	/// Guild indices in display order; ranking cell n shows the guild at guildIndexList[n].
	/// </summary>
	private List<int> guildIndexList;
	/// <summary>
	/// Ranking cell last selected; SetGuildInfo and the join button look up the guild through it.
	/// </summary>
	private int m_selectCellIndex;
	/// <summary>
	/// Shared by the own-guild and management tabs; whichever tab filled it last decides what
	/// member cell indices map to.
	/// </summary>
	private int[] guildMemberIndexList;
	private int m_selectMemberCellIndex;

	public UI2_GuildViewController()
	{
	}

	/// <summary>
	/// Sets up the top bar, button handlers, tab actions and sub-controllers, then hides the view
	/// until Show is called.
	/// </summary>
	public override void Init()
	{
		this.ViewCode = UI2_ViewCode.Guild;
		this.m_topViewController = new UI2_TopBackAddViewController(this.m_view.TopView, UI2_ViewCode.Guild);
		this.InitAct_GuildRank();
		this.InitAct_MyGuild();
		this.InitAct_GuildManagement();
		// Each tab action receives its tab index and stores it in m_selectedViewIndex before
		// requesting data.
		this.m_view.TabList[0].ActionFunction = this.ActTab_GuildRank;
		this.m_view.TabList[1].ActionFunction = this.ActTab_MyGuild;
		this.m_view.TabList[2].ActionFunction = this.ActTab_GuildManagement;
		this.m_tabViewController = new UI2_GeneralTabViewController(this.m_view.TabList);
		this.m_memberViewController.Init(this.gameObject);
		this.m_managementMemverViewController.Init(this.gameObject);
		this.guildIndexList = new List<int>();
		this.m_markViewController = this.Uimgr.GetUIController<UI2_Guild_GuildMarkViewController>(UI2_ViewCode.GUILD_MARKLIST);
		this.m_skillUpViewController = this.Uimgr.GetUIController<UI2_GuildSkillUPViewController>(UI2_ViewCode.GUILD_SKILLLIST);
		this.m_joinListViewController = this.Uimgr.GetUIController<UI2_GuildJoinListViewController>(UI2_ViewCode.GUILD_JOINLIST);
		// The screen starts hidden; ShowRoutine activates it only after the first tab has been
		// chosen.
		this.m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf
	{
		get
		{
			return this.m_view.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// Requests page 0 of the guild list and lets SetGuildRankListView fill the tab once it
	/// arrives; member popups opened from the other tabs are closed.
	/// </summary>
	private void ActTab_GuildRank(int i)
	{
		this.m_selectedViewIndex = i;
		RequestAsync[] reqAsync = new RequestAsync[]
		{
			GameMgr.Instance.Guild.RequestGuildList(0)
		};
		GameMgr.Instance.RequestWait(new Action(this.SetGuildRankListView), reqAsync);
		this.m_memberViewController.Hide();
		this.m_managementMemverViewController.Hide();
	}

	/// <summary>
	/// Members get guild info and member list loaded from the server; players without a guild get
	/// the create form.
	/// </summary>
	private void ActTab_MyGuild(int i)
	{
		this.m_managementMemverViewController.Hide();
		this.m_selectedViewIndex = i;
		int guildID = GameMgr.Instance.Player.GuildID;
		UI2_Guild_MyGuildView component = this.m_view.TabList[i].View.GetComponent<UI2_Guild_MyGuildView>();
		if (guildID != 0)
		{
			NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.GUILD);
			// Both sub-views stay hidden while loading; SetMyGuildView re-enables View[0] once
			// data and profile images are ready.
			component.View[0].SetActive(false);
			component.View[1].SetActive(false);
			// AccID_PushStart runs before the requests and AccID_PushEnd inside the callback,
			// whose result feeds the profile image request that then starts SetMyGuildViewStart.
			Myutility.AccID_PushStart();
			RequestAsync[] reqAsync = new RequestAsync[]
			{
				GameMgr.Instance.Guild.RequestGuildInfo(guildID),
				GameMgr.Instance.Guild.RequestMemberList(guildID)
			};
			GameMgr.Instance.RequestWait(delegate
			{
				base.StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd(), new Action(this.SetMyGuildViewStart)));
			}, reqAsync);
		}
		else
		{
			// Create form: View[1] on, with 30000 passed to the view; CreateGuildRuotine checks
			// and deducts the same 30000 gold.
			component.View[0].SetActive(false);
			component.View[1].SetActive(true);
			int num = 30000;
			component.SetCreateViewData(num);
		}
	}

	/// <summary>
	/// Requires guild membership; otherwise a popup is shown and the tab controller is switched
	/// back to tab 0.
	/// </summary>
	private void ActTab_GuildManagement(int i)
	{
		this.m_memberViewController.Hide();
		this.m_selectedViewIndex = i;
		int guildID = GameMgr.Instance.Player.GuildID;
		if (guildID != 0)
		{
			// The management view is hidden until SetGuildManagementView re-activates it with
			// fresh data.
			this.m_view.TabList[2].View.SetActive(false);
			RequestAsync[] reqAsync = new RequestAsync[]
			{
				GameMgr.Instance.Guild.RequestGuildInfo(guildID)
			};
			GameMgr.Instance.RequestWait(new Action(this.SetGuildManagementView), reqAsync);
		}
		else
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1277), 0);
			this.m_tabViewController.Act_Tab(0);
		}
	}

	/// <summary>
	/// On tab 1 only the mark icon changes locally; CreateGuildRuotine later reads it back from
	/// IconMark.IconCode. On tab 2 the icon changes and the new mark is also sent to the server.
	/// </summary>
	private void ChangeGuildMark(int markIndex)
	{
		if (this.m_selectedViewIndex == 1)
		{
			UI2_Guild_MyGuildView component = this.m_view.TabList[1].View.GetComponent<UI2_Guild_MyGuildView>();
			component.IconMark.SetIcon(Myutility.ConvertCodeToInt(19, markIndex));
		}
		else if (this.m_selectedViewIndex == 2)
		{
			UI2_Guild_MangementView component2 = this.m_view.TabList[2].View.GetComponent<UI2_Guild_MangementView>();
			component2.TextureMark.GetComponent<UIIcon>().SetIcon(Myutility.ConvertCodeToInt(19, markIndex));
			int guildID = GameMgr.Instance.Player.GuildID;
			RequestAsync[] reqAsync = new RequestAsync[]
			{
				GameMgr.Instance.Guild.RequestMarkUpdate(guildID, markIndex)
			};
			GameMgr.Instance.RequestWait(new Action(this.ChangeComplete), reqAsync);
		}
	}

	/// <summary>
	/// Rebuilds the ranking list from the manager's current guild list, which either a full list or
	/// a search request has just filled.
	/// </summary>
	private void SetGuildRankListView()
	{
		GameObject gameObject = this.m_view.TabList[this.m_selectedViewIndex].View;
		UI2_Guild_GuildRankView component = gameObject.GetComponent<UI2_Guild_GuildRankView>();
		component.Input.text = string.Empty;
		component.Input.defaultText = SYSMgr_Localize.GetText(1106);
		// Clearing before AddRange makes a search result replace the previous list instead of
		// appending to it.
		this.guildIndexList.Clear();
		this.guildIndexList.AddRange(GameMgr.Instance.Guild.GetListGuildIndex());
		int count = this.guildIndexList.Count;
		// The drag panel calls SetGuildCell to fill each cell and Act_GuildCell when one is
		// clicked.
		component.DragPanel.Init2(count, new UIDraggablePanel2.ChangeIndexDelegate2(this.SetGuildCell), new CellActionDelegate(this.Act_GuildCell));
		component.DragPanel.onEndPositionCallback = new UIDraggablePanel2.EndPositionDelegate(this.OnEndPosition);
		// An empty list clears the detail panel; otherwise cell 0 is selected, which starts a
		// detail request for the first guild.
		if (count == 0)
		{
			component.SetViewData(string.Empty, 0, string.Empty, 0, 0, string.Empty, 0);
		}
		else
		{
			this.Act_GuildCell(0, 0);
		}
	}

	/// <summary>
	/// Fills one ranking cell; CellIndex lets a click report the list position that Act_GuildCell
	/// maps back through guildIndexList.
	/// </summary>
	private void SetGuildCell(GameObject item, int index)
	{
		UI2_GuildRankCellViewController component = item.GetComponent<UI2_GuildRankCellViewController>();
		component.CellIndex = index;
		component.SetSelect(false);
		GuildListData guildListData = GameMgr.Instance.Guild.FindGuildesByIndex(this.guildIndexList[index]);
		string name = guildListData.Name;
		int level = guildListData.Level;
		int rank = guildListData.Rank;
		int memberCount = guildListData.MemberCount;
		int maxMemberCount = guildListData.MaxMemberCount;
		component.View.SetViewData(name, rank, level, memberCount, maxMemberCount);
	}

	/// <summary>
	/// Remembers the cell and requests that guild's info; SetGuildInfo reads the result from the
	/// manager afterwards.
	/// </summary>
	private void Act_GuildCell(int cellindex, int code)
	{
		this.m_selectCellIndex = cellindex;
		GuildListData guildListData = GameMgr.Instance.Guild.FindGuildesByIndex(this.guildIndexList[cellindex]);
		UI2_Guild_GuildRankView component = this.m_view.TabList[this.m_selectedViewIndex].View.GetComponent<UI2_Guild_GuildRankView>();
		RequestAsync[] reqAsync = new RequestAsync[]
		{
			GameMgr.Instance.Guild.RequestGuildInfo(guildListData.ID)
		};
		GameMgr.Instance.RequestWait(new Action(this.SetGuildInfo), reqAsync);
	}

	private void OnEndPosition(UIDraggablePanel2 panel)
	{
	}

	/// <summary>
	/// The manager keeps the player's own guild and any other guild in separate fields, so the
	/// source is chosen by comparing the selected guild's ID with the player's GuildID.
	/// </summary>
	private void SetGuildInfo()
	{
		GuildListData guildListData = GameMgr.Instance.Guild.FindGuildesByIndex(this.guildIndexList[this.m_selectCellIndex]);
		GuildInfoData guildInfoData;
		if (guildListData.ID == GameMgr.Instance.Player.GuildID)
		{
			guildInfoData = GameMgr.Instance.Guild.MyGuildInfoData;
		}
		else
		{
			guildInfoData = GameMgr.Instance.Guild.OtherGuildInfoData;
		}
		// Always fills the ranking tab (index 0), whatever the stored selection index is.
		UI2_Guild_GuildRankView component = this.m_view.TabList[0].View.GetComponent<UI2_Guild_GuildRankView>();
		component.SetViewData(guildInfoData.Name, guildInfoData.Level, guildInfoData.MasterNickname, guildInfoData.MemberCount, guildInfoData.MaxMemberCount, guildInfoData.IntroText, Myutility.ConvertCodeToInt(19, guildInfoData.MarkIndex));
	}

	/// <summary>
	/// Join and search share one click handler, which tells them apart by the sender object;
	/// pressing submit in the input runs the search directly.
	/// </summary>
	private void InitAct_GuildRank()
	{
		UI2_Guild_GuildRankView component = this.m_view.TabList[0].View.GetComponent<UI2_Guild_GuildRankView>();
		UIEventListener.Get(component.BtnJoin).onClick = new UIEventListener.VoidDelegate(this.Act_BtnGuildRank);
		UIEventListener.Get(component.BtnSearch).onClick = new UIEventListener.VoidDelegate(this.Act_BtnGuildRank);
		component.Input.onSubmit = new UIInput.OnSubmit(this.Act_Search);
	}

	/// <summary>
	/// Join is refused with a popup when the player already has a guild and does nothing on an
	/// empty list; otherwise it requests to join the selected guild with no completion callback.
	/// </summary>
	private void Act_BtnGuildRank(GameObject g)
	{
		UI2_Guild_GuildRankView component = this.m_view.TabList[0].View.GetComponent<UI2_Guild_GuildRankView>();
		if (component.BtnJoin == g)
		{
			if (GameMgr.Instance.Player.GuildID != 0)
			{
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1342), 0);
				return;
			}
			if (this.guildIndexList.Count == 0)
			{
				return;
			}
			GuildListData guildListData = GameMgr.Instance.Guild.FindGuildesByIndex(this.guildIndexList[this.m_selectCellIndex]);
			RequestAsync[] reqAsync = new RequestAsync[]
			{
				GameMgr.Instance.Guild.RequestGuildJoin(guildListData.ID)
			};
			GameMgr.Instance.RequestWait(null, reqAsync);
		}
		else if (component.BtnSearch == g)
		{
			this.Act_Search(component.Input.text);
		}
	}

	/// <summary>
	/// Empty text reloads the full guild list; text of one character is rejected with a popup; two
	/// or more characters are sent as a search. Example: "a" shows the popup, "ab" is searched.
	/// </summary>
	private void Act_Search(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			RequestAsync[] reqAsync = new RequestAsync[]
			{
				GameMgr.Instance.Guild.RequestGuildList()
			};
			GameMgr.Instance.RequestWait(new Action(this.SetGuildRankListView), reqAsync);
			return;
		}
		if (text.Length < 2)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1414), 0);
			return;
		}
		RequestAsync[] reqAsync2 = new RequestAsync[]
		{
			GameMgr.Instance.Guild.RequestGuildSearch(text)
		};
		GameMgr.Instance.RequestWait(new Action(this.SetGuildRankListView), reqAsync2);
	}

	private void SetMyGuildViewStart()
	{
		base.StartCoroutine(this.SetMyGuildViewRoutine());
	}

	/// <summary>
	/// Waits for a further profile image request to finish before building the view.
	/// </summary>
	private IEnumerator SetMyGuildViewRoutine()
	{
		yield return base.StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd(), null));
		this.SetMyGuildView();
		yield break;
	}

	/// <summary>
	/// Shows the member view, fills guild info, and builds the member list with the same cell
	/// filler the management tab uses.
	/// </summary>
	private void SetMyGuildView()
	{
		GameObject gameObject = this.m_view.TabList[this.m_selectedViewIndex].View;
		UI2_Guild_MyGuildView component = gameObject.GetComponent<UI2_Guild_MyGuildView>();
		component.View[0].SetActive(true);
		this.SetMyGuildInfo();
		this.guildMemberIndexList = GameMgr.Instance.Guild.GetListGuildMemberIndex();
		int num = this.guildMemberIndexList.Length;
		component.DragPanel.Init2(num, new UIDraggablePanel2.ChangeIndexDelegate2(this.SetGuildMeberCell), new CellActionDelegate(this.Act_GuildMemberCell));
		component.DragPanel.SelectTabItem(-1);
	}

	/// <summary>
	/// Fills the own-guild panel from the cached guild info plus the player's position and
	/// contribution.
	/// </summary>
	private void SetMyGuildInfo()
	{
		LoadAllDataScript database = GameMgr.Instance.Database;
		UI2_Guild_MyGuildView component = this.m_view.TabList[this.m_selectedViewIndex].View.GetComponent<UI2_Guild_MyGuildView>();
		GuildInfoData myGuildInfoData = GameMgr.Instance.Guild.MyGuildInfoData;
		string name = myGuildInfoData.Name;
		string noticeText = myGuildInfoData.NoticeText;
		string introText = myGuildInfoData.IntroText;
		string masterNickname = myGuildInfoData.MasterNickname;
		int level = myGuildInfoData.Level;
		int memberCount = myGuildInfoData.MemberCount;
		int maxMemberCount = myGuildInfoData.MaxMemberCount;
		int rank = myGuildInfoData.Rank;
		int gold = myGuildInfoData.Gold;
		int guildMyPosition = GameMgr.Instance.Player.GuildMyPosition;
		string guildPosition = Define.SYS_GUILD_GETTEXT_GUILDPOSITION(GameMgr.Instance.Player.GuildMyPosition);
		int guildContributionPoint = GameMgr.Instance.Player.GuildContributionPoint;
		int markIndex = myGuildInfoData.MarkIndex;
		// Experience thresholds for the current level and the next one, with the next level capped
		// at 10. At level 10 both lookups hit the same entry, they compare equal, and the bar
		// shows full (1f).
		int attribute = database.FindData<LevelExpData>(Myutility.ConvertCodeToInt(98, level)).GetAttribute(LevelExpData.eInt.Exp);
		int attribute2 = database.FindData<LevelExpData>(Myutility.ConvertCodeToInt(98, Mathf.Min(level + 1, 10))).GetAttribute(LevelExpData.eInt.Exp);
		int exp = myGuildInfoData.Exp;
		// Fraction through the current level, e.g. thresholds 100 and 300 with exp 200 give
		// (200-100)/(300-100) = 0.5.
		float exp2 = (attribute2 == attribute) ? 1f : ((float)(exp - attribute) / (float)(attribute2 - attribute));
		component.SetViewData(name, level, exp2, memberCount, maxMemberCount, gold, noticeText, introText, markIndex);
		component.SetMyViewData(guildMyPosition, guildContributionPoint);
		// Price labels are found by child path and skipped if absent; button 1 shows
		// SYS_GUILD_DONATEMONEY[0] and button 2 shows [1], matching what Act_Donate charges.
		UI2_Price component2 = Myutility.FindChildrenByPath<UI2_Price>(component.BtnDonation_1, "PRICE/PREFAB_PRICE_3");
		if (component2 != null)
		{
			component2.SetPrice(0, Define.SYS_GUILD_DONATEMONEY[0]);
		}
		UI2_Price component3 = Myutility.FindChildrenByPath<UI2_Price>(component.BtnDonation_2, "PRICE/PREFAB_PRICE_3");
		if (component3 != null)
		{
			component3.SetPrice(0, Define.SYS_GUILD_DONATEMONEY[1]);
		}
	}

	/// <summary>
	/// Fills one member cell for either member list; the drag panel passes the list position,
	/// mapped to a member through guildMemberIndexList.
	/// </summary>
	private void SetGuildMeberCell(GameObject item, int index)
	{
		UI2_GuildMemberCellViewController component = item.GetComponent<UI2_GuildMemberCellViewController>();
		component.CellIndex = index;
		component.SetSelect(false);
		GuildMemberListData guildMemberListData = GameMgr.Instance.Guild.FIndMemberByIndex(this.guildMemberIndexList[index]);
		int position = guildMemberListData.Position;
		string nickname = guildMemberListData.Nickname;
		int level = guildMemberListData.Level;
		int donationGold = guildMemberListData.DonationGold;
		// Whole hours since last access; the int cast truncates, so 25.9 hours shows as 25.
		int hours = (int)(Define.GetCurrentTime().ToLocalTime() - guildMemberListData.LastAccessLocalDate).TotalHours;
		component.View.SetViewData(position, nickname, level, donationGold, hours);
	}

	/// <summary>
	/// Opens the member detail popup for the account in the clicked cell.
	/// </summary>
	private void Act_GuildMemberCell(int cellindex, int code)
	{
		this.m_selectMemberCellIndex = cellindex;
		UI2_Guild_MyGuildView component = this.m_view.TabList[this.m_selectedViewIndex].View.GetComponent<UI2_Guild_MyGuildView>();
		GuildMemberListData guildMemberListData = GameMgr.Instance.Guild.FIndMemberByIndex(this.guildMemberIndexList[cellindex]);
		this.m_memberViewController.ShowView(guildMemberListData.AccID);
	}

	/// <summary>
	/// All five own-guild buttons share Act_MyGuild, which dispatches by comparing the sender.
	/// </summary>
	private void InitAct_MyGuild()
	{
		UI2_Guild_MyGuildView component = this.m_view.TabList[1].View.GetComponent<UI2_Guild_MyGuildView>();
		UIEventListener.Get(component.BtnDonation_2).onClick = new UIEventListener.VoidDelegate(this.Act_MyGuild);
		UIEventListener.Get(component.BtnDonation_1).onClick = new UIEventListener.VoidDelegate(this.Act_MyGuild);
		UIEventListener.Get(component.BtnSkillUpgrade).onClick = new UIEventListener.VoidDelegate(this.Act_MyGuild);
		UIEventListener.Get(component.BtnChangeMark).onClick = new UIEventListener.VoidDelegate(this.Act_MyGuild);
		UIEventListener.Get(component.BtnCreateGuild).onClick = new UIEventListener.VoidDelegate(this.Act_MyGuild);
	}

	private void Act_SkillUpgade(GameObject g)
	{
		base.StartCoroutine(this.ShowSkillView());
	}

	/// <summary>
	/// Requests guild skill data and then opens the skill view, whatever the request result was.
	/// </summary>
	private IEnumerator ShowSkillView()
	{
		PlayerMgrScript player = GameMgr.Instance.Player;
		using (RequestAsync reqAsync = player.RequestGuildSkill())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != 1)
			{
			}
		}
		this.m_skillUpViewController.ShowView(base.gameObject);
		yield break;
	}

	private void Act_MyGuild(GameObject g)
	{
		// Clicks are ignored while IsActiveAble is false, which is the case from Hide onward and
		// until ShowRoutine finishes.
		if (!this.IsActiveAble)
		{
			return;
		}
		UI2_Guild_MyGuildView component = this.m_view.TabList[1].View.GetComponent<UI2_Guild_MyGuildView>();
		if (g == component.BtnDonation_2)
		{
			this.Act_Donate(g);
		}
		if (g == component.BtnDonation_1)
		{
			this.Act_Donate(g);
		}
		if (g == component.BtnSkillUpgrade)
		{
			this.Act_SkillUpgade(g);
		}
		if (g == component.BtnChangeMark)
		{
			this.Act_ChanageMark(g);
		}
		if (g == component.BtnCreateGuild)
		{
			this.Act_CreateGuild(g);
		}
	}

	private void Act_Donate(GameObject g)
	{
		UI2_Guild_MyGuildView component = this.m_view.TabList[1].View.GetComponent<UI2_Guild_MyGuildView>();
		if (g == component.BtnDonation_2)
		{
			this.ShowDonatePopup(Define.SYS_GUILD_DONATEMONEY[1]);
		}
		else if (g == component.BtnDonation_1)
		{
			this.ShowDonatePopup(Define.SYS_GUILD_DONATEMONEY[0]);
		}
	}

	/// <summary>
	/// The amount is stored in a field because the popup's confirm delegate calls the parameterless
	/// Donate.
	/// </summary>
	private void ShowDonatePopup(int money)
	{
		this._donateGold = money;
		UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1751), string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), delegate
		{
			this.Donate();
		}, null, 0);
	}

	private void Donate()
	{
		this.Donate(this._donateGold);
	}

	/// <summary>
	/// Proceeds only if the player's gold check against the negative amount passes.
	/// </summary>
	private void Donate(int money)
	{
		if (GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, -money))
		{
			base.StartCoroutine(this.DonateRoutine(money));
		}
	}

	/// <summary>
	/// Order: local gold deduction, user info update, gold given to the guild, contribution added
	/// via Define.GetContribution. Each request stops the routine on any result other than 1, so
	/// the success popup appears only if all three succeed.
	/// </summary>
	private IEnumerator DonateRoutine(int money)
	{
		yield return base.StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.GUILDDONATE, DefineEnum.eCashType.GOLD, -money));
		using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != 1)
			{
				yield break;
			}
		}
		using (RequestAsync reqAsync2 = GameMgr.Instance.Guild.RequestGoldGive(money))
		{
			yield return NetworkManager.WaitRequest(reqAsync2);
			int reqResult2 = reqAsync2.GetResult();
			if (reqResult2 != 1)
			{
				yield break;
			}
		}
		using (RequestAsync reqAsync3 = GameMgr.Instance.Player.RequestAddContribution(Define.GetContribution(money)))
		{
			yield return NetworkManager.WaitRequest(reqAsync3);
			int reqResult3 = reqAsync3.GetResult();
			if (reqResult3 != 1)
			{
				yield break;
			}
		}
		this.OnCompleteDonate();
		yield break;
	}

	/// <summary>
	/// Reselecting tab 1 reloads guild info so the new guild gold is shown.
	/// </summary>
	private void OnCompleteDonate()
	{
		UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1070), 0);
		this.m_tabViewController.Act_Tab(1);
	}

	private void Act_ChanageMark(GameObject g)
	{
		this.m_markViewController.ShowView(base.gameObject);
	}

	private void Act_CreateGuild(GameObject g)
	{
		base.StartCoroutine(this.CreateGuildRuotine());
	}

	/// <summary>
	/// The name must be 2 to 10 characters, contain no special characters, and a mark must be
	/// chosen (mark index 0 is rejected). Example: an 11-character name gets the length popup.
	/// </summary>
	private IEnumerator CreateGuildRuotine()
	{
		UI2_Guild_MyGuildView view = this.m_view.TabList[1].View.GetComponent<UI2_Guild_MyGuildView>();
		string text = view.InputName.text;
		int markIndex = Myutility.GetSubCodeIndexByCode(view.IconMark.IconCode);
		if (text.Length < 2 || text.Length > 10)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1086), 0);
		}
		else if (GameMgr.Instance.CheckIsSpecialCharacterInText(text))
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1761), 0);
		}
		else if (markIndex == 0)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1082), 0);
		}
		else
		{
			int price = 30000;
			// If the gold check fails, the routine ends with no further action.
			if (GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, -price))
			{
				// The create request runs first; gold is deducted only after it succeeds, then
				// user info and the player's own profile are refreshed before tab 1 reloads to
				// show the new guild.
				using (RequestAsync reqAsync = GameMgr.Instance.Guild.RequestGuildCreate(text, markIndex))
				{
					yield return NetworkManager.WaitRequest(reqAsync);
					int reqResult = reqAsync.GetResult();
					if (reqResult != 1)
					{
						yield break;
					}
				}
				yield return base.StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.GUILDCREATE, DefineEnum.eCashType.GOLD, -price));
				using (RequestAsync reqAsync2 = GameMgr.Instance.Player.RequestUpdateUserInfo())
				{
					yield return NetworkManager.WaitRequest(reqAsync2);
					int reqResult2 = reqAsync2.GetResult();
					if (reqResult2 != 1)
					{
					}
				}
				using (RequestAsync reqAsync3 = GameMgr.Instance.Player.RequestOtherUserInfo(GameMgr.Instance.Player.AccID))
				{
					yield return NetworkManager.WaitRequest(reqAsync3);
					int reqResult3 = reqAsync3.GetResult();
					if (reqResult3 != 1)
					{
					}
				}
				this.OnCompleteCreateGuild();
				yield break;
			}
		}
		yield break;
	}

	private void OnCompleteCreateGuild()
	{
		this.m_tabViewController.Act_Tab(1);
	}

	/// <summary>
	/// Re-activates the view hidden in ActTab_GuildManagement and rebuilds the member list with the
	/// management click handler.
	/// </summary>
	private void SetGuildManagementView()
	{
		GameObject gameObject = this.m_view.TabList[this.m_selectedViewIndex].View;
		gameObject.SetActive(true);
		UI2_Guild_MangementView component = gameObject.GetComponent<UI2_Guild_MangementView>();
		this.SetGuildManagementInfo();
		this.guildMemberIndexList = GameMgr.Instance.Guild.GetListGuildMemberIndex();
		int num = this.guildMemberIndexList.Length;
		component.DragPanel.Init2(num, new UIDraggablePanel2.ChangeIndexDelegate2(this.SetGuildMeberCell), new CellActionDelegate(this.Act_GuildMemberManagementCell));
	}

	/// <summary>
	/// Caches guild info into guildInfo and fills the management panel.
	/// </summary>
	private void SetGuildManagementInfo()
	{
		LoadAllDataScript database = GameMgr.Instance.Database;
		UI2_Guild_MangementView component = this.m_view.TabList[this.m_selectedViewIndex].View.GetComponent<UI2_Guild_MangementView>();
		this.guildInfo = GameMgr.Instance.Guild.MyGuildInfoData;
		string name = this.guildInfo.Name;
		string noticeText = this.guildInfo.NoticeText;
		string introText = this.guildInfo.IntroText;
		string masterNickname = this.guildInfo.MasterNickname;
		int level = this.guildInfo.Level;
		int memberCount = this.guildInfo.MemberCount;
		int maxMemberCount = this.guildInfo.MaxMemberCount;
		int rank = this.guildInfo.Rank;
		int gold = this.guildInfo.Gold;
		int guildMyPosition = GameMgr.Instance.Player.GuildMyPosition;
		// Level-up price comes from the current maximum member count, the same formula
		// Act_MemberCountIncrease checks against the guild's gold.
		int num = Define.SYS_GUILD_GETGOLD_GUILDMEMBERINCRESE(this.guildInfo.MaxMemberCount);
		int markIndex = this.guildInfo.MarkIndex;
		int attribute = database.FindData<LevelExpData>(Myutility.ConvertCodeToInt(98, level)).GetAttribute(LevelExpData.eInt.Exp);
		// Same progress calculation as SetMyGuildInfo, next level capped at 10.
		int attribute2 = database.FindData<LevelExpData>(Myutility.ConvertCodeToInt(98, Mathf.Min(level + 1, 10))).GetAttribute(LevelExpData.eInt.Exp);
		int exp = this.guildInfo.Exp;
		float exp2 = (attribute2 == attribute) ? 1f : ((float)(exp - attribute) / (float)(attribute2 - attribute));
		component.SetViewData(name, level, exp2, memberCount, maxMemberCount, gold, noticeText, introText, markIndex);
		component.SetLevelUpPrice(num);
		component.InputIntro.defaultText = SYSMgr_Localize.GetText(1506);
		component.InputNotice.defaultText = SYSMgr_Localize.GetText(1507);
	}

	/// <summary>
	/// Opens the management popup for the clicked member's account.
	/// </summary>
	private void Act_GuildMemberManagementCell(int cellindex, int code)
	{
		this.m_selectMemberCellIndex = cellindex;
		UI2_Guild_MangementView component = this.m_view.TabList[this.m_selectedViewIndex].View.GetComponent<UI2_Guild_MangementView>();
		GuildMemberListData guildMemberListData = GameMgr.Instance.Guild.FIndMemberByIndex(this.guildMemberIndexList[cellindex]);
		this.m_managementMemverViewController.ShowView(guildMemberListData.AccID);
	}

	/// <summary>
	/// The six management buttons share Act_GuildManagement; notice and intro inputs submit to
	/// their own handlers.
	/// </summary>
	private void InitAct_GuildManagement()
	{
		UI2_Guild_MangementView component = this.m_view.TabList[2].View.GetComponent<UI2_Guild_MangementView>();
		UIEventListener.Get(component.BtnIntroChange).onClick = new UIEventListener.VoidDelegate(this.Act_GuildManagement);
		UIEventListener.Get(component.BtnNoticeChange).onClick = new UIEventListener.VoidDelegate(this.Act_GuildManagement);
		UIEventListener.Get(component.BtnMarkChange).onClick = new UIEventListener.VoidDelegate(this.Act_GuildManagement);
		UIEventListener.Get(component.BtnLevelUP).onClick = new UIEventListener.VoidDelegate(this.Act_GuildManagement);
		UIEventListener.Get(component.BtnJoinList).onClick = new UIEventListener.VoidDelegate(this.Act_GuildManagement);
		UIEventListener.Get(component.BtnOut).onClick = new UIEventListener.VoidDelegate(this.Act_GuildManagement);
		component.InputNotice.onSubmit = new UIInput.OnSubmit(this.OnSubmitNotice);
		component.InputIntro.onSubmit = new UIInput.OnSubmit(this.OnSubmitIntro);
	}

	/// <summary>
	/// Ignored while IsActiveAble is false; the level-up button goes through a confirm popup whose
	/// delegate captures the sender.
	/// </summary>
	private void Act_GuildManagement(GameObject g)
	{
		if (!this.IsActiveAble)
		{
			return;
		}
		UI2_Guild_MangementView component = this.m_view.TabList[2].View.GetComponent<UI2_Guild_MangementView>();
		if (g == component.BtnIntroChange)
		{
			this.Act_EditGuildInfo(g);
		}
		if (g == component.BtnNoticeChange)
		{
			this.Act_EditGuildInfo(g);
		}
		if (g == component.BtnMarkChange)
		{
			this.Act_EditGuildInfo(g);
		}
		if (g == component.BtnLevelUP)
		{
			UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5100), string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), delegate
			{
				this.Act_MemberCountIncrease(g);
			}, null, 0);
		}
		if (g == component.BtnJoinList)
		{
			this.Act_JoinList(g);
		}
		if (g == component.BtnOut)
		{
			this.Act_OutGuild(g);
		}
	}

	/// <summary>
	/// Without guild permission it returns silently. Notice and intro buttons only focus their
	/// input; the edit itself happens in the submit handlers.
	/// </summary>
	private void Act_EditGuildInfo(GameObject g)
	{
		int guildMyPosition = GameMgr.Instance.Player.GuildMyPosition;
		if (!Define.IS_GUILD_PERMISSION(guildMyPosition))
		{
			return;
		}
		UI2_Guild_MangementView component = this.m_view.TabList[2].View.GetComponent<UI2_Guild_MangementView>();
		if (g == component.BtnMarkChange)
		{
			this.m_markViewController.ShowView(base.gameObject);
		}
		else if (g == component.BtnNoticeChange)
		{
			UIInput uiinput = NGUITools.FindInParents<UIInput>(component.InputNotice.gameObject);
			uiinput.selected = true;
		}
		else if (g == component.BtnIntroChange)
		{
			UIInput uiinput2 = NGUITools.FindInParents<UIInput>(component.InputIntro.gameObject);
			uiinput2.selected = true;
		}
	}

	/// <summary>
	/// Accepts 2 to 48 characters; otherwise shows a popup and restores the cached notice. Example:
	/// a 49-character notice is rejected.
	/// </summary>
	private void OnSubmitNotice(string text)
	{
		int length = text.Length;
		UI2_Guild_MangementView component = this.m_view.TabList[2].View.GetComponent<UI2_Guild_MangementView>();
		if (length < 2 || length > 48)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1012), 0);
			component.InputNotice.text = this.guildInfo.NoticeText;
		}
		else
		{
			component.InputNotice.text = text;
			int guildID = GameMgr.Instance.Player.GuildID;
			RequestAsync[] reqAsync = new RequestAsync[]
			{
				GameMgr.Instance.Guild.RequestNoticeUpdate(guildID, text)
			};
			GameMgr.Instance.RequestWait(new Action(this.ChangeComplete), reqAsync);
		}
	}

	/// <summary>
	/// Same 2 to 48 character rule as the notice, restoring the cached intro text on rejection.
	/// </summary>
	private void OnSubmitIntro(string text)
	{
		int length = text.Length;
		UI2_Guild_MangementView component = this.m_view.TabList[2].View.GetComponent<UI2_Guild_MangementView>();
		if (length < 2 || length > 48)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1012), 0);
			component.InputIntro.text = this.guildInfo.IntroText;
		}
		else
		{
			component.InputIntro.text = text;
			int guildID = GameMgr.Instance.Player.GuildID;
			RequestAsync[] reqAsync = new RequestAsync[]
			{
				GameMgr.Instance.Guild.RequestIntroUpdate(guildID, text)
			};
			GameMgr.Instance.RequestWait(new Action(this.ChangeComplete), reqAsync);
		}
	}

	private void ChangeComplete()
	{
		UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1233), 0);
	}

	/// <summary>
	/// Checks permission, the 200 member cap, and that guild gold covers the price before offering
	/// the purchase popup.
	/// </summary>
	private void Act_MemberCountIncrease(GameObject g)
	{
		int guildMyPosition = GameMgr.Instance.Player.GuildMyPosition;
		if (!Define.IS_GUILD_PERMISSION(guildMyPosition))
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1062), 0);
		}
		else
		{
			GuildInfoData myGuildInfoData = GameMgr.Instance.Guild.MyGuildInfoData;
			if (200 <= myGuildInfoData.MaxMemberCount)
			{
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1810), 0);
			}
			else
			{
				int gold = myGuildInfoData.Gold;
				int num = Define.SYS_GUILD_GETGOLD_GUILDMEMBERINCRESE(myGuildInfoData.MaxMemberCount);
				if (gold < num)
				{
					UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1087), 0);
				}
				else
				{
					// MemberCountIncrease is only created here; as an iterator its body does not
					// run until the popup iterates it.
					UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1085), SYSMgr_Localize.GetText(1076), SYSMgr_Localize.GetText(1292), SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), num, DefineEnum.eCashType.GOLD, this.MemberCountIncrease(myGuildInfoData.Id, num), null, 0);
				}
			}
		}
	}

	/// <summary>
	/// Raises the cap first and stops if that fails; the gold spend follows with its result
	/// ignored, then the current tab reloads.
	/// </summary>
	private IEnumerator MemberCountIncrease(int guildID, int price)
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Guild.RequestIncreaseMemberMaxCount(guildID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != 1)
			{
				yield break;
			}
		}
		using (RequestAsync reqAsync2 = GameMgr.Instance.Guild.RequestGoldSpend(guildID, price))
		{
			yield return NetworkManager.WaitRequest(reqAsync2);
			int reqResult2 = reqAsync2.GetResult();
			if (reqResult2 != 1)
			{
			}
		}
		this.Reflesh();
		yield break;
	}

	/// <summary>
	/// Without permission it returns silently; otherwise the waiting list is fetched and the join
	/// list view opened whatever the request result.
	/// </summary>
	private void Act_JoinList(GameObject g)
	{
		int guildMyPosition = GameMgr.Instance.Player.GuildMyPosition;
		if (!Define.IS_GUILD_PERMISSION(guildMyPosition))
		{
			return;
		}
		base.StartCoroutine(this.JoinList());
	}

	private IEnumerator JoinList()
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Guild.RequestJoingWaitingList(GameMgr.Instance.Player.GuildID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != 1)
			{
			}
		}
		this.m_joinListViewController.ShowView(base.gameObject);
		yield break;
	}

	/// <summary>
	/// The guild ID is read at click time and bound into the OutGuild iterator handed to the
	/// confirm popup.
	/// </summary>
	private void Act_OutGuild(GameObject g)
	{
		int guildID = GameMgr.Instance.Player.GuildID;
		UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1072), SYSMgr_Localize.GetText(1094), SYSMgr_Localize.GetText(1069), SYSMgr_Localize.GetText(1452), SYSMgr_Localize.GetText(1424), this.OutGuild(guildID), null, 0);
	}

	/// <summary>
	/// Stops if leaving fails; otherwise clears local contribution, refreshes user and profile info
	/// ignoring their results, and leaves the screen.
	/// </summary>
	private IEnumerator OutGuild(int guildID)
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Guild.RequestGuildOut(guildID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != 1)
			{
				yield break;
			}
		}
		GameMgr.Instance.Player.GuildContributionPoint = 0;
		using (RequestAsync reqAsync2 = GameMgr.Instance.Player.RequestUpdateUserInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync2);
			int reqResult2 = reqAsync2.GetResult();
			if (reqResult2 != 1)
			{
			}
		}
		using (RequestAsync reqAsync3 = GameMgr.Instance.Player.RequestOtherUserInfo(GameMgr.Instance.Player.AccID))
		{
			yield return NetworkManager.WaitRequest(reqAsync3);
			int reqResult3 = reqAsync3.GetResult();
			if (reqResult3 != 1)
			{
			}
		}
		this.BackLounge();
		yield break;
	}

	private void BackLounge()
	{
		this.m_topViewController.Act_Back(null);
	}

	/// <summary>
	/// Re-runs the action of the tab selected last, reloading its data.
	/// </summary>
	private void Reflesh()
	{
		this.m_tabViewController.Act_Tab(this.m_selectedViewIndex);
	}

	/// <summary>
	/// Returns early if already visible, so the view code is not pushed onto the UI stack twice.
	/// </summary>
	public void Show()
	{
		if (this.m_view.gameObject.activeSelf)
		{
			return;
		}
		this.Uimgr.PushUIStack(this.ViewCode);
		base.StartCoroutine(this.ShowRoutine());
	}

	/// <summary>
	/// Fetches the player's own info first so GuildID is current, then opens tab 1 for members or
	/// tab 0 otherwise; input is enabled only after the view is shown.
	/// </summary>
	private IEnumerator ShowRoutine()
	{
		NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.GUILD);
		PlayerMgrScript player = GameMgr.Instance.Player;
		using (RequestAsync reqAsync = player.RequestOtherUserInfo(player.AccID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != 1)
			{
			}
		}
		if (player.GuildID != 0)
		{
			this.m_tabViewController.Act_Tab(1);
		}
		else
		{
			this.m_tabViewController.Act_Tab(0);
		}
		this.m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Forward);
		this.IsActiveAble = true;
		yield break;
	}

	/// <summary>
	/// Disables input first, closes every sub-view, and deactivates only when the reverse animation
	/// finishes.
	/// </summary>
	public void Hide()
	{
		if (!this.m_view.gameObject.activeSelf)
		{
			return;
		}
		this.IsActiveAble = false;
		this.m_memberViewController.Hide();
		this.m_markViewController.Hide();
		this.m_managementMemverViewController.Hide();
		this.m_skillUpViewController.Hide();
		this.m_joinListViewController.Hide();
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Reverse, new ActiveAnimation.OnFinished(this.DeActive));
	}

	/// <summary>
	/// Deactivates the view and then reports the hide as complete to Uimgr.
	/// </summary>
	private void DeActive(ActiveAnimation anim)
	{
		this.m_view.gameObject.SetActive(false);
		this.Uimgr.HideComplete(this.ViewCode);
	}

	/// <summary>
	/// Reselects the tab controller's current tab, which re-runs its data request.
	/// </summary>
	public override void UIRefresh()
	{
		this.m_tabViewController.Act_Tab(this.m_tabViewController.CurrentSelected);
	}

	/// <summary>
	/// From management (tab 2) it returns to the previously selected tab; from any other tab it
	/// leaves the screen through the top bar.
	/// </summary>
	public override void Back()
	{
		if (this.m_selectedViewIndex == 2)
		{
			this.m_tabViewController.Act_Tab(this.m_tabViewController.PreviouseSelected);
		}
		else
		{
			this.m_topViewController.Act_Back(null);
		}
	}
}
