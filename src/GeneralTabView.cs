using System;
using UnityEngine;

// One tab of a tabbed screen: its button, the view it shows, and what the screen does when it is chosen.
[Serializable]
public class GeneralTabView
{
	[SerializeField] private TabBtn m_tabBtn = new TabBtn() ;
	[SerializeField] protected GameObject m_tabView ;

	public Action<int> ActionFunction ;

	public GameObject gameObject { get ; protected set ; }

	public TabBtn TabBtn
	{
		get { return m_tabBtn ; }
	}

	public GameObject View
	{
		get { return m_tabView ; }
	}

	// Finds the tab's button ("Tab") and view ("View") under the tab's root.
	public GeneralTabView Init(GameObject root)
	{
		gameObject = root ;
		m_tabBtn.Init(Myutility.FindChildrenByPath(root , "Tab")) ;
		m_tabView = Myutility.FindChildrenByPath(root , "View") ;
		return this ;
	}
}
