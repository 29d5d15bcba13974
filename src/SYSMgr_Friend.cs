/*
 * Holds the player's friend list and the proposed, received and searched user lists, all filled by
 * server responses. Request methods build a message with CMsg and send it through RequestAsync;
 * the paired Response method reads the result byte first and only on success replaces the local
 * list from the payload, so a failed reply keeps the old data. The GetList methods return arrays
 * of indices into those lists, built in the shared m_result buffer, and the Find and Remove
 * methods take those indices back. Daily invite counts and cheer flags are cached the same way and
 * checked locally by IsInviteAble, GetTodayRemainInviteCountWithType and IsCheer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SYSMgr_Friend : MonoBehaviour
{
	public enum eType
	{
		PROPOSELIST = 0,
		RECIEVELIST,
		SEARCHLIST
	}

	/// <summary>
	/// IsAddFriend turns false once the friend list holds this many entries.
	/// </summary>
	public const int  MAXFRIEND = 40 ;

	List<ExFriendData> m_myFriendList = new List<ExFriendData>();
	/// <summary>
	/// Read by GetListProposeFriendList as ascending indices into m_proposeFriendList to leave out.
	/// </summary>
	List<int> m_exceptionList = new List<int>();

	List<UserSimpleData> m_proposeFriendList = new List<UserSimpleData>();
	List<UserSimpleData> m_searchFriendList = new List<UserSimpleData>();
	List<UserSimpleData> m_recieveFriendList = new List<UserSimpleData>();

	private bool m_isSearch = false ;

	/// <summary>
	/// Shared scratch list reused by every GetList method; each call clears it and returns a fresh
	/// array copy.
	/// </summary>
	List<int> m_result = new List<int>();


	public int _totalInviteCount;             // 누적 초대한 총 갯수
	int _todayFBCount;                        // 오늘 FB 초대 건수
	int _todayEmailCount;                     // 오늘 EMail 초대 건수
	int _todaySMSCount;                       // 오늘 SMS 초대 건수
	int _todayLineCount;                      // 오늘 LINE 초대 건수
	List<CheerInfo> _cheerInfoList = new List<CheerInfo>();            // 오늘 응원 정보 List
	int _todayTotalCheerCount;                // 오늘 총 응원 건수

	public int TodayTotalCheerCount { get { return _todayTotalCheerCount; } }
	
	public List<UserSimpleData> SearchFriendList
	{
		get{ return m_searchFriendList ; }
	}
	
	public int MyFriendListCount
	{
		get{ return m_myFriendList.Count ; }
	}
	

	public bool IsAddFriend
	{
		get{ return  MyFriendListCount >= MAXFRIEND ? false : true ; }
	}

	public void Init()
	{
		// Registers ResponseFriendProposeAlert so new friend requests raise the friend alert
		// count.
		RegistAlertRequest();
	}
	
	private void RegistAlertRequest()
	{		
		NetworkManager.RegistAlertReqest( REQUEST.CHECK_NEW_FRIENDREQ, ResponseFriendProposeAlert);
	}
	
	
	/// <summary>
	/// Leaves the search list, invite counts and cheer data untouched.
	/// </summary>
	public void Reset()
	{
		m_myFriendList.Clear();
	
		m_proposeFriendList.Clear();
		m_recieveFriendList.Clear();
		
		m_result.Clear();
	}
	
	public int[] GetListMyFriendList()
	{		
		// Collects every friend index except an entry holding the player's own account.
		m_result.Clear();

		int max = m_myFriendList.Count;
		
		for( int i = 0; i < max; ++i )
		{			
			if(m_myFriendList[i].UserData.AccID == GameMgr.Instance.Player.AccID)
			{
				continue ;
			}

			m_result.Add(i);
		}
		
		return m_result.ToArray();
	}
	
	public int[] GetListMyFriendListWithOnlineState()
	{		
		m_result.Clear();
		
		int max = m_myFriendList.Count;
		
		for( int i = 0; i < max; ++i )
		{			
			if(m_myFriendList[i].UserData.AccID == GameMgr.Instance.Player.AccID)
			{
				continue ;
			}
			
			// A UserState of 0 is skipped, keeping states 1 and 2 from the field's comment.
			if(m_myFriendList[i].UserState == 0 )
			{
				continue ;
			}

			m_result.Add(i);
		}
		
		return m_result.ToArray();
	}		

	public int[] GetListMyFriendListWithOnlineStateAndMinLevel( int minLevel)
	{
		m_result.Clear();
		
		int max = m_myFriendList.Count;
		
		for( int i = 0; i < max; ++i )
		{			
			if(m_myFriendList[i].UserData.AccID == GameMgr.Instance.Player.AccID)
			{
				continue ;
			}
			
			if(m_myFriendList[i].UserState == 0 )
			{
				continue ;
			}

			if( m_myFriendList[i].UserData.Level < minLevel )
			{
				continue ; 
			}
			m_result.Add(i);
		}
		
		return m_result.ToArray();
	}	

	public int[] GetListMyFriendListInGameSortByWinPointAddMe()
	{		
		m_result.Clear();
		int max = m_myFriendList.Count;

		for( int i = 0; i < max; ++i )
		{	
			m_result.Add(i);
		}
		
		// The trailing -1 is not an index into m_myFriendList, so callers must handle it apart
		// from the real entries.
		m_result.Add(-1);
		
		return m_result.ToArray();		
	}
	
	public int[] GetListMyFriendListInGameSortByWinPoint()
	{		
		m_result.Clear();
		
		int max = m_myFriendList.Count;
		int myAccID = GameMgr.Instance.Player.AccID ;
		for( int i = 0; i < max; ++i )
		{	
			int accID = m_myFriendList[i].UserData.AccID ;
			
			if( myAccID == accID )
			{
				continue ;
			}
			
			if( m_myFriendList[i].UserState != 0 )
			{
				m_result.Add(i);
			}
		}
		
		return m_result.ToArray();		
	}	

	public int[] GetListProposeFriendList()
	{
		m_result.Clear();
		
		int max = m_proposeFriendList.Count;
		
		int idx = 0 ;
		
		// Exceptions apply only when not searching and the list is non-empty.
		bool isException = m_isSearch==false && m_exceptionList.Count >0 ? true : false ;
		
		for( int i = 0; i < max; ++i )
		{
			if(isException)
			{
				// Only the next pending exception is compared, so the exception list must be
				// sorted ascending: exceptions [1,3] over five entries walk 0 added, 1 skipped, 2
				// added, 3 skipped and exceptions finished, 4 added, giving [0,2,4].
				if(m_exceptionList[idx] == i)
				{
					++idx ;
					
					if( idx >= m_exceptionList.Count)
					{
						isException = false ;
					}

					continue ;
				}
			}
			
			m_result.Add(i);
		}
		
		return m_result.ToArray();
	}

	public int[] GetListSearchFriendList()
	{
		m_result.Clear();
		
		int max = m_searchFriendList.Count;
		
		for( int i = 0; i < max; ++i )
		{
			m_result.Add(i);
		}
		
		return m_result.ToArray();			
	}
	
	public int[] GetListRecieveFriendList()
	{
		m_result.Clear();
		
		int max = m_recieveFriendList.Count;
		
		for( int i = 0; i < max; ++i )
		{
			m_result.Add(i);
		}
		
		return m_result.ToArray();
	}


	/// <summary>
	/// Expects m_myFriendList sorted by WinPoint, highest first, and gives tied entries the same
	/// rank.
	/// </summary>
	public int GetFriendRank( int listIndex )
	{
		int rank = 1 ;
		if( listIndex == 0 )
		{
			return rank ;
		}


		int winPoint = m_myFriendList[listIndex].UserData.WinPoint;
		int listIndexOffset = listIndex-1;

		// Walks back to the nearest earlier entry with a higher WinPoint and ranks just after it:
		// for points [500,300,300,100], index 2 finds index 0 and gets rank 2, index 3 finds index
		// 2 and gets rank 4; if none is higher the rank stays 1.
		for( int i = listIndexOffset;i >= 0; --i )
		{			
			int prevWinPoint = m_myFriendList[i].UserData.WinPoint;
			if( winPoint < prevWinPoint )
			{
				rank = i+2;
				break;
			}
		}
		return rank ;
	}

	public int GetTodayRemainInviteCountWithType( int type )
	{
		// Type 1 allows 10 a day against _todayFBCount; types 2 to 4 allow 1 each against the
		// email, SMS and LINE counts; any other type returns 0.
		if( type == 1 )
		{
			return Mathf.Max(0, 10 - _todayFBCount);
		}
		else if( type == 2 )
		{
			return Mathf.Max(0, 1 - _todayEmailCount);
		}
		else if( type == 3 )
		{
			return Mathf.Max(0, 1 - _todaySMSCount);
		}
		else if( type == 4 )
		{
			return Mathf.Max(0, 1 - _todayLineCount);
		}
		
		return 0 ;
	}

	public bool IsInviteAble( int type)
	{
		// Uses the same limits as GetTodayRemainInviteCountWithType; unknown types are never
		// invitable.
		if( type == 1 )
		{
			return _todayFBCount < 10 ? true : false;
		}
		else if( type == 2 )
		{
			return _todayEmailCount < 1 ? true : false;
		}
		else if( type == 3 )
		{
			return _todaySMSCount < 1 ? true : false;
		}
		else if( type == 4 )
		{
			return _todayLineCount < 1 ? true : false;
		}
		
		return false ;
	}
	
	public bool IsMyFriend(int accID)
	{
		int max = m_myFriendList.Count;
		
		for( int i = 0; i < max; ++i )
		{	
			if( m_myFriendList[i].UserData.AccID == accID)
			{
				return true;
			}
		}
		
		return false ;
	}

	public UserSimpleData FindFriendData( eType type, int index )
	{		
		// Any type other than the propose and receive lists reads the search list.
		switch( type )
		{
			case eType.PROPOSELIST:				
				return m_proposeFriendList[index];
			case eType.RECIEVELIST:
				return m_recieveFriendList[index];
			default:
				return m_searchFriendList[index];
		}		
	}
	
	public FriendData FindMyFriendData( int index )
	{
		return m_myFriendList[index] ;		
	}
	
	public UserSimpleData FindMyFriendSimpleData( int index )
	{			
		return m_myFriendList[index].UserData ;		
	}	

	public void RemoveProposeListIndex( int index)
	{
		m_proposeFriendList.RemoveAt(index);
	}
	
	public void RemoveSearchListIndex( int index)
	{
		m_searchFriendList.RemoveAt(index);
	}

	public void RemoveFriendList(int accID)
	{
		int max = m_myFriendList.Count;
		
		// Removes only the first entry with the account ID.
		for( int i = 0; i < max; ++i )
		{	
			if( m_myFriendList[i].UserData.AccID == accID)
			{
				m_myFriendList.RemoveAt(i);
				break ;
			}
		}		
	}
	
	public void RemoveReciveFriendList( int index)
	{
		m_recieveFriendList.RemoveAt(index);
	}

    #region Cheer
    public bool IsCheer(int accID)
    {
        // True only when an entry for the account exists and its flag is nonzero.
        if (_cheerInfoList == null)
        {
            return false;
        }

        for (int i = 0, imax = _cheerInfoList.Count; i < imax; ++i)
        {
            if (_cheerInfoList[i]._accID == accID)
            {
                return _cheerInfoList[i]._isCheer == 0 ? false : true;
            }
        }

        return false;
    }

    public void CheerSucess(int accID)
    {
        // Every matching entry is marked and adds one to the day's total.
        for (int i = 0, imax = _cheerInfoList.Count; i < imax; ++i)
        {
            if (_cheerInfoList[i]._accID == accID)
            {
                _cheerInfoList[i].Cheer();
                ++_todayTotalCheerCount;
            }
        }
    }

    public void CheerFail(int accID)
    {
        // Marks the entry as cheered without raising the day's total.
        for (int i = 0, imax = _cheerInfoList.Count; i < imax; ++i)
        {
            if (_cheerInfoList[i]._accID == accID)
            {
                _cheerInfoList[i].Cheer();
            }
        }
    }

    #endregion//Cheer

    #region Invite

    public RequestAsync RequestInviteInfo()
    {
        int reqCode = REQUEST.GET_INVITE_INFO;

        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(reqCode, reqID);
        CMsg.PushStop();

        byte[] sendMsg = CMsg.GetMsg();

        // The day counts are written only by this response handler, so they refresh only when this
        // request is sent again.
        return RequestAsync.SendAsync(SeverType.GAME, reqCode, reqID, sendMsg, ResponseInviteInfo);
    }

    int ResponseInviteInfo()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        if (REQUEST.RESULT_OK == result)
        {
            // Read order must match the server: total, then the FB, email, SMS and LINE counts for
            // today.
            _totalInviteCount = CMsg.ReadInt();

            _todayFBCount = CMsg.ReadInt();
            _todayEmailCount = CMsg.ReadInt();
            _todaySMSCount = CMsg.ReadInt();
            _todayLineCount = CMsg.ReadInt();
        }

        return result;
    }

    public RequestAsync RequestInviteIncreaseCount(int type, int count)
    {
        int reqCode = REQUEST.REQ_INVITE_INCREASE_COUNT;

        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(reqCode, reqID);
        CMsg.Write(type);
        CMsg.Write(count);
        CMsg.PushStop();

        byte[] sendMsg = CMsg.GetMsg();

        // Sent without a response handler, so the cached day counts are not changed by this call.
        return RequestAsync.SendAsync(SeverType.GAME, reqCode, reqID, sendMsg);
    }

    #endregion //Invite

    public RequestAsync RequestProposeList()
	{	
		int reqCode = REQUEST.REQ_FRIEND_PROPOSELIST;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg,ResponseProposeList);	
	}
	
	
	int ResponseProposeList( ) 
	{
		CMsg.PopStart();
		byte result = CMsg.ReadByte();
		 
		if( REQUEST.RESULT_OK == result )
		{
			// The list is cleared only after a success result, and each unpacked account ID is
			// passed to Myutility.AccID_Push.
			short count = CMsg.ReadShort();

			m_proposeFriendList.Clear();
			for( int i = 0; i < count; ++i)
			{
				m_proposeFriendList.Add(new UserSimpleData().UnPack());
				Myutility.AccID_Push(m_proposeFriendList[i].AccID);
			}
		}
		
		return result ; 
	}	

	public IEnumerator NetRequestProposeFriendAdd( int accID, bool isSearchFriend )
	{
		using (RequestAsync reqAsync = RequestProposeFriendAdd(accID))
		{
			// Waits for the reply; on any non-OK result the coroutine ends without touching the
			// local lists.
			yield return NetworkManager.WaitRequest(reqAsync);

			int reqResult = reqAsync.GetResult();

            if (reqResult != REQUEST.RESULT_OK)
			{
				yield break;
			}
		}
		
		// On success, removes the first matching entry from the search list or the propose list,
		// chosen by the flag.
		if( isSearchFriend )
		{
			int max = m_searchFriendList.Count;

			for( int i = 0; i < max; ++i)
			{
				if(m_searchFriendList[i].AccID == accID)
				{				
					RemoveSearchListIndex(i);
					break ;
				}			
			}	
		}
		else
		{
			int max = m_proposeFriendList.Count;

			for( int i = 0; i < max; ++i)
			{
				if(m_proposeFriendList[i].AccID == accID)
				{				
					RemoveProposeListIndex(i);
					break ;
				}			
			}	
		}
	}
	
	public RequestAsync RequestProposeFriendAdd( int accID )
	{	
		int reqCode = REQUEST.REQ_FRIEND_PROPOSEADD;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
        CMsg.Write(accID);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg,ResponseProposeFriendAdd );	
		
	}

	int ResponseProposeFriendAdd( )
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		
		if( result != REQUEST.RESULT_OK )
		{
			// Every non-OK code shows a popup, with 4 to 7 mapped to their own messages and
			// unknown codes going to the system error popup.
			switch( result )
			{
			case REQUEST.RESULT_DBERR:								
				GameMgr.Instance.AlertNetDBErrorPopup();
				break;
			case 4: // 사용자 정보가 없다
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1515), 0);
				break;
			case 5: // 이미 요청중이다
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1516), 0);
				break;
			case 6: // 이미 친구입니다
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1517), 0);
				break;
			case 7: // 범위를 벗어난 요청입니다
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1518), 0);
				break;
			default:
				GameMgr.Instance.AlertSystemErrorPopup(result);
				break;
			}
		}
		
		return result ;
	}

	public RequestAsync RequestSearchFriend( string text )
	{	
		int reqCode = REQUEST.REQ_FRIEND_SERCHBYTEXT;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
		CMsg.Write(text);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg,ResponseSearchFriend);	
	}
	
	
	int ResponseSearchFriend( )
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();

        if (REQUEST.RESULT_OK == result)
		{
			// Replaces the search list only on success, in the same way as the propose list.
			short count = CMsg.ReadShort();			
			
			m_searchFriendList.Clear();
			for( int i = 0; i < count; ++i )
			{
				m_searchFriendList.Add(new UserSimpleData().UnPack());
				Myutility.AccID_Push(m_searchFriendList[i].AccID);
			}
		}
		
		return result ;  
	}
	
	public RequestAsync RequestAllowWaitingList()
	{	
		int reqCode = REQUEST.REQ_FRIEND_ALLOWWAITINGLIST;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg,ResponseAllowWaitingList);	
	}
	
	int ResponseAllowWaitingList( )//ok
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		
        if (REQUEST.RESULT_OK == result)
		{
			short count = CMsg.ReadShort();			
			
			m_recieveFriendList.Clear();
			for( int i = 0; i < count; ++i )
			{				
				m_recieveFriendList.Add(new UserSimpleData().UnPack());
				Myutility.AccID_Push(m_recieveFriendList[i].AccID);
			}
		}
		
		return result ; 
	}	

	public RequestAsync RequestAddAllow( int accID )
	{	
		int reqCode = REQUEST.REQ_FRIEND_ADDALLOW;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
        CMsg.Write(accID);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg,ResponseAddAllow );			
	}
	
	int ResponseAddAllow( )//ok
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		
		if( result != REQUEST.RESULT_OK )
		{
			// Codes other than those listed also fall to the system error popup.
			switch( result )
			{
			case REQUEST.RESULT_ERR:		
				GameMgr.Instance.AlertSystemErrorPopup(result);
				break;
			case REQUEST.RESULT_DBERR:				
				GameMgr.Instance.AlertNetDBErrorPopup();
				break;
			case 5://겟 프렌드 레벨 에러
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1520), 0);				
				break;
			case 6://최대 등록치를 넘음
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1521), 0);
				break;
			default:
				GameMgr.Instance.AlertSystemErrorPopup(result);
				break;
			}
		}
		
		return result ; 
	}	

	public RequestAsync RequestAddReject( int accID )
	{	
		int reqCode = REQUEST.REQ_FRIEND_ADDREJECT;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
        CMsg.Write(accID);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg,ResponseAddReject );	
	}
	
	int ResponseAddReject( )
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();

		return result ;
	}	
	
	public RequestAsync RequestFriendList()
	{	
		int reqCode = REQUEST.REQ_FRIEND_LIST;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg,ResponseFriendList);	
	}
	
	int ResponseFriendList( )//ok
	{
		CMsg.PopStart();		
		byte result = CMsg.ReadByte();
		 
        // Each entry is unpacked as an ExFriendData, reading the user fields before state, last
        // access and rank.
        if (result == REQUEST.RESULT_OK)
		{
			short count = CMsg.ReadShort();			
			
			m_myFriendList.Clear();

			for( int i = 0; i < count; ++i )
			{			
				m_myFriendList.Add(new ExFriendData().UnPack());
				Myutility.AccID_Push(m_myFriendList[i].UserData.AccID);
			}
		}
		
		return result ; 
	}	

	public RequestAsync RequestFriendRemove( int accID )
	{	
		int reqCode = REQUEST.REQ_FRIEND_REMOVE;
		
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(reqCode,reqID);
        CMsg.Write(accID);
		CMsg.PushStop();
		
		byte[] sendMsg = CMsg.GetMsg();
		
		// Sent without a response handler, so the local friend list must be updated separately,
		// for example through RemoveFriendList.
		return RequestAsync.SendAsync(SeverType.GAME,reqCode, reqID, sendMsg );	
	}
	
	int ResponseFriendProposeAlert( )//ok
	{		
		CMsg.PopStart();	
		byte result = CMsg.ReadByte();
		// Each successful alert adds one to the friend alert count.
		if( result == REQUEST.RESULT_OK )
		{			
			NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.FRIEND, 1);
		}
		return result ;
	}	
    #region Cheer

    public RequestAsync RequestCheerInfoList()
    {
        int reqCode = REQUEST.REQ_CHEER_INFO_LIST;

        int reqId = RequestAsync.GetREQID();

        CMsg.PushStart(reqCode, reqId);
        CMsg.PushStop();

        byte[] sendMsg = CMsg.GetMsg();

        return RequestAsync.SendAsync(SeverType.GAME, reqCode, reqId, sendMsg, ResponseCheerInfoList);
    }

    int ResponseCheerInfoList()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        if (REQUEST.RESULT_OK == result)
        {
            // The total is read before the short entry count; the list is replaced only on
            // success.
            _todayTotalCheerCount = CMsg.ReadInt();

            // null은 없다.null이면 서비스 점검을 해야 한다.
            int count = CMsg.ReadShort();
            _cheerInfoList.Clear();
            for (int i = 0, imax = count; i < imax; ++i)
            {
                _cheerInfoList.Add( new CheerInfo().UnPack() );
            }
        }

        return result;
    }

    public RequestAsync RequestCheer(int accID)
    {
        int reqCode = REQUEST.REQ_CHEER;

        int reqId = RequestAsync.GetREQID();

        CMsg.PushStart(reqCode, reqId);
        CMsg.Write(accID);
        CMsg.PushStop();

        byte[] sendMsg = CMsg.GetMsg();

        return RequestAsync.SendAsync(SeverType.GAME, reqCode, reqId, sendMsg, ResponseCheer);
    }

    int ResponseCheer()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        return result;
    }

    #endregion//Cheer
}

public class UserSimpleData
{
	int m_accID ;
	public int AccID
	{
		get{ return m_accID ; }
	}
	
	string m_nickName ;
	public string NickName
	{
		get{ return m_nickName ; }
	}

	int m_winPoint ;
	public int WinPoint
	{
		get{ return m_winPoint ; }
	}	
	
	int m_level ;
	public int Level
	{
		get{ return m_level ; }
	}		

	int m_licence ;
	public int Licence
	{
		get{ return m_licence ; }
	}	

	/// <summary>
	/// Fills the fields from the local player, giving the same shape as an unpacked entry.
	/// </summary>
	public UserSimpleData MyData()
	{
		PlayerMgrScript playerMgr = GameMgr.Instance.Player;
		m_accID = playerMgr.AccID ;
		m_nickName = playerMgr.GetNickName();
		m_winPoint = playerMgr.GetWinPoint() ;
		m_level = playerMgr.Level ;
		m_licence = playerMgr.GetLicence();
		return this ;
	}

	/// <summary>
	/// Read order must match the server: int account ID, string nickname, int win points, int
	/// level, short licence.
	/// </summary>
	public UserSimpleData UnPack()
	{		
		m_accID = CMsg.ReadInt();
		m_nickName = CMsg.ReadString();	
		m_winPoint = CMsg.ReadInt();
		m_level = 1 ;
		m_licence = 1 ;
		m_level = CMsg.ReadInt();
		m_licence = CMsg.ReadShort();
		return this ;
	}
}
public class FriendData
{
	protected UserSimpleData m_userData ;
	public UserSimpleData UserData
	{
		get{ return m_userData ; }
	}
	
	/// <summary>
	/// GetListMyFriendListWithOnlineState and similar methods drop entries whose state is 0.
	/// </summary>
	protected byte m_userState;//0 접속안함, 1 접속중,2 게임중
	public byte UserState
	{
		get{ return m_userState ; }
	}

	protected short m_lastAcessYear ;
	public short LastAcessYear
	{
		get{ return m_lastAcessYear ; }
	}
	
	protected short m_lastAcessMonth ;
	public short LastAcessMonth
	{
		get{ return m_lastAcessMonth ; }
	}	
	
	protected short m_lastAcessDay ;
	public short LastAcessDay
	{
		get{ return m_lastAcessDay ; }
	}		

	public DateTime LastAccessLocalTime
	{
		// Built with unspecified kind, so ToLocalTime treats the stored parts as UTC; the DateTime
		// constructor throws when a part is out of range, such as month 0 on a fresh object.
		get {return new DateTime(m_lastAcessYear,m_lastAcessMonth,m_lastAcessDay, m_lastAcessHour, 0, 0).ToLocalTime();}
	}

	protected short m_lastAcessHour ;	
	protected int m_rank ;
	
	public FriendData()
	{
	}
	
	/// <summary>
	/// Reuses the existing UserSimpleData if one is present, then reads state, four last-access
	/// shorts and an int rank in that order.
	/// </summary>
	public FriendData UnPack()
	{
		if( m_userData == null)
		{
			m_userData = new UserSimpleData();
		}

		m_userData.UnPack();
		
		m_userState = CMsg.ReadByte();
		m_lastAcessYear = CMsg.ReadShort();
		m_lastAcessMonth = CMsg.ReadShort();
		m_lastAcessDay = CMsg.ReadShort();
		m_lastAcessHour = CMsg.ReadShort();
		m_rank = CMsg.ReadInt();
		
		return this ;
	}

	public int GetLastAcessDay()
	{
		int day = 0 ;
		
		DateTime current = Define.GetCurrentTime();
		
		int year = current.Year - m_lastAcessYear ;
		int month = current.Month - m_lastAcessMonth;
		int dayMonth = current.Day - m_lastAcessDay;
		// Approximate days using 365-day years and 30-day months: a month difference of 1 with a
		// day difference of -5 gives 25; a negative total becomes 0.
		day = (year*365)+(month*30)+dayMonth;
		if( day < 0 )
		{
			day = 0;
		}
		
		return day ;
	}	
}

public class ExFriendData : FriendData
{
	private string m_facebookID ;
	public string FacebookID
	{
		get{ return m_facebookID ; }
	}
	
	public ExFriendData()
		:base()
	{
	}
	
	/// <summary>
	/// Hides the base UnPack to return the derived type; it reads nothing beyond the base fields.
	/// </summary>
	public new ExFriendData UnPack()
	{
		base.UnPack();		
		
		
		return this ;
	}
}
public class CheerInfo
{
    public int _accID;
    /// <summary>
    /// Nonzero means already cheered today; IsCheer reads it and Cheer sets it to 1.
    /// </summary>
    public byte _isCheer;

    public CheerInfo UnPack()
    {
        // Reads an int account ID, then a byte flag.
        _accID = CMsg.ReadInt();
        _isCheer = CMsg.ReadByte();
        return this;
    }

    public void Cheer()
    {
        _isCheer = 1;
    }
}
