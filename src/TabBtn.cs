using System;
using UnityEngine;

// The button of a tab: the object that takes the tap, and the looks it has while its tab is chosen or not.
[Serializable]
public class TabBtn
{
	[SerializeField] private GameObject m_btnButton ;
	[SerializeField] private GameObject m_selected ;
	[SerializeField] private GameObject m_unselected ;

	public GameObject BtnButton
	{
		get { return m_btnButton ; }
	}

	public TabBtn Init(GameObject button)
	{
		m_btnButton = button ;
		m_selected = Myutility.FindChildrenByPath(button , "Selected") ;
		m_unselected = Myutility.FindChildrenByPath(button , "Unselected") ;
		return this ;
	}

	public void SetTab(bool select)
	{
		Myutility.SafeActive(m_selected , select) ;
		Myutility.SafeActive(m_unselected , !select) ;
	}
}
