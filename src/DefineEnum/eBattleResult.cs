namespace DefineEnum
{
    // Which result screen a caught fish gets: a single game's (score, rank, jackpot) or a match's.
    public enum eBattleResult
    {
        Single = 0,
        Multi = 1,
    }
}
