/*
 * Reads a championship schedule from the message reader `CMsg` into plain objects.
 * `ChampionShipData.UnPack` reads the header: title, a start date given as year, month, day, hour
 * and minute, a stage code and a result-check delay. `SetMatchGameList` then reads the match
 * records and places them back to back from that start date, so `UnPack` must run first. Each
 * match reads its own fields and then its reward tiers, which are given consecutive rank ranges.
 * `MatchGameResult` holds one ranking row. Every `UnPack` reads fields in a fixed order that must
 * match the message layout.
 */
using System;
using System.Collections.Generic;

public class ChampionShipData
{
	private int m_ID;
	private string m_title;
	private DateTime m_startDate;
	private int m_stageCode;
	private int m_resultCheckTime;
	private List<ChampionShipMatchGame> m_matchGameList;

	private const double AddTime = 600000;

	public int ID { get { return m_ID; } set { m_ID = value; } }
	public string Title { get { return m_title; } }
	public DateTime StartDate { get { return m_startDate; } }
	/// <summary>
	/// Returns the end of the last match plus `m_resultCheckTime` milliseconds, and returns the
	/// current time when no matches are loaded. For example, if the last match ends at 20:30 and
	/// the delay is 300000, the result is 20:35.
	/// </summary>
	public DateTime EndDate 
	{ 
		get 
		{
			if(m_matchGameList == null || m_matchGameList.Count == 0)
				return Define.GetCurrentTime();
			else
				return m_matchGameList[m_matchGameList.Count - 1].EndTime.AddMilliseconds(m_resultCheckTime);
		} 
	}
	public int StageCode { get { return m_stageCode; } }

	public ChampionShipData()
	{
		m_ID = 0;
		m_title = string.Empty;
		// This is a placeholder until `UnPack` replaces it with the date from the message.
		m_startDate = DateTime.Now;
		m_stageCode = 0;
		m_matchGameList = new List<ChampionShipMatchGame>();
	}
	
	/// <summary>
	/// Reads `count` match records from the current message. Each match starts `RestTime`
	/// milliseconds after the previous one ends, and the first counts from `m_startDate`. For
	/// example, with a start of 20:00, a rest of 60000 and a game time of 1800000, the first match
	/// runs from 20:01 to 20:31. The list is cleared first, so calling this again replaces the
	/// matches rather than appending to them.
	/// </summary>
	public void SetMatchGameList(short count)
	{
		m_matchGameList.Clear();
		
		DateTime curTime = m_startDate;
		
		for(int i = 0 ; i < count ; ++i)
		{
			ChampionShipMatchGame match = new ChampionShipMatchGame().UnPack();
			curTime = curTime.AddMilliseconds(match.RestTime);
			match.SetStartTime(curTime);
			
			m_matchGameList.Add(match);
			// Chains the next match off this match's end, which is its start plus its `GameTime`.
			curTime = match.EndTime;
		}
	}
	
	public int MatchGameCount{ get { return m_matchGameList.Count; } }
	
	/// <summary>
	/// `index` must be from 0 to `MatchGameCount` - 1.
	/// </summary>
	public ChampionShipMatchGame GetMatchGameInfo(int index)
	{
		return m_matchGameList[index];
	}

	public ChampionShipData UnPack()
	{
		m_ID = CMsg.ReadInt();
		m_title = CMsg.ReadString();

		int year = CMsg.ReadShort();
		int month = CMsg.ReadShort();
		int day = CMsg.ReadShort();
		int hour = CMsg.ReadShort();
		int minute = CMsg.ReadShort();

		// Seconds are fixed at 0. `ToLocalTime` treats a DateTime of unspecified kind as UTC and
		// converts it to local time.
		m_startDate = new DateTime(year, month, day, hour, minute, 0).ToLocalTime();

		int count = CMsg.ReadInt();
		// The value read is passed to the stage lookup as an index, one lower. For example, 3
		// becomes index 2.
		m_stageCode = GameMgr.Instance.Stage.GetFishingStageCode(count - 1);

		// This is in milliseconds and is only added in `EndDate`.
		m_resultCheckTime = CMsg.ReadInt();

		return this;
	}

	/// <summary>
	/// Resets only the ID. The title, dates and match list keep their values.
	/// </summary>
	public void Clear()
	{
		m_ID = 0;
	}
}

public class ChampionShipMatchGame
{
	/// <summary>
	/// This sets both the size of the reward array and how many reward records `UnPack` reads for
	/// each match.
	/// </summary>
	public const int MaxReward = 6;
	
	private int m_ID;
	private int m_matchNumber;
	private DateTime m_startTime;
	private int m_gameTime;
	private int m_restTime;

	private int m_minLevel;
	private int m_maxLevel;
	private int m_targetFishCode;
	private int m_rule;
	private int m_fee;
	
	private RewardDataClass[] m_rewardList;
	
