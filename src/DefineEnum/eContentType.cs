namespace DefineEnum
{
    // Main code indexes of the contents that a mission pays or lists (Myutility.GetMainCodeIndexByCode).
    public enum eContentType
    {
        LICENCE = Define.MC_DATA_LICENCE,
        ARCHIEVE = Define.MC_DATA_ACHIEVEMENT,
    }
}
