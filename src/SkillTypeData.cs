/*
 * Wraps one skill-type row held in a BaseData and builds display text from it. Both text methods
 * derive TextData codes from the row's Type with Myutility.ConvertCodeToInt and read each entry's
 * first string. GetSkillText fills a template's $r, $x, $y and $z placeholders from the row's
 * ActiveRate and three constants. A caller's value overrides the one column that ValueType
 * selects.
 */
using UnityEngine;

public class SkillTypeData : IF_DataClassFunction<SkillTypeData> {
	public enum eInt{
		Code = 0,
		IconCode,
	}
	/// <summary>
	/// ValueType is read as an eSkillValueType to choose which of ActiveRate or the three constants
	/// the caller may override.
	/// </summary>
	public enum eShort{
		Type = 0,
		ValueType,
		ActiveRate,
		Const_01,
		Const_02,
		Const_03,
	}
	
	BaseData m_data;

	public byte		GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
	public short	GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
	public int		GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
	public uint		GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
	public string	GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

	public void InitBaseData(BaseData p_data) { m_data = p_data; }
	public SkillTypeData GetThis(){return this;}

	public int Code{get{return GetAttribute (eInt.Code);}}

    public string GetText()
    {
        // Type is offset by one before the conversion, so a Type of 0 passes 1 as the second
        // argument.
        TextData textData = GameMgr.Instance.Database.FindData<TextData>( Myutility.ConvertCodeToInt(82, GetAttribute(eShort.Type) + 1) );
        return textData.GetAttribute(TextData.eStr.Text1);
    }

    public string GetSkillText(int value)
    {
        TextData textData1 = GameMgr.Instance.Database.FindData<TextData>(Myutility.ConvertCodeToInt(82, GetAttribute(eShort.Type) + 1));
        TextData textData2 = GameMgr.Instance.Database.FindData<TextData>(Myutility.ConvertCodeToInt(81, GetAttribute(eShort.Type) + 1));

        string str1 = textData1.GetAttribute(TextData.eStr.Text1);
        string str2 = textData2.GetAttribute(TextData.eStr.Text1);

        int activeRateValue = GetAttribute(eShort.ActiveRate);
        int const01Value = GetAttribute(eShort.Const_01);
        int const02Value = GetAttribute(eShort.Const_02);
        int const03Value = GetAttribute(eShort.Const_03);

        // The short is cast straight to the enum, so a value that matches no case leaves every
        // stored value in place.
        eSkillValueType type = (eSkillValueType)GetAttribute(eShort.ValueType);

        switch (type)
        {
            // For example, with ValueType Constant_02, a value of 15 and a stored Const_02 of 10,
            // $y becomes 15 rather than 10.
            case eSkillValueType.ActiveRate: activeRateValue = value; break;
            case eSkillValueType.Constant_01: const01Value = value; break;
            case eSkillValueType.Constant_02: const02Value = value; break;
            case eSkillValueType.Constant_03: const03Value = value; break;
        }
        
        // Replace acts on every occurrence, and a placeholder missing from the template leaves the
        // string unchanged.
        str2 = str2.Replace("$r", activeRateValue.ToString());
        str2 = str2.Replace("$x", const01Value.ToString());
        str2 = str2.Replace("$y", const02Value.ToString());
        str2 = str2.Replace("$z", const03Value.ToString());

        return str2; 
    }
};
