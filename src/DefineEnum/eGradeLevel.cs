namespace DefineEnum
{
    // The grade that an item slot and its name show (index of UI2_ItemNameView's grades).
    public enum eGradeLevel
    {
        RARE = eITEMGRADE.BETTER,
    }
}