	public int ID { get { return m_ID; } }
	public int MatchNumber { get { return m_matchNumber; } }
	public int MinLevel{ get { return m_minLevel; } }
	public int MaxLevel{ get { return m_maxLevel; } }
	public int TargetFishCode{ get { return m_targetFishCode; } }
	public int Rule{ get { return m_rule; } }
	public int Fee{ get { return m_fee; } }
	public DateTime StartTime { get { return m_startTime;} }
	/// <summary>
	/// The end time is derived rather than stored: the start time plus `GameTime` milliseconds. It
	/// is only meaningful after `SetStartTime`.
	/// </summary>
	public DateTime EndTime { get { return m_startTime.AddMilliseconds(m_gameTime); } }
	public int GameTime { get { return m_gameTime;} }
	public int RestTime { get { return m_restTime;} }
	// How its records read: a fish's length, or (the most caught) a count.
	public DefineEnum.eRecordType RecordType { get { return m_rule == (int)DefineEnum.ChamsShipRuleType.MANYCATCH ? DefineEnum.eRecordType.POINT : DefineEnum.eRecordType.LENGTH; } }
	
	public ChampionShipMatchGame()
	{
		m_rewardList = new RewardDataClass[MaxReward];
	}
	
	/// <summary>
	/// Reads nine ints and then six reward records. Each tier's `MinRank` is set to one past the
	/// previous tier's `MaxRank`. For example, counts of 1, 2 and 7 give ranks 1, 2–3 and 4–10. A
	/// tier with count 0 reports `MaxRank` 0, so the tier after it starts again at rank 1.
	/// </summary>
	public ChampionShipMatchGame UnPack()
	{
		m_ID = CMsg.ReadInt();
		
		m_matchNumber = CMsg.ReadInt();
		
		m_gameTime = CMsg.ReadInt();
		
		m_restTime = CMsg.ReadInt();
		
		m_targetFishCode = CMsg.ReadInt();
		
		m_rule = CMsg.ReadInt();
		
		m_fee = CMsg.ReadInt();
		
		m_minLevel = CMsg.ReadInt();
		
		m_maxLevel = CMsg.ReadInt();
		
		int minRank = 1;
		
		for(int i = 0 ; i < MaxReward ; ++i)
		{
			m_rewardList[i] = new RewardDataClass().UnPack();
			m_rewardList[i].SetRewardRank(minRank);
			minRank = m_rewardList[i].MaxRank + 1;
		}
		
		return this;
	}
	
	/// <summary>
	/// The start time is not in the message; `SetMatchGameList` computes it from rest times.
	/// </summary>
	public void SetStartTime(DateTime time)
	{
		m_startTime = time;
	}
	
	/// <summary>
	/// Returns the field's own array, so changes to its elements are seen by this match.
	/// </summary>
	public RewardDataClass[] GetRewardList()
	{
		return m_rewardList;
	}
	
	public RewardDataClass GetReward(int index)
	{
		return m_rewardList[index];	
	}
}

public class RewardDataClass
{
	private int m_rewardCode_1;
	private int m_rewardValue_1;
	private int m_rewardCode_2;
	private int m_rewardValue_2;
	private int m_minRank;
	private int m_rewardCount;
	
	public int RewardCode_1 { get { return m_rewardCode_1;} }
	public int RewardValue_1 { get { return m_rewardValue_1;} }
	public int RewardCode_2 { get { return m_rewardCode_2;} }
	public int RewardValue_2 { get { return m_rewardValue_2;} }
	public int MinRank { get { return m_minRank;} }
	/// <summary>
	/// Computed as `MinRank` + count - 1. For example, `MinRank` 4 and count 7 give 10. A count of
	/// 0 gives 0.
	/// </summary>
	public int MaxRank 
	{ 
		get 
		{
			if(m_rewardCount == 0)
				return 0;
			else
				return MinRank + m_rewardCount - 1;
		} 
	}
	public int RewardCount { get { return m_rewardCount;} }
	
	/// <summary>
	/// `MinRank` is not in the message; the owning match sets it afterward through `SetRewardRank`.
	/// </summary>
	public RewardDataClass UnPack()
	{
		m_rewardCode_1 = CMsg.ReadInt();
		m_rewardValue_1 = CMsg.ReadInt();
		m_rewardCode_2 = CMsg.ReadInt();
		m_rewardValue_2 = CMsg.ReadInt();
		m_rewardCount = CMsg.ReadInt();
		
		return this;
	}

	public void SetRewardRank(int minRank)
	{
		m_minRank = minRank;
	}
}

public class MatchGameResult
{
	private int m_matchGameID;
	private int m_rank;
	private int m_accID;
	private string m_nickName;
	private int m_level;
	private long m_record;

	public int Rank { get { return m_rank; } }
	public int AccID { get { return m_accID; } }
	public string NickName { get { return m_nickName; } set{m_nickName = value;} }
	public int Level { get { return m_level; } set{m_level = value;} }
	public long Record { get { return m_record; } }

	public MatchGameResult()
	{

	}

	/// <summary>
	/// The read order is account ID, rank, record, nickname, then level.
	/// </summary>
	public MatchGameResult UnPack()
	{
		m_accID = CMsg.ReadInt();
		m_rank = CMsg.ReadInt();
		m_record = CMsg.ReadLong();
		m_nickName = CMsg.ReadString();
		m_level = CMsg.ReadInt();
		return this;
	}

	/// <summary>
	/// `NickName` and `Level` are left as they were.
	/// </summary>
	public void Clear()
	{
		m_rank = 0;
		m_accID = 0;
		m_record = 0;
	}
}
