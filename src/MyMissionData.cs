/*
 * Holds one mission or achievement's progress: its code, the completion count so far, the target
 * count, the state and recommendation values derived from the target's sub code. Init and
 * SetMission look the target up in the game database, using the mission table when
 * Myutility.GetMainCodeIndexByCode returns 112 and the achievement table otherwise, then call
 * SetSubCode to fill the recommendations. PlusCompleteCount advances progress and SetTakeReward
 * sets the last state. Pack and UnPack move code, count and state through CMsg in a fixed order,
 * and UnPack rebuilds the object through Init.
 */
using UnityEngine;
using System;

[Serializable]
public class MyMissionData
{
    [SerializeField] int   m_code;              ///< 미션 코드
    [SerializeField] int   currentCompleteCount;    ///< 현재 완료 카운터
    [SerializeField] MissonComplete   complete;         ///< 미션 완료 영부
    [SerializeField] int   completeCount;       ///< 완료 카운터
    [SerializeField] int   completeMainCode;    ///< mainCode
    [SerializeField] int   completeSubCode;     ///< subCode
    /// <summary>
    /// Not marked for serialization; SetSubCode recomputes this and recommendUseItemCode whenever
    /// the target is set or reset.
    /// </summary>
    int recommendTaste;
    int recommendUseItemCode;

    /// <summary>
    /// DONE is the starting value, COMPLETE follows once the count reaches completeCount, and
    /// REWARD is set only by SetTakeReward.
    /// </summary>
    public enum MissonComplete
    {
        DONE,
        COMPLETE,
        REWARD,
    }

    public MyMissionData()
    {
        currentCompleteCount = 0;
        complete = MissonComplete.DONE;
    }

    public int CompleteCount
    {
        get
        {
            return completeCount;
        }
    }

    public int CompleteMainCode
    {
        get
        {
            return completeMainCode;
        }
    }

    public int CompleteSubCode
    {
        get
        {
            return completeSubCode;
        }
    }

    public int RecommendTaste
    {
        get 
        {
            return recommendTaste;
        }
    }

    public int RecommendUseItemCode
    {
        get 
        {
            return recommendUseItemCode;
        }
    }

	/// <summary>
	/// Returns this for chaining, or null when the code is nonzero and no table row is found, so
	/// callers such as UnPack must handle null. With code 0 no lookup happens and completeCount
	/// keeps whatever value it already had.
	/// </summary>
	public MyMissionData Init(int missionCode, int currentCompleteCount, MissonComplete complete)
	{
		m_code = missionCode;

		if (m_code != 0)
		{
			int mainCodeIndex = Myutility.GetMainCodeIndexByCode(m_code);
			if (mainCodeIndex == 112)
			{
				// This single mission code skips the table and gets a fixed target of one
				// completion with main code -1.
				if (m_code == 11203030)
				{
					// 인벤토리 20칸 구매
					completeCount = 1;
					completeMainCode = -1;
					completeSubCode = 0;
					SetSubCode(0);
				}
				else
				{
					MissionData mission_data = GameMgr.Instance.Database.FindData<MissionData>(m_code);
					if (mission_data == null)
					{
						return null;
					}
					
					completeCount = mission_data.GetAttribute(MissionData.eShort.CompleteCount);
					completeMainCode = mission_data.GetAttribute(MissionData.eInt.CompleteMainCode);
					completeSubCode = mission_data.GetAttribute(MissionData.eInt.CompleteSubCode);
					SetSubCode(completeSubCode);
				}
			}
			else
			{
				AchievementData achievementData = GameMgr.Instance.Database.FindData<AchievementData>(m_code);
				if (achievementData == null)
				{
					return null;
				}
				
				completeCount = achievementData.GetAttribute(AchievementData.eShort.CompleteCount);
				completeMainCode = achievementData.GetAttribute(AchievementData.eInt.CompleteMainCode);
				completeSubCode = achievementData.GetAttribute(AchievementData.eInt.CompleteSubCode);
				SetSubCode(completeSubCode);
			}
		}

		this.currentCompleteCount = currentCompleteCount;
        this.complete = complete;

        // State is promoted only from DONE, so a stored COMPLETE or REWARD stays as given.
        // Example: completeCount 5 and count 5 with DONE gives COMPLETE, count 4 keeps DONE. On a
        // fresh object Init(0, 0, DONE) also gives COMPLETE, because completeCount is still 0.
        if (this.currentCompleteCount >= this.completeCount &&
            this.complete == MissonComplete.DONE)
        {
            this.complete = MissonComplete.COMPLETE;
        }

        return this;
    }

