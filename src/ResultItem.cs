// An item that a result gives: its data code and how many.
public struct ResultItem
{
    public int code;
    public int count;
}
