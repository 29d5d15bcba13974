// One guild skill: its kind, how its value is applied, its level and its skill table code.
public struct GuildSkillData
{
    /// <summary>
    /// The skill's kind; one guild can hold several such entries.
    /// </summary>
    public eSkill type;
    /// <summary>
    /// Kept as a raw byte, not an enum; readers give it meaning.
    /// </summary>
    public byte valueType;
    public int level;
    public int skillCode;
}
