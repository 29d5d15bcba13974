/*
 * Wraps one guide row in a BaseData, read through the GetAttribute overloads once InitBaseData has
 * attached it.
 */
using UnityEngine;

public class GuideData : IF_DataClassFunction<GuideData>
{
	public enum eInt
	{
		Code	= 0,
		ScreenIndex,
		
		/// <summary>
		/// The explicit 6 leaves indexes 2 to 5 unnamed; five columns starting at ScreenIndex (1)
		/// would end at 5, consistent with MAXINDEX, just before NextCode.
		/// </summary>
		NextCode = 6,	// 別途です
	};
	
	BaseData				m_data;
	
	public const int		MAXINDEX				=5;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)			{m_data = p_data;}
	public GuideData GetThis()						{return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
