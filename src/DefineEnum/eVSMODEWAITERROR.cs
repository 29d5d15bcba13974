namespace DefineEnum
{
    // A VS score that is not a score: the opponent has not connected yet.
    public enum eVSMODEWAITERROR
    {
        ConnectWait = -1,
    }
}
