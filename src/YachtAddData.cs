/*
 * Wraps one yacht increase row in a BaseData, with four int columns 1 to 4 after Code and two
 * short columns, read through GetAttribute once InitBaseData has run.
 */
using UnityEngine;
/// <summary>
/// ヨットの増分データ
/// </summary>
public class YachtAddData : IF_DataClassFunction<YachtAddData>
{
	public enum eInt
	{
		Code = 0,
		MaxHP,				//増える値
		MaxSpeed,			//増える値
		MaxSpeedTime,		//増える値
		RecoveryValue,		//増える値
	};
	public enum eShort
	{
		/// <summary>
		/// Short indexes restart at 0; AddSpeed and JudgeTime go to GetShortAtrribut, not to the
		/// int columns above.
		/// </summary>
		AddSpeed = 0,
		JudgeTime,
	}
	
	BaseData m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)		{ m_data = p_data; }
	public YachtAddData GetThis()					{ return this; }
	
	public byte		GetAttribute(eByte value)		{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)		{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)		{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)		{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)		{return m_data.GetStringAtrribut((int)value);}
}
