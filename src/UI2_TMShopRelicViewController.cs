/*
 * Shows one of three tab controllers at a time inside the view. A tab button's position in
 * m_tabButtons is the index into m_tabs, so the two arrays must be in the same order. Every tab
 * must also be a UI2_Move, because SelectTab casts it to show and hide it. Hide closes the current
 * tab before the view deactivates. selectedTabIndex keeps the last tab opened, so the next Show
 * returns to it.
 */
using UnityEngine;

// The relic shop: its tabs exchange relic pieces for relics (0), enchant a relic (1) and roll a relic's states again (2);
// selectedTabIndex is the tab that it opens on.
public class UI2_TMShopRelicViewController : MonoUI2, UI2_Move
{
	public const int TAB_RELIC = 0;
	public const int TAB_ENCHANT = 1;
	public const int TAB_RESTATE = 2;

	public int selectedTabIndex;

	[SerializeField] GameObject m_view;
	[SerializeField] UI2_TopStateView_AddBack m_topView;
	[SerializeField] GameObject[] m_tabButtons;
	[SerializeField] UI2_TMSRRelicTabViewController m_relicTab;
	[SerializeField] UI2_TMSREnchantTabViewController m_enchantTab;
	[SerializeField] UI2_TMSRReStateTabViewController m_reStateTab;

	UI2_TopBackAddViewController m_topViewController;
	MonoUI2[] m_tabs;
	/// <summary>
	/// -1 means no tab is shown.
	/// </summary>
	int m_currentTab = -1;

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	public override void Init()
	{
		base.Init();
		m_topViewController = new UI2_TopBackAddViewController(m_topView, ViewCode);
		// This order gives the tab constants their meaning and must match m_tabButtons.
		m_tabs = new MonoUI2[] { m_relicTab, m_enchantTab, m_reStateTab };
		for (int i = 0; i < m_tabs.Length; i++)
		{
			m_tabs[i].Init();
			m_tabs[i].SetActive(false);
		}
		for (int i = 0; i < m_tabButtons.Length; i++)
			UIEventListener.Get(m_tabButtons[i]).onClick = Act_Tab;
		m_view.SetActive(false);
	}

	public void Show()
	{
		if (m_view.activeSelf)
			return;

		m_view.SetActive(true);
		IsActiveAble = true;
		// For example, with selectedTabIndex 1 the enchant tab opens.
		SelectTab(selectedTabIndex);
	}

	public void Hide()
	{
		if (!m_view.activeSelf)
			return;

		IsActiveAble = false;
		SelectTab(-1);
		m_view.SetActive(false);
		// No animation plays here, so completion is reported to the manager at once.
		Uimgr.HideComplete(ViewCode);
	}

	public override void Back()
	{
		m_topViewController.Act_Back(null);
	}

	public override void UIRefresh()
	{
		if (m_currentTab >= 0)
			m_tabs[m_currentTab].UIRefresh();
	}

	void Act_Tab(GameObject g)
	{
		if (!IsActiveAble)
			return;

		int index = System.Array.IndexOf(m_tabButtons, g);
		// Tapping the tab already shown does nothing, and a button not in the array gives -1 and
		// is ignored.
		if (index >= 0 && index != m_currentTab)
			SelectTab(index);
	}

	// Hides the tab shown and shows tab index (none for -1).
	void SelectTab(int index)
	{
		if (m_currentTab >= 0)
		{
			((UI2_Move)m_tabs[m_currentTab]).Hide();
			m_tabs[m_currentTab].SetActive(false);
		}
		m_currentTab = index;
		if (index < 0)
			return;

		// The tab is remembered so that the next Show reopens it.
		selectedTabIndex = index;
		m_tabs[index].SetActive(true);
		((UI2_Move)m_tabs[index]).Show();
	}
}
