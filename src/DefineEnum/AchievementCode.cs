namespace DefineEnum
{
    // Guides that a play's step starts (SYSMgr_Guide's codes).
    public enum AchievementCode
    {
        Try_To_Cast = SYSMgr_Guide.GUIDE_CODE_BATTLE_RESULT,
    }
}
