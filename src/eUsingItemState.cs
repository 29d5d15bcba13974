// State of a casting buff item slot.
public enum eUsingItemState
{
    NotExisted = 0,
    Existed = 1,
    Using = 2,
}
