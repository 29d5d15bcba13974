// The rule of a VS game: its type (DefineEnum.VSRuleType, 0 while none is set), the stage and the target fish.
public class VSModeRuleInfo
{
    public const int TARGET_COUNT = 3;

    public int m_ruleType;
    public int m_mapCode;
    /// <summary>
    /// These are parallel arrays: index i of m_fishCode and m_fishGrade is the same target. UnPack
    /// fills them in place, so each must hold TARGET_COUNT entries.
    /// </summary>
    public int[] m_fishCode = new int[TARGET_COUNT];
    public int[] m_fishGrade = new int[TARGET_COUNT];

    /// <summary>
    /// Writes the rule type, the map code, then each target's code and grade, eight ints in all.
    /// UnPack reads them back in this order, so the two must change together.
    /// </summary>
    public void Pack()
    {
        CMsg.Write(m_ruleType);
        CMsg.Write(m_mapCode);
        for (int i = 0; i < TARGET_COUNT; i++)
        {
            CMsg.Write(m_fishCode[i]);
            CMsg.Write(m_fishGrade[i]);
        }
    }

    public void UnPack()
    {
        m_ruleType = CMsg.ReadInt();
        m_mapCode = CMsg.ReadInt();
        for (int i = 0; i < TARGET_COUNT; i++)
        {
            m_fishCode[i] = CMsg.ReadInt();
            m_fishGrade[i] = CMsg.ReadInt();
        }
    }

    public void Clear()
    {
        m_ruleType = 0;
        m_mapCode = 0;
        for (int i = 0; i < TARGET_COUNT; i++)
        {
            m_fishCode[i] = 0;
            m_fishGrade[i] = 0;
        }
    }
}
