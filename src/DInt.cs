// A guarded int: the value is kept XOR-ed with a key of its own, so a memory scan for the plain
// number (gold, cash, level...) does not find it. It reads back and converts like the int it holds;
// default(DInt) and new DInt() hold 0.
public struct DInt
{
    private static int s_nextKey = 0x2F6B1A53;

    private int m_key;
    private int m_guarded;

    public DInt(int value)
    {
        m_key = NextKey();
        m_guarded = value ^ m_key;
    }

    private static int NextKey()
    {
        unchecked
        {
            s_nextKey = s_nextKey * 1103515245 + 12345;
        }
        return s_nextKey;
    }

    public int ToInt()
    {
        return m_guarded ^ m_key;
    }

    public static implicit operator DInt(int value)
    {
        return new DInt(value);
    }

    public static implicit operator int(DInt value)
    {
        return value.ToInt();
    }

    public static DInt operator ++(DInt value)
    {
        return new DInt(value.ToInt() + 1);
    }
}
