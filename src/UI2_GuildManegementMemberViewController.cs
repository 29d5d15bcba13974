/*
 * Adds management actions to the guild member info window: changing a member's position, kicking
 * the member out and handing over the guild master role. The base class shows the member's profile
 * and calls OnShow with the account id, which is kept for the buttons. Each action sends a server
 * request. When the result is 1, the window hides and sends "Reflesh" to the parent screen.
 */
using System.Collections;
using UnityEngine;

// 길드 관리 탭에서 고른 길드원의 정보 창: 직책 변경, 추방, 길드장 위임.
public class UI2_GuildManegementMemberViewController : UI2_GuildMemberViewController
{
	[SerializeField] GameObject m_btnPosition;
	[SerializeField] GameObject m_btnKickOut;
	[SerializeField] GameObject m_btnCommission;

	/// <summary>
	/// Account id of the member on display, set in OnShow after the profile loads.
	/// </summary>
	private int m_accID;

	public override void Init(GameObject parent)
	{
		base.Init(parent);
		UIEventListener.Get(m_btnPosition).onClick = Act;
		UIEventListener.Get(m_btnKickOut).onClick = Act;
		UIEventListener.Get(m_btnCommission).onClick = Act;
	}

	/// <summary>
	/// Called by the base class only after the profile request succeeded, so the buttons act on the
	/// member shown.
	/// </summary>
	protected override void OnShow(int accID)
	{
		m_accID = accID;
	}

	// 부길드마스터와 길드원 사이를 바꾼다.
	short GetNextPosition()
	{
		// Finds the shown member by account id among the guild members and flips the position: a
		// SUBMASTER becomes NOMARL, and anyone else becomes SUBMASTER. For example, a normal
		// member becomes a submaster, and a submaster becomes a normal member again.
		SYSMgr_Guild guild = GameMgr.Instance.Guild;
		int[] indexList = guild.GetListGuildMemberIndex();
		for(int i = 0 ; i < indexList.Length ; ++i)
		{
			GuildMemberListData member = guild.FIndMemberByIndex(indexList[i]);
			if(member.AccID == m_accID)
			{
				return (short)(member.Position == (short)DefineEnum.SYS_GUILD_POSITION.SUBMASTER ?
					DefineEnum.SYS_GUILD_POSITION.NOMARL : DefineEnum.SYS_GUILD_POSITION.SUBMASTER);
			}
		}
		// If the member is not in the list, NOMARL is requested.
		return (short)DefineEnum.SYS_GUILD_POSITION.NOMARL;
	}

	void Act(GameObject g)
	{
		// Nothing happens unless the player's own guild position has permission, or when the shown
		// member is the player.
		if(!Define.IS_GUILD_PERMISSION(GameMgr.Instance.Player.GuildMyPosition) || m_accID == GameMgr.Instance.Player.AccID)
		{
			return;
		}

		SYSMgr_Guild guild = GameMgr.Instance.Guild;
		int guildID = GameMgr.Instance.Player.GuildID;

		// The clicked button is matched by reference to choose the request; a button that matches
		// none of the three starts nothing.
		if(g == m_btnPosition)
		{
			StartCoroutine(ActRoutine(guild.RequestMemberGradeUpdate(guildID, m_accID, GetNextPosition())));
		}
		else if(g == m_btnKickOut)
		{
			StartCoroutine(ActRoutine(guild.RequestMemberOut(guildID, m_accID)));
		}
		else if(g == m_btnCommission)
		{
			StartCoroutine(ActRoutine(guild.RequestCommissionGuildMaster(guildID, m_accID)));
		}
	}

	IEnumerator ActRoutine(RequestAsync request)
	{
		// The request is disposed when the using block ends, including on the early break.
		using(request)
		{
			yield return NetworkManager.WaitRequest(request);

			if(request.GetResult() != 1)
			{
				yield break;
			}
		}

		// Runs only after a result of 1: the window closes and the parent rebuilds its member data
		// through "Reflesh".
		Hide();
		m_parent.SendMessage("Reflesh");
	}
}
