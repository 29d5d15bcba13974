// What catching a fish did to the fish book (SYSMgr_FishBook.ADDCard): nothing, a new card, a better record.
public enum eAlmanacRegister
{
    Fail = 0,
    New = 1,
    Update = 2,
}
