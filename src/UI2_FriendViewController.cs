/*
 * Drives a four-tab friend screen: inviting people, searching or proposing new friends, answering
 * received requests, and browsing the friend list. Show first fetches propose, friend and invite
 * data in sequence, loads profile images and then opens a tab. Each tab switch goes through
 * ActTab, which may fetch more data before calling that tab's Set_ method. The Set_ methods fill a
 * scrolling panel whose cells are drawn and clicked through SetCell_ and Act_Cell_ callbacks.
 * Every list tab shares one index list, so a cell index only means something for the tab that
 * filled the list last. Button handlers do nothing while IsActiveAble is false, which covers
 * loading and the hide animation.
 */
using System.Collections.Generic;
using System.Collections;
using DataDefine;
using FRIEND = DataDefine.FRIEND;
using UnityEngine;

/// <summary>
/// Tab order is fixed by position in m_view.TabList: 0 invite, 1 add/search, 2 received requests, 3
/// friend list.
/// </summary>
public class UI2_FriendViewController : MonoUI2, UI2_Move
{
	[SerializeField]
	private UI2_FriendView m_view;
	/// <summary>
	/// Built in Init from the view's top bar; Back forwards to it.
	/// </summary>
	private UI2_TopBackAddViewController m_topViewController;
	/// <summary>
	/// Tracks the selected tab; UIRefresh reads CurrentSelected from it to redraw that tab.
	/// </summary>
	private UI2_GeneralTabViewController m_tabViewController;
	
	/// <summary>
	/// Shared by tabs 1, 2 and 3: each Set_ method clears and refills it with keys that
	/// FindFriendData or FindMyFriendData resolve, and cell indexes are positions in it.
	/// </summary>
	private List<int> m_dataIndexList = new List<int>();
	/// <summary>
	/// Chooses between the search result list (true) and the proposed list (false) for tab 1, both
	/// when filling the list and when resolving a clicked cell.
	/// </summary>
	private bool m_isSearch = false;
	
	//invite tab
	private UILabel _lbFriendCount = null;
	
	/// <summary>
	/// These four labels are only looked up when the invite tab is enabled, so they stay null on
	/// iOS.
	/// </summary>
	private UILabel _labelFBInveite = null;
	private UILabel _labelEmailInvite = null;
	private UILabel _labelMMSInvite = null;
	private UILabel _labelLineInvite = null;
	
	//list tab
	private int m_selectedFreindIndex = 0;
	/// <summary>
	/// When this is 3, ShowRoutine opens no tab itself and leaves the choice to other code.
	/// </summary>
	public static int ACTINDEX = 0;
	
	/// <summary>
	/// Handlers are wired before the tab controller is built so the tab buttons already call
	/// ActTab. The view is hidden at the end; Show makes it visible.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		_lbFriendCount = GetUI<UILabel>("LB_FRIENDCOUNT");
		
		m_topViewController = new UI2_TopBackAddViewController(m_view.TopView, ViewCode);
		
		for(int i = 0 ; i < m_view.TabList.Length ; ++i)
		{
			m_view.TabList[i].ActionFunction = ActTab;
		}
		m_tabViewController = new UI2_GeneralTabViewController(m_view.TabList);
		
		
		Init_InviteTab();
		Init_AddTab();
		Init_RequestTab();
		Init_ListTab();
		
		TabReposition();
		
