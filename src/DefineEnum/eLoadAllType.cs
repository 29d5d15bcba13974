namespace DefineEnum
{
    // Main codes of the code lists that LoadAllDataScript.GetCodeArray gives.
    public static class eLoadAllType
    {
        public const int CashChangeList = Define.MC_DATA_GOLDCHARGE;    // CashChargeData rows that change cash into gold
    }
}
