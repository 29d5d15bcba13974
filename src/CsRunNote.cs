// The note manager's states (CsNoteManager.CurrState); a note is told the state it was made in
// (SetCurrentState) and judges by it.
public static class CsRunNote
{
    public const int STATE_FREE = 0;
    public const int STATE_FEVER = 1;
    public const int STATE_LANDING = 2;
    public const int STATE_REEL = 3;
    public const int STATE_POWER = 4;
    public const int STATE_JUMP = 5;
    public const int STATE_UNDERSEA = 6;
    public const int STATE_TURN = 7;
    public const int STATE_SWINGSWAY = 8;
    public const int STATE_HOOK = 12;   // the hook judges in state 12 (CsRunHook)
}
