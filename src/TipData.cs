/*
 * Wraps one tip row in a BaseData: Code reads int column 0 and TipTextCode reads int column 1,
 * both through GetAttribute once InitBaseData has run.
 */
using UnityEngine;

public class TipData : IF_DataClassFunction<TipData>{
	public enum eInt
	{
		Code = 0,
		
		TipTextCode,	//ヒントテキストコード
	};
	/// <summary>
	/// Declared limit of 10 tips; this class itself holds one tip text code.
	/// </summary>
	public const int		MaxTip					= 10;
	
	BaseData	m_data;
	
	public int Code{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data){m_data = p_data;}
	public TipData GetThis(){return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
