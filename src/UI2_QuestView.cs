/*
 * Holds the quest window's close button and tab list, both assigned in the inspector.
 */
using UnityEngine;

public class UI2_QuestView : MonoBehaviour 
{
    [SerializeField] GameObject m_btnClose;
	public GameObject BtnClose   { get { return m_btnClose;  }  set { m_btnClose = value;  } }
	
	[SerializeField] GeneralTabView[] m_tabList;
	public GeneralTabView[] TabList { get { return m_tabList; } set { m_tabList = value; } }
}
