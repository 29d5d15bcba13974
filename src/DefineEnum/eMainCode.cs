namespace DefineEnum
{
    // Main codes of the tables that the jackpot and the lotto read (a row's code is Myutility.ConvertCodeToInt(main code, sub code)).
    public enum eMainCode
    {
        StageMap = Define.MC_DATA_MAP,                  // MapData, sub code = stage index
        NormalLottoMap = Define.MC_DATA_NOMALLOTTO,     // LottoData of the normal lotto, sub code = pattern
        PremiumLottoMap = Define.MC_DATA_PREMIUMLOTTO,  // LottoData of the premium lotto, sub code = pattern
    }
}
