namespace DefineEnum
{
    // The states of a target slot of the VS result (its UIObjectSelect): rules 3 to 5, a record in the first slot, the rest locked.
    public enum eVSModeRule3TargetStaet
    {
        Size = 2,
        Lock = 3,
    }
}
