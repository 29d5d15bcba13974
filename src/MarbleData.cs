/*
 * Wraps one charm master row in a BaseData and turns it into display text. GetText looks up the
 * name row in the TextData table and returns an empty string when none is found. GetSkillText and
 * GetSimpleSkillText look up the description row and compute three level-dependent numbers from
 * the S1 to S3 column pairs through SYSMgr_MarbleSkill. They then substitute those numbers into
 * the placeholders $x, $y and $z.
 */
using UnityEngine;
/// <summary>
/// お守りに関するデータ
/// マスターデータ
/// </summary>
public class MarbleData : IF_DataClassFunction<MarbleData>, IF_GetText{
	
	public enum eInt
	{
		Code			= 0,
		IconCode,
		NameTextCode,
		TextCode,
		Grade,				//グレード
		Color,				//属性
		MaxLevel,			//最大レベル
		CompositionCode,	//合成コード
		Exp,				//あげる経験値　240時間で90000（１000円で触れる金額：＊１にしているので、売っても２０６０円という事になる）
		SkillCode,			//特技コード
		S1_Value,			//特技１値
		S1_InValue,			//特技１内部値
		S2_Value,			//特技２値
		S2_InValue,			//特技２内部値
		S3_Value,			//特技３値
		S3_InValue,			//特技３内部値
	};
	
	public enum eShort
	{
		Obj_First		,
		Obj_Second		,
	};
	
	BaseData m_data;
	
	///コードを取得する
	public int				Code					{get{return GetAttribute(eInt.Code);}}
	
	public void InitBaseData(BaseData p_data)		{ m_data = p_data; }
	public MarbleData GetThis()						{ return this; }
	
	public byte		GetAttribute(eByte value)		{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)		{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)		{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)		{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)		{return m_data.GetStringAtrribut((int)value);}
	
	/// <summary>
	/// Unlike GetText, this method uses the TextData lookup result without a null check, so
	/// TextCode (column 3) must name an existing row. $z gets the rate divided by 10 with integer
	/// division: a rate of 125 shows as 12, and -15 shows as -1.
	/// </summary>
	public string GetSkillText(int level)
	{
		TextData d = GameMgr.Instance.Database.FindData<TextData>(GetAttribute(MarbleData.eInt.TextCode));
		string s = d.GetAttribute(TextData.eStr.Text1);

		int p1 = SYSMgr_MarbleSkill.GetSkillValue(this.GetAttribute(MarbleData.eInt.S1_Value), this.GetAttribute(MarbleData.eInt.S1_InValue),level);
		int p2 = SYSMgr_MarbleSkill.GetSkillValue(this.GetAttribute(MarbleData.eInt.S2_Value), this.GetAttribute(MarbleData.eInt.S2_InValue),level);
		int p3 = SYSMgr_MarbleSkill.GetSkillRate(this.GetAttribute(MarbleData.eInt.S3_Value), this.GetAttribute(MarbleData.eInt.S3_InValue),level);
		
		s = s.Replace("$x",p1.ToString());
		s = s.Replace("$y",p2.ToString());
		s = s.Replace("$z",(p3 / 10).ToString());
		
		return s;
	}
	
	/// <summary>
	/// Same steps as GetSkillText, except that the template comes from the Text2 column of the
	/// description row.
	/// </summary>
	public string GetSimpleSkillText(int level)
	{
		TextData d = GameMgr.Instance.Database.FindData<TextData>(GetAttribute(MarbleData.eInt.TextCode));
		string s = d.GetAttribute(TextData.eStr.Text2);

		int p1 = SYSMgr_MarbleSkill.GetSkillValue(this.GetAttribute(MarbleData.eInt.S1_Value), this.GetAttribute(MarbleData.eInt.S1_InValue),level);
		int p2 = SYSMgr_MarbleSkill.GetSkillValue(this.GetAttribute(MarbleData.eInt.S2_Value), this.GetAttribute(MarbleData.eInt.S2_InValue),level);
		int p3 = SYSMgr_MarbleSkill.GetSkillRate(this.GetAttribute(MarbleData.eInt.S3_Value), this.GetAttribute(MarbleData.eInt.S3_InValue),level);
		
		s = s.Replace("$x",p1.ToString());
		s = s.Replace("$y",p2.ToString());
		s = s.Replace("$z",(p3 / 10).ToString());
		
		return s;
	}
	
	/// <summary>
	/// NameTextCode (column 2) selects the row; a null lookup yields string.Empty rather than
	/// throwing.
	/// </summary>
	public string GetText ()
	{
		TextData d = GameMgr.Instance.Database.FindData<TextData>(GetAttribute(MarbleData.eInt.NameTextCode));
		
		if(d == null)
		{
			return string.Empty;
		}
		
		return d.GetAttribute(TextData.eStr.Text1);
	}
}
