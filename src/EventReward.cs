// One reward of a server-sent game event: the item code, how many, and the rank it is given to.
[System.Serializable]
public struct EventReward
{
    public int __code;
    public int _count;
    public int _rank;
}
