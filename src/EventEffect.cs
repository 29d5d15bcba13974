// What a server-sent game event changes while it runs (bonus exp, gold, lotto money...): the value and a count.
[System.Serializable]
public struct EventEffect
{
    public int _value;
    public int _count;
}
