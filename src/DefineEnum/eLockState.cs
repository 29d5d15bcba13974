namespace DefineEnum
{
    // MapData.LockState: a locked stage is not open yet.
    public enum eLockState
    {
        LOCK = 1,
    }
}
