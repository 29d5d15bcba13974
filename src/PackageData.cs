/*
 * Wraps one package row in a BaseData, read through typed getters after InitBaseData.
 */
using UnityEngine;

public class PackageData : IF_DataClassFunction<PackageData>
{
	public enum eInt
	{
		Code = 0,
		IconCode,
		TextCode,
		Grade,		
		/// <summary>
		/// Only the first item pair has names, ItemCode_01 at int index 4 and ItemValue_01 at 5,
		/// alongside the MAXITEM limit of 10.
		/// </summary>
		ItemCode_01,
		ItemValue_01,
	};
	
	public const int		MAXITEM					= 10;
	private BaseData		m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	/// <summary>
	/// Must run before Code or any GetAttribute call.
	/// </summary>
	public void InitBaseData(BaseData p_data)			{ m_data = p_data; }
	public PackageData GetThis()						{ return this; }

	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
