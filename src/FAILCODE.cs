// The result byte that leads a guild answer (SYSMgr_Guild): 0 a system error, 1 success, 2 a refused value, 3 a DB error.
public enum FAILCODE
{
    ETC_FAIL = 0,
    SUCCESS = 1,
    VFAIL = 2,
    DB_FAIL = 3,
}
