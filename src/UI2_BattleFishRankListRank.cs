/*
 * Fills one rank row with a nickname, a date and a fish length, and fetches the profile picture
 * through ProfileImangeManager with a callback.
 */
using System;

using UnityEngine;

public class UI2_BattleFishRankListRank : MonoBehaviour 
{
	#region Serializable Variables

	[SerializeField] UITexture m_texturePicture;
	[SerializeField] UILabel m_labelID;
	[SerializeField] UILabel m_labelDate;
	[SerializeField] UILabel m_labelSize;
	#endregion

	#region Public Properties

	public UITexture TexturePicture
	{
		get { return m_texturePicture; }
		set { m_texturePicture = value; }
	}
	public UILabel LabelID
	{
		get { return m_labelID; }
		set { m_labelID = value; }
	}
	public UILabel LabelDate
	{
		get { return m_labelDate; }
		set { m_labelDate = value; }
	}
	public UILabel LabelSize
	{
		get { return m_labelSize; }
		set { m_labelSize = value; }
	}
	#endregion

	// 랭킹 화면 UI 갱신
	public void SetViewData(string nickName, DateTime dateTime, int length, int weight)
	{
		m_labelID.text = nickName;

		
		// A default DateTime (Ticks 0) shows an empty date, and a length of 0 shows an empty size.
		if(dateTime.Ticks == 0)
		{
			m_labelDate.text = string.Empty;
		}
		else
		{
			m_labelDate.text = dateTime.ToString("yyyy/MM/dd");
		}

		if(length == 0)
		{
			m_labelSize.text = string.Empty;
		}
		else
		{
			m_labelSize.text = string.Format("{0} ", Define.GetFishLengthText(length));
		}
	}

    private string profileImgURL;
    /// <summary>
    /// Clears the picture first so the previous player's image never remains. With a null or empty
    /// URL the picture stays blank.
    /// </summary>
    public void SetProfileImange(string imgURL)
    {
        profileImgURL = imgURL;
        m_texturePicture.mainTexture = null;

        if(string.IsNullOrEmpty(imgURL)) return;

        ProfileImangeManager.GetTexture(imgURL, ProfileImgCallback);
    }

    private void ProfileImgCallback(string imgURL, Texture tex)
    {
        // Remembering the last requested URL means a callback for an earlier URL is ignored
        // instead of overwriting the newer picture.
        if(profileImgURL == imgURL)
        {
            m_texturePicture.mainTexture = tex;
        }
    }
}
