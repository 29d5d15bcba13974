namespace DefineEnum
{
    // Main codes of the mission completions (SYSMgr_Mission.ReciveMissionCompleteCode) that the player's state,
    // the fish book and the inventory report; the sub code is the step reached (a tenth of the levels, of the gold goals,
    // of the fish book) or the kind of item used (DefineItemCode.eDispatchType).
    public enum eMissionRank
    {
        LEVEL = 1,
        ACHIEVEMENT_GOLD = 2,
        ALMANAC = 3,
        ITEMUSE = 4,
    }
}
