using UnityEngine;

// Stacks grids one under another: the first stays where it stands, each next one starts below the rows
// of the grids above it that have any active child; Update keeps them so as their children come and go.
public class GridVerticalSort
{
    private float m_rowHeight;
    private UIGrid[] m_grids;
    private float m_startY;

    public GridVerticalSort(float rowHeight, params UIGrid[] grids)
    {
        m_rowHeight = rowHeight;
        m_grids = grids;
        m_startY = (grids.Length > 0 && grids[0] != null) ? grids[0].transform.localPosition.y : 0f;
    }

    public void Update()
    {
        float y = m_startY;
        for (int i = 0; i < m_grids.Length; i++)
        {
            UIGrid grid = m_grids[i];
            if (grid == null || !grid.gameObject.activeSelf)
                continue;

            int count = 0;
            foreach (Transform child in grid.transform)
            {
                if (child.gameObject.activeSelf)
                    count++;
            }
            if (count == 0)
                continue;

            Vector3 pos = grid.transform.localPosition;
            if (pos.y != y)
                grid.transform.localPosition = new Vector3(pos.x, y, pos.z);

            y -= (grid.arrangement == UIGrid.Arrangement.Vertical) ? count * grid.cellHeight : m_rowHeight;
        }
    }
}
