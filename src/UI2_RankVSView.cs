/*
 * Holds the inspector-set tab views and close button; UI2_RankVSViewController expects the friend
 * tab at index 0 and the world tab at index 1.
 */
using UnityEngine;

public class UI2_RankVSView : MonoBehaviour {
    [SerializeField]
    private GeneralTabView[] m_tabList = null;
    [SerializeField]
    private GameObject m_btnClose = null;

    public GeneralTabView[] TabList {
        get { return m_tabList; }
        set { m_tabList = value; }
    }
    public GameObject BtnClose {
        get { return m_btnClose; }
        set { m_btnClose = value; }
    }
}
