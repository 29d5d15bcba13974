/*
 * Wraps one stage-difficulty row held in a BaseData: a short Value, five short rates keyed by fish
 * grade and three uint reward values. Each is read by enum position after InitBaseData supplies
 * the row.
 */
using UnityEngine;

public class StageDifficultData : IF_DataClassFunction<StageDifficultData> {
	public enum eInt{
		Code = 0,
	}
	/// <summary>
	/// Because Value takes index 0, GetRate_FishGrade_N sits at short index N.
	/// </summary>
	public enum eShort{
		Value = 0,
        GetRate_FishGrade_1,    
        GetRate_FishGrade_2,    
        GetRate_FishGrade_3,    
        GetRate_FishGrade_4,    
        GetRate_FishGrade_5,    
	}
	/// <summary>
	/// These use uint indices 0 to 2, counted apart from the short columns.
	/// </summary>
	public enum eUInt{
        RewardValue01 = 0,
        RewardValue02,
        RewardValue03,
	}
	
	BaseData m_data;

	public byte		GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
	public short	GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
	public int		GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
	public uint		GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
	public string	GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

	public void InitBaseData(BaseData p_data) { m_data = p_data; }
	public StageDifficultData GetThis(){return this;}

	public int Code{get{return GetAttribute (eInt.Code);}}

};
