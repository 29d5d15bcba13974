using UnityEngine;

// A raid battle's result: the raid's fish, the damage of the battle, the player's rank, the raid's HP left and its ranks.
public class UI2_RaidResultView : MonoBehaviour
{
	public UILabel labelFishName;
	public UILabel labelDamage;
	public UILabel labelRank;
	public UILabel labelRemainHP;
	public UISlider sliderRemainHP;

	public UIDraggablePanel2 dragPanel;

	public GameObject btnRetry;
	public GameObject btnExit;
}
