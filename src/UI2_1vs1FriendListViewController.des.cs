/*
 * Shows a list of friends who can be invited to a one-on-one match. ShowViewData stores the
 * calling object and starts a coroutine that requests the friend list and profile image URLs. It
 * then fills the draggable panel from the friend manager's filtered IDs. If any friend remains,
 * the view is shown through Uimgr; otherwise a popup appears. Tapping a cell with code 0 sends an
 * invite, sends InviteComplete to the stored caller and hides the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_1vs1FriendListViewController : MonoUI2,UI2_Move 
{
	[SerializeField] UI2_1vs1FriendListView m_view = null;
	GameObject m_parent = null;
	/// <summary>
	/// Friend account keys in panel order; SetCell and Act_Cell turn a cell index into a key by
	/// indexing this list.
	/// </summary>
	List<int> m_datalist = new List<int>();


	public override void Init()
	{
		UIEventListener.Get(m_view.BtnClose).onClick = Act;
		Myutility.SafeActive(m_view.gameObject,false);
	} 

	void Act(GameObject g)
	{
		// Clicks are ignored until Show sets IsActiveAble, and again once Hide clears it.
		if(!IsActiveAble)
		{
			return;
		}

		if(g == m_view.BtnClose)
		{
			Uimgr.HideUI(ViewCode,false);
		}
	}

	public override bool ViewActiveSelf
	{
		get{ return m_view.gameObject.activeSelf;}
	}

	IEnumerator ListRequest()
	{
		Myutility.AccID_PushStart();
		using (RequestAsync reqAsync = GameMgr.Instance.Friend.RequestFriendList())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			
			if (reqResult != NetworkManager.eResult.SUCCESS.GetHashCode())
			{

			}
		}
		
		// The profile image request finishes before cells are built, so SetCell can read each
		// friend's URL.
		yield return StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd(),null));

		Act_MakeCell();

		// The count comes from Act_MakeCell just above, so the choice between the view and the
		// popup reflects the fresh list.
		if(m_datalist.Count != 0)
		{
			Uimgr.ShowUI(ViewCode,null);
		}
		else
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1150),SYSMgr_Localize.GetText(1406) );
		}
	}

	public void ShowViewData(GameObject g)
	{
		m_parent =g;
		StartCoroutine(ListRequest());
	}

	void Act_MakeCell()
	{
		// Rebuilt from scratch on each call, so UIRefresh does not duplicate entries.
		m_datalist.Clear();
		m_datalist.AddRange(GameMgr.Instance.Friend.GetListMyFriendListWithOnlineStateAndMinLevel(15));

		int num = m_datalist.Count;

		// With no friends the panel is not initialised; ListRequest then shows the popup instead
		// of the view.
		if(num == 0)
			return ;

		m_view.DragPanel.Init2(num,SetCell,Act_Cell);
	}

	void SetCell(GameObject item,int index)
	{
		UI2_Battle_1vs1_ListCellViewController cell = item.GetComponent<UI2_Battle_1vs1_ListCellViewController> ();
		
		cell.CellIndex = index;
		
		UserSimpleData data =  GameMgr.Instance.Friend.FindMyFriendSimpleData(m_datalist[index]);

		string nickname = data.NickName;
		int playcount = data.Licence;
		int playlevel = data.Level;
		
		cell.View.SetViewData(nickname,playcount,playlevel);
		cell.View.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(data.AccID));
	}

	void Act_Cell(int cellindex,int code)
	{
		if(code ==0 )
		{
			UserSimpleData data =  GameMgr.Instance.Friend.FindMyFriendSimpleData(m_datalist[cellindex]);
			// The invite goes to the account ID looked up from the tapped cell's key; codes other
			// than 0 do nothing.
			StartCoroutine(Invite(data.AccID));
		}
	}


	IEnumerator Invite(int accID)
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestInvintFriend(accID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			
			if (reqResult != NetworkManager.eResult.SUCCESS.GetHashCode())
			{

			}
		}

		// m_parent is only set by ShowViewData, so an invite must follow that call.
		m_parent.SendMessage("InviteComplete");
		Uimgr.HideUI(ViewCode,false); 
	}
	#region MOVE
	public void Show()
	{
		if( m_view.gameObject.activeSelf )
		{	return;}

		m_view.gameObject.SetActive(true);
		
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		
		IsActiveAble = true;
	}
	
	
	public void Hide()
	{
		if( !m_view.gameObject.activeSelf )
		{	return;}
		
		IsActiveAble = false;
		
		// DeActive runs when the reverse animation ends, so Uimgr.HideComplete is reported only
		// after the view has animated out.
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}
	#endregion

	public override void UIRefresh()
	{
		Act_MakeCell();
	}
	
	public override void Back()
	{
		
	}
}
