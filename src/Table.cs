// Codes of the data tables' rows that the code names.
namespace Table
{
    public enum LOCALIZE
    {
        EVENT_DETAIL = 1316,                    // 알림
        EVENT_MISSION_CANT_GET_MESSAGE = 1743,  // 진행중인 이벤트가 없습니다.
        STRING_EVENT_CASH = 1772,
        STRING_EVENT_SALE = 1774,
        STRING_EVENT_GOLD = 1775,
        STRING_EVENT_CLEAN = 1776,
        STRING_EVENT_EXP = 1777,
        STRING_EVENT_CASH2 = 5114,
        TOWARD_EXCEPTION = 1778,                // 앞에 장애물이 있어 캐스팅할 수 없습니다.
    }

    public enum GAME_EVENT
    {
        EVENT__FISH_CATCH = (int)DefineEnum.eEventCode.CATEGORYBONUS_CATCH,
        EVENT__EVENT_MISSION_CATCH = (int)DefineEnum.eEventCode.CATEGORYBONUS_OK,
        EVENT__SALE = (int)DefineEnum.eEventCode.PLUS_INVENTORYSALEGOLD,
        EVENT__GOLD = (int)DefineEnum.eEventCode.PLUS_FISHSALEGOLD,
        EVENT__CASH2 = 12,
        EVENT__CLEAN = (int)DefineEnum.eEventCode.CLEANPOINT,
        EVENT__EXP = (int)DefineEnum.eEventCode.PLUSEXP,
        EXCHANGE_EVENT_SHOP = 19,
    }

    public static class GDEFINE
    {
        // The tutorial step that waits for the tackle box (casting mode) to open: tutorial 2's success condition, 2 (tutorial 1's,
        // the lounge's fishing button, is 1: UIView).
        public const int GUIDE_OPEN_TACKLE_BOX = 2;
    }
}
