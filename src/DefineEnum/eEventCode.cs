namespace DefineEnum
{
    // Kinds of the server's game events (GameEvent._eventCode), as the lounge's event buttons name them.
    public enum eEventCode
    {
        NONE = 0,
        LEVELUP = 1,
        CATEGORYBONUS_CATCH = 2,        // catch the listed fish
        GETFISH = 3,                    // catch fish of a grade
        FIRSTCHARGE_CASHSHOP = 4,
        FIRSTCHARGE_GF = 5,
        FIRSTCHARGE_IOS = 6,
        CATEGORYBONUS_OK = 8,           // catch the listed fish (cash mission)
        PLUS_INVENTORYSALEGOLD = 9,     // worn items sell for more
        PLUS_FISHSALEGOLD = 10,         // fish sell for more
        LOTTO = 11,
        CLEANPOINT = 13,
        PLUSEXP = 14,
    }
}
