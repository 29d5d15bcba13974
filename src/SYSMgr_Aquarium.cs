/*
 * Keeps the player's aquariums and the fish stored in them, and turns those fish into reward
 * points over time. MyAquairiumInfo holds one aquarium's lock state, capacity, upgrades and reward
 * points, and writes itself to a file stream or a network message. SYSMgr_Aquarium owns the list
 * of aquariums and one flat list of fish, and each fish refers to its aquarium by ID. Fish are
 * addressed either by ID or by their position in that flat list, so positions handed out by the
 * list builders go stale once a fish is added or removed. Successful server responses replace both
 * lists, a polling coroutine started after Init adds points on 300-second boundaries, and each
 * local change is pushed back with its own request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Aquarelle;

/// <summary>
/// One aquarium owned by the player: its database table row, lock state, upgrade count and
/// accumulated reward points, plus the ID that the manager's lookups compare against.
/// </summary>
[Serializable]
public class MyAquairiumInfo : IF_GetID
{
	private	int		aquariumID;
	/// <summary>
	/// State 0 is the usable state: UnLock and AddAquarium set it, and the manager counts, lists
	/// first and rewards only state-0 aquariums.
	/// </summary>
	private	short	state;
	private AquariumData	m_aquarium;			//수조 테이블

	private int		m_currentRewardPoint;
	private int		upgradeCount;
	
	private int		m_rewardLevel;
	/// <summary>
	/// Epoch seconds of the last 300-second boundary at which points were added; 0 means not
	/// started yet, and the coroutine then only records a boundary without adding points.
	/// </summary>
	private long	m_lastAddPointTime;

	/// <summary>
	/// Phase from 0 to 4, derived in AddRewardPoint from the points relative to the table maximum,
	/// and cleared by TakeReward.
	/// </summary>
	private int		m_rewardPhase;

	/// <summary>
	/// Raised by AddRewardPoint whenever points change; nothing in this class clears it, so callers
	/// reset it through IsUpdate.
	/// </summary>
	private bool	m_isUpdate;
	
	private const int MAXFISH = 100;
	private List<int> m_fishIndex;
	
	public AquariumData Aquarium { get { return m_aquarium; } }

	public long ID { get { return aquariumID; } }

	public int Code
	{
		// Falls back to 0 when no table row was found, so SaveData and Pack then send 0 as the
		// code.
		get { return m_aquarium == null ? 0 : m_aquarium.GetAttribute(AquariumData.eInt.Code); }
	}

	public int SceneIndex
	{
		get { return m_aquarium.GetAttribute(AquariumData.eShort.SceneIndex);}
	}
	
	public short State
	{
		get { return state; }
	}
	
	public int MaxCapacity
	{
		// Base slots plus the slots gained per upgrade, plus a VIP bonus that applies only to
		// aquarium ID 1; e.g. base 10, 2 upgrades of 5 and a VIP bonus of 3 on ID 1 give 23.
		get { return	m_aquarium.GetAttribute(AquariumData.eShort.MaxCapacity) + 
						(upgradeCount * m_aquarium.GetAttribute(AquariumData.eShort.UpgradeCapacity)) +
						(GameMgr.Instance.Player.CachVipData != null && ID == 1 ? GameMgr.Instance.Player.CachVipData.GetAttribute(VIPData.eInt.AddAquSlot) : 0);
		}
	}
	
	public int RewardLevel
	{
		get { return m_rewardLevel; }
		set { m_rewardLevel = value; }
	}
	
	public int CurrentRewardPoint { get { return m_currentRewardPoint; } }

	public int IncreaseRewardPoint
	{
		get
		{
			int addPoint = 0;
			// Sort type -1 keeps list order, and the call overwrites the manager's shared result
			// list.
			int[] fishIndexArray = GameMgr.Instance.Aquarium.GetListFishIndexByAquID((int)ID, -1);
			
			for (int index = 0, indexMax = fishIndexArray.Length; index < indexMax; index++)
			{
				AquariumFishData aquFish = GameMgr.Instance.Aquarium.FindAquariumFIshByIndex(fishIndexArray[index]);
				FishBaseData fishData = GameMgr.Instance.Database.FindData<FishBaseData>(aquFish.Code);
				
				int rewardPoint = (int)fishData.GetAttribute(FishBaseData.eUInt.GetPoint);
				// Each fish adds its GetPoint value times the grade multiplier at grade-1; two
				// fish worth 10 points with multipliers 1.0 and 1.5 give 10 + 15 = 25.
				addPoint += (int)(rewardPoint * Define.SYS_AQU_REWARDPOINT_GRADE[aquFish.FishData.grade - 1]);
			}
			
			return addPoint;
		}
	}
	
	public int UpgradeCount
	{
		get { return upgradeCount; }
	}
	
	public bool IsUpdate
	{
		get { return m_isUpdate; }
		set { m_isUpdate = value; }
	}

	public int RewardPhase
	{
		get { return m_rewardPhase; }
	}
	
	public long LastAddPointTime
	{
		get { return m_lastAddPointTime; }
		set { m_lastAddPointTime = value; }
	}
	
	/// <summary>
	/// Used by the list response, where UnPack then fills every field.
	/// </summary>
	public MyAquairiumInfo()
	{
		m_fishIndex = new List<int>(MAXFISH);
		m_isUpdate	= false;
	}
	
	/// <summary>
	/// Upgrades, reward level and last add time stay 0; the table row is looked up from the code.
	/// </summary>
	public MyAquairiumInfo (int aquID, short state, int code) 
	{
		m_fishIndex = new List<int>(MAXFISH);
		
		aquariumID = aquID;
		this.state = state;
		m_currentRewardPoint = 0;
		
		m_aquarium = GameMgr.Instance.Database.FindData<AquariumData>(code);
	}
	
	public void AddAquarium(int code)
	{
		// Swaps in a new table row and marks the aquarium usable, keeping its ID, points and
		// upgrades.
		m_aquarium = GameMgr.Instance.Database.FindData<AquariumData>(code);
		state = 0;
	}
	
	public bool isUpgrade()
	{
		int maxUpgradeCount = m_aquarium.GetAttribute(AquariumData.eShort.MaxUpGrade);
		
		// True while upgrades remain; a max of 3 with 3 upgrades already done returns false.
		if(maxUpgradeCount <= upgradeCount)
		{
			return false;
		}
		
		return true;
	}
	
	public void UnLock()
	{
		state = 0;
	}
	
	public void Upgrade()
	{
		int tempCount = upgradeCount + 1;
		int maxUpgradeCount = m_aquarium.GetAttribute(AquariumData.eShort.MaxUpGrade);
		
		// Upgrade raises the count by one but never past MaxUpGrade; at the cap the count stays
		// unchanged.
		if(maxUpgradeCount < tempCount)
		{
			tempCount = maxUpgradeCount;
			return;
		}
		
		upgradeCount = tempCount;
	}
	
	public void AddRewardPoint(int gold)
	{
		// Zero leaves points, phase and the update flag untouched.
		if (gold == 0)
		{
			return;
		}

		int tempPoint = m_currentRewardPoint + gold;
		int maxPoint = (int)m_aquarium.GetAttribute(AquariumData.eUInt.MaxRewardPoint);
		
		// Points clamp at the table maximum; 900 current plus 200 against a max of 1000 stores
		// 1000 and phase 4.
		if(tempPoint >= maxPoint)
		{
			tempPoint = maxPoint;	
		}

		m_rewardPhase = CaculateRewardPhase(tempPoint, maxPoint);
		m_currentRewardPoint = tempPoint;
		m_isUpdate = true;
	}
	
	private int CaculateRewardPhase(int current, int max)
	{
		// Bands of the fill ratio: 750 of 1000 is 0.75 and gives 1, exactly 0.70 still gives 0,
		// and 0.99 or more gives 4.
		float rate = (float)current / (float)max;
		
		if (rate <= 0.7f)
		{
			return 0;
		}
		else if (rate < 0.8f)
		{
			return 1;
		}
		else if (rate < 0.9f)
		{	
			return 2;
		}
		else if (rate < 0.99f)
		{
			return 3;
		}
		
		return 4;
	}
	
	public int TakeReward()
	{
		// Returns the phase held before the reset, so a caller receives each earned phase only
		// once.
		m_currentRewardPoint = 0;

		int getPhase = m_rewardPhase;
		m_rewardPhase = 0;
		return getPhase;
	}
	
	public string GetTextUpgradeAlert()
	{
		AquariumData aqData = m_aquarium;
		short NextupgradeCost = 0;
		uint NextupgradeValue = 0;
		
		// Walks three tiers whose thresholds sit at eShort offsets 5, 7 and 9, and picks the first
		// one that upgradeCount has not reached. That tier's value at the next eShort offset and
		// its eUInt at 2+i are used; with count 3 and thresholds 2, 5 and 8, tier 1 is chosen. If
		// no tier matches, both stay 0.
		for (int i = 0; i < 3; i++)
		{
			if (upgradeCount < aqData.GetAttribute((AquariumData.eShort)(5 + i * 2)))
			{
				NextupgradeCost = m_aquarium.GetAttribute((AquariumData.eShort)(6 + i * 2));
				NextupgradeValue = m_aquarium.GetAttribute((AquariumData.eUInt)(2 + i));
				break;
			}
		}
		
		string aquName = GameMgr.Instance.Database.FindData<TextData>(aqData.GetAttribute(AquariumData.eInt.TextCode)).GetAttribute(TextData.eStr.Text1);
		short addslot = aqData.GetAttribute(AquariumData.eShort.UpgradeCapacity);
		// The value read at offset 6+2i is used as an index into Define.MoneyText, and the value
		// read as an unsigned number is formatted with thousands separators.
		return string.Format( SYSMgr_Localize.GetText(2042), addslot.ToString(), aquName, (upgradeCount + 1).ToString(), NextupgradeValue.ToString("#,0"), Define.MoneyText[NextupgradeCost]);
	}
	
	/// <summary>
	/// Writes five values in a fixed order that LoadData reads back; reward level, last add time
	/// and phase are not stored in the file.
	/// </summary>
	public void SaveData(ref BinaryWriter bw)
	{
		Myutility.WriteAttribute(aquariumID, ref bw);
		Myutility.WriteAttribute(state, ref bw);
		Myutility.WriteAttribute(this.Code, ref bw);
		Myutility.WriteAttribute(m_currentRewardPoint, ref bw);
		Myutility.WriteAttribute(upgradeCount, ref bw);
	}
	
	/// <summary>
	/// Reads the same five values in the same order, re-resolves the table row from the stored code
	/// and returns this so the call can be chained.
	/// </summary>
	public MyAquairiumInfo LoadData(ref BinaryReader br)
	{
		Myutility.ReadAttribute(out aquariumID, ref br);
		Myutility.ReadAttribute(out state, ref br);
		int code;
		Myutility.ReadAttribute(out code, ref br);
		Myutility.ReadAttribute(out m_currentRewardPoint, ref br);
		Myutility.ReadAttribute(out upgradeCount, ref br);
		
		m_aquarium = GameMgr.Instance.Database.FindData<AquariumData>(code);

		return this;
	}
	
	/// <summary>
	/// The network form adds reward level and last add time to the file fields, and narrows state
	/// to a byte; UnPack must read in the same order.
	/// </summary>
	public void Pack()
	{
		CMsg.Write((int)aquariumID);
		CMsg.Write((byte)state);
		CMsg.Write((int)this.Code);
		CMsg.Write(m_currentRewardPoint);
		CMsg.Write(upgradeCount);
		CMsg.Write((int)m_rewardLevel);
		CMsg.Write((long)m_lastAddPointTime);
	}
	
	public void UnPack()
	{
		aquariumID				= CMsg.ReadInt();
		state					= CMsg.ReadByte();
		int code				= CMsg.ReadInt();
		m_currentRewardPoint	= CMsg.ReadInt();
		upgradeCount			= CMsg.ReadInt();
		m_rewardLevel			= CMsg.ReadInt();
		m_lastAddPointTime		= CMsg.ReadLong();
		
		m_aquarium = GameMgr.Instance.Database.FindData<AquariumData>(code);
	}
}

/// <summary>
/// Unity component that owns the aquarium and fish lists, runs the reward coroutine and builds
/// every aquarium request; the fish-list response switches it on.
/// </summary>
public class SYSMgr_Aquarium : MonoBehaviour
{	
	//수조 목록(파일 저장/송수신)
	[SerializeField] private List<MyAquairiumInfo>	m_aquariumList = new List<MyAquairiumInfo>(10);
	//수조에 존재하는 물고기 목록 (파일 저장/송수신)
	private List<AquariumFishData>	m_aquariumFishList = new List<AquariumFishData>();
	//방문 플레이어의 수조 (송수신 서버)
	private OtherUserAquariumInfo	m_otherUserAquarium = new OtherUserAquariumInfo();
	public OtherUserAquariumInfo OtherUserAquarium { get { return m_otherUserAquarium; } }
	
	/// <summary>
	/// Shared scratch list reused by several builders; each builder clears it first, so callers
	/// keep only the array copy that ToArray returns.
	/// </summary>
	public List<int> result = new List<int>();
	
	private int selectedAquariumID = -1;	//사용자가 선택한 수조의 ID
	
	public void Init()
	{
		// Must run before StartRunChekPoint, because the coroutine reads the cached skill manager;
		// it also clears the running flag.
		m_lastCheckTime = Time.timeSinceLevelLoad;
		m_optioinEffect = GameMgr.Instance.Player.MySkillMgr;
		m_isRun = false;
	}

	public void Reset()
	{
		// Clears the local data only; the running flag and the reward coroutine are left as they
		// are.
		m_aquariumList.Clear();
		m_aquariumFishList.Clear();
		m_otherUserAquarium.ResetValue();
	}
	
	public bool ResourceDownLoad(int aquID)
	{
		List<string> urlList = new List<string>();
		FishBaseData data = null;
		LoadAllDataScript curDataScript = GameMgr.Instance.Database;
		// Sort type 0 sorts by name; the loop then adds one bundle name per fish, so repeated
		// species add repeated names.
		int[] fishIndex = GetListFishIndexByAquID(aquID, 0);

		for (int index = 0, indexMax = fishIndex.Length; index < indexMax; index++)
		{
			data = curDataScript.FindData<FishBaseData>(FindAquariumFIshByIndex(fishIndex[index]).FishData.fishBasecode);
			urlList.Add(data.AssetBundleName);
		}
		
		GameMgr.Instance.PatchMgr.AddDownLoadResources(urlList.ToArray());
		urlList.Clear();
		// Queues the names and returns whatever the patch manager's IsDownLoadResources reports.
		return GameMgr.Instance.PatchMgr.IsDownLoadResources(null);
	}
	
	public bool OtherAquariumResourceDownLoad()
	{
		List<string> urlList = new List<string>();
		FishBaseData data = null;
		LoadAllDataScript curDataScript = GameMgr.Instance.Database;

		// Same collection, but for the visited player's aquarium, using that aquarium's own fish
		// count.
		int count = m_otherUserAquarium.GetCountAquariumFish();

		for (int index = 0; index < count; index++)
		{
			data = curDataScript.FindData<FishBaseData>(m_otherUserAquarium.GetFIsh(index).FishData.fishBasecode);
			urlList.Add(data.AssetBundleName);
		}
		
		GameMgr.Instance.PatchMgr.AddDownLoadResources(urlList.ToArray());
		urlList.Clear();
		return GameMgr.Instance.PatchMgr.IsDownLoadResources(null);
	}
	
	public bool UnLock_Slot(int aquID)
	{
		// Changes local state only, sends no request, and returns true; the ID must exist in the
		// list.
		FindMyAquariumInfoByID(aquID).UnLock();
		return true;
	}
	
	public IEnumerator UnLock_SlotByLicence(int licence)
	{
		int i = 0;
		int imax = m_aquariumList.Count;
		
		// Unlocks only the first aquarium whose opening licence matches, then waits for the
		// mission coroutine and the server update before stopping.
		while(i < imax)
		{
			MyAquairiumInfo aqu = m_aquariumList[i];
			int openLicence = aqu.Aquarium.GetAttribute(AquariumData.eInt.OpenLicence);

			if (licence == openLicence)
			{
				aqu.UnLock();
				yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(10, 0), 0));
				
				//서버 동기화
				using (RequestAsync reqAsync = RequestUpdateAquarium((int)aqu.ID))
				{
					yield return NetworkManager.WaitRequest(reqAsync);
					int reqResult = reqAsync.GetResult();
				}
				break;
			}
			i++;
		}

		yield break;
	}
	
	private bool IsFullCapacity(int _aquID)
	{
		MyAquairiumInfo aq = Myutility.FindID<MyAquairiumInfo>(m_aquariumList, _aquID);
		int maxCapacity = aq.MaxCapacity;
		int currentCapacity = CurrentFishCountInAquarium(_aquID);
		// Full means the fish count has reached the limit; e.g. 20 of 20 is full, and the call
		// also shows a popup.
		bool result = currentCapacity < maxCapacity ? false : true;
		
		if(result)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1286), UI_PopupMgr.POPUP_OK );
		}

		return result;
	}
	
	public int CurrentFishCountInAquarium(int _aquID)
	{
		int count = m_aquariumFishList.Count;
		int totalFishCount = 0;
		
		for (int i = 0; i < count; i++)
		{
			if (m_aquariumFishList[i].AquariumID != _aquID)
			{
				continue;
			}
			
			totalFishCount++;
		}
		
		return totalFishCount;
	}
	
	public bool Move_Fish(int destAquID, long fishID)
	{
		// Checks capacity of the destination first; only the fish's aquarium ID changes, locally.
		if(IsFullCapacity(destAquID))
			return false;
		
		AquariumFishData fish = Myutility.FindID<AquariumFishData>(m_aquariumFishList, fishID);
		fish.AquariumID = destAquID;
		return true;
	}
	
	public bool Keep_FishInAquarium(int aquariumID, FishData p_fish)
	{
		if(IsFullCapacity(aquariumID))
			return false;
		
		// The new fish is appended at the end, which RequestAddFishInAquarium depends on because
		// it packs the last element.
		long id = Myutility.GetNextID<AquariumFishData>(m_aquariumFishList);
		AquariumFishData aquFishData = new AquariumFishData(p_fish, id, aquariumID);
		m_aquariumFishList.Add(aquFishData);
		
		return true;
	}
	
	//수조 안에 있는 물고기들에게 먹이 주기 가능한지 확인
	public void AllFeedingInfoByAquariumID(int aquariumID, out int totalPrice, out int[] fishIndexList)
	{
		// Fills the shared result list with list positions of fish in this aquarium whose
		// hour-long cooldown has passed, skipping upgraded and dinosaur-grade fish.
		result.Clear();
		int fishCount = m_aquariumFishList.Count;
		int price = 0;
		long currentTime = Define.GetCurrentTimeTotalSecondBy1970();
		
		for (int i = 0; i < fishCount; i++)
		{
			AquariumFishData fish = m_aquariumFishList[i];
			
			if (fish.AquariumID != aquariumID || fish.IsUpgrade == 1 || fish.FishData.grade == (int)MarineLife.eGrade.DINOSAUR)
			{
				continue;
			}
			
			// Cooldown of 3600 seconds: fed at 10,000 means eligible from 13,600 on.
			long commonFeedingTime  = fish.LastFeedingTime + 3600L;
			
			// 시간 지났는지 확인
			if (currentTime < commonFeedingTime)
			{
				continue;
			}
			
			result.Add(i);
			// Normal price from the table entry at grade-1, summed over every eligible fish.
			price += Define.SYS_AQU_FEEDINGPRICE_NORMAL[fish.FishData.grade - 1];
		}
		
		totalPrice = price;
		fishIndexList = result.ToArray();
	}
	
	//특정 물고기에게 사료 주기 가능한지 확인
	public void FeedingInfoByFishIndex(int fishIndex, FeedingType type, out int price)
	{
		price = 0;
		// Price stays 0 when feeding is not allowed; a special feeding skips the cooldown check.
		AquariumFishData fish = m_aquariumFishList[fishIndex];
		long currentTime = Define.GetCurrentTimeTotalSecondBy1970();
		
		//성장물고기 건너 뛰기
		if (fish.IsUpgrade == 1 || fish.FishData.grade == (int)MarineLife.eGrade.DINOSAUR)
		{
			return;
		}
		
		if (type == FeedingType.NORMAL)
		{
			long commonFeedingTime = fish.LastFeedingTime + 3600L;
			
			// 시간 지났는지 확인
			if (currentTime < commonFeedingTime)
			{
				return;
			}
			
			price = Define.SYS_AQU_FEEDINGPRICE_NORMAL[fish.FishData.grade - 1];
		}
		else
		{
			price = Define.SYS_AQU_FEEDINGPRICE_SPECIAL[fish.FishData.grade - 1];
		}
	}
	
	public AquariumData FindAquariumInfoByCode(int code)
	{
		return GameMgr.Instance.Database.FindData<AquariumData>(code);
	}
	
	public MyAquairiumInfo FindMyAquariumInfoByID(int ID)
	{
		int count = m_aquariumList.Count;

		for(int i = 0; i < count; i++)
		{
			// Linear search that returns the first match, or null when no aquarium has that ID.
			if(m_aquariumList[i].ID == ID)
				return m_aquariumList[i];
		}
		
		return null;
	}

	public AquariumFishData FindAquariumFishByID(long ID)
	{
		int count = m_aquariumFishList.Count;
		
		for(int i = 0; i < count; i++)
		{
			if(m_aquariumFishList[i].ID == ID)
				return m_aquariumFishList[i];
		}
		
		return null;
	}
	
	public AquariumFishData FindAquariumFIshByIndex(int index)
	{
		return m_aquariumFishList[index];
	}
	
	public long FindFishIDByIndex(int index)
	{
		return m_aquariumFishList[index].ID;
	}
	
	public int GetCountActiveAquarium()
	{
		int count = 0;
		int allCount = m_aquariumList.Count;
		for (int i = 0; i < allCount; i++)
		{
			// Counts only usable (state 0) aquariums.
			if (m_aquariumList[i].State == 0)
			{
				count++;
			}
		}
		return count;
	}
	
	public int GetCountTotalAquarium()
	{		
		return 0;
	}
	
	//수조 ID list(보여지는 순서대로)
	public int[] GetList_ShowingAquariumID()
	{
		if (result.Count != 0)
		{
			result.Clear();
		}

		// Usable aquariums go to the front in list order and the rest are appended. For states 2,
		// 0, 2, 1, 0 with IDs 1 to 5, the result is 2, 5, 1, 4.
		bool lock_first = false;
		
		int Noidx = 0;
		// 보여지는 목록대로 아이디 리스트를 만든다.
		for(int i = 0; i < m_aquariumList.Count; i++)
		{
			MyAquairiumInfo aquInfo = m_aquariumList[i];
			if (0 == aquInfo.State)
			{
				result.Insert( Noidx++, (int)aquInfo.ID);
				continue;
			}
			
			// 맨처음 락이 두개일 경우엔 하나만 보여지게 한다.
			if (2 == aquInfo.State)
			{
				if (lock_first)
				{
					continue;
				}
				lock_first = true;
			}
			
			result.Add((int)aquInfo.ID);
		}
		
		return result.ToArray();
	}
	
	//수조 ID list(보여지는 순서대로)
	public int[] GetListExceptAquariumID(int aquID)
	{
		if (result.Count != 0)
		{
			result.Clear();
		}

		int Noidx = 0;
		// 보여지는 목록대로 아이디 리스트를 만든다.
		for(int i = 0; i < m_aquariumList.Count; i++)
		{
			MyAquairiumInfo aquInfo = m_aquariumList[i];
			if (0 == aquInfo.State)
			{
				// Excludes aquID, keeps every state-2 aquarium, and drops every other non-zero
				// state.
				if (aquID != aquInfo.ID)
					result.Insert( Noidx++, (int)aquInfo.ID);
			}
			else if (2 == aquInfo.State)
			{
				if (aquID != aquInfo.ID)
					result.Add((int)aquInfo.ID);
			}
		}
		
		return result.ToArray();
	}
	
	public int[] GetListMyAquarium()
	{
		// Returns a copy of whatever the last builder left in the shared list.
		return result.ToArray();
	}
	
	//구입이 가능한 수조 코드 list(수조 구매창에서 사용)
	public int[] GetList_BuyAquariumCode()
	{
		return GameMgr.Instance.Database.GetCodeArray(Define.MC_DATA_NORMALAQUARIUM);
	}
	
	//수조 안에 존재하는 물고기의 Index List(Index는 보는 관점에 따라 다르다. list - fishindex or scroll list - code)
	public int[] GetListFishIndexByAquID(int aquID, int sortType)
	{
		// Collects list positions, not fish IDs. Sort types are 0 by name, 1 by feeding rate, 2 by
		// grade and 3 by remaining time; any other value keeps list order.
		result.Clear();
		
		LoadAllDataScript data = GameMgr.Instance.Database;
		
		int imax = m_aquariumFishList.Count;
		
		for(int i = 0; i < imax; i++)
		{
			if(m_aquariumFishList[i].AquariumID != aquID)
				continue;
			
			result.Add(i);
		}
		
		//이름순
		if(sortType == 0)
		{
			List<MetaIndex<string>> sortList = new List<MetaIndex<string>>(result.Count);
			for (int i = 0, max = result.Count; i < max; i++)
			{
				FishBaseData fishData = data.FindData<FishBaseData>(m_aquariumFishList[result[i]].FishData.fishBasecode);
				
				sortList.Add(new MetaIndex<string>(result[i], fishData.GetTextData()));
			}
			
			// Ascending order; List.Sort is not stable, so fish with equal keys may change order.
			sortList.Sort((x, y) => {
				return x.t.CompareTo(y.t);
			});
			
			result.Clear();
			
			for (int i = 0, max = sortList.Count; i < max; i++)
			{
				result.Add(sortList[i].index);
			}
		}
		//먹이 먹은 시간순
		else if(sortType == 1)
		{
			List<MetaIndex<float>> sortList = new List<MetaIndex<float>>(result.Count);
			for (int i = 0, max = result.Count; i < max; i++)
			{
				float feedingRatio = m_aquariumFishList[result[i]].FeedingRate;

				sortList.Add(new MetaIndex<float>(result[i], feedingRatio));
			}
			
			sortList.Sort((x, y) => {
				return x.t.CompareTo(y.t);
			});
			
			result.Clear();
			
			for (int i = 0, max = sortList.Count; i < max; i++)
			{
				result.Add(sortList[i].index);
			}
		}
		//등급순
		else if(sortType == 2)
		{
			List<MetaIndex<int>> sortList = new List<MetaIndex<int>>(result.Count);
			for (int i = 0, max = result.Count; i < max; i++)
			{
				int grade = m_aquariumFishList[result[i]].FishData.grade;

				sortList.Add(new MetaIndex<int>(result[i], grade));
			}
			
			sortList.Sort((x, y) => {
				return x.t.CompareTo(y.t);
			});
			
			result.Clear();
			
			for (int i = 0, max = sortList.Count; i < max; i++)
			{
				result.Add(sortList[i].index);
			}
		}
		//남은 시간 순
		else if(sortType == 3)
		{
			List<MetaIndex<int>> sortList = new List<MetaIndex<int>>(result.Count);
			for (int i = 0, max = result.Count; i < max; i++)
			{
				int remainTime = m_aquariumFishList[result[i]].RemainFeedingTime;
				
				sortList.Add(new MetaIndex<int>(result[i], remainTime));
			}
			
			sortList.Sort((x, y) => {
				return x.t.CompareTo(y.t);
			});
			
			result.Clear();
			
			for (int i = 0, max = sortList.Count; i < max; i++)
			{
				result.Add(sortList[i].index);
			}
		}
		
		
		return result.ToArray();
	}
	
	//수조 안 물고기 숫자
	public int GetFishCountByAquID(int aquID)
	{
		int result = 0;
		
		int imax = m_aquariumFishList.Count;
		
		for(int i = 0; i < imax; i++)
		{
			if(m_aquariumFishList[i].AquariumID != aquID)
				continue;
			
			result++;
		}
		
		return result;
	}

	public bool RemoveFish(long fishID)
	{
		int count = m_aquariumFishList.Count;
		
		// Scans from the end and removes the last fish with this ID. It returns true even when
		// nothing matched, and later positions shift down by one.
		for (int i = count - 1; i >= 0; i--)
		{
			long curFishID = m_aquariumFishList[i].ID;
			
			if (curFishID == fishID)
			{
				m_aquariumFishList.RemoveAt(i);
				break;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Seven bands from 0 to 6; a rate of 0.65 gives 2 and 0.99 gives 6.
	/// </summary>
	public int GetRewardPhase(float rate)
	{
		if (rate < 0.5f)
		{
			return 0;
		}
		else if (rate < 0.6f)
		{
			return 1;
		}
		else if (rate < 0.7f)
		{	
			return 2;
		}
		else if (rate < 0.8f)
		{
			return 3;
		}
		else if (rate < 0.9f)
		{
			return 4;
		}
		else if (rate < 0.99f)
		{
			return 5;
		}

		return 6;
	}
	
	public IEnumerator Feeding(FeedingType type, int fishIndex)
	{
		AquariumFishData aquFishData = m_aquariumFishList[fishIndex];
		int gradeIndex = aquFishData.FishData.grade - 1;
		
		//공룡이면 패스
		if (gradeIndex > 3)
		{
			yield break;
		}
		
		switch (type)
		{
		case FeedingType.NORMAL: //일반 먹이 주기
			
			int temp = aquFishData.FeedingCount + 1;
			
			// The count rises by one per normal feeding; with a table limit of 5, the
			// fourth-to-fifth feeding clamps at 5 and upgrades the fish.
			if (temp >= Define.SYS_AQU_FEEDINGCOUNT[gradeIndex])
			{
				temp = Define.SYS_AQU_FEEDINGCOUNT[gradeIndex];
				aquFishData.Upgrade();
			}

			// Only normal feeding resets the cooldown time.
			aquFishData.LastFeedingTime = Define.GetCurrentTimeTotalSecondBy1970();
			aquFishData.FeedingCount = temp;
			
			using (RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestUpdateFIshInAquarium(aquFishData.ID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
			}
			break;
			
		case FeedingType.SPECIAL: //특급 먹이 주기
			// Upgrades at once, without changing the feeding count or time.
			aquFishData.Upgrade();
			
			using (RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestUpdateFIshInAquarium(aquFishData.ID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
			}
			break;
		}
		yield break;
	}
	
	public enum FeedingType
	{
		NORMAL	= 0,
		SPECIAL	= 1
	};
	
	public FishObject[] LoadFish(int aquID)
	{
		List<FishObject> result_fishes = new List<FishObject>();
		
		MyAquairiumInfo aquInfo = FindMyAquariumInfoByID(aquID);
		
		// Returns null, not an empty array, when the aquarium is unknown or holds no fish.
		if (aquInfo == null)
		{
			return null;
		}
		
		//어항 안에 내 물고기 index 리스트
		
		int[] list = GetListFishIndexByAquID(aquID, -1);
		
		int imax = list.Length;
			
		if(imax == 0)
			return null;
		
		for(int i = 0; i < imax; i++)
		{
			AquariumFishData aquFish = m_aquariumFishList[list[i]];
			FishData fdata = aquFish.FishData;
			FishBaseData data = GameMgr.Instance.Database.FindData<FishBaseData>(fdata.fishBasecode);
			
			if(fdata == null)
				continue;

			FishObject fish = new FishObject();

			fish.m_code = aquFish.Code;
			fish.m_length = fdata.length;
			fish.m_id = aquFish.ID;
			result_fishes.Add(fish);
		}

		return result_fishes.ToArray();
	}
	
	
	//============================================ 보상 ========================================================
	
	private const int m_chekCoolTime = 30;	//연산 체크 시간
	
	private bool m_isRun;		//코루틴 실행 여부 (실행시 true)
	private bool isGoldGetRoutine;
	
	private float m_lastCheckTime;	//마지막 체크한 시간
	
	private SkillManager m_optioinEffect;

	public void StartRunChekPoint()
	{
		// Guards against a second coroutine; resetting saveTime makes the first tick realign to a
		// boundary.
		if(m_isRun == true)
			return;
		
		saveTime = 0;
		StartCoroutine(CheckPointAddTime());
		m_isRun = true;
	}
	
	long saveTime = 0;

	private IEnumerator CheckPointAddTime()
	{
		while(Application.isPlaying)
		{
			if(GameMgr.Instance.Player.IsTimeInit == true)
			{
				long currentTime = Define.GetCurrentTimeTotalSecondBy1970();
					
				if(saveTime == 0)
				{
					// Rounds down to a 300-second boundary: 1,000 becomes 900.
					saveTime = currentTime - (currentTime % 300);//5분 단위로 균일하게 맞춰준다.
				}
				
				// Runs once per boundary; after processing, saveTime moves 300 ahead, so 900 is
				// followed by 1,200.
				if(currentTime >= saveTime)
				{
					LoadAllDataScript db = GameMgr.Instance.Database;
					bool isEffectApply = m_optioinEffect.IsSkillApply(eSkill.GOLD_PASSIVE_AQUGOLDUP_RATE);
					float upRate = m_optioinEffect.GetSkillValue((eSkill)(byte)eSkill.GOLD_PASSIVE_AQUGOLDUP_RATE) * 0.01f;
		
					for(int i = 0, imax = m_aquariumList.Count; i < imax; i++)
					{
						//사용 가능한 수조만 사용
						if(m_aquariumList[i].State != 0)
							continue;
						
						if(m_aquariumList[i].LastAddPointTime == 0)
						{
							// The first sight of an aquarium only records the boundary, so points
							// start counting from the next one.
							m_aquariumList[i].LastAddPointTime = saveTime;
						}
						else
						{
							if(m_aquariumList[i].LastAddPointTime + 300 > currentTime)//5분 체크
								continue;
						
							// Whole intervals missed since the last add: (1,200 − 900) / 300 = 1,
							// so gaps while the game was closed are paid in full.
							int frameCount = (int)((currentTime - m_aquariumList[i].LastAddPointTime) / 300);
							int totalAddPoint = 0;
							
							for(int j = 0, jmax = m_aquariumFishList.Count; j < jmax; j++)
							{
								AquariumFishData curAquFish = m_aquariumFishList[j];
								
								if(curAquFish.AquariumID != m_aquariumList[i].ID)
									continue;
								
								FishBaseData fishData = db.FindData<FishBaseData>(curAquFish.FishData.fishBasecode);
								
								totalAddPoint += (int)((float)fishData.GetAttribute(FishBaseData.eUInt.GetPoint)
									* Define.SYS_AQU_REWARDPOINT_GRADE[curAquFish.FishData.grade - 1]);
							}
							
							totalAddPoint *= frameCount;
							
							// The skill bonus is a percentage; 40 points with a skill value of 10
							// becomes 44.
							if(isEffectApply)
								totalAddPoint += (int)(totalAddPoint * upRate);
							
							m_aquariumList[i].AddRewardPoint(totalAddPoint);
							
							// Stores the boundary rather than the current time, which keeps later
							// interval counts on the same 300-second grid.
							m_aquariumList[i].LastAddPointTime = saveTime;
						}
					}
					saveTime += 300; //5분 단위로
				}
			}
			
			
			// Polls twice a second; the work runs only once a boundary is reached and the player
			// time is initialised.
			yield return new WaitForSeconds(0.5f); // 0.5초 마다 체크
		} // end while
		
		yield break;
	}
	
	// Aquarium List Packet
	// 요청 - 수조 리스트 보내주세요.
	//		null
	// 응답 - 수조 리스트 여기 왔습니다.
	//		bool result (succ:1, fail:2)
	public RequestAsync RequestAquariumList() 
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_LIST;
		int nIT = RequestAsync.GetREQID();
	        
		// Every request follows the same shape: start the shared message with the packet type and
		// a fresh request ID, write the payload, stop, then send with an optional response
		// handler.
		CMsg.PushStart(nPt, nIT);
		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), ResponseAquariumList, false);
	}
	
	private int ResponseAquariumList()
	{
		CMsg.PopStart();
		
		byte result = CMsg.ReadByte();
		
		if (result == 1)
		{
			// The list is replaced only on success; a failure keeps the old list.
			m_aquariumList.Clear();
			short listCount = CMsg.ReadShort();
	
			for (int i = 0; i < listCount; i++)
			{
				MyAquairiumInfo aquariumInfo = new MyAquairiumInfo();
				aquariumInfo.UnPack();
				m_aquariumList.Add(aquariumInfo);
			}
			
		}
		
		// Always resets saveTime so the coroutine realigns against the freshly loaded add times.
		saveTime = 0; 
		return result;
	}


	// Aquarium Update Packet
	// 요청 - 업데이트 수조정보를 보냅니다.
	//		MyAquairiumInfo aquInfo
	// 응답 - 받았습니다.
	//		bool result (succ:1, fail:2)
	public RequestAsync RequestUpdateAquarium(int _aquID)
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_UPDATE;
		int nIT = RequestAsync.GetREQID();
        
		CMsg.PushStart(nPt, nIT);
		
		MyAquairiumInfo aquInfo = Myutility.FindID<MyAquairiumInfo>(m_aquariumList, _aquID);
		// Packing must happen between PushStart and PushStop, because it writes into the message
		// being built.
		aquInfo.Pack();

		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), null, false);
	}


	// Add Aquarium Packet
	// 요청 - 수조를 추가해주세요.
	//		MyAquairiumInfo aquInfo
	// 응답
	//		bool result (succ:1, fail:2)
	public RequestAsync RequestAddAquarium()
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_ADD;
		int nIT = RequestAsync.GetREQID();
		
		int listCount = m_aquariumList.Count;
        
		CMsg.PushStart(nPt, nIT);
		
		// Sends the last aquarium in the list, so the new one must be appended before calling
		// this.
		m_aquariumList[listCount - 1].Pack();

		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), null, false);
	}


	// Remove Aqurium Packet
	// 요청 - 수조를 삭제해주세요.
	//		int ID_AQU
	// 응답
	//		bool result (succ:1, fail:2)
	public RequestAsync RequestRemoveAquarium(long _aquID)
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_REMOVE;
		int nIT = RequestAsync.GetREQID();
        
		CMsg.PushStart(nPt, nIT);
		
		// The long ID is narrowed to int on the wire.
		CMsg.Write((int)_aquID);
		
		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), null, false);
	}



	// FishInAquarium List Packet
	// 요청 - Fish 리스트 보내주세요.
	//		null
	// 응답 - Fish 리스트 여기 왔습니다.
	//		bool result (succ:1, fail:2)
	//		short count
	//		List<AquariumFishData> fishList
	public RequestAsync RequestFishListInAqarium() 
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_FISH_LIST;
		int nIT = RequestAsync.GetREQID();
        
		CMsg.PushStart(nPt, nIT);
		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), ResponseFishListInAqarium, false);
	}
	
	private int ResponseFishListInAqarium()
	{
		CMsg.PopStart();
		
		byte result = CMsg.ReadByte();
		
		if (result == 1)
		{
			m_aquariumFishList.Clear();
			short listCount = CMsg.ReadShort();
	
			for (int i = 0; i < listCount; i++)
			{
				AquariumFishData aquariumFish = new AquariumFishData();
				
				aquariumFish.UnPack();
				m_aquariumFishList.Add(aquariumFish);
			}
			
			// A successful fish list enables this component.
			if(!this.enabled)
				this.enabled = true;
		}

		return result;
	}


	// FishInAquarium Update Packet
	// 요청 - FishInAquarium 업데이트해주세요.
	//		Fish_InAquarium data
	// 응답 - 받았습니다.
	//		bool result (succ:1, fail:2)
	public RequestAsync RequestUpdateFIshInAquarium(long _fishID)
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_FISH_UPDATE;
		int nIT = RequestAsync.GetREQID();
        
		CMsg.PushStart(nPt, nIT);
		
		// The fish must exist in the local list; its current fields are packed.
		AquariumFishData afd = Myutility.FindID<AquariumFishData>(m_aquariumFishList, _fishID);
		afd.Pack();

		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), null, false);
	}


	// Add FishInAquarium Packet
	// 요청 - Aquarium에 Fish를 추가해주세요.
	//		Fish_InAquarium data
	// 응답
	//		bool result (succ:1, fail:2)
	public RequestAsync RequestAddFishInAquarium()
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_FISH_ADD;
		int nIT = RequestAsync.GetREQID();
		
		int listCount = m_aquariumFishList.Count;
        
		CMsg.PushStart(nPt, nIT);
		
		m_aquariumFishList[listCount - 1].Pack();
		
		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), null, false);
	}


	// Remove FishInAqurium Packet
	// 요청 - Aquarium에 Fish를 삭제해주세요.
	//		long fishID
	// 응답
	//		bool result (succ:1, fail:2)
	public RequestAsync RequestRemoveFishInAquarium(long _fishID)
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_FISH_REMOVE;
		int nIT = RequestAsync.GetREQID();
        
		CMsg.PushStart(nPt, nIT);
		
		// Unlike aquarium removal, the fish ID is sent as a full long.
		CMsg.Write(_fishID);
		
		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), null, false);
	}

	// Other User Aquarium Packet
	// 요청 - 다른 수조 방문
	//		int accID
	//		int aquID
	// 응답
	//		result : 받은 결과(1:succc)
	//		OtherUserAquariumInfo	aquInfo
	public RequestAsync RequestOtherUserAquarium(int accID, int aquID)
	{
		int nPt = (int)eREQ_GAME.AQUARIUM_OTHERUSER;
		int nIT = RequestAsync.GetREQID();
        
		CMsg.PushStart(nPt, nIT);
		
		CMsg.Write(accID);
		CMsg.Write(aquID);
		
		//방문 정보 정보 입력
		m_otherUserAquarium.SetData(accID, aquID);
		
		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.GAME, nPt, nIT, CMsg.GetMsg(), ResponseOtherUserAquarium, false);
	}
	
	private int ResponseOtherUserAquarium()
	{
		CMsg.PopStart();
		
		byte result = CMsg.ReadByte();
		
		if (result == 1)
		{
			// The visited aquarium's data is read only on success.
			m_otherUserAquarium.UnPack();
		}
		
		return result;
	}
}
