/*
 * Guild management tab: exposes the edit inputs, the list panel and the action buttons to the code
 * that drives it, and fills the shared guild info block, the notice and intro inputs and the price
 * for raising the member limit.
 */
using UnityEngine;

// 길드 관리 탭: 공지, 소개, 마크, 인원 늘리기, 가입 신청, 탈퇴.
public class UI2_Guild_MangementView : MonoBehaviour
{
	[SerializeField] UI2_GuildInfoView m_infoView;
	[SerializeField] UIDraggablePanel2 m_dragPanel;
	[SerializeField] UILabel m_labelLevelUpPrice;
	[SerializeField] UIInput m_inputIntro;
	[SerializeField] UIInput m_inputNotice;
	[SerializeField] GameObject m_btnIntroChange;
	[SerializeField] GameObject m_btnNoticeChange;
	[SerializeField] GameObject m_btnMarkChange;
	[SerializeField] GameObject m_btnLevelUP;
	[SerializeField] GameObject m_btnJoinList;
	[SerializeField] GameObject m_btnOut;

	/// <summary>
	/// The mark icon's object inside the info block, so the driving code can react to taps on the
	/// mark.
	/// </summary>
	public GameObject TextureMark { get { return m_infoView._iconMark.gameObject; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }
	public UIInput InputIntro { get { return m_inputIntro; } }
	public UIInput InputNotice { get { return m_inputNotice; } }
	public GameObject BtnIntroChange { get { return m_btnIntroChange; } }
	public GameObject BtnNoticeChange { get { return m_btnNoticeChange; } }
	public GameObject BtnMarkChange { get { return m_btnMarkChange; } }
	public GameObject BtnLevelUP { get { return m_btnLevelUP; } }
	public GameObject BtnJoinList { get { return m_btnJoinList; } }
	public GameObject BtnOut { get { return m_btnOut; } }

	public void SetViewData(string name, int level, float exp, int memberCount, int maxMemberCount, int gold, string notice, string intro, int markIndex)
	{
		// The notice and intro are written to both the info labels and the edit inputs, so an edit
		// starts from the current text.
		m_infoView.SetViewData(name, level, exp, memberCount, maxMemberCount, gold, notice, intro, markIndex);
		m_inputNotice.text = notice;
		m_inputIntro.text = intro;
	}

	// 최대 인원을 늘리는 데 드는 길드 골드.
	public void SetLevelUpPrice(int price)
	{
		// Thousands are grouped, for example 50000 shows as 50,000.
		m_labelLevelUpPrice.text = price.ToString("#,0");
	}
}
