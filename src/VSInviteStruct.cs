// A friend's invite to a VS game, as the battle server announced it.
public struct VSInviteStruct
{
    public long roomID;
    public int accID;
    public string nickName;
}
