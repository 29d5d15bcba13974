using UnityEngine;
using System.Collections.Generic;

// Which entries of the whole list a RollList's cells show. The list scrolls over totalCount entries with
// cellCount cells (one more than it shows at once): cell i shows the entry t of [first, first + cellCount)
// with t % cellCount == i, so that a cell keeps its entries as the list rolls.
public class RollListTotal
{
    private RollListSettings settings;
    private int totalCount;
    private int firstTotalIndex;

    public RollListTotal(RollListSettings settings)
    {
        this.settings = settings;
    }

    public void SetTotalCount(int count)
    {
        totalCount = Mathf.Max(0, count);
        firstTotalIndex = 0;
    }

    // The first entry when scrolled to the end: the last entry shows in the last of the shown cells.
    public int GetLastTotalIndex()
    {
        return Mathf.Max(0, totalCount - (settings.cellCount - 1));
    }

    public bool IsChangeFirstTotalIndex(float rootPos)
    {
        return CalcFirstTotalIndex(rootPos) != firstTotalIndex;
    }

    public void UpdateFirstTotalIndex(float rootPos)
    {
        firstTotalIndex = CalcFirstTotalIndex(rootPos);
    }

    // The entries that the cells show, in the cells' order.
    public List<int> GetTotalIndexes()
    {
        List<int> indexes = new List<int>();
        int count = Mathf.Max(1, settings.cellCount);
        for (int i = 0; i < count; i++)
        {
            int t = firstTotalIndex + ((i - firstTotalIndex) % count + count) % count;
            if (t >= totalCount)
            {
                break;
            }
            indexes.Add(t);
        }
        return indexes;
    }

    private int CalcFirstTotalIndex(float rootPos)
    {
        int index = settings.gap > 0f ? (int)System.Math.Floor(rootPos / settings.gap) : 0;
        return Mathf.Clamp(index, 0, Mathf.Max(0, totalCount - settings.cellCount));
    }
}
