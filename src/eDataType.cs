// Main codes of the data tables that are looked up by a type index (ConvertCodeToInt(main, index + 1)):
// Text is the table of the skill types' names (as SkillTypeData.GetText reads it).
public enum eDataType : byte
{
    Text = Define.MC_TEXT_OPTIONTITLE,
}
