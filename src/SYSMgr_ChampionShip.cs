/*
 * Keeps the client's championship state and talks to the battle server for it. Each `Request`
 * method builds a message with `CMsg` and sends it through `RequestAsync` along with a private
 * `Response` handler. That handler reads a result byte and, on 1, stores the reply in this
 * component's fields. The info request has to be answered before the match list, because match
 * times build on the start date. The list has to be loaded before an enter reply can find the
 * joined match. `RecordUpdate` reports catches during a joined match, and two server alerts
 * registered in `Init` update the best record and clear the joined match.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SYSMgr_ChampionShip : MonoBehaviour
{
	private System.Action m_endGameCallback;
	private ChampionShipData m_championShipData = new ChampionShipData();
	private List<MatchGameResult> m_matchGameResult = new List<MatchGameResult>();
	private MatchGameResult m_myGameResult = new MatchGameResult();
	private int m_EnterMatchGameID;
	/// <summary>
	/// A scratch list shared by the index-list methods. Each of them clears it and returns a new
	/// array through `ToArray`, so arrays returned earlier do not change.
	/// </summary>
	private List<int> m_result = new List<int>();
	private long m_bestRecord;
	private long m_myRecord;
	/// <summary>
	/// Set by the enter reply. It becomes null when the entered ID is not in the loaded list, or
	/// when an end alert names this match.
	/// </summary>
	private ChampionShipMatchGame m_currentJoinMatchGame;

	public long MyRecord { get { return m_myRecord; } }
	public int EnterMatchGameID { get { return m_EnterMatchGameID; } }
	public ChampionShipMatchGame CurrentJoinMatchGame { get { return m_currentJoinMatchGame; } }

	public void Init()
	{
		RegistAlertRequest();
	}

	public void Reset()
	{
		m_championShipData.Clear();
		m_matchGameResult.Clear();
		m_myGameResult.Clear();
		m_result.Clear();

		m_bestRecord = 0;
		m_myRecord = 0;
		m_EnterMatchGameID = 0;
		m_currentJoinMatchGame = null;
	}

	/// <summary>
	/// Server-pushed messages with these protocol numbers are routed to the two alert handlers
	/// below.
	/// </summary>
	public void RegistAlertRequest()
	{
		NetworkManager.RegistAlertReqest(4628, AlertMatchGameBestRecord);
		NetworkManager.RegistAlertReqest(4625, ResponseAlertMatchGameEnd);
	}

	#region championship

	/// <summary>
	/// Returns true if any loaded match ends after the current local time. With no matches it
	/// returns false.
	/// </summary>
	public bool IsExsistChampionship()
	{
		DateTime nowTime = Define.GetCurrentTime().ToLocalTime();
		
		int matchCount = m_championShipData.MatchGameCount;
		for(int i = 0 ; i < matchCount ; ++i)
		{
			ChampionShipMatchGame matchInfo = GetMatchGameData(i);
			if(nowTime < matchInfo.EndTime)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the first match that has not yet ended, or the last match once all have ended. At
	/// least one match must be loaded.
	/// </summary>
	public ChampionShipMatchGame GetDoingMatchGameInfo()
	{
		DateTime nowTime = Define.GetCurrentTime().ToLocalTime();
		
		int matchCount = m_championShipData.MatchGameCount;
		for(int i = 0 ; i < matchCount ; ++i)
		{
			ChampionShipMatchGame matchInfo = GetMatchGameData(i);
			if(nowTime < matchInfo.EndTime)
			{
				return matchInfo;
			}
		}
		
		return GetMatchGameData(matchCount - 1);
	}
	
	/// <summary>
	/// Uses the same search as `GetDoingMatchGameInfo` but returns the index. With no matches
	/// loaded it returns -1.
	/// </summary>
	public int GetDoingMatchGameIndex()
	{
		DateTime nowTime = Define.GetCurrentTime().ToLocalTime();
		
		int matchCount = m_championShipData.MatchGameCount;
		for(int i = 0 ; i < matchCount ; ++i)
		{
			ChampionShipMatchGame matchInfo = GetMatchGameData(i);
			if(nowTime < matchInfo.EndTime)
			{
				return i;
			}
		}

		return matchCount - 1;
	}

	/// <summary>
	/// Lists the indexes of matches not yet ended, in schedule order. For example, with ends at
	/// 20:31 and 21:02 and a current time of 20:40, it returns [1].
	/// </summary>
	public int[] GetListRemainMatchGamesIndex()
	{
		m_result.Clear();

		int count = m_championShipData.MatchGameCount;
		DateTime curTime = Define.GetCurrentTime().ToLocalTime();
		for(int i = 0 ; i < count ; ++i)
		{
			ChampionShipMatchGame match = m_championShipData.GetMatchGameInfo(i);
			if(match.EndTime > curTime)
			{
				m_result.Add(i);
			}
		}

		return m_result.ToArray();
	}

	/// <summary>
	/// Includes a match only once it ended more than one minute ago. A match ending at 20:30 is
	/// listed at 20:31:30 but not at 20:30:30.
	/// </summary>
	public int[] GetListAtLastMatchGameResultIndex()
	{
		m_result.Clear();
		
		int count = m_championShipData.MatchGameCount;
		DateTime curTime = Define.GetCurrentTime().ToLocalTime();
		for(int i = 0 ; i < count ; ++i)
		{
			ChampionShipMatchGame match = m_championShipData.GetMatchGameInfo(i);
			if(match.EndTime < curTime.AddMinutes(-1))
			{
				m_result.Add(i);
			}
		}
		
		return m_result.ToArray();
	}

	/// <summary>
	/// Returns 0 to n-1 for the n ranking rows in the last page loaded.
	/// </summary>
	public int[] GetListMatchGameRankResult()
	{
		m_result.Clear();
		
		int count = m_matchGameResult.Count;
		for(int i = 0 ; i < count ; ++i)
		{
			m_result.Add(i);
		}
		
		return m_result.ToArray();
	}

	public int GetCountMatchGame()
	{
		return m_championShipData.MatchGameCount;
	}

	public MatchGameResult GetMyMatchGameRankResultData()
	{
		return m_myGameResult;
	}
	
	public MatchGameResult GetMatchGameRankResultData(int index)
	{
		return m_matchGameResult[index];
	}

	public ChampionShipMatchGame GetLastGameData()
	{
		return m_championShipData.GetMatchGameInfo(m_championShipData.MatchGameCount - 1);
	}

	public ChampionShipMatchGame GetMatchGameData(int index)
	{
		return m_championShipData.GetMatchGameInfo(index);
	}

	/// <summary>
	/// Searches the list in order and returns the first match with this ID, or null if none has it.
	/// </summary>
	public ChampionShipMatchGame GetMatchGameDataByMatchGameID(int ID)
	{
		int count = m_championShipData.MatchGameCount;
		
		for(int i = 0 ; i < count ; ++i)
		{
			if(m_championShipData.GetMatchGameInfo(i).ID == ID)
			{
				return m_championShipData.GetMatchGameInfo(i);
			}
		}
		
		return null;
	}

	public ChampionShipData GetChampionShipData()
	{
		return m_championShipData;
	}
	#endregion

	public long GetBestRecordInCurrentMatchGame()
	{
		return m_bestRecord;
	}
	
	/// <summary>
	/// A coroutine that needs a joined match, since it reads `m_currentJoinMatchGame` at once.
	/// Catches of any other fish are ignored. On the first qualifying catch, while the record is
	/// still 0, it waits for the mission step before reporting.
	/// </summary>
	public IEnumerator RecordUpdate(FishData fishData)
	{
		int targetFishcode = m_currentJoinMatchGame.TargetFishCode;
		long currentRecord = MyRecord;

		if(fishData.fishBasecode != targetFishcode)
			yield break;

		if(currentRecord == 0)
			yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(12, 0), 0 ));

		DefineEnum.ChamsShipRuleType type = (DefineEnum.ChamsShipRuleType)m_currentJoinMatchGame.Rule;
		switch(type)
		{
		case DefineEnum.ChamsShipRuleType.BiGFISHI:
			// For the biggest-fish rule, only a longer catch is reported. For example, a record of
			// 35 and a catch of 40 sends 40.
			if( currentRecord < fishData.length)
			{
				using (RequestAsync reqAsync = RequestMatchGameMyRecordUpdate(fishData.length))
				{
					yield return NetworkManager.WaitRequest(reqAsync);
					
					int reqResult = reqAsync.GetResult();
					if(reqResult != 1)
					{
					}
				}
				
				// The local record is updated after the request finishes, whatever result code it
				// returned.
				m_myRecord = fishData.length;
			}
			break;
		case DefineEnum.ChamsShipRuleType.SMALLFISH:
			// For the smallest-fish rule, 0 means no record yet, so any first catch counts. After
			// that, only a shorter one replaces it.
			if(currentRecord == 0 || currentRecord > fishData.length)
			{
				using (RequestAsync reqAsync = RequestMatchGameMyRecordUpdate(fishData.length))
				{
					yield return NetworkManager.WaitRequest(reqAsync);
					
					int reqResult = reqAsync.GetResult();
					if(reqResult != 1)
					{
					}
				}
				
				m_myRecord = fishData.length;
			}
			break;
		case DefineEnum.ChamsShipRuleType.MANYCATCH:
			// For the catch-count rule, every target catch adds one and sends the new total. For
			// example, 4 becomes 5.
			using (RequestAsync reqAsync = RequestMatchGameMyRecordUpdate(currentRecord + 1))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				
				int reqResult = reqAsync.GetResult();
				if(reqResult != 1)
				{
				}
			}
			
			m_myRecord = currentRecord + 1;
			break;
		}
	}

	#region request & response

	public RequestAsync RequestChampionShipInfo()
	{
		int protocol = 4608;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseChampionShipInfo, false);		
	}

	private int ResponseChampionShipInfo()
	{
		CMsg.PopStart();
		// The first byte is the result code. Only 1 leads to parsing, and the code is returned to
		// the request.
		byte reqResult = CMsg.ReadByte();
		if (reqResult == 1)
		{
			m_championShipData.UnPack();
		} 
		else 
		{
		
		}

		return reqResult;
	}

	public RequestAsync RequestMatchGameList()
	{
		int protocol = 4610;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseMatchGameList, false);
	}

	private int ResponseMatchGameList()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();
		if (reqResult == 1)
		{
			// The number of match records that follow in this reply.
			short levelCount = CMsg.ReadShort();
			
			if(m_championShipData != null)
			{
				// Match times build on the start date, so the info reply must already be unpacked.
				m_championShipData.SetMatchGameList(levelCount);
			}
		} 
		else 
		{
			
		}
		
		return reqResult;
	}

	public RequestAsync RequestMatchGameResultList(int gameID , int offset , int count)
	{
		int protocol = 4612;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		// These must be written as ID, offset, then count, so the reply is one page of ranking
		// rows.
		CMsg.Write(gameID);
		CMsg.Write(offset);
		CMsg.Write(count);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseMatchGameResultList, false);
	}

	private int ResponseMatchGameResultList()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();
		if (reqResult == 1)
		{
			// Each successful reply replaces the previous page rather than adding to it.
			m_matchGameResult.Clear();
			
			int totalCount = CMsg.ReadInt();
			// Only this many rows follow. `totalCount` is read to move past it in the message.
			short count = CMsg.ReadShort();
			
			for(int i = 0 ; i < count ; ++i)
			{
				m_matchGameResult.Add(new MatchGameResult().UnPack());
			}
		} 
		else 
		{
			
		}
		
		return reqResult;
	}

	public RequestAsync RequestMatchGameMyRecord()
	{
		int protocol = 4614;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseMatchGameMyRecord, false);
	}
	
	private int ResponseMatchGameMyRecord()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();
		if (reqResult == 1)
		{
			long myRecord = CMsg.ReadLong();
			m_myRecord = myRecord;
		} 
		else 
		{
			
		}
		
		return reqResult;
	}

	public RequestAsync RequestMatchGameMyRecordUpdate(long updateRecord)
	{
		int protocol = 4616;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		CMsg.Write(updateRecord);
		CMsg.PushStop();
		// A null handler means no reply data is parsed for this request.
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), null, false);
	}

	public RequestAsync RequestMatchGameBestRecord(int matchGameID)
	{
		int protocol = 4618;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		CMsg.Write(matchGameID);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseMatchGameBestRecord, false);
	}
	
	private int ResponseMatchGameBestRecord()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();
		if (reqResult == 1)
		{
			long bestRecord = CMsg.ReadLong();
			m_bestRecord = bestRecord;
		}
		else
		{
			
		}
		
		return reqResult;
	}

	public RequestAsync RequestMatchGameEnter()
	{
		int protocol = 4620;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		CMsg.PushStop();

		// Cleared before sending, so an ID from an earlier entry does not stay while the reply is
		// pending.
		m_EnterMatchGameID = 0;

		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseMatchGameEnter, false);
	}
	
	private int ResponseMatchGameEnter()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();	

		// Cleared before the result check, so a failed enter leaves no joined match.
		m_currentJoinMatchGame = null;

		if (reqResult == 1)
		{
			m_EnterMatchGameID = CMsg.ReadInt();

			int count = m_championShipData.MatchGameCount;

			// The joined match is looked up in the loaded list. If the list is empty or lacks the
			// ID, it stays null.
			for(int i = 0 ; i < count ; ++i)
			{
				if(m_championShipData.GetMatchGameInfo(i).ID == m_EnterMatchGameID)
				{
					m_currentJoinMatchGame = m_championShipData.GetMatchGameInfo(i);
					break;
				}
			}
		} 
		else 
		{
			
		}
		
		return reqResult;
	}

	public RequestAsync RequestMatchGameExit()
	{
		int protocol = 4622;
		int seq = RequestAsync.GetREQID();
		CMsg.PushStart(protocol, seq);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseMatchGameExit, false);
	}
	
	private int ResponseMatchGameExit()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();
		
		if (reqResult == 1)
		{
			int exitEnterMatchGameID = CMsg.ReadInt();
		} 
		else 
		{
			
		}
		
		return reqResult;
	}

	private int ResponseAlertMatchGameEnd()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();
		
		if (reqResult == 1)
		{
			int endMatchGameID = CMsg.ReadInt();

			// Clears only when the ended ID is the joined match, so an alert for another match
			// changes nothing.
			if(m_currentJoinMatchGame != null && m_currentJoinMatchGame.ID == endMatchGameID)
			{
				m_currentJoinMatchGame = null;
			}
		} 
		else 
		{
			
		}
		
		return reqResult;
	}

	public RequestAsync RequestMyMatchGameResult(int gameID)
	{
		int protocol = 4626;
		int seq = RequestAsync.GetREQID();
		// Cleared before sending, so old values are not read while the reply is pending.
		m_myGameResult.Clear();
		CMsg.PushStart(protocol, seq);
		CMsg.Write(gameID);
		CMsg.PushStop();
		return RequestAsync.SendAsync(SeverType.BATTLE, protocol, seq, CMsg.GetMsg(), ResponseMyMatchGameResult, false);
	}

	private int ResponseMyMatchGameResult()
	{
		CMsg.PopStart();
		byte reqResult = CMsg.ReadByte();
		if (reqResult == 1)
		{
			m_myGameResult.UnPack();
		}
		else if(reqResult == 0)
		{
			m_myGameResult.Clear();
		}
		
		return reqResult;
	}

	#endregion

	#region alert

	private int AlertMatchGameBestRecord()
	{
		// This alert carries only the record, with no result byte, and always reports 1.
		CMsg.PopStart();

		long AlertRecord = CMsg.ReadLong();
		m_bestRecord = AlertRecord;

		return 1;
	}

	#endregion
}
