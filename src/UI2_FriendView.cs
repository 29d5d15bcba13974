/*
 * Holds the friend screen's top bar and its tab array, both readable and replaceable by other
 * code.
 */
using UnityEngine;

public class UI2_FriendView : MonoBehaviour
{
	[SerializeField] UI2_TopStateView_AddBack m_topView;
	[SerializeField] GeneralTabView[] m_tabList;

	public UI2_TopStateView_AddBack TopView
	{
		get { return m_topView; }
		set { m_topView = value; }
	}

	public GeneralTabView[] TabList
	{
		get { return m_tabList; }
		set { m_tabList = value; }
	}
}
