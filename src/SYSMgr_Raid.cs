/*
 * Keeps the client's raid state and exchanges raid messages with the battle server. Each Request
 * method builds a message on the static CMsg buffer between PushStart and PushStop, then passes it
 * to RequestAsync.SendAsync with its matching Response handler. That handler reads an error byte
 * first and parses the rest only on ERR_NONE. Responses refill the raid list and rank list or
 * update the single current-raid object, and the lookup methods read those lists by index or id.
 * Init must run before any request or lookup, since it creates the lists and registers the two
 * server-pushed alerts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SYSMgr_Raid : MonoBehaviour 
{
	public enum eRaidState { READY = 0, RESULT = 1, }

	/// <summary>
	/// Holds whichever list arrived last, because both the battle-list and end-list responses clear
	/// and refill it. Indices from GetListRaidWithState point into this list.
	/// </summary>
	List<RaidInfo> m_raidList;
	public RaidInfo CurrentRaid { get { return m_currentRaid; } }
	/// <summary>
	/// Created once in Init and never replaced. Responses, alerts and SetCurrentRaid all write into
	/// this same object, so a reference taken from CurrentRaid sees later updates.
	/// </summary>
	RaidInfo m_currentRaid;
	List<RankListData> m_rankListData;
	
	/// <summary>
	/// Reused scratch buffer for GetListRaidWithState. It is cleared on each call, and the caller
	/// receives a separate array from ToArray.
	/// </summary>
	System.Collections.Generic.List<int> m_result = new System.Collections.Generic.List<int>( );
	
	public static int GetRaidFishCode( int raidCode, int raidType )
	{
		// A raid code with no table row yields 0 instead of a fish code.
		RaidData data = GameMgr.Instance.Database.FindData<RaidData>( raidCode );
		if( data == null ) return 0;
		
		// Only FRIEND selects the friend column. Every other raidType value, including unknown
		// ones, falls through to the guild column.
		if( raidType == (int)eRaidType.FRIEND )
			return data.GetAttribute( RaidData.eInt.Friend_FishCode );
		
		else
			return data.GetAttribute( RaidData.eInt.Guild_FishCode );
	}
	
	#region Raid Action

	/// <summary>
	/// Must run before the request and lookup methods, which dereference the lists and the current
	/// raid created here.
	/// </summary>
	public void Init( )
	{
		RegistRequestAlert();
		m_raidList = new List<RaidInfo>();
		m_rankListData = new List<RankListData>();
		m_currentRaid = new RaidInfo();
	}

	void RegistRequestAlert()
	{
		NetworkManager.RegistAlertReqest((int)NetCmd.RES_RAID_FIND,                     AlertRaidFind);
		NetworkManager.RegistAlertReqest((int)NetCmd.RES_RAID_END,                      AlertRaidEnd);
	}
	
	/// <summary>
	/// Returns list indices, not RaidInfo objects. With states [0, 1, 0] and raidState 0, the
	/// result is [0, 2]. Pass these to GetRaidInfoWithIndex only while the list is unchanged.
	/// </summary>
	public int[] GetListRaidWithState( int raidState )
	{
		m_result.Clear();
		
		RaidInfo instance = null;
		for( int i = 0, max = m_raidList.Count; i < max; ++i )
		{
			instance = m_raidList[ i ];
			if( instance.State != raidState )
				continue;
			
			m_result.Add( i );
		}
		
		return m_result.ToArray();
	}

	/// <summary>
	/// There is no range check, so an index outside the list throws ArgumentOutOfRangeException.
	/// </summary>
	public RaidInfo GetRaidInfoWithIndex( int index )
	{
		return m_raidList[ index ];
	}
	
	/// <summary>
	/// A linear scan that returns the first matching entry, or null when no entry has that id.
	/// </summary>
	public RaidInfo GetRaidInfoWithID( long id )
	{
		RaidInfo instance = null;
		for( int i = 0, max = m_raidList.Count; i < max; ++i )
		{
			instance = m_raidList[ i ];
			if( instance.RaidID == id ) return instance;
		}
		
		return null;
	}
	
	public int GetCountRankList( )
	{
		return m_rankListData.Count;
	}
	
	public RankListData GetRankDataWithIndex( int index )
	{
		return m_rankListData[ index ];
	}
	
	/// <summary>
	/// Returns the first entry with that account id, or null when none matches.
	/// </summary>
	public RankListData GetRankDataWithAccID( int accID )
	{
		for( int i = 0, max = m_rankListData.Count; i < max; ++i )
		{
			if( m_rankListData[ i ].m_accID == accID )
				return m_rankListData[ i ];
		}
		
		return null;
	}
	
	public void SetCurrentRaid( RaidInfo raidInfo )
	{
		// Copies field by field into the existing object instead of swapping the reference. Later
		// edits to raidInfo therefore do not reach CurrentRaid, and holders of CurrentRaid see the
		// new values.
		m_currentRaid.Copy( raidInfo );
	}
	#endregion
	
	#region Request Process	
	/// <summary>
	/// 레이드 진행 중인 목록 요청
	/// </summary>
	public RequestAsync RequestRaidBattleList( )
	{
		int cmd = (int)NetCmd.REQ_RAID_BATTLE_LIST;
		int reqID = RequestAsync.GetREQID();

		// The request has no payload, so PushStop follows PushStart directly.
		CMsg.PushStart(cmd, reqID);

		CMsg.PushStop();

		// The caller can wait on the returned RequestAsync, and ResponseRaidBattleList runs when
		// the reply arrives.
		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), ResponseRaidBattleList, false );
		
		return req;
	}
	
	int ResponseRaidBattleList( )
	{
		// Every reply starts with a one-byte error code, which must be read before anything else.
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		if (error == (int)NetErr.ERR_NONE)
		{
			short count = CMsg.ReadShort();
			
			// Clear comes before setting Capacity because Capacity may not drop below Count. The
			// old entries are discarded even when the new count is 0.
			m_raidList.Clear( );
			m_raidList.Capacity = count;
			
			for( int i = 0; i < count; ++i )
			{
				// UnPack reads each entry in wire order and also resets its reward flag to 0.
				m_raidList.Add( new RaidInfo().UnPack() );
			}
		}
		return error;
	}
	
	/// <summary>
	/// 레이드 종료된 목록 요청
	/// </summary>
	public RequestAsync RequestRaidEndList( )
	{
		int cmd = (int)NetCmd.REQ_RAID_END_LIST;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);

		CMsg.PushStop();

		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), ResponseRaidEndList, false );
		               
        return req;
	}

	int ResponseRaidEndList( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		if (error == (int)NetErr.ERR_NONE)
		{
			short count = CMsg.ReadShort();
			
			m_raidList.Clear( );
			m_raidList.Capacity = count;
			
			for( int i = 0; i < count; ++i )
			{
				// Ended raids carry an extra reward flag after the common fields, so AddUnPack
				// must run right after UnPack on the same entry.
				m_raidList.Add( new RaidInfo().UnPack().AddUnPack() );
			}
		}
		return error;
	}
	
	/// <summary>
	/// 레이드 랭킹 리스트 요청
	/// </summary>
	public RequestAsync RequestRaidBattleRankList( long raidID )
	{
		int cmd = (int)NetCmd.REQ_RAID_BATTLE_RANK_LIST;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);


		CMsg.Write( raidID );
		
		CMsg.PushStop();

		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), ResponseRaidBattleRankList, false );
		
        return req;
	}
	
	int ResponseRaidBattleRankList( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		if (error == (int)NetErr.ERR_NONE)
		{
			// This read is needed to move past the id to the count that follows it.
			long raidID = CMsg.ReadLong();
			
			short count = CMsg.ReadShort();
			
			// Replaces the whole rank list, which GetCountRankList and GetRankDataWithIndex then
			// read.
			m_rankListData.Clear( );
			m_rankListData.Capacity = count;
			
			for( int i = 0; i < count; ++i )
			{
				m_rankListData.Add( new RankListData().UnPack() );
			}
		}
		return error;
	}
	
	/// <summary>
	/// 레이드 보상 받기
	/// </summary>
	public RequestAsync RequestRaidGetReward( long raidID )
	{
		int cmd = (int)NetCmd.REQ_RAID_GET_REWARD;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);
		CMsg.Write(raidID);

		CMsg.PushStop();

		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), ResponseRaidGetReward, false );
	
        return req;
	}
	
	int ResponseRaidGetReward( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		// A successful claim updates no local field here. The caller only sees ERR_NONE in the
		// return value.
		if (error == (int)NetErr.ERR_NONE)
		{ 
			
		}
		else if( error == (int)NetErr.ERR_SYSTEM ) // 알 수 없는 오류
		{
			GameMgr.Instance.AlertSystemErrorPopup( error );
		}
		else if( error == (int)NetErr.NOT_OVER_RAID ) // 레이드 종료 아님
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1811), UI_PopupMgr.POPUP_OK );
		}
		else if( error == (int)NetErr.NOT_WIN_RAID ) // 승리하지 못함, 보상 없음
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1812), UI_PopupMgr.POPUP_OK );
		}
		else if( error == (int)NetErr.ALREADY_GET_REWARD_RAID ) // 이미 보상 받음
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1813), UI_PopupMgr.POPUP_OK );
		}
		else
		{
			GameMgr.Instance.AlertSystemErrorPopup( error );
		}
		return error;
	}
	
	/// <summary>
	/// 레이드 찾기 (초대 동시 요청)
	/// </summary>
	public RequestAsync RequestRaidFind( int raidType )
	{
		int cmd = (int)NetCmd.REQ_RAID_FIND;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);
		
		CMsg.Write(raidType);
		
		CMsg.PushStop();

		// No response handler is passed here. RES_RAID_FIND is handled by the AlertRaidFind
		// registration made in Init.
		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), null, false );
			
        return req;
	}

	int ResponseRaidFind( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		if (error == (int)NetErr.ERR_NONE)
		{
			// On success the current raid's battle count restarts from 0. Any error leaves it
			// unchanged.
			m_currentRaid.MyBattleCount = 0;
		}
		
		return error;
	}

	/// <summary>
	/// 선택한 레이드 참가
	/// </summary>
	public RequestAsync RequestRaidJoin( long raidID )
	{
		int cmd = (int)NetCmd.REQ_RAID_JOIN;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);
		
		CMsg.Write(raidID);
		
		CMsg.PushStop();

		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), ResponseRaidJoin, false );
		
        return req;
	}

	int ResponseRaidJoin( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		if (error == (int)NetErr.ERR_NONE)
		{
			int totalHP = CMsg.ReadInt();
			// The HP sent at join time overwrites whatever CurrentHP held. MaxHP keeps the value
			// set by AlertRaidFind or SetCurrentRaid.
			m_currentRaid.CurrentHP = totalHP;
		}
		else if( error == (int)NetErr.ERR_SYSTEM ) // 알 수 없는 오류
		{
			GameMgr.Instance.AlertSystemErrorPopup( error );
		}
		else if( error == (int)NetErr.NOT_EXIST_RAID ) // 레이드 정보 없음
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1811), UI_PopupMgr.POPUP_OK );
		}
		else if( error == (int)NetErr.NETWORK_DB_ERROR ) // NetDB 오류
		{
			GameMgr.Instance.AlertNetDBErrorPopup();
		}
		else if( error == (int)NetErr.ERR_MANY_PERSON ) // 시도 혹은 공격한 사람이 많음
		{
			// ERR_MANY_PERSON gets the same generic system popup as codes that are not listed.
			GameMgr.Instance.AlertSystemErrorPopup( error );
		}
		else if( error == (int)NetErr.NOT_ENOUGH_ATTACK_COUNT ) // 오늘 초대 받은 횟수가 부족
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1814), UI_PopupMgr.POPUP_OK );
		}
		else if( error == (int)NetErr.RAID_NOT_SAME_GUILD ) // 레이드 상대가 길드원이 아님
		{
			UI_PopupMgr.CreatePopup( SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1815), UI_PopupMgr.POPUP_OK );
		}
		else
		{
			GameMgr.Instance.AlertSystemErrorPopup( error );
		}
		
		return error;
	}

	/// <summary>
	/// 레이드 현재 참가 횟수 요청
	/// </summary>
	public RequestAsync RequestRaidDiscountBattleCount( long raidID )
	{
		int cmd = (int)NetCmd.REQ_RAID_BATTLE_COUNT;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);

		CMsg.Write( raidID );
		
		CMsg.PushStop();

		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), ResponseRaidDiscountBattleCount, false );
		
        return req;
	}
	
	int ResponseRaidDiscountBattleCount( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		if (error == (int)NetErr.ERR_NONE)
		{
			int count = CMsg.ReadInt();
			
            // The server's count replaces MyBattleCount outright rather than being added to it.
            m_currentRaid.MyBattleCount = count;
		}
		return error;
	}

	/// <summary>
	/// 레이드 파티 나가기
	/// </summary>
	public RequestAsync RequestRaidOut( )
	{
		int cmd = (int)NetCmd.REQ_RAID_OUT;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);
		CMsg.PushStop();

		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), null, false );
		
        return req;
	}

	int ResponseRaidOut( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		return error;
	}
	
	/// <summary>
	/// The reply carries the raid's total HP, which replaces CurrentRaid.CurrentHP. HP is never
	/// computed locally by subtracting the damage sent.
	/// </summary>
	public RequestAsync RequestRaidSendDamage( int damage )
	{
		int cmd = (int)NetCmd.REQ_RAID_SEND_DAMAGE;
		int reqID = RequestAsync.GetREQID();

		CMsg.PushStart(cmd, reqID);
		
		CMsg.Write( damage );
		
		CMsg.PushStop();

		RequestAsync req 
			= RequestAsync.SendAsync( SeverType.BATTLE, cmd, reqID, CMsg.GetMsg(), ResponseRaidSendDamage, false );
		
        return req;
	}
	
	int ResponseRaidSendDamage( )
	{
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		if (error == (int)NetErr.ERR_NONE)
		{
			int totalHP = CMsg.ReadInt();
			
			CurrentRaid.CurrentHP = totalHP;
		}
		return error;
	}
	#endregion
	
	#region Request Alert
	int AlertRaidEnd()
	{
		// Reads only the error byte and returns it, so a pushed raid end changes no raid state.
		CMsg.PopStart();

		byte error = CMsg.ReadByte();
		
		return error;
	}
	
	int AlertRaidFind()
	{
		CMsg.PopStart();
		
		// CMsg is read sequentially, so these fields must be read in exactly this order.
		long raidID = CMsg.ReadLong();
		int raidType = CMsg.ReadInt();
		int raidCode = CMsg.ReadInt();
		int currentHP = CMsg.ReadInt();
		int finderAccID = CMsg.ReadInt();
		string finderNickname = CMsg.ReadString();
		
		// CurrentRaid is filled only when the local player is the finder. Alerts for other finders
		// leave it untouched.
		if( finderAccID !=	GameMgr.Instance.Player.AccID )
		{
			
		}
		else
		{
			CurrentRaid.RaidID = raidID;
			CurrentRaid.RaidType = raidType;
			CurrentRaid.RaidCode = raidCode;
			CurrentRaid.CurrentHP = currentHP;
			// Only one HP value is sent, so the starting HP also serves as MaxHP.
			CurrentRaid.MaxHP = currentHP; 
			CurrentRaid.FinderAccID = finderAccID;
			CurrentRaid.FinderNickname = finderNickname;
		}
		
		// Reports ERR_NONE whichever branch was taken.
		return (int)NetErr.ERR_NONE;
	}
	#endregion
}
#region RAID INFO
/// <summary>
/// Holds one raid's fields. UnPack fills it from CMsg (followed by AddUnPack for ended raids), Copy
/// fills it from another instance, and TemplateInit fills it with fixed values. The fill methods
/// return this so calls can be chained, as in new RaidInfo().UnPack().AddUnPack().
/// </summary>
public class RaidInfo
{
	long m_raidID;
	int m_raidType;
	int m_state;
	int m_raidResult;
	int m_raidCode;
	int m_raidLevel;
	long m_startRaidTime;
	long m_endRaidTime;
	int m_maxHP;
	int m_currentHP;
	int m_finderAccID;
	string m_finderNickname;
	int m_myBattleCount;
	
	int m_mytotalDamage;
	
	int m_isGetReward; // 종료 되었을 때만 사용
	
	#region Property
	
	public long RaidID { get { return m_raidID; } set { m_raidID = value; } }
	public int RaidType { get { return m_raidType; } set { m_raidType = value; } }
	public int State { get{ return m_state; } set { m_state = value; } }
	public int RaidResult { get { return m_raidResult;} set { m_raidResult = value; } }
	public int RaidCode { get { return m_raidCode; } set { m_raidCode = value; } }
	public int RaidLevel { get { return m_raidLevel; } set { m_raidLevel = value; } }
	public long StartRaidTime { get { return m_startRaidTime; } set { m_startRaidTime = value; } }
	public long EndRaidTime { get { return m_endRaidTime; } set { m_endRaidTime = value; } }
	public int MaxHP { get{ return m_maxHP; } set { m_maxHP = value; } }
	public int CurrentHP { get { return m_currentHP; } set { m_currentHP = value; } }
	public int FinderAccID { get { return m_finderAccID; } set { m_finderAccID = value; } }
	public string FinderNickname { get { return m_finderNickname; } set { m_finderNickname = value; } }
	public int MyBattleCount { get { return m_myBattleCount; } set { m_myBattleCount = value; } }
	
	public int MytotalDamage { get { return m_mytotalDamage; } set { m_mytotalDamage = value; } }
	
	public int IsGetReward { get { return m_isGetReward; } set { m_isGetReward = value; } }
	#endregion
	
	/// <summary>
	/// Fills the fields with fixed values and does not touch the network. m_isGetReward is not set
	/// here and keeps its current value.
	/// </summary>
	public RaidInfo TemplateInit()
	{
		
		m_raidID = 1;
		m_raidType = 0;
		m_state = 0;
		m_raidResult = 0;
		m_raidCode = 2360010;
		RaidLevel =  1;
		// Converts the current local time's ticks to whole seconds counted from DateTime's zero
		// tick. The end time is 3*60*60 = 10800 seconds, or three hours, later.
		m_startRaidTime = (long)System.TimeSpan.FromTicks(System.DateTime.Now.Ticks).TotalSeconds;
		m_endRaidTime = m_startRaidTime + 3*60*60;
		m_maxHP = 10000000;
		m_currentHP = 10000000;
		m_finderAccID = 1;
		m_finderNickname = "테스터";
		m_myBattleCount = 0;
		m_mytotalDamage = 0;
		
		return this;
		
	}
	
	/// <summary>
	/// Reads fields in a fixed wire order that must match the server. m_isGetReward is reset to 0
	/// because battle-list entries do not carry it.
	/// </summary>
	public RaidInfo UnPack()
	{
		m_raidID = CMsg.ReadLong();
		m_raidType = CMsg.ReadInt();
		m_state = CMsg.ReadInt();
		m_raidResult = CMsg.ReadInt();
		m_raidCode = CMsg.ReadInt();
		m_raidLevel = CMsg.ReadInt();
		m_startRaidTime = CMsg.ReadLong();
		m_endRaidTime = CMsg.ReadLong();
		m_maxHP = CMsg.ReadInt();
		m_currentHP = CMsg.ReadInt();
		m_finderAccID = CMsg.ReadInt();
		m_finderNickname = CMsg.ReadString();
		m_myBattleCount = CMsg.ReadInt();
		m_mytotalDamage = CMsg.ReadInt();
		m_isGetReward = 0;
		return this;
	}
	
	// 진행이 끝난 레이드의 정보를 받아올 때 보상을 받았는지 아닌지가 추가로 온다.
	public RaidInfo AddUnPack()
	{
		m_isGetReward = CMsg.ReadInt();
		return this;
	}
	
	public void Copy( RaidInfo temp )
	{
		// Every field is overwritten, including the reward flag, so no value from the previous
		// raid survives. A null temp throws on its first property read.
		m_raidID = temp.RaidID;
		m_raidType = temp.RaidType;
		m_state = temp.State;
		m_raidResult = temp.RaidResult;
		m_raidCode = temp.RaidCode;
		m_raidLevel = temp.RaidLevel;
		m_startRaidTime = temp.StartRaidTime;
		m_endRaidTime = temp.EndRaidTime;
		m_maxHP = temp.MaxHP;
		m_currentHP = temp.CurrentHP;
		m_finderAccID = temp.FinderAccID;
		// string.Copy makes a separate string instance and throws ArgumentNullException when the
		// source nickname is null.
		m_finderNickname = string.Copy( temp.FinderNickname );
		m_myBattleCount = temp.MyBattleCount;
		m_mytotalDamage = temp.MytotalDamage;
		m_isGetReward = temp.IsGetReward;
	}
}
#endregion
