/*
 * Wraps one mission row held in a BaseData and reads its int and short columns by enum position
 * once InitBaseData has supplied the row. The int columns link missions through previous and next
 * codes and point at text and talk entries. The nested MISSIONTYPE class republishes two mission
 * rank values as int constants.
 */
using UnityEngine;

public class MissionData : IF_DataClassFunction<MissionData> {
	/// <summary>
	/// RewardCode is index 15 and RewardValue 16, and the CompleteReward01 names alias those same
	/// two columns.
	/// </summary>
	public enum eInt{
        Code = 0,
        StageCode,                
        PreCompleteQuestCode,     
        TitleTextCode,            
        StoryTextCode,            
        ObjectTextCode,           
        QuestTalkStartCode,       
        QuestTalkEndCode,         
        QuestAcceptTalk,          
        QuestSuccessTalk,         
        QuestFailTalk,            
        NextQuestCode,            
        CompleteMainCode,         
        CompleteSubCode,          
        CompleteExp,              
        RewardCode,        
        RewardValue,            
        CompleteReward01_Code = RewardCode,
        CompleteReward01_Count = RewardValue,
	}
	public enum eShort{
		CompleteCount = 0,
	}
	BaseData m_data;

	public byte		GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
	public short	GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
	public int		GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
	public uint		GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
	public string	GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

	public void InitBaseData(BaseData p_data) { m_data = p_data; }
	public MissionData GetThis(){return this;}

	public int Code{get{return GetAttribute (eInt.Code);}}

    /// <summary>
    /// One reward pair, matching the single RewardCode and RewardValue columns.
    /// </summary>
    public const int MaxReward = 1;

    /// <summary>
    /// Because these are const ints, they can serve as switch case labels against integer mission
    /// types.
    /// </summary>
    public static class MISSIONTYPE
    {
        public const int LEVEL = (int)DefineEnum.eMissionRank.LEVEL;
        public const int ACHIEVEMENT_GOLD = (int)DefineEnum.eMissionRank.ACHIEVEMENT_GOLD;
    }
};
