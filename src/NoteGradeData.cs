/*
 * Wraps one note-grade row in a BaseData; Code reads int column 0, and NoteSetCodes names int
 * column 1.
 */
using UnityEngine;
public class NoteGradeData : IF_DataClassFunction<NoteGradeData>
{
	public enum eInt
	{
		Code = 0,
		NoteSetCodes,
	};
	public const int		MaxSet					= 6;
	public int 				 Code{get{return GetAttribute(eInt.Code);}}
	
	private BaseData				m_data;
	/// <summary>
	/// Assign the row before reading; every getter here goes through m_data and throws if it is
	/// still null.
	/// </summary>
	public void InitBaseData(BaseData p_data){m_data = p_data;}
	public NoteGradeData GetThis(){return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
