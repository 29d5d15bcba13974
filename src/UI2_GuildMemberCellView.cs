/*
 * Fills one guild member cell: position text, nickname, level, donated gold with thousands
 * grouped, and last access time turned into text from a number of hours.
 */
using UnityEngine;

// 길드원 셀의 화면.
[System.Serializable]
public class UI2_GuildMemberCellView
{
	public UILabel _lbPosition;
	public UILabel _lbName;
	public UILabel _lbLevel;
	public UILabel _lbDonation;
	public UILabel _lbLastAccess;
	public GameObject _select;

	public void SetViewData(int position, string nickname, int level, int donationGold, int hours)
	{
		// The position number becomes display text through Define, not a number written as is.
		_lbPosition.text = Define.SYS_GUILD_GETTEXT_GUILDPOSITION(position);
		_lbName.text = nickname;
		_lbLevel.text = string.Format("Lv.{0}", level);
		_lbDonation.text = donationGold.ToString("#,0");
		_lbLastAccess.text = Define.ConvertLastAccessTimeToTextTime(hours);
	}
}
