using UnityEngine;

// A row of a UIDraggablePanel2 list: the row's cells, and the list item that the row shows.
public class cUIScrollListBase : MonoBehaviour
{
    public GameObject[] lineCell = new GameObject[0];

    private UIListItem m_listItem;

    public UIListItem ListItem
    {
        get { return m_listItem; }
        set { m_listItem = value; }
    }

    public void SetActive(bool active)
    {
        if (gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }
    }
}
