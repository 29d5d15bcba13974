using UnityEngine;

// A raid in the list of ended raids: its fish, who found it, its result and the time left to take the reward.
public class UI2_RaidResultCellView : MonoBehaviour
{
	public UIObjectSelect objectSelectBackGround;
	public UIIcon iconFishIamage;
	public UILabel labelLevel;
	public UILabel labelFishName;
	public UILabel labelFinderNickname;
	public UILabel labelBattleCount;
	public UILabel labelCurrentHP;
	public UISlider sliderCurrentHP;
	public UILabel labelRemainRewardTime;
	public GameObject btnGetReward;
	public GameObject btnShowInfo;
	public GameObject btnShowInfo2;
}
