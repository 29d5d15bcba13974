/*
 * Fills a friend cell's texts and loads its profile picture by address.
 */
using UnityEngine;

// 친구 신청, 받은 신청 셀의 화면.
[System.Serializable]
public class UI2_FriendCellView
{
	public UITexture _texturePicture;
	public UILabel _lbName;
	public UILabel _lbLicence;
	public UILabel _lbLevel;
	public GameObject _btnOk;
	public GameObject _btnCancel;

	private string profileImgURL;

	public void SetViewData(string name, int licence, int level)
	{
		_lbName.text = name;
		_lbLicence.text = Define.GetLicenecText(licence);
		_lbLevel.text = string.Format("Lv.{0}", level);
	}

	public void SetProfileImange(string imgURL)
	{
		profileImgURL = imgURL;
		// The old picture is cleared first, so it never stays while a new one loads or when the
		// address is empty.
		_texturePicture.mainTexture = null;

		if(string.IsNullOrEmpty(imgURL)) return;

		ProfileImangeManager.GetTexture(imgURL, ProfileImgCallback);
	}

	private void ProfileImgCallback(string imgURL, Texture tex)
	{
		// A load that finishes after another address has been set is ignored, so a reused cell
		// keeps only its latest picture.
		if(profileImgURL == imgURL)
		{
			_texturePicture.mainTexture = tex;
		}
	}
}
