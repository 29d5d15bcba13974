/// <summary>
/// Wraps one marble-skill row in a BaseData: InitBaseData attaches it, then each GetAttribute
/// overload turns an enum value into an index for its typed getter.
/// </summary>
public class MarbleSkillData : IF_DataClassFunction<MarbleSkillData> {
	public enum eInt
	{
		Code		= 0,
		Type,
	};
	
	public enum eShort
	{
		/// <summary>
		/// Short columns 0 to 5 hold a type and sign pair for each of two slots, then C1 and C2.
		/// </summary>
		S1_Type		,
		S1_Sign		,
		S2_Type		,
		S2_Sign		,
		C1			,
		C2			,
	};
	
	BaseData m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)		{ m_data = p_data; }
	public MarbleSkillData GetThis()						{ return this; }
	
	public byte		GetAttribute(eByte value)		{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)		{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)		{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)		{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)		{return m_data.GetStringAtrribut((int)value);}
}
