/*
 * Wraps one option row held in a BaseData that names a skill type and a value. Both text methods
 * resolve SkillTypeCode to a SkillTypeData in the shared database and delegate to it. GetSkillText
 * passes this row's Value so that it fills that skill's variable placeholder.
 */
using UnityEngine;

public class OptionData : IF_DataClassFunction<OptionData> {
	public enum eInt{
        Code = 0,
        SkillTypeCode,
        Value,
	}
	
	BaseData m_data;

	public byte		GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
	public short	GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
	public int		GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
	public uint		GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
	public string	GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

	public void InitBaseData(BaseData p_data) { m_data = p_data; }
	public OptionData GetThis(){return this;}

	public int Code{get{return GetAttribute (eInt.Code);}}

    public string GetTitleText()
    {
        // Looked up anew on each call, and no reference is cached.
        SkillTypeData typeData = GameMgr.Instance.Database.FindData<SkillTypeData>(GetAttribute(eInt.SkillTypeCode));
        return typeData.GetText();
    }

    public string GetSkillText()
    {
        // Value replaces whichever constant the skill type marks as variable. For example, a Value
        // of 15 fills $y when that skill's ValueType is Constant_02.
        SkillTypeData typeData = GameMgr.Instance.Database.FindData<SkillTypeData>(GetAttribute(eInt.SkillTypeCode));
        return typeData.GetSkillText(GetAttribute(eInt.Value));
    }
};
