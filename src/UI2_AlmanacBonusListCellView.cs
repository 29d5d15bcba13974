/*
 * Fills one collection bonus cell: the title and text as given, the reward's type, icon and grade
 * looked up from its code with rewardValue as its count, and the complete mark.
 */
using UnityEngine;

[System.Serializable]
public class UI2_AlmanacBonusListCellView
{
	public UILabel _lbTitle;
	public UILabel _lbExplain;
	public UI2_Reward _reward;
	public GameObject _complete;
	public GameObject _btnFishList;

	public void SetViewData(bool isComplete, string title, string explain, int rewardCode, int rewardValue)
	{
		_lbTitle.text = title;
		_lbExplain.text = explain;

		BasicItemData data = new BasicItemData(GameMgr.Instance.Database, rewardCode);
		_reward.SetReward(data.itemType, data.iconCode, data.grade, rewardValue);

		Myutility.SafeActive(_complete, isComplete);
	}
}
