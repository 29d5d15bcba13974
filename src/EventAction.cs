// One goal of a server-sent game event: its kind, the code it asks for (a fish, a level, a grade) and how many.
[System.Serializable]
public struct EventAction
{
    public int _type;
    public int _subCode;
    public int _count;
}
