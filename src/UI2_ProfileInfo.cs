/*
 * Fills one profile panel with labels for nickname, level, licence, guild, best fish and, in the
 * longer overload, last access time, plus a photo fetched by URL. Empty guild or fish names fall
 * back to localized text 1328, and in that case the fish record label is cleared.
 */
using UnityEngine;

public class UI2_ProfileInfo : MonoBehaviour
{
	[SerializeField]
	private UITexture m_imgPhoto;

	[SerializeField]
	private UILabel m_labelNickname;

	[SerializeField]
	private UILabel m_labelLevel;

	[SerializeField]
	private UILabel m_labelLicence;

	[SerializeField]
	private UILabel m_labelGuildName;

	[SerializeField]
	private UILabel m_labelFishName;

	[SerializeField]
	private UILabel m_labelFishRecord;

	[SerializeField]
	private UILabel m_labelLastAccessTime;

	/// <summary>
	/// Latest requested URL; lets ProfileImgCallback ignore a texture that arrives for an earlier
	/// request.
	/// </summary>
	private string profileImgURL;

	public void SetData(string nickName, int level, int licence, string guildName, string fishName, int fishLength, int fishWeight)
	{
		m_labelNickname.text = nickName;
		m_labelLevel.text = $"Lv.{level}";
		m_labelLicence.text = Define.GetLicenecText(licence);
		m_labelGuildName.text = ((!string.IsNullOrEmpty(guildName)) ? guildName : SYSMgr_Localize.GetText(1328));
		if (string.IsNullOrEmpty(fishName))
		{
			m_labelFishName.text = SYSMgr_Localize.GetText(1328);
			m_labelFishRecord.text = string.Empty;
		}
		else
		{
			m_labelFishName.text = fishName;
			m_labelFishRecord.text = $"{Define.GetFishLengthText(fishLength)} / {Define.GetFishWeightText(fishWeight)}";
		}
	}

	public void SetData(string nickName, int level, int licence, string guildName, string fishName, int fishLength, int fishWeight, int lastAccessTime)
	{
		SetData(nickName, level, licence, guildName, fishName, fishLength, fishWeight);
		m_labelLastAccessTime.text = Define.ConvertLastAccessTimeToTextTime(lastAccessTime);
	}

	public void SetProfileImange(string imgURL)
	{
		profileImgURL = imgURL;
		// The photo is cleared first, so an empty URL or a load still in progress leaves it blank.
		m_imgPhoto.mainTexture = null;
		if (string.IsNullOrEmpty(imgURL))
		{
			return;
		}
		ProfileImangeManager.GetTexture(imgURL, ProfileImgCallback);
	}

	private void ProfileImgCallback(string imgURL, Texture tex)
	{
		// Drops the texture if SetProfileImange has since been called with a different URL.
		if (profileImgURL == imgURL)
		{
			m_imgPhoto.mainTexture = tex;
		}
	}
}
