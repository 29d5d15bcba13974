namespace DefineEnum
{
    // A VS game's rules of time: it is over TIMEOVERSEC seconds after its start.
    public enum eVSMODEINFO
    {
        TIMEOVERSEC = 180,
    }
}