		Myutility.SafeActive(m_view.gameObject, false);
	}
	
	/// <summary>
	/// Reports the view object's own active flag, which Show and Hide use as their guard.
	/// </summary>
	public override bool ViewActiveSelf
	{
		get
		{
			return m_view.gameObject.activeSelf;
		}
	}
	
	/// <summary>
	/// The invite tab exists on every market except iOS.
	/// </summary>
	private bool IsTabInvate()
	{
		if(GameMgr.Market == GameMgr.eMarket.IOS)
		{
			return false;
		}

		return true;
	}
	/// <summary>
	/// With the invite tab hidden, tabs 1 to 3 move left to fill its slot: at y 195 they sit at x
	/// -495, -327 and -159, 168 apart.
	/// </summary>
	private void TabReposition()
	{
		if(IsTabInvate() == false)
		{
			int y = 195;
			int x = -495;
			int perX = 168;
			for(int i = 1 ; i < m_view.TabList.Length ; ++i)
			{
				m_view.TabList[i].TabBtn.BtnButton.transform.localPosition = new Vector3(x + (i-1) * perX, y, 0);
			}
		}
	}
	
	/// <summary>
	/// Tab 0 on iOS does nothing because that tab is hidden there.
	/// </summary>
	private void ActTab(int index)
	{
		if(index == 0)
		{   
			if(IsTabInvate())
			{
				Set_InviteTab();
			}
		}
		else if(index == 1)
		{
			// Entering the tab drops any earlier search so the proposed list shows and the input
			// box is cleared.
			m_isSearch = false;
			Set_AddTab();
		}
		else if(index == 2)
		{
			// Starts collecting account ids; the matching AccID_PushEnd passes them to the profile
			// image request once the waiting list has arrived.
			Myutility.AccID_PushStart();
			NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.FRIEND);
			GameMgr.Instance.RequestWait( 
				delegate()
				{
					StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd(), Set_RequestTab));
				},
				GameMgr.Instance.Friend.RequestAllowWaitingList()
			);
		}
		else if(index == 3)
		{
			Myutility.AccID_PushStart();
				
			// Both the friend list and the cheer info must arrive before Set_ListTabStart runs,
			// because the cells show cheer state.
			GameMgr.Instance.RequestWait(Set_ListTabStart, GameMgr.Instance.Friend.RequestFriendList(), GameMgr.Instance.Friend.RequestCheerInfoList());
		}
	}

	/// <summary>
	/// The cap shown is a fixed 40, e.g. "( 12 / 40 )".
	/// </summary>
	private void SetFriendCountLabel()
	{
		SYSMgr_Friend friendInfo = GameMgr.Instance.Friend;
		
		int count = friendInfo.MyFriendListCount;
		_lbFriendCount.text = string.Format("( {0} / {1} )", count, 40);
	}
	
	#region InviteTab
	
	/// <summary>
	/// On iOS the tab button and page are switched off and none of the invite buttons or labels are
	/// wired.
	/// </summary>
	private void Init_InviteTab()
	{
		if(IsTabInvate())
		{
			// All invite buttons share one handler, which tells them apart by comparing the
			// clicked object.
			UI2_Friend_InviteTabView view = m_view.TabList[0].View.GetComponent<UI2_Friend_InviteTabView>();
			
			UIEventListener.Get(view.BtnGoogleFriendReg).onClick = Act_InviteTabBtn;
			UIEventListener.Get(view.BtnGoogleFriendInv).onClick = Act_InviteTabBtn;
			UIEventListener.Get(view.BtnGoogleWriteMsg).onClick = Act_InviteTabBtn;
			
			UIEventListener.Get(view.BtnConnect).onClick = Act_InviteTabBtn;
			UIEventListener.Get(view.BtnCreate).onClick = Act_InviteTabBtn;		
			UIEventListener.Get(view.BtnWrite).onClick = Act_InviteTabBtn;
			UIEventListener.Get(view.BtnInvite).onClick = Act_InviteTabBtn;
			UIEventListener.Get(view.BtnEmail).onClick = Act_InviteTabBtn;
			UIEventListener.Get(view.BtnMMS).onClick = Act_InviteTabBtn;
			UIEventListener.Get(view.BtnLine).onClick = Act_InviteTabBtn;
			
			_labelFBInveite = Myutility.FindChildrenByPath<UILabel>(view.BtnInvite, "Label");
			_labelEmailInvite = Myutility.FindChildrenByPath<UILabel>(view.BtnEmail, "Label");
			_labelMMSInvite = Myutility.FindChildrenByPath<UILabel>(view.BtnMMS, "Label");
			_labelLineInvite = Myutility.FindChildrenByPath<UILabel>(view.BtnLine, "Label");
		}
		else
		{
			m_view.TabList[0].TabBtn.BtnButton.SetActive(false);
			m_view.TabList[0].View.SetActive(false);
		}
		
	}
	/// <summary>
	/// Reward rows are built from two parallel arrays: InviteGiftCount gives the invite count
	/// needed and InviteGiftCode the bonus entry holding reward code and value. The array length
	/// comes from InviteGiftCount, so InviteGiftCode needs at least that many entries.
	/// </summary>
	private void Set_InviteTab()
	{
		UI2_Friend_InviteTabView view = m_view.TabList[0].View.GetComponent<UI2_Friend_InviteTabView>();
		
		GiftStruct[] inviteGiftList = new GiftStruct[FRIEND.DATA.InviteGiftCount.Length];
		for(int i = 0 ; i < inviteGiftList.Length ; ++i)
		{
			int code = FRIEND.DATA.InviteGiftCode[i];
			CheckBonusData data = GameMgr.Instance.Database.FindData<CheckBonusData>(code);
			
			inviteGiftList[i].inviteCount = FRIEND.DATA.InviteGiftCount[i];
			
			inviteGiftList[i].rewardCode = data.GetAttribute(CheckBonusData.eInt.RewardCode);
			inviteGiftList[i].rewardCount = data.GetAttribute(CheckBonusData.eInt.RewardValue);
		}
		
		int totalInviteCount = GameMgr.Instance.Friend._totalInviteCount;
		
		view.SetViewData(inviteGiftList);
		view.SetInviteCount(totalInviteCount);
		SetInviteButtonLabel();
		
		// Only with this login API is the connect button shown and option 1 preselected.
		if(GameMgr.LoginAPI == GameMgr.eLoginAPI.VELROVO)
		{
			view.BtnConnect.SetActive(true);
			view.ApiSelect.SetSelect(1);
		}
		SetFriendCountLabel();
	}
	/// <summary>
	/// Type numbers match InviteRoutine: 1 is InviteFB, 2 email, 3 MMS, 4 Line; each label shows
	/// its text plus today's remaining count.
	/// </summary>
	private void SetInviteButtonLabel()
	{
		SYSMgr_Friend friend = GameMgr.Instance.Friend;
		int countFB = friend.GetTodayRemainInviteCountWithType(1);
		int countEmail = friend.GetTodayRemainInviteCountWithType(2);
		int countSMS = friend.GetTodayRemainInviteCountWithType(3);
		int countLine = friend.GetTodayRemainInviteCountWithType(4);
		
		_labelFBInveite.text = string.Format("{0} ({1})", SYSMgr_Localize.GetText(1407), countFB.ToString());
		_labelEmailInvite.text = string.Format("{0} ({1})", SYSMgr_Localize.GetText(1015), countEmail.ToString());
		_labelMMSInvite.text = string.Format("{0} ({1})", SYSMgr_Localize.GetText(1021), countSMS.ToString());
		_labelLineInvite.text = string.Format("{0} ({1})", SYSMgr_Localize.GetText(1020), countLine.ToString());
	}
	/// <summary>
	/// Ignored while the screen is loading or hiding.
	/// </summary>
	private void Act_InviteTabBtn(GameObject g)
	{
		if(!IsActiveAble)
		{
			return;
		}
		
		UI2_Friend_InviteTabView view = m_view.TabList[0].View.GetComponent<UI2_Friend_InviteTabView>();
		
		if(g == view.BtnGoogleFriendReg)
		{
		}
		if(g == view.BtnGoogleWriteMsg)
		{
		}
		if(g == view.BtnGoogleFriendInv)
		{
		}
			
		
		if(g == view.BtnConnect)
		{
			GameMgr.Instance.ILogin.CallBindingModule(null);
		}
		if(g == view.BtnCreate)
		{			
		}
		if(g == view.BtnWrite)
		{
			GameMgr.Instance.ILogin.CallShare();
		}
		if(g == view.BtnInvite)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, InviteRoutine(1));
		}
		if(g == view.BtnEmail)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, InviteRoutine(2));
		}
		if(g == view.BtnMMS)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, InviteRoutine(3));
		}
		if(g == view.BtnLine)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, InviteRoutine(4));
		}
	}
	/// <summary>
	/// Invite info is fetched first so IsInviteAble judges against current server counts. If
	/// inviting is allowed the invite is sent and counted; otherwise a popup appears whose confirm
	/// action sends the invite without counting it. Any result other than 1 ends the routine
	/// without inviting.
	/// </summary>
	private IEnumerator InviteRoutine(int type)
	{
		SYSMgr_Friend fr = GameMgr.Instance.Friend;
		
		using(RequestAsync reqAsync = fr.RequestInviteInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
				if(type == 1)
				{
					if(fr.IsInviteAble(type))
					{
						InviteFB(true);
					}
					else
					{
						UI_PopupMgr.CreatePopup(
						    SYSMgr_Localize.GetText(1316), 
						    SYSMgr_Localize.GetText(1710), string.Empty, 
							SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), 
							delegate()
							{
								InviteFB(false);
							}
						);
					}
					yield break;
				}
				else if(type == 2)
				{
					if(fr.IsInviteAble(type))
					{
						InviteEmail(true);
					}
					else
					{
						UI_PopupMgr.CreatePopup(
						    SYSMgr_Localize.GetText(1316), 
						    SYSMgr_Localize.GetText(1710), string.Empty, 
							SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424),
							delegate()
							{
								InviteEmail(false);
							}
						);
					}
					yield break;
				}
				else if(type == 3)
				{
					if(fr.IsInviteAble(type))
					{
						InviteSMS(true);
					}
					else
					{
						UI_PopupMgr.CreatePopup(
							SYSMgr_Localize.GetText(1316), 
							SYSMgr_Localize.GetText(1710), string.Empty, 
							SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), 
							delegate()
							{
								InviteSMS(false);
							}
						);
					}
					yield break;
				}
				else if(type == 4)
				{
					if(fr.IsInviteAble(type))
					{
						InviteLine(true);
					}
					else
					{
						UI_PopupMgr.CreatePopup(
							SYSMgr_Localize.GetText(1316), 
							SYSMgr_Localize.GetText(1710), string.Empty, 
							SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), 
							delegate()
							{
								InviteLine(false);
							}
						);
					}
					yield break;
				}
			}
			
			
		}
	}
	
	/// <summary>
	/// With counting on, the count is raised only inside the CallInvite callback, whatever result
	/// it reports; without counting, no callback is passed.
	/// </summary>
	private void InviteFB(bool increaseCount)
	{
		if(increaseCount)
		{
			GameMgr.Instance.ILogin.CallInvite(delegate(int result)
			{
				StartCoroutine(IEInviteCountCommint(1, 1));
			});
		}
		else
		{
			GameMgr.Instance.ILogin.CallInvite(null);
		}
	}
	private void InviteEmail(bool increaseCount)
	{
		SocialMsgData msgDat = GameMgr.Instance.Database.FindData<SocialMsgData>(1500020);
		string subject = msgDat.GetAttribute(SocialMsgData.eStr.Title);
		string body = msgDat.GetAttribute(SocialMsgData.eStr.Descript);
		// The subject text also goes in as the third argument.
		SYSMgr_SocialGate.SendMail(subject, body, subject, string.Empty, null);
		
		if(increaseCount)
		{
			StartCoroutine(IEInviteCountCommint(1, 2));
		}
		
		
	}
	private void InviteSMS(bool increaseCount)
	{
		SocialMsgData msgDat = GameMgr.Instance.Database.FindData<SocialMsgData>(1500030);
		string descript = msgDat.GetAttribute(SocialMsgData.eStr.Title);
		// The message title is used as both share arguments, sent through the "mms" channel.
		SYSMgr_SocialGate.StartShareIntent(descript, descript, "mms");
		
		if(increaseCount)
		{
			StartCoroutine(IEInviteCountCommint(1, 3));
		}
	}
	
	private void InviteLine(bool increaseCount)
	{
		SocialMsgData msgDat = GameMgr.Instance.Database.FindData<SocialMsgData>(1500040);
		string descript = msgDat.GetAttribute(SocialMsgData.eStr.Title);
		
		Application.OpenURL(string.Format("{0}{1}", "line://msg/text/", descript));
		
		if(increaseCount)
		{
			StartCoroutine(IEInviteCountCommint(1, 4));
		}
	}
	
	/// <summary>
	/// Raises the server invite count, then mails a reward for every threshold crossed between the
	/// old and new total, then refetches info to update the tab. The server result of the increase
	/// is not checked, and the old total is read after that request.
	/// </summary>
	private IEnumerator IEInviteCountCommint(int count, int type)
	{
		SYSMgr_Friend fr = GameMgr.Instance.Friend;
		
		using(RequestAsync reqAsync = fr.RequestInviteIncreaseCount(type, count))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
			}
		}
		
		// A threshold pays when current < threshold <= next; with a threshold of 5, going from 4
		// to 5 pays, while 5 to 6 does not, since 5 is not below 5.
		int current = fr._totalInviteCount;
		int next = current + count;
		for(int i = 0 ; i < FRIEND.DATA.InviteGiftCount.Length; ++i)
		{
			int inviteCount = FRIEND.DATA.InviteGiftCount[i];
			
			if(current < inviteCount && next >= inviteCount)
			{
				int code = FRIEND.DATA.InviteGiftCode[i];
				CheckBonusData giftData = GameMgr.Instance.Database.FindData<CheckBonusData>(code);
				int rewardCode = giftData.GetAttribute(CheckBonusData.eInt.RewardCode);
				int rewardCount = giftData.GetAttribute(CheckBonusData.eInt.RewardValue);
				
				// Rewards are mailed one at a time, each waiting for the previous one to finish.
				yield return StartCoroutine(GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.FRIENDINVITE, rewardCode, rewardCount, true));
			}
			
		}
		
		using(RequestAsync reqAsync = fr.RequestInviteInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
				// The count and button labels are refreshed only when the info request returns 1.
				UI2_Friend_InviteTabView view = m_view.TabList[0].View.GetComponent<UI2_Friend_InviteTabView>();
				view.SetInviteCount(fr._totalInviteCount);
				SetInviteButtonLabel();
			}
		}
	}
	#endregion
	#region AddTab
	
	/// <summary>
	/// Pressing submit in the name box acts like pressing the search button.
	/// </summary>
	private void Init_AddTab()
	{
		UI2_Friend_AddTabView view = m_view.TabList[1].View.GetComponent<UI2_Friend_AddTabView>();
		
		view.InputName.text = string.Empty;
		view.InputName.defaultText = SYSMgr_Localize.GetText(1416);

		UIEventListener.Get(view.BtnSearch).onClick = Act_AddTab;
		
		view.InputName.onSubmit = delegate(string text)
		{
				Act_AddTab(view.BtnSearch);
		};
	}
	private void Act_AddTab(GameObject g)
	{
		if(!IsActiveAble)
		{
			return;
		}
		
		UI2_Friend_AddTabView view = m_view.TabList[1].View.GetComponent<UI2_Friend_AddTabView>();
		
		if(g == view.BtnSearch)
		{
			// Names shorter than two characters are refused with a popup, e.g. "a" is rejected and
			// "ab" is searched.
			if(view.InputName.text.Length < 2)
			{
				UI_PopupMgr.CreatePopup(
				    SYSMgr_Localize.GetText(1316), 
				    SYSMgr_Localize.GetText(1414));
				return;
			}
			
			// Set before the search starts so Set_AddTab and later cell clicks read the search
			// list.
			m_isSearch = true;
			TaskCoroutine.StartCoroutine(this, ActComplete, Search(view.InputName.text));
		}
	}
	
	/// <summary>
	/// The search result code is not checked; whatever the friend manager then holds is shown after
	/// the profile images for ids collected since AccID_PushStart are requested.
	/// </summary>
	private IEnumerator Search(string text)
	{
		Myutility.AccID_PushStart();
				
		using(RequestAsync reqAsync = GameMgr.Instance.Friend.RequestSearchFriend(text))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
			}
		}
		
		yield return StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd()));
		
		Set_AddTab();
	}
	
	/// <summary>
	/// An empty list shows the "none" object and hides the scroll panel; otherwise the panel is
	/// built with one cell per entry.
	/// </summary>
	private void Set_AddTab()
	{
		UI2_Friend_AddTabView view = m_view.TabList[1].View.GetComponent<UI2_Friend_AddTabView>();
		
		if(!m_isSearch)
		{
			view.InputName.text = string.Empty;
		}
		
		m_dataIndexList.Clear();
		
		m_dataIndexList.AddRange((m_isSearch == false) ? 
			GameMgr.Instance.Friend.GetListProposeFriendList() : 
			GameMgr.Instance.Friend.GetListSearchFriendList());
		
		int cellCount = m_dataIndexList.Count;
		
		if(cellCount == 0)
		{
			Myutility.SafeActive(view.ObjectNone, true);
			Myutility.SafeActive(view.DragPanel.gameObject, false);
		}
		else
		{
			Myutility.SafeActive(view.ObjectNone, false);
			Myutility.SafeActive(view.DragPanel.gameObject, true);
			view.DragPanel.Init2(cellCount, SetCell_AddTab, Act_Cell_AddTab);
		}
		
		SetFriendCountLabel();
	}
	/// <summary>
	/// Called by the scroll panel for each visible cell; index is a position in m_dataIndexList,
	/// resolved against the list chosen by m_isSearch.
	/// </summary>
	private void SetCell_AddTab(GameObject item, int index)
	{
		UI2_FriendInviteCellViewController cell = item.GetComponent<UI2_FriendInviteCellViewController>();
		
		cell.CellIndex = index;
		
		UserSimpleData data = GameMgr.Instance.Friend.FindFriendData(
			(m_isSearch == false) ? SYSMgr_Friend.eType.PROPOSELIST : SYSMgr_Friend.eType.SEARCHLIST, 
			m_dataIndexList[index]);
		
		string name = data.NickName;
		int level = data.Level;
		int license = data.Licence;
		
		cell.View.SetViewData(name, license, level);
		cell.View.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(data.AccID));
	}
	/// <summary>
	/// Code 0 is the only cell action handled here; any other code is ignored.
	/// </summary>
	private void Act_Cell_AddTab(int cellindex, int code)
	{
		if(!IsActiveAble)
		{
			return;
		}
		
		if(code == 0) //신청하기.
		{
			// When the friend manager reports IsAddFriend false, a popup is shown and nothing is
			// sent.
			if(GameMgr.Instance.Friend.IsAddFriend == false)
			{
				UI_PopupMgr.CreatePopup(
				    SYSMgr_Localize.GetText(1316), 
				    SYSMgr_Localize.GetText(1505));
				return;
			}
			
			// The account id is resolved before the coroutine starts, so later changes to the
			// shared list don't affect which user is proposed to.
			int accID = GameMgr.Instance.Friend.FindFriendData((m_isSearch == false) ? SYSMgr_Friend.eType.PROPOSELIST : SYSMgr_Friend.eType.SEARCHLIST, m_dataIndexList[cellindex]).AccID;
			TaskCoroutine.StartCoroutine(this, ActComplete, NetRequestProposeFriendAdd(accID));
		}
	}
	
	private IEnumerator NetRequestProposeFriendAdd(int accID)
	{
		// The search flag is passed on and the tab is rebuilt when the request ends, so the
		// proposed user drops out if the manager removed them.
		yield return StartCoroutine(GameMgr.Instance.Friend.NetRequestProposeFriendAdd(accID, m_isSearch));
		Set_AddTab();
	}
	
	#endregion
	#region RequestTab
	
	private void Init_RequestTab()
	{
		UI2_Friend_AddTabView view = m_view.TabList[2].View.GetComponent<UI2_Friend_AddTabView>();
	}
	private void Act_RequestTab(GameObject g)
	{
		UI2_Friend_AddTabView view = m_view.TabList[2].View.GetComponent<UI2_Friend_AddTabView>();
	}
	/// <summary>
	/// Same layout rule as Set_AddTab, but fed from the received request list.
	/// </summary>
	private void Set_RequestTab()
	{
		UI2_Friend_RequestTabView view = m_view.TabList[2].View.GetComponent<UI2_Friend_RequestTabView>();
		
		m_dataIndexList.Clear();
		m_dataIndexList.AddRange(GameMgr.Instance.Friend.GetListRecieveFriendList());
		
		int cellCount = m_dataIndexList.Count;
		
		if(cellCount == 0)
		{
			Myutility.SafeActive(view.ObjectNone, true);
			Myutility.SafeActive(view.DragPanel.gameObject, false);
		}
		else
		{
			Myutility.SafeActive(view.ObjectNone, false);
			Myutility.SafeActive(view.DragPanel.gameObject, true);
			view.DragPanel.Init2(cellCount, SetCell_ReqTab, Act_Cell_ReqTab);
		}
		
		SetFriendCountLabel();
	}
	private void SetCell_ReqTab(GameObject item, int index)
	{
		UI2_FriendRequestCellViewController cell = item.GetComponent<UI2_FriendRequestCellViewController>();
		
		cell.CellIndex = index;
		
		UserSimpleData data = GameMgr.Instance.Friend.FindFriendData(SYSMgr_Friend.eType.RECIEVELIST, m_dataIndexList[index]);
		
		string name = data.NickName;
		int level = data.Level;
		int license = data.Licence;
		
		cell.View.SetViewData(name, license, level);
		cell.View.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(data.AccID));
	}
	/// <summary>
	/// Code 0 accepts the request and code 1 rejects it; each runs as a tracked coroutine ending in
	/// ActComplete.
	/// </summary>
	private void Act_Cell_ReqTab(int cellindex, int code)
	{
		if(!IsActiveAble)
		{
			return;
		}
		
		if(code == 0)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete,  RequestAllow(cellindex));
		}
		if(code == 1)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete,  RequestReject(cellindex));
		}
	}
	
	/// <summary>
	/// The account id is read before the request; the cell index must still point at the same entry
	/// when the list entry is removed afterwards.
	/// </summary>
	private IEnumerator RequestAllow(int cellindex)
	{
		int accID = GameMgr.Instance.Friend.FindFriendData(SYSMgr_Friend.eType.RECIEVELIST, m_dataIndexList[cellindex]).AccID;
		
		using(RequestAsync reqAsync = GameMgr.Instance.Friend.RequestAddAllow(accID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			// On failure the routine stops, leaving the request in the list and the tab as it was.
			if(reqResult != 1)
			{
				yield break;
			}
		}
		
		// 성공.
		GameMgr.Instance.Friend.RemoveReciveFriendList(m_dataIndexList[cellindex]);//친구 신청 받은 목록에서 삭제
		Set_RequestTab();
	}
	private IEnumerator RequestReject(int cellindex)
	{
		int accID = GameMgr.Instance.Friend.FindFriendData(SYSMgr_Friend.eType.RECIEVELIST, m_dataIndexList[cellindex]).AccID;
		
		using(RequestAsync reqAsync = GameMgr.Instance.Friend.RequestAddReject(accID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
			}
		}
		
		// The entry is removed and the tab redrawn whatever result the reject request returned.
		GameMgr.Instance.Friend.RemoveReciveFriendList(m_dataIndexList[cellindex]);//친구 신청 받은 목록에서 삭제
		Set_RequestTab();
	}

	#endregion
	#region ListTab
	
	private void Init_ListTab()
	{
		UI2_Friend_ListTabView view = m_view.TabList[3].View.GetComponent<UI2_Friend_ListTabView>();
		UIEventListener.Get(view.BtnAquaium).onClick = Act_ListTab;
		UIEventListener.Get(view.BtnVisit).onClick = Act_ListTab;
		UIEventListener.Get(view.BtnDelete).onClick = Act_ListTab;
	}
	/// <summary>
	/// Acts on the selected friend; -1 means the list is empty, which shows a popup instead.
	/// </summary>
	private void Act_ListTab(GameObject g)
	{
		if(!IsActiveAble)
		{
			return;
		}
		
		UI2_Friend_ListTabView view = m_view.TabList[3].View.GetComponent<UI2_Friend_ListTabView>();
		
		if(m_selectedFreindIndex == -1)
		{
			UI_PopupMgr.CreatePopup(
			    SYSMgr_Localize.GetText(1316), 
			    SYSMgr_Localize.GetText(1265));
			return;
		}
		
		FriendData data = GameMgr.Instance.Friend.FindMyFriendData(m_dataIndexList[m_selectedFreindIndex]);
		
		if(g == view.BtnAquaium)
		{
		}
		if(g == view.BtnVisit)
		{
			// Nothing happens while IsCostumeResourceLoad returns true.
			if(GameMgr.Instance.IsCostumeResourceLoad(null) == true)
			{
				return;
			}
			
			// The profile popup reads the visited account from GameMgr, so it is set before the
			// popup is shown.
			GameMgr.Instance.VisitUserAccID = data.UserData.AccID;
			
			UI2_ProfilePopupViewController.PROFILETYPE = 0;
			
			Uimgr.ShowUI(UI2_ViewCode.PROFILE_POPUP);
		}
		if(g == view.BtnDelete)
		{
			// The local list entry is removed and the tab rebuilt right after the remove request
			// is handed to RequestWait.
			GameMgr.Instance.RequestWait(null, GameMgr.Instance.Friend.RequestFriendRemove(data.UserData.AccID));
			GameMgr.Instance.Friend.RemoveFriendList(data.UserData.AccID);
			
			Set_ListTab();
		}
	}
	
	/// <summary>
	/// Runs as the RequestWait callback from ActTab; the profile image ids were collected from the
	/// AccID_PushStart made there.
	/// </summary>
	private void Set_ListTabStart()
	{
		StartCoroutine(Set_ListTabRoutine());
	}
	
	private IEnumerator Set_ListTabRoutine()
	{
		yield return StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd()));
		
		Set_ListTab();
	}
	/// <summary>
	/// A non-empty list selects its first cell, which also loads that friend's details; an empty
	/// list sets the selection to -1 and blanks the detail panel. The automatic selection does
	/// nothing while IsActiveAble is false.
	/// </summary>
	private void Set_ListTab()
	{
		UI2_Friend_ListTabView view = m_view.TabList[3].View.GetComponent<UI2_Friend_ListTabView>();
		
		m_dataIndexList.Clear();
		m_dataIndexList.AddRange(GameMgr.Instance.Friend.GetListMyFriendList());
		int cellCount = m_dataIndexList.Count;
		
		view.DragPanel.Init2(cellCount, SetCell_ListTab, Act_Cell_ListTab);
		if(cellCount != 0)
		{
			Act_Cell_ListTab(0, 0);
		}
		else
		{
			m_selectedFreindIndex = -1;
			view.SetViewData(string.Empty, 0, 0, 0, string.Empty , 0 , 0);
		}
		
		SetFriendCountLabel();
	}
	
	private void SetCell_ListTab(GameObject item, int index)
	{
		UI2_FriendListCellViewController cell = item.GetComponent<UI2_FriendListCellViewController>();
		
		cell.CellIndex = index;
		// A cell is highlighted only when its index equals the stored selection.
		cell.SetSelect(m_selectedFreindIndex == index ? true : false);
		
		UI2_Friend_ListTabView view = m_view.TabList[3].View.GetComponent<UI2_Friend_ListTabView>();
		
		FriendData data = GameMgr.Instance.Friend.FindMyFriendData(m_dataIndexList[index]);
		
		UserSimpleData userdata = data.UserData;
		
		string name = userdata.NickName;
		int level = userdata.Level;
		int license = userdata.Licence;
		// Hours since last access, cut to a whole number: 26.9 hours shows as 26.
		int hourDiff = (int)(Define.GetCurrentTime().ToLocalTime() - data.LastAccessLocalTime).TotalHours;
		cell.View.SetViewData(name, license, level, hourDiff);
		
		cell.View.SetCheerUI(GameMgr.Instance.Friend.IsCheer(data.UserData.AccID));
	}
	/// <summary>
	/// Code 0 selects a friend and loads their details; code 1 sends a cheer.
	/// </summary>
	private void Act_Cell_ListTab(int cellindex, int code)
	{
		if(!IsActiveAble)
		{
			return;
		}
		
		UI2_Friend_ListTabView view = m_view.TabList[3].View.GetComponent<UI2_Friend_ListTabView>();
		
		if(code == 0)
		{
			m_selectedFreindIndex = cellindex;
			view.DragPanel.SelectTabItem(cellindex);
			
			FriendData data = GameMgr.Instance.Friend.FindMyFriendData(m_dataIndexList[cellindex]);
			
			Set_FreindInfo(data.UserData.AccID);
		}
		else if(code == 1)
		{
			SYSMgr_Friend fr = GameMgr.Instance.Friend;
			// At 40 or more cheers today a popup is shown and no request is sent.
			if(fr.TodayTotalCheerCount >= 40)
			{
				UI_PopupMgr.CreatePopup(
				    SYSMgr_Localize.GetText(1316), 
					SYSMgr_Localize.GetText(1750));
				return;
			}
			
			FriendData data = fr.FindMyFriendData(m_dataIndexList[cellindex]);
			int accID = data.UserData.AccID;
			
			// The cell controller is fetched now and handed to the routine, which updates it when
			// the reply comes.
			TaskCoroutine.StartCoroutine(this, ActComplete, 
				CheerRoutine(accID, view.DragPanel.GetCellViewController<UI2_FriendListCellViewController>(cellindex)));
			
		}
		
	}
	
	/// <summary>
	/// On success the manager records the cheer and the cell's cheer UI is turned on; on any other
	/// result the manager is told it failed and the cell is left alone.
	/// </summary>
	private IEnumerator CheerRoutine(int accID, UI2_FriendListCellViewController view)
	{
		SYSMgr_Friend fr = GameMgr.Instance.Friend;
		
		using(RequestAsync reqAsync = GameMgr.Instance.Friend.RequestCheer(accID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
				
			if(reqResult == 1)
			{
				fr.CheerSucess(accID);
				view.View.SetCheerUI(true);
			}
			else
			{
				fr.CheerFail(accID);
			}
		}
	}
	
	/// <summary>
	/// Blanks the detail panel right away so the previous friend's data isn't shown while the new
	/// info loads; the parameterless overload fills it when the request completes.
	/// </summary>
	private void Set_FreindInfo(int accID)
	{
		UI2_Friend_ListTabView view = m_view.TabList[3].View.GetComponent<UI2_Friend_ListTabView>();
		
		view.SetViewData(string.Empty, 0, 0, 0, string.Empty, 0, 0);
		
		GameMgr.Instance.RequestWait(Set_FreindInfo, GameMgr.Instance.Player.RequestOtherUserInfo(accID));
	}
	
	
	/// <summary>
	/// Reads the info that RequestOtherUserInfo stored on the player manager.
	/// </summary>
	private void Set_FreindInfo()
	{
		UI2_Friend_ListTabView view = m_view.TabList[3].View.GetComponent<UI2_Friend_ListTabView>();
		
		
		UserBasicInfo info = GameMgr.Instance.Player.OtherUserInfo;
		
		string bigFish;
		// A fish base code of 0 means no recorded fish, so its name stays empty.
		if(info.m_bigFishData.fishBasecode == 0)
		{
			bigFish = string.Empty;
		}
		else
		{
			FishBaseData fishData = GameMgr.Instance.Database.FindData<FishBaseData>(info.m_bigFishData.fishBasecode);
			bigFish = fishData.GetTextData();
		}
		
		int hourDiff = (int)(Define.GetCurrentTime().ToLocalTime() - info.LastAccessLocalTime).TotalHours;
		view.SetViewData(info.m_nickName, (int)info.m_level, info.m_licence, hourDiff, bigFish, info.m_bigFishData.length, info.m_bigFishData.weight);
		
		view.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(info.acc_id));
	}
	
	
	#endregion
	
	/// <summary>
	/// Only starts loading when the view is not already active.
	/// </summary>
	public void Show()
	{
		if(m_view.gameObject.activeSelf == true)
		{
			return;
		}
		
		StartCoroutine(ShowRoutine());
	}
	/// <summary>
	/// The three results are not checked; each request is awaited in turn before the profile images
	/// for ids collected since AccID_PushStart are requested.
	/// </summary>
	private IEnumerator ShowRoutine()
	{
		Myutility.AccID_PushStart();		
		
		using(RequestAsync reqAsync = GameMgr.Instance.Friend.RequestProposeList())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
			}
		}
		
		using(RequestAsync reqAsync = GameMgr.Instance.Friend.RequestFriendList())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
			}
		}
		
		using(RequestAsync reqAsync = GameMgr.Instance.Friend.RequestInviteInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if(reqResult == 1)
			{
			}
		}
		
		
		yield return StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd()));
		
		// Opens the invite tab when it exists, otherwise the add tab.
		if(ACTINDEX != 3)
		{
			if(IsTabInvate())
			{
				m_tabViewController.Act_Tab(0);
			}
			else
			{
				m_tabViewController.Act_Tab(1);
			
			}
		}
		else if(ACTINDEX == 3)
		{
			
		}
		
		
		
		// The stack push and activation come after all loading, and input is enabled only once the
		// forward animation has started.
		Uimgr.PushUIStack(ViewCode);
		
		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play( m_view.animation , AnimationOrTween.Direction.Forward);
		
		IsActiveAble = true;
	}
	
	/// <summary>
	/// Input is blocked before the reverse animation so buttons don't respond while it plays;
	/// DeActive runs when it ends.
	/// </summary>
	public void Hide()
	{
		if(m_view.gameObject.activeSelf == false)
		{
			return;
		}
		
		IsActiveAble = false;
		
		ActiveAnimation.Play( m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	/// <summary>
	/// Deactivates the view and tells the UI manager that hiding is done.
	/// </summary>
	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		
		Uimgr.HideComplete(ViewCode);
	}
	
	/// <summary>
	/// Runs the current tab's ActTab again, refetching its data where that tab requests any.
	/// </summary>
	public override void UIRefresh()
	{
		ActTab(m_tabViewController.CurrentSelected);
	}
	
	/// <summary>
	/// Back goes through the top bar's back action.
	/// </summary>
	public override void Back()
	{
		m_topViewController.Act_Back(null);
	}

}
