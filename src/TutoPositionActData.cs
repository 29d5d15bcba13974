/// <summary>
/// チュートリアルデータ
/// </summary>
public class TutoPositionActData : IF_DataClassFunction<TutoPositionActData>{
	/// <summary>
	/// Int column indexes are Code 0, UIID 1 and PrefabIndex 2; each GetAttribute(eInt) call casts
	/// one of these to the index passed to GetIntAtrribut.
	/// </summary>
	public enum eInt
	{
		Code = 0,
		UIID ,
		PrefabIndex,
	};
	
	public const int MaxVIPAddCash =7;
	BaseData m_data;

	public int				Code					{get{return GetAttribute(eInt.Code);}}///コードを取得する
	
	/// <summary>
	/// Call this before Code or GetAttribute; they dereference m_data and throw while it is null.
	/// </summary>
	public void InitBaseData(BaseData p_data)				{ m_data = p_data; }
	public TutoPositionActData GetThis()						{ return this; }

	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
