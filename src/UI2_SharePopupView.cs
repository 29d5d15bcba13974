using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_SharePopupView : MonoBehaviour
{
	public GameObject _btnFacebookInvite;
	public GameObject _btnLineInveite;
	public GameObject _btnSMSInvite;
	public GameObject _btnClose;

	public UILabel _labelInviteCount;
}

public class UI2_SharePopupViewController : MonoUI2, UI2_Move
{
	[SerializeField]UI2_SharePopupView m_view;
	
	public override void Init ()
	{
		ViewCode = UI2_ViewCode.ShareList;
		ButtonInit();
		// The view starts hidden; Show is what activates it and enables clicks.
		m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf
	{
		get
		{
			return m_view.gameObject.activeSelf;
		}
	}
	
	void ButtonInit()
	{
		// All four buttons share one handler, which tells them apart by comparing the clicked
		// object.
		UIEventListener.Get(m_view._btnClose).onClick = Act;
		UIEventListener.Get(m_view._btnFacebookInvite).onClick = Act;
		UIEventListener.Get(m_view._btnLineInveite).onClick = Act;
		UIEventListener.Get(m_view._btnSMSInvite).onClick = Act;
	}

	void SetData()
	{
		int count = GameMgr.Instance.Friend._totalInviteCount;
		// Fills localized text 2046 with the current invite count as its single argument.
		m_view._labelInviteCount.text = SYSMgr_Localize.TextFormat(2046, new object[]{ count.ToString() });
	}

	void Act(GameObject g)
	{
		if(!IsActiveAble)
			return;

		if(g == m_view._btnClose)	{		Act_Close();	}
		else if(g == m_view._btnFacebookInvite) {	Act_FacebookShare();	}
		else if(g == m_view._btnLineInveite) {	Act_LineShare();	}
		else if(g == m_view._btnSMSInvite) {	Act_SMSShare();	}
	}

	void Act_FacebookShare()
	{
        // Guests return without sharing; only a non-guest login reaches CallShare.
        if (GameMgr.Instance.ILogin.IsGuest() == false)
        {
            GameMgr.Instance.ILogin.CallShare();
        }
        else
        {
            // 페이스북 로그인 안되어 있습니다.
            return; 
        }
	}

	void Act_LineShare()
	{
		// The number passed is the type code that InviteRoutine branches on and that is later sent
		// with the count increase.
		TaskCoroutine.StartCoroutine(this, ActComplete, InviteRoutine(4));
	}

	void Act_SMSShare()
	{
		TaskCoroutine.StartCoroutine(this, ActComplete, InviteRoutine(3));
	}
	
	void Act_Close()
	{
		Uimgr.HideUI(ViewCode);
	}



	/// <summary>
	/// Asks the server for fresh invite info first, then on result 1 checks whether this type may
	/// still raise the count. If it may, the invite is sent and counted. If not, a popup offers to
	/// send it anyway, and its confirm callback passes increaseCount false, so no count request is
	/// made.
	/// </summary>
	IEnumerator InviteRoutine(int type)
	{
		SYSMgr_Friend fr = GameMgr.Instance.Friend;
		using(RequestAsync reqAsync = fr.RequestInviteInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			if(reqResult == 1)
			{
				if(type == 2)
				{
					if(fr.IsInviteAble(type))
						InviteEmail(true);
					else
						UI_PopupMgr.CreatePopup(	SYSMgr_Localize.GetText(1316)	, 
					                        	SYSMgr_Localize.GetText(1710)	, 
					                        	string.Empty					, 
					                        	SYSMgr_Localize.GetText(1495)	, 
					                        	SYSMgr_Localize.GetText(1424)	, 
					                        	() => { InviteEmail(false); }, 
					                        	null						, 0);
				}
				else if(type == 3)
				{
					if(fr.IsInviteAble(type))
						InviteSMS(true);
					else
						UI_PopupMgr.CreatePopup(	SYSMgr_Localize.GetText(1316)	, 
					                        	SYSMgr_Localize.GetText(1710)	, 
					                        	string.Empty					, 
					                        	SYSMgr_Localize.GetText(1495)	, 
					                        	SYSMgr_Localize.GetText(1424)	, 
					                        	() => { InviteSMS(false); }, 
					                        	null						, 0);
				}
				else if(type == 4)
				{
					if(fr.IsInviteAble(type))
						InviteLine(true);
					else
						UI_PopupMgr.CreatePopup(	SYSMgr_Localize.GetText(1316)	, 
					                        	SYSMgr_Localize.GetText(1710)	, 
					                        	string.Empty					, 
					                        	SYSMgr_Localize.GetText(1495)	, 
					                        	SYSMgr_Localize.GetText(1424)	, 
					                        	() => { InviteLine(false); }, 
					                        	null						, 0);
				}
				else{ yield break; }
				
			}			
		}
	}

	void InviteEmail(bool increaseCount)
	{
		// Each invite reads its message texts from a SocialMsgData row fetched by a fixed code.
		SocialMsgData test = GameMgr.Instance.Database.FindData<SocialMsgData>(1500020);
		string shareMessage = test.GetAttribute(SocialMsgData.eStr.Title);
		string invitationLink = test.GetAttribute(SocialMsgData.eStr.Descript);

		SYSMgr_SocialGate.SendMail(shareMessage, invitationLink, shareMessage, string.Empty, null);

		if(increaseCount)
			StartCoroutine(IEInviteCountCommint(1, 2));
	}

	void InviteSMS(bool increaseCount)
	{
		SocialMsgData test = GameMgr.Instance.Database.FindData<SocialMsgData>(1500030);
		string shareMessage = test.GetAttribute(SocialMsgData.eStr.Title);

		SYSMgr_SocialGate.StartShareIntent(shareMessage, shareMessage, "mms");

		if(increaseCount)
			StartCoroutine(IEInviteCountCommint(1, 3));
	}

	void InviteLine(bool increaseCount)
	{
		SocialMsgData test = GameMgr.Instance.Database.FindData<SocialMsgData>(1500040);
		string shareMessage = test.GetAttribute(SocialMsgData.eStr.Title);
		Application.OpenURL(string.Format("{0}{1}", "line://msg/text/", shareMessage));
		
		if(increaseCount)
			StartCoroutine(IEInviteCountCommint(1, 4));
	}

	IEnumerator IEInviteCountCommint(int count, int type)
	{
		SYSMgr_Friend fr = GameMgr.Instance.Friend;
		// Stays false unless the server answers 1, and in that case the gift loop below runs zero
		// times.
		bool committed = false;
		using(RequestAsync reqAsync = fr.RequestInviteIncreaseCount(type, count))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if(reqResult == 1)
			{
				committed = true;
			}
		}

		// current is the locally held total, and next is the total after this invite. A gift is
		// mailed for each index whose InviteGiftCount value lies in (current, next], and
		// InviteGiftCode at the same index picks the reward row. With current 9, count 1 and
		// thresholds 5, 10, 20, next is 10, so only 10 matches and one gift mail is sent.
		int current = fr._totalInviteCount;
		int next = current + count;
		for(int i = 0, imax = committed ? DataDefine.FRIEND.DATA.InviteGiftCount.Length : 0; i < imax; ++i)
		{
			int inviteCount = DataDefine.FRIEND.DATA.InviteGiftCount[i];
			if(inviteCount > current &&
			   inviteCount <= next)
			{
				int code = DataDefine.FRIEND.DATA.InviteGiftCode[i];
				CheckBonusData giftData = GameMgr.Instance.Database.FindData<CheckBonusData>(code);	// 초대 보상 리스트(체크보너스 master 테이블에서 가져옴)
				int rewardCode = giftData.GetAttribute(CheckBonusData.eInt.RewardCode);
				int rewardCount = giftData.GetAttribute(CheckBonusData.eInt.RewardValue);
				
				// Waiting on each registration keeps the mails in order before the next threshold
				// is checked.
				yield return StartCoroutine(GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.FRIENDINVITE, rewardCode, rewardCount, true));	// 아이템획득 우편함으로 보냄
			}
		}
		
		//  home requestinvite 로 갱신하지않으면, 프렌드구조체 자유유저리스트에 갱신되지않은 유저정보가 들어가있음.
		
		using(RequestAsync reqAsync = fr.RequestInviteInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			if(reqResult == 1)
			{
				SetData();
			}
		}
	}

	public void Show()
	{
		if(m_view.gameObject.activeSelf)
			return;

		SetData();
		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}
	
	public void Hide()
	{
		if(!m_view.gameObject.activeSelf)
			return;

		// IsActiveAble is cleared before the reverse animation so clicks during it are ignored;
		// DeActive runs when it ends.
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	void DeActive(ActiveAnimation anim)
	{
		Uimgr.HideComplete(ViewCode);
		m_view.gameObject.SetActive(false);
	}

	public override void UIRefresh ()
	{
		SetData();
	}
	
	public override void Back()
	{
		// Back goes through Act, so it is also ignored while IsActiveAble is false.
		Act(m_view._btnClose);
	}
}
