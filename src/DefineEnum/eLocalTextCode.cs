namespace DefineEnum
{
    // Sub codes of the text table's rows (SYSMgr_Localize.GetText) that the code names.
    public enum eLocalTextCode
    {
        QUEST_OBJECTIVE_TITLE = 1453,
    }
}
