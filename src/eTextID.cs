// Codes of the texts (TextData, SYSMgr_Localize.GetText) that the screens name.
public enum eTextID
{
    NOTICE = 1316,
    OK = 1495,
    CANCEL = 1424,
    Gold = 1990,
    CASH = 1991,
    WANT_CHARGE = 1992,
    COMPLETE_BUY = 1993,
    NEED_LEVEL = 1994,
    QUIT_GAME = 1995,
}
