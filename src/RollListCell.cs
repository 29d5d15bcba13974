using UnityEngine;

// A cell of a RollList and the index (in the whole list) of the entry that it shows.
public class RollListCell
{
    public readonly int totalIndex;
    public readonly GameObject cellObj;

    public RollListCell(int totalIndex, GameObject cellObj)
    {
        this.totalIndex = totalIndex;
        this.cellObj = cellObj;
    }
}
