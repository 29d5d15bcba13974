/*
 * Turns a set of tab views into an exclusive group, with each tab button's click routed to
 * Act_Tab. Act_Tab shows the clicked tab's view and marks its button, hides and unmarks every
 * other tab, and remembers the earlier selection when it changes. It then calls the selected tab's
 * ActionFunction with its index. Selection starts at tab 0, but no view is shown or hidden until
 * Act_Tab first runs.
 */
using UnityEngine;

public class UI2_GeneralTabViewController
{
	private GeneralTabView[] m_tabViewList ;
	private int m_currentSelected ;
	private int m_previouseSelected ;

	public UI2_GeneralTabViewController(params GeneralTabView[] tabVIewList)
	{
		m_tabViewList = tabVIewList ;
		Init () ;
	}

	public int CurrentSelected
	{
		get
		{
			return m_currentSelected ;
		}
	}

	public int PreviouseSelected
	{
		get
		{
			return m_previouseSelected ;
		}
	}

	private void Init()
	{
		for (int i = 0 , max = m_tabViewList.Length ; i < max ; ++i ) 
		{
			UIEventListener.Get(m_tabViewList[i].TabBtn.BtnButton).onClick = this.Act_Tab ;
		}
		m_currentSelected = 0 ;
		m_previouseSelected = 0 ;
	}

	public void Act_Tab()
	{
		// Reapplies the current selection, for example to show tab 0 after construction.
		Act_Tab (m_tabViewList[m_currentSelected].TabBtn.BtnButton);
	}

	public void Act_Tab(int index)
	{
		// An index outside the array throws before anything changes.
		Act_Tab (m_tabViewList[index].TabBtn.BtnButton);
	}

	private void Act_Tab (GameObject g)
	{
		for (int i = 0 , max = m_tabViewList.Length ; i < max ; ++i ) 
		{
			GeneralTabView tabView = m_tabViewList[i] ; 

			if (g == tabView.TabBtn.BtnButton) 
			{
				// Clicking the tab that is already selected keeps the previous index as it was.
				if(m_currentSelected != i)
				{
					m_previouseSelected = m_currentSelected ;
				}
				m_currentSelected = i ;
			}
			else
			{
				tabView.View.SetActive (false);
				tabView.TabBtn.SetTab( false);
			}
		}
		m_tabViewList [m_currentSelected].View.SetActive (true);
		m_tabViewList [m_currentSelected].TabBtn.SetTab (true);

		if (m_tabViewList [m_currentSelected].ActionFunction != null) 
		{
			m_tabViewList [m_currentSelected].ActionFunction (m_currentSelected) ;
		}
	}
}
