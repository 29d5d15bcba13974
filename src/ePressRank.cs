// The rank of a note press, by its judgement value (see NoteNonExposionType): perfect is S, good is A,
// a miss is plain.
public enum ePressRank
{
    NORMAL = NoteNonExposionType.MISS,
    ARANK = NoteNonExposionType.NOMAL,
    SRANK = NoteNonExposionType.PERFECT,
}
