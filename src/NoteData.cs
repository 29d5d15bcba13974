// One note of a note section, as the note table stores it: its kind, its positions, its count,
// and its delay (ms) and speed (percent).
public struct NoteData
{
    public byte mNote;
    public byte mNorPos;
    public byte mTwnPos;
    public byte mCount;
    public short mDelay;
    public short mSpeed;
}
