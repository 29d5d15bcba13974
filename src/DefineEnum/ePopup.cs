namespace DefineEnum
{
    // Main codes of the mission completions that a content reports when it is used (SYSMgr_Mission.ReciveMissionCompleteCode).
    public enum ePopup
    {
        LOTTO = Define.CM_LOTTO,
    }
}