    /// <summary>
    /// Both recommendation fields are cleared first, so at most one is nonzero afterwards; a sub
    /// code whose main index is neither 32 nor 10 leaves both at 0.
    /// </summary>
    void SetSubCode(int subCode)
    {
        recommendTaste = 0;
        recommendUseItemCode = 0;

        if (subCode == 0) 
        {
            return;
        }

        int mainCodeIndex = Myutility.GetMainCodeIndexByCode(subCode);
        if (mainCodeIndex != 32 && mainCodeIndex != 10)
        {
            return;
        }

        if (mainCodeIndex == 32)
        {
            // A missing fish row leaves both recommendation values at 0.
            FishBaseData fish_data = GameMgr.Instance.Database.FindData<FishBaseData>(subCode);
            if (fish_data != null)
            {
                if (fish_data.GetAttribute(FishBaseData.eShort.Type) == 1) // 민물고기
                {
                    recommendUseItemCode = Define.CASTING_USING_ITEMCODE[1]; // 지렁이
                }
                else // 이외는 미역타작
                {
                    recommendTaste = fish_data.GetAttribute(FishBaseData.eInt.Taste);
                }
            }
        }
        else if (mainCodeIndex == 10)
        {
            // For index 10 the sub code itself is taken as the item to use.
            recommendUseItemCode = subCode;
        }
    }

    /// <summary>
    /// Brings the object back to the values of a fresh constructor call, recommendations included.
    /// </summary>
    public void Reset()
    {
        m_code = 0;
        currentCompleteCount = 0;
        complete = MissonComplete.DONE;
        completeCount = 0;
        completeMainCode = 0;
        completeSubCode = 0;
        SetSubCode(0);
    }

    public int GetCode()
    {
        return m_code;
    }

    public MissonComplete Complete
    {
        get
        {
            return complete;
        }
    }

    public int CurrentCompleteCount
    {
        get
        {
            return currentCompleteCount;
        }
    }

    /// <summary>
    /// Returns true on the call that reaches the target and on every later call, since the check is
    /// &gt;= rather than ==. Example: completeCount 3, count 2 becomes 3, state becomes COMPLETE
    /// and true is returned.
    /// </summary>
    public bool PlusCompleteCount()
    {
        ++currentCompleteCount;

        bool bUpdate = false;
        if (currentCompleteCount >= completeCount)
        {
            complete = MissonComplete.COMPLETE;
            bUpdate = true;
        }        

        return bUpdate;
    }

    /// <summary>
    /// Sets the missioncomplete to take reward .
    /// </summary>
    /// 주의!!! 저장을 강제로 하지 않는다
    public void SetTakeReward()
    {
        complete = MissonComplete.REWARD;
    }

    ///클라이언트는 보낸다, 보내는 시점에 처리한다.
    public static void Pack(MyMissionData _missionData)
    {
        // Order must match UnPack: int code, then count and state as shorts; a count outside the
        // short range loses its high bits here.
        CMsg.Write(_missionData.GetCode());
        CMsg.Write((short)_missionData.currentCompleteCount);
        CMsg.Write((short)_missionData.complete);
    }

    ///서버는 받는다, 데이터 업데이트 등의 처리는 나중에 한다
    public static MyMissionData UnPack()
    {
        // Reads in the order Pack writes; the short count is widened back to int before Init runs.
        int code                    = CMsg.ReadInt();
        int current_complete_count  = CMsg.ReadShort();
        MissonComplete complete     = (MissonComplete)CMsg.ReadShort();
		
		/// @fix 클라이너트에서 초기화
		return new MyMissionData().Init(code, current_complete_count, complete);
    }

    /// 선택한 미션의 데이터
    public void SetMission(int code)
    {
        // Unlike Init, progress always restarts at 0 in DONE, and a missing table row falls back
        // to a target of one completion with main code -1 instead of failing.
        m_code = code;
        currentCompleteCount = 0;
        complete = MissonComplete.DONE;

        // With code 0 the previous target and recommendation fields are left unchanged.
        if (m_code != 0)
        {
            int mainCodeIndex = Myutility.GetMainCodeIndexByCode(m_code);
            if (mainCodeIndex == 112)
            {
                if (m_code == 11203030)
                {
                    // 인벤토리 20칸 구매
                    completeCount = 1;
                    completeMainCode = -1;
                    completeSubCode = 0;
                    SetSubCode(0);
                }
                else
                {
                    MissionData mission_data = GameMgr.Instance.Database.FindData<MissionData>(m_code);
                    if (mission_data == null)
                    {
                        completeCount = 1;
                        completeMainCode = -1;
                        completeSubCode = 0;
                        SetSubCode(0);
                    }
                    else
                    {
                        completeCount = mission_data.GetAttribute(MissionData.eShort.CompleteCount);
                        completeMainCode = mission_data.GetAttribute(MissionData.eInt.CompleteMainCode);
                        completeSubCode = mission_data.GetAttribute(MissionData.eInt.CompleteSubCode);
                        SetSubCode(completeSubCode);
                    }
                }
            }
            else
            {
                AchievementData achievementData = GameMgr.Instance.Database.FindData<AchievementData>(m_code);
                if (achievementData == null)
                {
                    completeCount = 1;
                    completeMainCode = -1;
                    completeSubCode = 0;
                    SetSubCode(0);
                }
                else
                {
                    completeCount = achievementData.GetAttribute(AchievementData.eShort.CompleteCount);
                    completeMainCode = achievementData.GetAttribute(AchievementData.eInt.CompleteMainCode);
                    completeSubCode = achievementData.GetAttribute(AchievementData.eInt.CompleteSubCode);
                    SetSubCode(completeSubCode);
                }
            }
        }
    }
}
