/*
 * Exposes inspector-set references to a close button and an array of GeneralTabView tabs through
 * read-write properties.
 */
using UnityEngine;

public class UI2_BattleFishRankView : MonoBehaviour 
{
	#region Serializable Variables

	[SerializeField] GameObject m_btnClose;
	[SerializeField] GeneralTabView[] m_tabList;
	#endregion

	#region Public Properties

	public GameObject BtnClose
	{
		get { return m_btnClose; }
		set { m_btnClose = value; }
	}
	
	public GeneralTabView[] TabList
	{
		get { return m_tabList; }
		set { m_tabList = value; }
	}
	#endregion
}
