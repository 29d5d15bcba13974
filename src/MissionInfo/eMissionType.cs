namespace MissionInfo
{
    // Main codes of the mission completions (SYSMgr_Mission.ReciveMissionCompleteCode), as Define's CM_ values number them.
    public enum eMissionType
    {
        FISH_SELL = Define.CM_SELLFISH,
    }
}
