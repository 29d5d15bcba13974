/*
 * Keeps the client's copy of the server's game events and answers which of them are running now.
 * It tracks local progress for the fish-catching and level-up missions, and queues mission results
 * for the event mail in two static lists that the getters drain. Server traffic follows one
 * pattern: a Request method writes a command and request id into CMsg and sends it with a response
 * method as callback. That response method reads a status byte, where 1 is success, then unpacks
 * fields in a fixed order. Init must run before the shop methods, and a successful event list
 * response sets _isCB, which picks which progress counters the index getter reads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SYSMgr_GameEvent : MonoBehaviour
{
	/// <summary>
	/// 클라이언트 이벤트 보관 최대개수
	/// </summary>
	const int MAXCOUNT_EVENT_SHOP_ITEM = 10;
	/// <summary>
	/// 잡어 이벤트 코드 인스턴스 최대 개수
	/// </summary>
	const int MAXCOUNT_ACT_CATCHFISH_INSTGAE = 6;
	/// <summary>
	/// 레벨업 이벤트 코드 인스턴스 최대 개수
	/// </summary>
	const int MAXCOUNT_ACT_LEVLEUP = 5;
	/// <summary>
	/// <para>. 이벤트 메일 작성 조건중 게임 내 이벤트 항목들의 달성에 관련된 요소들 중</para>
	/// <para>. 미션 클리어 단위로 반환되는 요소들을 임시로 저장하는 컨테이너.</para>
	/// <para>. 보상이 아닌 미션 조건 달성에 대한 정보.</para>
	/// </summary>
	static List<GaemeEventResult> _eventResultList = new List<GaemeEventResult>();
	/// <summary>
	/// <para>. 이벤트 메일 작성 조건중 게임 내 이벤트 항목들의 달성에 관련된 요소들중</para>
	/// <para>. 오버 미션으로 반환되는 요소들을 임시로 저장하는 컨테이너.</para>
	/// </summary>
	static List<GaemeEventComplete> _eventCompleteList = new List<GaemeEventComplete>();

	// event shop
	EventShopItem[] _eventShopItemList;
	// event 잡어 진행상황.
	EventProgress _currentEventProgress;

	/// <summary>
	/// Set from CheckCB after each successful event list response; true makes
	/// GetCurrentProgressCountInCatchEventByIndex read the _fish_cb_ counters, false the _fish_ob_
	/// ones.
	/// </summary>
	bool _isCB;

	List<GameEvent> _gameEventList = new List<GameEvent>();
	/// <summary>
	/// Reused by GetFishListInCatchEvent, which clears it on each call and returns its contents as
	/// a new array.
	/// </summary>
	List<EventAction> _actionResult = new List<EventAction>();

	public void Init()
	{
		// Allocates a fixed ten-slot shop array; GetEventShopItemList and the shop list response
		// index into it, so they need Init to have run first.
		_eventShopItemList = new EventShopItem[MAXCOUNT_EVENT_SHOP_ITEM];
		for( int i = 0, imax = _eventShopItemList.Length ; i < imax ; ++i )
		{
			_eventShopItemList[i] = new EventShopItem();
		}

		// Hooks AlertEventComplete to the server's event-complete push during Init.
		RegistAlert();
	}

	//-------------------------------------------------------
	// 이벤트 메일 관련.
	//-------------------------------------------------------
	// 이벤트 조건 달성 정보 추가. 목표에 도달하면 완료 정보도 추가.
	public static void AddEventResult(int eventCode, string title, int progress, int max)
	{
		_eventResultList.Add( new GaemeEventResult(eventCode, title, progress, max) );

		// Every call queues a result. A completion is also queued when progress has reached max
		// and the code is neither 2 nor 8; for example, progress 6 with max 6 under another code
		// adds one entry to each list.
		if( eventCode != 2 && eventCode != 8 && progress >= max )
		{
			_eventCompleteList.Add( new GaemeEventComplete(eventCode, title) );
		}
	}

	// 이벤트 결과를 전달할 인벤토리가 비어 있는지.
	public static bool ExistEventResult()
	{
		// True when at least one result is queued.
		return ( _eventResultList.Count == 0 ) ? false : true;
	}

	// 이벤트 조건 달성 결과 정보 리스트 
	public static GaemeEventResult[] GetEventResultList()
	{
		// Returns null, not an empty array, when nothing is queued; otherwise it copies and then
		// clears the list, so each result is handed out once.
		if( _eventResultList.Count == 0 )
		{
			return null;
		}

		GaemeEventResult[] reVal = _eventResultList.ToArray();
		_eventResultList.Clear();
		
		return reVal;
	}

	// 이벤트 조건 달성 결과 컨테이너가 비어 있는지.
	public static bool ExistEventComplete()
	{
		return ( _eventCompleteList.Count == 0 ) ? false : true;
	}
	// 이벤트 조건 완성 정보 리스트
	public static GaemeEventComplete[] GetEventCompleteList()
	{
		// Same drain pattern as GetEventResultList: null when empty, otherwise a one-time snapshot
		// followed by clearing.
		if( _eventCompleteList.Count == 0 )
		{
			return null;
		}

		GaemeEventComplete[] reVal = _eventCompleteList.ToArray();
		_eventCompleteList.Clear();
		
		return reVal;
	}
	//-------------------------------------------------------
	// 이벤트 메일 end
	//-------------------------------------------------------

	// 복권 이벤트 자금.
	public int GetLottoEventValue()
	{
		// The bonus getters share this shape: 0 when no event with the code is running now, else
		// the value in the first effect slot of the first running event found.
		EventEffect[] effect = GetEffect( (int)DefineEnum.eEventCode.LOTTO ); 

		if( effect == null )
		{
			return 0;
		}

		return effect[0]._value;
	}

	// 착용 아이템 판매 금액 상승 값
	public int GetWearItemSailEventValue()
	{
		EventEffect[] effect = GetEffect( (int)DefineEnum.eEventCode.PLUS_INVENTORYSALEGOLD );

		if( effect == null )
		{
			return 0;
		}

		return effect[0]._value;
	}

	public int GetFishSellEventValue()
	{
		EventEffect[] effect = GetEffect( (int)DefineEnum.eEventCode.PLUS_FISHSALEGOLD );
		
		if( effect == null )
		{
			return 0;
		}
		
		return effect[0]._value;
	}

	// 워터파크 정화이벤트 포인트 보너스
	public int GetCleanPointEventValue()
	{
		EventEffect[] effect = GetEffect( (int)DefineEnum.eEventCode.CLEANPOINT );
		
		if( effect == null )
		{
			return 0;
		}
		
		return effect[0]._value;
	}

	public int GetExpEventValue()
	{
		EventEffect[] effect = GetEffect( (int)DefineEnum.eEventCode.PLUSEXP );
		
		if( effect == null )
		{
			return 0;
		}
		
		return effect[0]._value;
	}

	// 기간 중인 이벤트의 효과 정보
	EventEffect[] GetEffect( int eventCode )
	{
		GameEvent gameEvent;
		DateTime sysTime = Define.GetCurrentTime();

		for( int i = 0, imax = _gameEventList.Count ; i < imax ; ++i )
		{
			gameEvent = _gameEventList[i];

			// An event counts as running when the current time lies inside its period, both ends
			// included; the first such entry wins.
			if( gameEvent._eventCode == eventCode && gameEvent._startDate <= sysTime && sysTime <= gameEvent._endDate )
			{
				return gameEvent._effectList;
			}
		}

		return null;
	}

	// 첫 충전 이벤트 진행 여부
	public bool IsCashEvent()
	{
		int eventCode = (int)DefineEnum.eEventCode.FIRSTCHARGE_CASHSHOP;

		// The market decides which first-charge code is checked; any market other than GF or IOS
		// uses the cash shop code.
		GameMgr.eMarket market = GameMgr.Market;
		if (market == GameMgr.eMarket.GF)
			eventCode = (int)DefineEnum.eEventCode.FIRSTCHARGE_GF;
		else if (market == GameMgr.eMarket.IOS)
			eventCode = (int)DefineEnum.eEventCode.FIRSTCHARGE_IOS;

		return IsExsitEvent( eventCode );
	}

	public bool IsExsitEvent( int eventCode )
	{
		GameEvent gameEvent;
		DateTime sysTime = Define.GetCurrentTime();

		for( int i = 0, imax = _gameEventList.Count ; i < imax ; ++i )
		{
			gameEvent = _gameEventList[i];

			// Only the first entry with the code is examined. If its period does not include now,
			// the result is false even if a later entry with the same code is running.
			if( gameEvent._eventCode == (int)eventCode )
			{
				if( gameEvent._startDate <= sysTime && sysTime <= gameEvent._endDate )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		return false;
	}

	public GameEvent GetGameEvent( int eventCode )
	{
		GameEvent gameEvent;
		DateTime sysTime = Define.GetCurrentTime();

		for( int i = 0, imax = _gameEventList.Count ; i < imax ; ++i )
		{
			gameEvent = _gameEventList[i];

			// Matches on the code alone, without looking at the event's dates.
			if( gameEvent._eventCode == (int)eventCode )
			{
				return gameEvent;
			}
		}

		// With no match it returns an empty event whose _eventCode is 0, which callers test to
		// tell it apart from a real one.
		return new GameEvent();
	}

	// 잡어 이벤트중 활성화된 잡어 이벤트에서 보유하고 있는 어종리스트
	public EventAction[] GetFishListInCatchEvent()
	{
		_actionResult.Clear();
		GameEvent gameEvent;
		DateTime sysTime = Define.GetCurrentTime();

		for( int i = 0, imax = _gameEventList.Count ; i < imax ; ++i )
		{
			gameEvent = _gameEventList[i];

			// Either catch-event code qualifies; the first one whose period includes now supplies
			// the list, and matching entries outside their period are passed over.
			if( gameEvent._eventCode == (int)DefineEnum.eEventCode.CATEGORYBONUS_CATCH || gameEvent._eventCode == (int)DefineEnum.eEventCode.CATEGORYBONUS_OK )
			{
				if( gameEvent._startDate <= sysTime && sysTime <= gameEvent._endDate )
				{
					for( int j = 0, jmax = gameEvent._actionList.Length ; j < jmax ; ++j )
					{
						// Action slots with a count of 0 are unused and left out.
						if( gameEvent._actionList[j]._count == 0 )
						{
							continue;
						}

						_actionResult.Add( gameEvent._actionList[j] );
					}

					return _actionResult.ToArray();
				}
			}
		}

		// Null when no catch event is running.
		return null;
	}

	// 잡어 이벤트중 활성화된 잡어 이벤트의 종료 일자
	public DateTime GetEndTimeCatchEvent()
	{
		for( int i = 0, imax = _gameEventList.Count ; i < imax ; ++i )
		{
			int eventCode = _gameEventList[i]._eventCode;
			
			// Takes the first catch event of either code whether or not it is running; with none,
			// the current UTC time is returned.
			if( eventCode == (int)DefineEnum.eEventCode.CATEGORYBONUS_CATCH || eventCode == (int)DefineEnum.eEventCode.CATEGORYBONUS_OK )
			{
				return _gameEventList[i]._endDate;
			}
		}

		return DateTime.UtcNow;
	}

	// 잡어 이벤트 진행도
	public int GetCurrentProgressCountInCatchEventByIndex( int index )
	{
		// Indexes 0 to 5 map to the six counters of the active variant; any other index gives 0.
		return (_isCB) ?
			GetCurrentProgressInCatchEventCBByIndex( index ) : GetCurrentProgressInCatchEventOBByIndex( index );
	}

	/// <summary>
	/// Adds one to the counter for index 0 to 5; any other index changes nothing.
	/// </summary>
	void SetProgressInCatchEventCBByIndex( int index )
	{
		switch( index )
		{
		case 0:
			++_currentEventProgress._fish_cb_1;
			break;
			
		case 1:
			++_currentEventProgress._fish_cb_2;
			break;
			
		case 2:
			++_currentEventProgress._fish_cb_3;
			break;
			
		case 3:
			++_currentEventProgress._fish_cb_4;
			break;
			
		case 4:
			++_currentEventProgress._fish_cb_5;
			break;
			
		case 5:
			++_currentEventProgress._fish_cb_6;
			break;
		}
	}
	
	int GetCurrentProgressInCatchEventCBByIndex( int index )
	{
		switch( index )
		{
		case 0:
			return _currentEventProgress._fish_cb_1;
			
		case 1:
			return _currentEventProgress._fish_cb_2;
			
		case 2:
			return _currentEventProgress._fish_cb_3;
			
		case 3:
			return _currentEventProgress._fish_cb_4;
			
		case 4:
			return _currentEventProgress._fish_cb_5;
			
		case 5:
			return _currentEventProgress._fish_cb_6;

		default:
			return 0;
		}
	}
	
	void SetProgressInCatchEventOBByIndex( int index )
	{
		switch( index )
		{
		case 0:
			++_currentEventProgress._fish_ob_1;
			break;
			
		case 1:
			++_currentEventProgress._fish_ob_2;
			break;
			
		case 2:
			++_currentEventProgress._fish_ob_3;
			break;
			
		case 3:
			++_currentEventProgress._fish_ob_4;
			break;
			
		case 4:
			++_currentEventProgress._fish_ob_5;
			break;
			
		case 5:
			++_currentEventProgress._fish_ob_6;
			break;
		}
	}
	
	int GetCurrentProgressInCatchEventOBByIndex( int index )
	{
		switch( index )
		{
		case 0:
			return _currentEventProgress._fish_ob_1;
			
		case 1:
			return _currentEventProgress._fish_ob_2;
			
		case 2:
			return _currentEventProgress._fish_ob_3;
			
		case 3:
			return _currentEventProgress._fish_ob_4;
			
		case 4:
			return _currentEventProgress._fish_ob_5;
			
		case 5:
			return _currentEventProgress._fish_ob_6;

		default:
			return 0;
		}
	}
	// 클라이언트에 등록된 이벤트 상품 리스트
	public EventShopItem[] GetEventShopItemList()
	{
		List<EventShopItem> itemList = new List<EventShopItem>();
		for( int i = 0, imax = _eventShopItemList.Length ; i < imax ; ++i )
		{
			// A code of 0 marks an empty slot, so only filled slots are returned, in slot order.
			if( _eventShopItemList[i].code != 0 )
				itemList.Add( _eventShopItemList[i] );
		}

		return itemList.ToArray();
	}

	// 레벨업 카운트 증가
	public IEnumerator RequestAddLevelUpEvent(int level)
	{
		// Coroutine: it updates local results first, then sends one server request only if some
		// condition matched.
		bool result = false;

		// 레벨업 이벤트 진행도를 체크. 경우에 따라 인벤에 발행될 메시지 체크.
		// 조건을 만족하는 색인 체크
		if( IsExsitEvent( (int)DefineEnum.eEventCode.LEVELUP ) == true )
		{
			GameEvent temp = GetGameEvent((int)DefineEnum.eEventCode.LEVELUP);

			// Scans the first five action slots. Each slot whose sub code equals the new level and
			// whose count is nonzero queues a result of progress 1 against that slot's count, so
			// reaching level 10 with a matching slot of count 1 queues 1 of 1.
			for( int k = 0, kmax = MAXCOUNT_ACT_LEVLEUP ; k < kmax ; ++k )
			{
				if( temp.ExistAction(k, level) == true )
				{
					result = true;

					string title = string.Format("{0}({1} Level)", temp._title, level.ToString());

					AddEventResult( temp._eventCode, title, 1, temp._actionList[k]._count );
				}
			}
		}

		if (result)
		{
			// The request goes through GameMgr.Instance.GameEvent, and its result is read only
			// after NetworkManager.WaitRequest has been yielded on.
			using (RequestAsync reqAsync = GameMgr.Instance.GameEvent.RequestLevelUp(level))
			{
				yield return NetworkManager.WaitRequest(reqAsync);

				int reqResult = reqAsync.GetResult();
				if (reqResult != 1)
				{
				}
			}
		}
	}

	public bool CheckCB()
	{
		int cb = (int)DefineEnum.eEventCode.CATEGORYBONUS_CATCH;
		int ob = (int)DefineEnum.eEventCode.CATEGORYBONUS_OK;

		// Whichever catch code appears first in the list decides, regardless of dates; with
		// neither code present the result is false.
		for( int i = 0, imax = _gameEventList.Count ; i < imax ; ++i )
		{
			int eventCode = _gameEventList[i]._eventCode;
			
			if( eventCode == cb )
			{
				return true;
			}
			else if( eventCode == ob )
			{
				return false;
			}
		}

		return false;
	}

	void RegistAlert()
	{
		NetworkManager.RegistAlertReqest((int)DefineEnum.eCommand.et_eventcomplete, AlertEventComplete);
	}

	// 미션(잡어. 레벨업, 신상품)
	public IEnumerator RequestFishCatchEvent( int fishCode, int fishGrade )
	{
		bool result = false;

		// The CB variant takes priority, and the OK branch is tried only when no CB event is
		// running. Both branches skip fish below grade 3.
		if( IsExsitEvent( (int)DefineEnum.eEventCode.CATEGORYBONUS_CATCH ) == true )
		{
			#region 잡어 이벤트 조건 체크.
			// 현재 활성화된 이벤트 대상을 체크
			// 조건을 만족하는 색인 체크
			GameEvent temp = GetGameEvent((int)DefineEnum.eEventCode.CATEGORYBONUS_CATCH);

			if( temp._eventCode != 0 && fishGrade >= 3 )
			{
				// Each of the six slots not yet at its target count is checked against the fish
				// code. A match adds one to that slot and one to the total, which is capped at 6,
				// then queues total of 6; one fish matching several slots counts for each. With a
				// total of 5, one more match gives 6 of 6, which also queues a completion unless
				// the code is 2 or 8.
				for( int i = 0, imax = MAXCOUNT_ACT_CATCHFISH_INSTGAE ; i < imax ; ++i )
				{
					if( GetCurrentProgressInCatchEventCBByIndex((int)i) >= temp._actionList[(int)i]._count )
						continue;

					if( temp.ExistAction( i, fishCode ) == true )
					{
						result = true;

						// 잡어 이벤트 인덱스
						if( result )
						{
							GameMgr.Instance.IsCatchEventIconEffect = true;
							SetProgressInCatchEventCBByIndex((int)i);
							_currentEventProgress._fish_cb_count = Mathf.Min(_currentEventProgress._fish_cb_count + 1, MAXCOUNT_ACT_CATCHFISH_INSTGAE);
							AddEventResult( temp._eventCode, temp._title, _currentEventProgress._fish_cb_count, MAXCOUNT_ACT_CATCHFISH_INSTGAE );
						}
					}
				}
			}
			#endregion
		}
		else if( IsExsitEvent( (int)DefineEnum.eEventCode.CATEGORYBONUS_OK ) == true )
		{
			#region 잡어 이벤트 조건 체크.
			// 현재 활성화된 이벤트 대상을 체크
			// 조건을 만족하는 색인 체크
			GameEvent temp = GetGameEvent((int)DefineEnum.eEventCode.CATEGORYBONUS_OK);
			
			if( temp._eventCode != 0 && fishGrade >= 3 )
			{
				for( int i = 0, imax = MAXCOUNT_ACT_CATCHFISH_INSTGAE ; i < imax ; ++i )
				{
					// In the OK variant a slot is done once its counter is 1, so each slot counts
					// a matching fish once.
					if( GetCurrentProgressInCatchEventOBByIndex((int)i) == 1 )
						continue;

					if( temp.ExistAction( i, fishCode ) == true )
					{
						result = true;
						
						// 잡어 이벤트 인덱스
						if( result )
						{
							GameMgr.Instance.IsCatchEventIconEffect = true;
							SetProgressInCatchEventOBByIndex((int)i);
							_currentEventProgress._fish_ob_count = Mathf.Min(_currentEventProgress._fish_ob_count + 1, MAXCOUNT_ACT_CATCHFISH_INSTGAE);
							AddEventResult( temp._eventCode, temp._title, _currentEventProgress._fish_ob_count, MAXCOUNT_ACT_CATCHFISH_INSTGAE );
						}
					}
				}
			}
			#endregion
		}

		// Checked whether or not a catch event matched; action slot 0's sub code is compared with
		// the fish grade, not the fish code.
		if( IsExsitEvent( (int)DefineEnum.eEventCode.GETFISH ) == true )
		{
			// 현재 활성화된 이벤트 대상을 체크
			// 조건을 만족하는 색인 체크
			GameEvent temp = GetGameEvent((int)DefineEnum.eEventCode.GETFISH);
			
			if( temp._eventCode != 0 )
			{
				if( _currentEventProgress._fish_star < temp._actionList[0]._count
				   && temp.ExistAction( 0, fishGrade ) == true )
				{
					result = true;
					// Star progress is capped at slot 0's count. For example, target 5 and
					// progress 4 become 5 and queue 5 of 5, and later catches are then skipped by
					// the check above.
					_currentEventProgress._fish_star = Mathf.Min(_currentEventProgress._fish_star + 1, temp._actionList[0]._count);
					AddEventResult( temp._eventCode, temp._title, _currentEventProgress._fish_star, temp._actionList[0]._count );
				}
			}
		}
		
		// A single request covers every match from this catch and sends the fish code and grade.
		if( result )
		{
			using (RequestAsync reqAsync = RequestFishCatch(fishCode, fishGrade))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				
				int reqResult = reqAsync.GetResult();
				if (reqResult != 1)
				{ }
			}
		}
	}
	
	// 이벤트 리스트
	public RequestAsync RequestEventList()
	{
		int eCommand = (int)DefineEnum.eCommand.et_eventList;

		int reqID = RequestAsync.GetREQID();
		// Every request follows this order: start the message with the command and id, write the
		// payload, stop, then send the finished message to the game server with its response
		// callback.
		CMsg.PushStart(eCommand, reqID);

		// << 여기서 부터 주요 데이터 입력
		CMsg.PushStop();

		return RequestAsync.SendAsync( SeverType.GAME, eCommand, reqID, CMsg.GetMsg(), ResponseEventList, false );
	}
	
	// 이벤트 리스트 응답.
	int ResponseEventList()
	{
		CMsg.PopStart();
		
		byte retVal = CMsg.ReadByte();
		
		if (retVal == (byte)1)
		{
			short event_count = CMsg.ReadShort();
			
			// The list is cleared and rebuilt only on success; a failed response leaves the
			// previous events in place.
			_gameEventList.Clear();
			// Reads exactly event_count events, each in GameEvent.UnPack's field order.
			for (int i = 0, imax = event_count; i < imax; ++i )
				_gameEventList.Add(new GameEvent().UnPack());

			// Must come after the rebuild, since CheckCB inspects the new list.
			_isCB = CheckCB();
		}
		else
		{
		}
		
		return retVal;
	}

	// 잡어카운트 증가 요청
	public RequestAsync RequestFishCatch(int fishCode, int fishGrade)
	{
		int eCommand = (int)DefineEnum.eCommand.et_fishcatch;

		int reqID = RequestAsync.GetREQID();
		CMsg.PushStart(eCommand, reqID);

		// << 여기서 부터 주요 데이터 입력
		CMsg.Write(fishCode);
		CMsg.Write(fishGrade);
		CMsg.PushStop();

		return RequestAsync.SendAsync( SeverType.GAME, eCommand, reqID, CMsg.GetMsg(), ResponseFishCatch, false );
	}
	
	// 잡어카운트 증가 응답.
	int ResponseFishCatch()
	{
		CMsg.PopStart();
		
		byte retVal = CMsg.ReadByte();

		if (retVal == (byte)1)
		{
		}
		else
		{
		}
		
		return retVal;
	}

	// 레벨별 카운트 증가 요청
	public RequestAsync RequestLevelUp(int level)
	{
		int eCommand = (int)DefineEnum.eCommand.et_levelup;

		int reqID = RequestAsync.GetREQID();
		CMsg.PushStart(eCommand, reqID);

		// << 여기서 부터 주요 데이터 입력
		CMsg.Write(level);
		CMsg.PushStop();
		
		return RequestAsync.SendAsync( SeverType.GAME, eCommand, reqID, CMsg.GetMsg(), ResponseLevelUp, false );
	}
	
	// 레벨별 카운트 증가 응답.
	int ResponseLevelUp()
	{
		CMsg.PopStart();
		
		byte retVal = CMsg.ReadByte();
		if (retVal == (byte)1)
		{
		}
		else
		{			
		}
		
		return retVal;
	}

	public RequestAsync RequestEventProgress()
	{
		int eCommand = (int)DefineEnum.eCommand.et_gameeventinfo;
		
		int reqID = RequestAsync.GetREQID();
		CMsg.PushStart(eCommand, reqID);
		
		// << 여기서 부터 주요 데이터 입력
		CMsg.PushStop();
		
		return RequestAsync.SendAsync( SeverType.GAME, eCommand, reqID, CMsg.GetMsg(), ResponseEventProgress, false );
	}
	
	// 이벤트 진행상황 응답.
	int ResponseEventProgress()
	{
		CMsg.PopStart();
		
		byte retVal = CMsg.ReadByte();
		if (retVal == (byte)1)
		{
			// Reads in a fixed order: six CB counters and their total, six OK counters and their
			// total, then three first-charge values, push login, cash charge and fish stars.
			_currentEventProgress._fish_cb_1 = CMsg.ReadInt();
			_currentEventProgress._fish_cb_2 = CMsg.ReadInt();
			_currentEventProgress._fish_cb_3 = CMsg.ReadInt();
			
			_currentEventProgress._fish_cb_4 = CMsg.ReadInt();
			_currentEventProgress._fish_cb_5 = CMsg.ReadInt();
			_currentEventProgress._fish_cb_6 = CMsg.ReadInt();
			
			_currentEventProgress._fish_cb_count = CMsg.ReadInt();
			
			_currentEventProgress._fish_ob_1 = CMsg.ReadInt();
			_currentEventProgress._fish_ob_2 = CMsg.ReadInt();
			_currentEventProgress._fish_ob_3 = CMsg.ReadInt();
			
			_currentEventProgress._fish_ob_4 = CMsg.ReadInt();
			_currentEventProgress._fish_ob_5 = CMsg.ReadInt();
			_currentEventProgress._fish_ob_6 = CMsg.ReadInt();
			
			_currentEventProgress._fish_ob_count = CMsg.ReadInt();
			
			_currentEventProgress._first_charge_google = CMsg.ReadInt();
			_currentEventProgress._first_charge_gf = CMsg.ReadInt();
			_currentEventProgress._first_charge_ios = CMsg.ReadInt();
			_currentEventProgress._push_login = CMsg.ReadInt();
			_currentEventProgress._cash_charge = CMsg.ReadInt();
			_currentEventProgress._fish_star = CMsg.ReadInt();
		}
		else
		{
		}
		
		return retVal;
	}

	int AlertEventComplete()
	{
		CMsg.PopStart();

		// Reads an event code and then one action's type, sub code and count into locals, and
		// returns 1 in every case.
		int eventCode = CMsg.ReadInt();
		EventAction item;
		
		item._type = CMsg.ReadInt();
		item._subCode = CMsg.ReadInt();
		item._count = CMsg.ReadInt();
		
		return 1;
	}
	
	// 이벤트 상점 리스트.
	public RequestAsync RequestEventShopItemList()
	{
		int eCommand = (int)DefineEnum.eCommand.et_event_shopitemlist;

		int reqID = RequestAsync.GetREQID();
		CMsg.PushStart(eCommand, reqID);

		// << 여기서 부터 주요 데이터 입력
		CMsg.PushStop();

		return RequestAsync.SendAsync( SeverType.GAME, eCommand, reqID, CMsg.GetMsg(), ResponseEventShopItemList, false );
	}
	
	// 이벤트 상점 리스트 응답.
	int ResponseEventShopItemList()
	{
		CMsg.PopStart();
		
		byte retVal = CMsg.ReadByte();
		
		if (retVal == (byte)1)
		{
			// On success every one of the ten slots is overwritten, so the response is read as
			// exactly ten items; items with code 0 stay hidden from GetEventShopItemList.
			for (int i = 0; i < _eventShopItemList.Length; ++i)
			{
				_eventShopItemList[i] = new EventShopItem().Unpack();
			}
		}
		else
		{
		}
		
		return retVal;
	}

	// test
	public void SetTestEventShop()
	{
		// Fills all ten slots with fixed items, and the constructor picks each currency. Slot 7
		// becomes 50 cash, slot 8 becomes 10000 clean points, and slot 0 becomes 1000 gold.
		_eventShopItemList[0] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("AA001"),1000, 0, 0 );
		_eventShopItemList[1] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("AA002"),1000, 0, 0 );
		_eventShopItemList[2] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("AA003"),1000, 0, 0 );
		_eventShopItemList[3] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("AA004"),1000, 0, 0 );
		_eventShopItemList[4] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("AA005"),1000, 0, 0 );
		_eventShopItemList[5] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("AA006"),1000, 0, 0 );
		_eventShopItemList[6] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("DN001"),5000, 0, 0 );
		_eventShopItemList[7] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("DN002"),0, 50, 0 );
		_eventShopItemList[8] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("DN001"),0, 0, 10000 );
		_eventShopItemList[9] = new EventShopItem(Myutility.ConvertStrCodeToIntCode("DL001"),0, 100, 0 );

	}
}

/// <summary>
/// Holds one server event: its period, ten condition slots, ten reward slots and two effect slots.
/// The constructor sizes the arrays so that UnPack can fill them in place.
/// </summary>
[System.Serializable]
public class GameEvent
{
	const int MAXACTION = 10;
	const int MAXREWARD = 10;
	const int MAXEFFECT = 2;

	public long _eventID;
	public string _title;
	public int _eventCode;
	public DateTime _startDate;
	public DateTime _endDate;
	public EventAction[] _actionList;
	public EventReward[] _rewardList;
	public EventEffect[] _effectList;

	public GameEvent()
	{
		_actionList = new EventAction[MAXACTION];
		_rewardList = new EventReward[MAXREWARD];
		_effectList = new EventEffect[MAXEFFECT];
	}

	// 서버에서 받은 이벤트 정보 해석
	public GameEvent UnPack()
	{
		// Reads in server order: id, title, code, then start and end dates. Each date is year,
		// month, day, hour and minute, built as UTC with seconds 0. Ten actions, two effects and
		// ten rewards follow. Invalid date parts make the DateTime constructor throw.
		_eventID = CMsg.ReadLong();
		_title = CMsg.ReadString();
		_eventCode = CMsg.ReadInt();

		int startYear = CMsg.ReadInt();
		int startMonth = CMsg.ReadInt();
		int startDay = CMsg.ReadInt();
		int startHour = CMsg.ReadInt();
		int startMin = CMsg.ReadInt();
		_startDate = new DateTime( startYear, startMonth, startDay, startHour, startMin, 0, DateTimeKind.Utc );

		int endYear = CMsg.ReadInt();
		int endMonth = CMsg.ReadInt();
		int endDay = CMsg.ReadInt();
		int endHour = CMsg.ReadInt();
		int endMin = CMsg.ReadInt();
		_endDate = new DateTime( endYear, endMonth, endDay, endHour, endMin, 0, DateTimeKind.Utc );

		for( int i = 0, imax = MAXACTION ; i < imax ; ++i )
		{
			_actionList[i]._type = CMsg.ReadInt();
			_actionList[i]._subCode = CMsg.ReadInt();
			_actionList[i]._count = CMsg.ReadInt();
		}

		for( int i = 0, imax = MAXEFFECT ; i < imax ; ++i )
		{
			_effectList[i]._value = CMsg.ReadInt();
			_effectList[i]._count = CMsg.ReadInt();
		}

		for( int i = 0, imax = MAXREWARD ; i < imax ; ++i )
		{
			_rewardList[i].__code = CMsg.ReadInt();
			_rewardList[i]._count = CMsg.ReadInt();
			_rewardList[i]._rank = CMsg.ReadInt();
		}

		return this;
	}

	// 해당 색인의 조건이 대상 코드와 일치하는지
	public bool ExistAction( int index, int subCode )
	{
		// Indexes of 10 or more give false, and a slot with count 0 is empty and never matches.
		// For example, slot 2 with sub code 15 and count 3 matches only subCode 15.
		if( index >= MAXACTION )
			return false;

		if( _actionList[index]._count == 0 )
			return false;

		return _actionList[index]._subCode == subCode;
	}
}

/// <summary>
/// Plain record of one queued progress entry: code, title, progress and target.
/// </summary>
[System.Serializable]
public struct GaemeEventResult
{
	public int code;
	public string title;
	public int progress;
	public int max;

	public GaemeEventResult( int code, string title, int progress, int max )
	{
		this.code = code;
		this.title = title;
		this.progress = progress;
		this.max = max;
	}
}

[System.Serializable]
public struct GaemeEventComplete
{
	public int code;
	public string title;

	public GaemeEventComplete( int code, string title )
	{
		this.code = code;
		this.title = title;
	}
}

/// <summary>
/// Shop entry priced in a single currency. Cash wins over clean points, which win over gold, so a
/// nonzero cash value hides the other two amounts.
/// </summary>
[System.Serializable]
public struct EventShopItem
{
	public int code;
	public DefineEnum.eCashType moenyType;
	public DInt amount;

	public EventShopItem( int code, int gold, int cash, int cleanpoint )
	{
		this.code = code;

		if( cash != 0 )
		{
			moenyType = DefineEnum.eCashType.CASH;
			amount = (DInt)cash;
		}
		else if( cleanpoint != 0 )
		{
			moenyType = DefineEnum.eCashType.CLEANPOINT;
			amount = (DInt)cleanpoint;
		}
		else
		{
			moenyType = DefineEnum.eCashType.GOLD;
			amount = (DInt)gold;
		}
	}

	// 서버에서 받은 상품 정보 해석
	public EventShopItem Unpack()
	{
		// Wire order is code, cash, gold, clean point, unlike the constructor's gold, cash, clean
		// point parameter order; the same currency rule then applies.
		code = CMsg.ReadInt();
		int cash = CMsg.ReadInt();
		int gold = CMsg.ReadInt();
		int cleanpoint = CMsg.ReadInt();

		if( cash != 0 )
		{
			moenyType = DefineEnum.eCashType.CASH;
			amount = (DInt)cash;
		}
		else if( cleanpoint != 0 )
		{
			moenyType = DefineEnum.eCashType.CLEANPOINT;
			amount = (DInt)cleanpoint;
		}
		else
		{
			moenyType = DefineEnum.eCashType.GOLD;
			amount = (DInt)gold;
		}

		return this;
	}
}
