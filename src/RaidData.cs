/*
 * Wraps one raid row in a BaseData; Code and each GetAttribute overload cast an enum value to an
 * index for the typed BaseData getter.
 */
using UnityEngine;

public class RaidData : IF_DataClassFunction<RaidData>
{
	public enum eInt
	{
		Code = 0,
		/// <summary>
		/// Friend and guild settings are parallel triplets in columns 1 to 3 and 4 to 6, followed
		/// by Stamina at 7 and UnderSeaIndex at 8.
		/// </summary>
		Friend_FishCode,	//友達勧誘時に使用する仕掛けコード
		Friend_IconCode_Big,	//友達勧誘時の大きいアイコンコード
		Friend_Icon_Small,
		Guild_FishCode,
		Guild_Icon_Big,
		Guild_Icon_Small,
		Stamina,
		UnderSeaIndex,
	};
	public const int		MAXPATTERN				= 4;			//パターン最大値
	
	BaseData				m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)			{m_data = p_data;}
	public RaidData GetThis()						{return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
