/*
 * Holds one SkillData per eSkill value and adds amounts to them or removes amounts from them. Init
 * must run before any other call, because it creates each entry from its skill table row. Option
 * codes resolve through OptionData to a skill index and an amount. Adding and removing both go
 * through SkillData.SetAddValue, which clamps the total at zero and marks the skill applied only
 * while the total is positive.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SkillManager
{
    /// <summary>
    /// Indexed by the eSkill value cast to byte; eSkill.END sets the array size.
    /// </summary>
    private SkillData[] m_skills = new SkillData[(int)eSkill.END];

    private List<int> m_result = new List<int>((int)eSkill.END);

    public SkillManager()
    {
    }

    public void Init()
    {
        int callCount = (int)eSkill.END;
        for (int i = 0; i < callCount; i++)
        {
            // Entry i gets the table code built from 'S' and i + 1, so table numbering starts at 1
            // while the array starts at 0.
            m_skills[i] = new SkillData().Init(Myutility.ConvertCodeToInt('S', i + 1));
        }
    }

    public void Clear()
    {
        // Needs Init first, because the entries are null until then.
        int callCount = (int)eSkill.END;
        for (int i = 0; i < callCount; i++)
        {
            m_skills[i].Reset();
        }
    }

    /// <summary>
    /// 테이블에 있는 옵션 코드를 넣는다
    /// </summary>
    public void SetAddSkill(int optionCode)
    {
        // An option code of 0 means no option and is ignored.
        if (optionCode == 0)
        {
            return;
        }

        OptionData optionData = GameMgr.Instance.Database.FindData<OptionData>(optionCode);
        // The skill type code gives a 1-based sub-code index; subtracting 1 lines it up with
        // m_skills.
        int index = Myutility.GetSubCodeIndexByCode(optionData.GetAttribute(OptionData.eInt.SkillTypeCode)) - 1;
        int value = optionData.GetAttribute(OptionData.eInt.Value);

        SetSkill(index, value);
    }

    public void SetAddSkill(eSkill option, int value)
    {
        // The byte cast gives the same index the option-code path produces from the table.
        SetSkill((byte)option, value);
    }

    public void SetRemoveSkill(int optionCode)
    {
        if (optionCode == 0)
        {
            return;
        }

        OptionData optionData = GameMgr.Instance.Database.FindData<OptionData>(optionCode);
        int index = Myutility.GetSubCodeIndexByCode(optionData.GetAttribute(OptionData.eInt.SkillTypeCode)) - 1;
        int value = optionData.GetAttribute(OptionData.eInt.Value);

        // Removal adds the negated amount. For example, a total of 30 minus an option value of 50
        // clamps to 0, and the skill is no longer applied.
        SetSkill(index, -value);
    }

    public void SetRemoveSkill(eSkill option, int value)
    {
        SetSkill((byte)option, -value);
    }

    public void ResetSkill(eSkill option)
    {
        m_skills[(byte)option].Reset();
    }

    /// <summary>
    /// Indexes m_skills directly, so a type outside 0 to END - 1 throws IndexOutOfRangeException.
    /// </summary>
    public void SetSkill(int type, int value)
    {
        m_skills[type].SetAddValue(value);
    }

    /// <summary>
    /// Returns 0 while the skill is not applied, even if other slots hold table numbers. Otherwise
    /// it returns the accumulating slot chosen by m_valueType.
    /// </summary>
    public int GetSkillValue(eSkill option)
    {
        if (!m_skills[(byte)option].m_isApply)
        {
            return 0;
        }

        return m_skills[(byte)option].GetValue();
    }
    /// <summary>
    /// The type can name any slot, including the values loaded from the table.
    /// </summary>
    public int GetSkillValue(eSkill option, eSkillValueType type)
    {
        if (!m_skills[(byte)option].m_isApply)
        {
            return 0;
        }

        return m_skills[(byte)option].GetValue(type);
    }
    public bool IsSkillApply(eSkill option)
    {
        return m_skills[(byte)option].m_isApply;
    }

    public SkillData GetSkillData(eSkill skill)
    {
        return m_skills[(byte)skill];
    }

    /// <summary>
    /// Reverses the index mapping used by SetAddSkill, turning a skill type code back into eSkill.
    /// </summary>
    public static eSkill ConvertSkillCodeToType(int skilltypeCode)
    {
        return (eSkill)((byte)Myutility.GetSubCodeIndexByCode(skilltypeCode) - 1);
    }
}


/// <summary>
/// One skill's value slots, one per eSkillValueType. Of these, the slot named by m_valueType
/// accumulates added amounts and is the one Reset clears.
/// </summary>
[System.Serializable]
public class SkillData
{
    public bool m_isApply;
    public int[] m_value;
    public int m_code;
    public eSkillValueType m_valueType;

    public SkillData()
    {

    }

    /// <summary>
    /// Fills the slots from consecutive eShort attributes starting at ActiveRate. It then zeroes
    /// the slot named by the row's ValueType, so accumulation starts at 0. With no table row, every
    /// slot is 0 and ActiveRate accumulates. Returns this so construction and Init can be chained.
    /// </summary>
    public SkillData Init(int code)
    {
        m_code = code;
        int len = (int)eSkillValueType.End;
        m_value = new int[len];

        SkillTypeData data = GameMgr.Instance.Database.FindData<SkillTypeData>(code);

        if (data == null)
        {
            for (int i = 0; i < len; i++)
            {
                m_value[i] = 0;
            }

            m_valueType = eSkillValueType.ActiveRate;
            m_isApply = false;
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                m_value[i] = data.GetAttribute(SkillTypeData.eShort.ActiveRate + i);
            }

            m_valueType = (eSkillValueType)data.GetAttribute(SkillTypeData.eShort.ValueType);
            m_value[(byte)m_valueType] = 0;

            m_isApply = false;
        }

        return this;
    }

    /// <summary>
    /// Clears only the accumulating slot; the table values in the other slots stay.
    /// </summary>
    public void Reset()
    {
        m_value[(byte)m_valueType] = 0;
        m_isApply = false;
    }

    /// <summary>
    /// A total of 20 plus -30 gives -10, which clamps to 0 and clears m_isApply. A total of 0 plus
    /// 15 gives 15 and marks the skill applied.
    /// </summary>
    public void SetAddValue(int value)
    {
        int result = m_value[(byte)m_valueType];
        result += value;
        if (result < 0)
            result = 0;
        m_value[(byte)m_valueType] = result;

        if (result <= 0)
        {
            m_isApply = false;
        }
        else
        {
            m_isApply = true;
        }
    }

    public int GetValue()
    {
        return m_value[(byte)m_valueType];
    }

    public int GetValue(eSkillValueType type)
    {
        return m_value[(byte)type];
    }
}
