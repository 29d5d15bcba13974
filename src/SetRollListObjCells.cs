using UnityEngine;
using System.Collections.Generic;

// The cells of a RollList: made under the list's root, each placed where the entry that it shows stands.
// A cell with no entry to show is hidden; it comes back when it has one again.
public class SetRollListObjCells
{
    private RollListSettings settings;
    private List<GameObject> cells = new List<GameObject>();
    private List<bool> hiddenByList = new List<bool>();

    public SetRollListObjCells(RollListSettings settings)
    {
        this.settings = settings;
    }

    public void CreateCells(Transform parent, GameObject cellObj)
    {
        Transform root = settings.root != null ? settings.root : parent;
        for (int i = cells.Count; i < settings.cellCount; i++)
        {
            GameObject cell = NGUITools.AddChild(root.gameObject, cellObj);
            cell.name = string.Format("cell_{0}", i.ToString());
            cell.transform.localPosition = GetCellLocalPos(i, cell.transform.localPosition.z);
            cells.Add(cell);
            hiddenByList.Add(false);
        }
    }

    public List<GameObject> GetCells()
    {
        return cells;
    }

    // The root position at which the first entry stands at the list's start.
    public float GetFirstCellPos()
    {
        return GetCellPos(0);
    }

    // The root position at which the entry totalIndex stands at the list's start.
    public float GetCellPos(int totalIndex)
    {
        return totalIndex * settings.gap;
    }

    public void RefreshCells(List<int> totalIndexes)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            GameObject cell = cells[i];
            if (cell == null)
            {
                continue;
            }
            if (i < totalIndexes.Count)
            {
                cell.transform.localPosition = GetCellLocalPos(totalIndexes[i], cell.transform.localPosition.z);
                if (hiddenByList[i])
                {
                    hiddenByList[i] = false;
                    cell.SetActive(true);
                }
            }
            else if (cell.activeSelf)
            {
                hiddenByList[i] = true;
                cell.SetActive(false);
            }
        }
    }

    private Vector3 GetCellLocalPos(int totalIndex, float z)
    {
        float pos = GetCellPos(totalIndex);
        return settings.direction == RollList.DIRECTION.HEIGHT ? new Vector3(0f, -pos, z) : new Vector3(pos, 0f, z);
    }
}
