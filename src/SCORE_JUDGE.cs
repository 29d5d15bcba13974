// A note's judgement as the notes pass it around as an int (see NoteNonExposionType).
public static class SCORE_JUDGE
{
    public const int MISS = (int)NoteNonExposionType.MISS;
    public const int GOOD = (int)NoteNonExposionType.NOMAL;
    public const int PERFECT = (int)NoteNonExposionType.PERFECT;
    public const int BAD = (int)NoteNonExposionType.BAD;
}
