// Main codes of the fish tables (eCODE) and how many fish a fish book bonus names (eCNT).
public static class DefineTable
{
    public enum eCODE
    {
        FISH = 32,                  // FishBaseData ("CA")
        FISH_BOOK_BONUS = 33,       // FishBookBonusData ("CB")
    }

    public enum eCNT
    {
        FISH_BOOK_BONUS = FishBookBonusData.MAXFISHCOUNT,
    }
}
