/*
 * Wraps one tutorial screen row in a BaseData, read by int column index after InitBaseData.
 */
using UnityEngine;

public class TutoScreenActData : IF_DataClassFunction<TutoScreenActData>
{
	public enum eInt
	{
		Code = 0,
		UIID,
		/// <summary>
		/// Only the first screen column is named, at index 2, alongside the MAXSCREEN limit of 5.
		/// </summary>
		ScreenIndex_01,
	};
	public const int		MAXSCREEN				=5;
	BaseData				m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)			{m_data = p_data;}
	public TutoScreenActData GetThis()						{return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
