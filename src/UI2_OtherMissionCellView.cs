/*
 * Holds the inspector-assigned labels, reward icon, collider and three state buttons of one
 * mission row.
 */
using UnityEngine;

[System.Serializable]
public class UI2_OtherMissionCellView
{
	public UILabel _lbText;
	public UILabel _lbCount;
	public UI2_Reward _reward;
	public GameObject _isComplte;
	public BoxCollider _rewardCollider;

    public GameObject _btnNonReward;
    public GameObject _btnGetReward;
    public GameObject _btnCompleteReward;

}
