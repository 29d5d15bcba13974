// A note's judgement as CsNoteManager.JudgeNote receives it (the notes send 0 miss, 1 good, 2 perfect,
// 6 bad); it also indexes the judgement rate tables.
public enum NoteNonExposionType
{
    MISS = 0,
    NOMAL = 1,
    PERFECT = 2,
    GREAT = 5,
    BAD = 6,
}
