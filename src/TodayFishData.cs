/*
 * Wraps one row held in a BaseData that lists a fish code for each of eight stages as int columns.
 * Each is read by enum position after InitBaseData has supplied the row.
 */
using UnityEngine;

public class TodayFishData : IF_DataClassFunction<TodayFishData> {
	/// <summary>
	/// Because Code takes index 0, Fish_StageN lands at int index N, so Fish_Stage8 is 8.
	/// </summary>
	public enum eInt{
		Code = 0,
        Fish_Stage1,
        Fish_Stage2,
        Fish_Stage3,
        Fish_Stage4,
        Fish_Stage5,
        Fish_Stage6,
        Fish_Stage7,
        Fish_Stage8,
	}
	
	BaseData m_data;

	public byte		GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
	public short	GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
	public int		GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
	public uint		GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
	public string	GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

	public void InitBaseData(BaseData p_data) { m_data = p_data; }
	public TodayFishData GetThis(){return this;}

	public int Code{get{return GetAttribute (eInt.Code);}}

};
