// Main codes of the player's data tables (a row's code is Myutility.ConvertCodeToInt(main code, sub code)).
public static class StaticMarbleData
{
    public static class DataTableName
    {
        public const int VIPData = 77;          // VIPData, sub code = VIP level
        public const int Levelexp = Define.MC_DATA_LEVELEXP;         // LevelExpData, sub code = player level
        public const int LevelReward = Define.MC_DATA_LEVELREWARD;   // LevelRewardData, sub code = player level
    }
}
