namespace DefineEnum
{
    // The states of a target slot of the VS result (its UIObjectSelect): rule 1, the fish to catch.
    public enum eVSModeRule1TargetStaet
    {
        NoneCheckFish = 0,
        checkFish = 1,
    }
}
