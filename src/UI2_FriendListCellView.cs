/*
 * Fills a friend list cell's labels from plain values; the last access text is built from a
 * difference in hours.
 */
using UnityEngine;

// 친구 목록 셀의 화면.
[System.Serializable]
public class UI2_FriendListCellView
{
	public UILabel _lbName;
	public UILabel _lbLicence;
	public UILabel _lbLevel;
	public UILabel _lbLastAccess;
	public GameObject _select;
	public GameObject _btnCheer;
	public GameObject _cheerDone;

	public void SetViewData(string name, int licence, int level, int hourDiff)
	{
		_lbName.text = name;
		_lbLicence.text = Define.GetLicenecText(licence);
		_lbLevel.text = string.Format("Lv.{0}", level);
		// hourDiff goes straight to the shared converter, and no range is checked here.
		_lbLastAccess.text = Define.ConvertLastAccessTimeToTextTime(hourDiff);
	}

	// 오늘 응원했으면 응원 버튼 대신 완료 표시.
	public void SetCheerUI(bool isCheer)
	{
		Myutility.SafeActive(_btnCheer, !isCheer);
		Myutility.SafeActive(_cheerDone, isCheer);
	}
}
