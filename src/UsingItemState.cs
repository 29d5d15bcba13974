/// <summary>
/// Tracks item and bait use for a cast in three arrays indexed alongside
/// Define.CASTING_USING_ITEMCODE, with -1 meaning unset.
/// </summary>
public class UsingItemState
{
    public int[] _usingItemState = new int[Define.CASTING_USING_ITEMCODE.Length];
    public int[] _usingItemCount = new int[Define.CASTING_USING_ITEMCODE.Length];
    public bool[] _isUsedItem = new bool[Define.CASTING_USING_ITEMCODE.Length];
    public int _usingBaitCode;
    public int _usingBaitCount;

    public UsingItemState()
    {
        // New int arrays start at 0, so this call makes every slot -1 before first use.
        this.Reset();
    }

    public void Reset()
    {
        int i = 0;
        int length = this._usingItemState.Length;
        while (i < length)
        {
            this._usingItemState[i] = -1;
            this._usingItemCount[i] = -1;
            this._isUsedItem[i] = false;
            i++;
        }
        this._usingBaitCode = -1;
        this._usingBaitCount = -1;
    }
}
