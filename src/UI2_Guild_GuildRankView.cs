/*
 * Guild rank tab: holds the search input, the guild list panel and the join and search buttons for
 * the code that drives the tab, and shows the chosen guild's name, level, master, member count,
 * intro and mark.
 */
using UnityEngine;

// 길드 순위 탭: 길드 목록, 검색, 고른 길드의 정보와 가입.
public class UI2_Guild_GuildRankView : MonoBehaviour
{
	[SerializeField] UIInput m_input;
	[SerializeField] UIDraggablePanel2 m_dragPanel;
	[SerializeField] GameObject m_btnJoin;
	[SerializeField] GameObject m_btnSearch;
	[SerializeField] UILabel m_labelName;
	[SerializeField] UILabel m_labelLevel;
	[SerializeField] UILabel m_labelMaster;
	[SerializeField] UILabel m_labelMemberCount;
	[SerializeField] UILabel m_labelIntro;
	[SerializeField] UIIcon m_iconMark;

	public UIInput Input { get { return m_input; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
	public GameObject BtnJoin { get { return m_btnJoin; } }
	public GameObject BtnSearch { get { return m_btnSearch; } }

	// 이름이 비었으면 (길드가 없으면) 모두 비운다.
	public void SetViewData(string name, int level, string masterNickname, int memberCount, int maxMemberCount, string intro, int markCode)
	{
		// When name is null or empty, the level and member count labels are blanked instead of
		// showing "Lv.0" or "0/0"; master and intro are still written as given.
		bool isEmpty = string.IsNullOrEmpty(name);

		m_labelName.text = name;
		m_labelLevel.text = isEmpty ? string.Empty : string.Format("Lv.{0}", level);
		m_labelMaster.text = masterNickname;
		m_labelMemberCount.text = isEmpty ? string.Empty : string.Format("{0}/{1}", memberCount, maxMemberCount);
		m_labelIntro.text = intro;
		// markCode is used directly as the icon code, unlike the info views, which turn a mark
		// index into a code.
		m_iconMark.SetIcon(markCode);
	}
}
