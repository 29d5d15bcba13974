/*
 * Wraps one level-reward row held in a BaseData, with three reward code and value pairs stored as
 * int columns. Each is read by enum position after InitBaseData supplies the row.
 */
using UnityEngine;

public class LevelRewardData : IF_DataClassFunction<LevelRewardData> {
	/// <summary>
	/// Pair N sits at indices 2N-1 and 2N, for example RewardCode_03 is 5 and RewardValue_03 is 6.
	/// </summary>
	public enum eInt{
		Code = 0,
        RewardCode_01,
        RewardValue_01,    
        RewardCode_02,     
        RewardValue_02,    
        RewardCode_03,     
        RewardValue_03,    
	}
	
	BaseData m_data;

	public byte		GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
	public short	GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
	public int		GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
	public uint		GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
	public string	GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

	public void InitBaseData(BaseData p_data) { m_data = p_data; }
	public LevelRewardData GetThis(){return this;}

	public int Code{get{return GetAttribute (eInt.Code);}}

	/// <summary>
	/// Matches the three reward pairs declared in eInt.
	/// </summary>
	public const int MAXCOUNT_REWARD = 3;
	

};
