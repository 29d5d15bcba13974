/*
 * Shows a chosen guild member's profile. ShowView starts a routine that requests the other user's
 * info. If the result is 1, it fills the profile from the player manager's OtherUserInfo, shows
 * the window and calls the OnShow hook, which subclasses override to keep the account id. The
 * guild name comes from the player's own guild info, not from the request.
 */
using System.Collections;
using UnityEngine;

// 내 길드 탭에서 고른 길드원의 정보 창.
public class UI2_GuildMemberViewController : MonoBehaviour
{
	[SerializeField] GameObject m_view;
	[SerializeField] UI2_ProfileInfo m_profileInfo;
	[SerializeField] GameObject m_btnClose;

	/// <summary>
	/// Screen that opened this window; subclasses send it messages after an action.
	/// </summary>
	protected GameObject m_parent;

	public virtual void Init(GameObject parent)
	{
		m_parent = parent;
		UIEventListener.Get(m_btnClose).onClick = Act_Close;
		Myutility.SafeActive(m_view, false);
	}

	public void ShowView(int accID)
	{
		// The window stays hidden until the request returns; a failed request leaves it closed.
		StartCoroutine(ShowRoutine(accID));
	}

	IEnumerator ShowRoutine(int accID)
	{
		using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestOtherUserInfo(accID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);

			if(reqAsync.GetResult() != 1)
			{
				yield break;
			}
		}

		// Filled by the RequestOtherUserInfo call above, so it is read only after a result of 1.
		UserBasicInfo info = GameMgr.Instance.Player.OtherUserInfo;

		string fishName = string.Empty;
		// A big fish base code of 0 means no fish is recorded, and the fish name stays empty.
		if(info.m_bigFishData.fishBasecode != 0)
		{
			fishName = GameMgr.Instance.Database.FindData<FishBaseData>(info.m_bigFishData.fishBasecode).GetTextData();
		}

		// Whole hours since last access, with fractions cut off: an access 26.7 hours ago gives
		// 26.
		int hourDiff = (int)(Define.GetCurrentTime().ToLocalTime() - info.LastAccessLocalTime).TotalHours;
		// 고른 길드원은 내 길드의 길드원이다: 길드 이름은 내 길드 정보의 것.
		m_profileInfo.SetData(info.m_nickName, (int)info.m_level, info.m_licence, GameMgr.Instance.Guild.MyGuildInfoData.Name, fishName, info.m_bigFishData.length, info.m_bigFishData.weight, hourDiff);
		m_profileInfo.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(accID));

		Myutility.SafeActive(m_view, true);
		// Called after the window is visible, with the same account id that was requested.
		OnShow(accID);
	}

	protected virtual void OnShow(int accID)
	{
	}

	void Act_Close(GameObject g)
	{
		Hide();
	}

	public void Hide()
	{
		Myutility.SafeActive(m_view, false);
	}
}
