// The judgement a swing note sends to CsNoteManager.JudgeNote: the same values as NoteNonExposionType.
public enum NOTE_JUDGE
{
    MISS = NoteNonExposionType.MISS,
    GOOD = NoteNonExposionType.NOMAL,
    PERFECT = NoteNonExposionType.PERFECT,
    GREAT = NoteNonExposionType.GREAT,
    BAD = NoteNonExposionType.BAD,
}
