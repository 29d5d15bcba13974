/*
 * My guild tab, with two panels: the guild view with info, the player's position and contribution,
 * the member list, donation, skill and mark buttons, and the create view with name input, chosen
 * mark and creation price. The code that drives the tab picks the panel through View and wires the
 * buttons through the properties. SetViewData and SetMyViewData fill the guild panel;
 * SetCreateViewData resets the create panel.
 */
using UnityEngine;

// 내 길드 탭: View[0] 길드 정보와 길드원, View[1] 길드 만들기.
public class UI2_Guild_MyGuildView : MonoBehaviour
{
	[SerializeField] GameObject m_guildView;
	[SerializeField] GameObject m_createView;
	[SerializeField] UI2_GuildInfoView m_infoView;
	[SerializeField] UILabel m_labelPosition;
	[SerializeField] UILabel m_labelContribution;
	[SerializeField] UIDraggablePanel2 m_dragPanel;
	[SerializeField] GameObject m_btnDonation_1;
	[SerializeField] GameObject m_btnDonation_2;
	[SerializeField] GameObject m_btnSkillUpgrade;
	[SerializeField] GameObject m_btnChangeMark;
	[SerializeField] GameObject m_btnCreateGuild;
	[SerializeField] UIInput m_inputName;
	[SerializeField] UIIcon m_iconMark;
	[SerializeField] UI2_Price m_createPrice;

	/// <summary>
	/// A new array is built on every read; index 0 is the guild view and index 1 is the create
	/// view.
	/// </summary>
	public GameObject[] View { get { return new GameObject[] { m_guildView, m_createView }; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
	public GameObject BtnDonation_1 { get { return m_btnDonation_1; } }
	public GameObject BtnDonation_2 { get { return m_btnDonation_2; } }
	public GameObject BtnSkillUpgrade { get { return m_btnSkillUpgrade; } }
	public GameObject BtnChangeMark { get { return m_btnChangeMark; } }
	public GameObject BtnCreateGuild { get { return m_btnCreateGuild; } }
	public UIInput InputName { get { return m_inputName; } }
	// 만들 길드의 마크. 고르기 전에는 코드 0.
	public UIIcon IconMark { get { return m_iconMark; } }

	public void SetCreateViewData(int price)
	{
		// The name input and the mark icon are cleared each time, so a reopened create view starts
		// empty.
		m_inputName.text = string.Empty;
		m_iconMark.SetIcon(0);
		m_createPrice.SetPrice(0, price);
	}

	public void SetViewData(string name, int level, float exp, int memberCount, int maxMemberCount, int gold, string notice, string intro, int markIndex)
	{
		// Writes to the shared info block, the same block the management tab uses.
		m_infoView.SetViewData(name, level, exp, memberCount, maxMemberCount, gold, notice, intro, markIndex);
	}

	public void SetMyViewData(int position, int contribution)
	{
		// The position number becomes text through Define, and the contribution is grouped by
		// thousands.
		m_labelPosition.text = Define.SYS_GUILD_GETTEXT_GUILDPOSITION(position);
		m_labelContribution.text = contribution.ToString("#,0");
	}
}
