/*
 * Wraps one VIP cash-increase row in a BaseData. Code sits at int column 0 and the seven increase
 * columns at 1 to 7, read through GetAttribute after InitBaseData.
 */
using UnityEngine;
/// <summary>
/// VIPランク事のキャッシュ増加分
/// </summary>
public class VIPAddCashData : IF_DataClassFunction<VIPAddCashData> {
	public enum eInt{
		Code 			= 0,	// キャッシュランクコード
		/// <summary>
		/// By the mapping in these comments, a code maps to column code + 1: AddCashDataCode 3
		/// selects AddCash_4 at index 4. MaxVIPAddCash of 7 equals the number of AddCash columns.
		/// </summary>
		AddCash_1		,		// AddCashDataCode = 0
		AddCash_2		,		// AddCashDataCode = 1
		AddCash_3		,		// AddCashDataCode = 2
		AddCash_4		,		// AddCashDataCode = 3
		AddCash_5		,		// AddCashDataCode = 4
		AddCash_6		,		// AddCashDataCode = 5
		AddCash_7		,		// AddCashDataCode = 6
	};
	public const int MaxVIPAddCash =7;
	
	BaseData m_data;
	
	///コードを取得する
	public int Code{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data){m_data = p_data;}
	public VIPAddCashData GetThis(){return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
