/*
 * Fills one guild rank cell with name, rank number, level and member count against the maximum;
 * the select object is driven by the cell controller.
 */
using UnityEngine;

// 길드 순위 셀의 화면.
[System.Serializable]
public class UI2_GuildRankCellView
{
	public UILabel _lbName;
	public UILabel _lbRank;
	public UILabel _lbLevel;
	public UILabel _lbMemberCount;
	public GameObject _select;

	public void SetViewData(string name, int rank, int level, int memberCount, int maxMemberCount)
	{
		_lbName.text = name;
		// The rank is shown as a plain number, for example "3".
		_lbRank.text = rank.ToString();
		_lbLevel.text = string.Format("Lv.{0}", level);
		_lbMemberCount.text = string.Format("{0}/{1}", memberCount, maxMemberCount);
	}
}
