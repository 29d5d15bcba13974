using UnityEngine;

// The fish book screen: its top bar and its tabs (the fish, the collection bonuses).
public class UI2_AlmanacView : MonoBehaviour
{
	[SerializeField] UI2_TopStateView_AddBack m_topView;
	public UI2_TopStateView_AddBack TopView   { get { return m_topView;  }  set { m_topView = value;  } }

	[SerializeField] GeneralTabView[] m_tabList;
	public GeneralTabView[] TabList { get { return m_tabList; } set { m_tabList = value; } }
}
