/*
 * Exposes the invite tab's buttons and API selector read-only and fills its row of invite rewards.
 * SetViewData stores the reward list and sets up one gift slot per entry, hiding any slots past
 * the list's end. SetInviteCount then marks each slot whose invite count the total has reached. It
 * reads the stored list, so it must follow SetViewData before it can mark anything.
 */
using UnityEngine;

public class UI2_Friend_InviteTabView : MonoBehaviour
{
	[SerializeField] GameObject m_btnGoogleFriendReg;
	[SerializeField] GameObject m_btnGoogleFriendInv;
	[SerializeField] GameObject m_btnGoogleWriteMsg;
	[SerializeField] GameObject m_btnConnect;
	[SerializeField] GameObject m_btnCreate;
	[SerializeField] GameObject m_btnWrite;
	[SerializeField] GameObject m_btnInvite;
	[SerializeField] GameObject m_btnEmail;
	[SerializeField] GameObject m_btnMMS;
	[SerializeField] GameObject m_btnLine;
	[SerializeField] UIObjectSelect m_apiSelect;
	[SerializeField] UILabel m_labelInviteCount;
	[SerializeField] UI2_Gift[] m_giftList;

	/// <summary>
	/// The list starts empty, so SetInviteCount called before SetViewData marks no slot.
	/// </summary>
	private GiftStruct[] m_giftData = new GiftStruct[0];

	public GameObject BtnGoogleFriendReg { get { return m_btnGoogleFriendReg; } }
	public GameObject BtnGoogleFriendInv { get { return m_btnGoogleFriendInv; } }
	public GameObject BtnGoogleWriteMsg { get { return m_btnGoogleWriteMsg; } }
	public GameObject BtnConnect { get { return m_btnConnect; } }
	public GameObject BtnCreate { get { return m_btnCreate; } }
	public GameObject BtnWrite { get { return m_btnWrite; } }
	public GameObject BtnInvite { get { return m_btnInvite; } }
	public GameObject BtnEmail { get { return m_btnEmail; } }
	public GameObject BtnMMS { get { return m_btnMMS; } }
	public GameObject BtnLine { get { return m_btnLine; } }
	public UIObjectSelect ApiSelect { get { return m_apiSelect; } }

	public void SetViewData(GiftStruct[] giftList)
	{
		m_giftData = giftList;

		for(int i = 0 ; i < m_giftList.Length ; ++i)
		{
			// The loop runs over the slots, so reward entries beyond the last slot are never
			// shown.
			if(i < giftList.Length)
			{
				m_giftList[i].SetGift(false, giftList[i].inviteCount, giftList[i].rewardCode, giftList[i].rewardCount);
			}
			else
			{
				Myutility.SafeActive(m_giftList[i].gameObject, false);
			}
		}
	}

	// 누적 초대 수를 보여주고 달성한 선물을 완료로 표시.
	public void SetInviteCount(int totalInviteCount)
	{
		m_labelInviteCount.text = totalInviteCount.ToString();

		// The loop is bounded by both lengths. For example, a total of 5 against thresholds of 3
		// and 10 completes only the first slot.
		for(int i = 0 ; i < m_giftList.Length && i < m_giftData.Length ; ++i)
		{
			m_giftList[i].SetComplete(totalInviteCount >= m_giftData[i].inviteCount);
		}
	}
}
