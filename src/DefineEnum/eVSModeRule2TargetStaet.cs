namespace DefineEnum
{
    // The states of a target slot of the VS result (its UIObjectSelect): rule 2, the fish of a grade to catch.
    public enum eVSModeRule2TargetStaet
    {
        NoneCheckFish = 0,
        checkFish = 1,
    }
}
