/*
 * Wraps one tension row in a BaseData. Code, StartTime, LimiteValue and DecreaseSpeed are int
 * columns 0 to 3, read through GetAttribute once InitBaseData has attached the row.
 */
using UnityEngine;
public class TensionData : IF_DataClassFunction<TensionData>
{
	public enum eInt
	{
		Code = 0,
		StartTime,	//だれ場発生の時間。釣りを開始した時間から、何秒後に緊張度が出てくるか
		LimiteValue,	//緊張度が一旦上昇を止める値。
		DecreaseSpeed,	//一秒で減る値	必ず負の値で定義しておくこと。例	-100
	};
	public int 				 Code{get{return GetAttribute(eInt.Code);}}
	
	private BaseData				m_data;
	/// <summary>
	/// Must be called before Code or any GetAttribute, which read through m_data.
	/// </summary>
	public void InitBaseData(BaseData p_data){m_data = p_data;}
	public TensionData GetThis(){return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}

}
