using UnityEngine;

// A raid in the list of raids going on: its fish, who found it, its HP, the stamina it takes and the time left.
public class UI2_RaidCellTypeCellView : MonoBehaviour
{
	public UIObjectSelect objectSelectBackGround;
	public UIIcon iconFishIamage;
	public UILabel labelLevel;
	public UILabel labelFishName;
	public UILabel labelFinderNickname;
	public UILabel labelBattleCount;
	public UILabel labelCurrentHP;
	public UISlider sliderCurrentHP;
	public UILabel labelUsingStamina;
	public UILabel labelRemainTime;
	public GameObject btnJoin;
	public GameObject btnShowInfo;
	public GameObject btnShowInfo2;
}
