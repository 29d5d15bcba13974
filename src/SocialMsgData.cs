/*
 * Wraps one social message row in a BaseData. Code is int column 0, and the texts and links are
 * string columns 0 to 5 read through GetAttribute(eStr).
 */
using UnityEngine;

public class SocialMsgData : IF_DataClassFunction<SocialMsgData> {
	public enum eInt
	{
		Code = 0,
	};
	public enum eStr
	{
		/// <summary>
		/// Title is 0 like Code without a clash, since eStr indexes go to GetStringAtrribut and
		/// eInt indexes go to GetIntAtrribut.
		/// </summary>
		Title = 0,
		Descript,
		PropertyText,
		PictureURL,
		GoogleURL,
		IosURL,

	};
	
	public const int		MAXPATTERN				= 4;			//パターン最大値
	
	BaseData				m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)			{m_data = p_data;}
	public SocialMsgData GetThis()						{return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
