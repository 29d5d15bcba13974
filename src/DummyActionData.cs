/// <summary>
/// Wraps one action row in a BaseData and reads its columns by index. eInt, eShort and eStr each
/// number from 0 on their own, because each overload sends its index to a different typed getter,
/// so IsNeedRod and AniName both read index 0 of their own kind.
/// </summary>
public class DummyActionData : IF_DataClassFunction<DummyActionData>{
	public enum eInt
	{
		Code		= 0,
		Action		,
		AniTime		,
		FemaleTextCode	, //女性が表示するテキストコード
		MaleTextCode	, //男性（おばさん、おじさん）が表示するテキストコード
	};

	public enum eShort
	{
		IsNeedRod		, //杖を持っているかどうか
	};
	public enum eStr
	{
		AniName		,
	};
	BaseData m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)		{ m_data = p_data; }
	public DummyActionData GetThis()					{ return this; }
	
	public byte		GetAttribute(eByte value)		{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)		{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)		{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)		{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)		{return m_data.GetStringAtrribut((int)value);}
}
