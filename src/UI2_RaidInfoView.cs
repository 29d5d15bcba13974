/*
 * Holds the raid info screen's inspector-assigned widgets, which UI2_RaidInfoViewController reads
 * and writes directly.
 */
using UnityEngine;

public class UI2_RaidInfoView : MonoBehaviour
{
	public UnityEngine.GameObject btnClose;

	public UILabel labelUserCount;
	public UILabel labelRemainTime;

	public UILabel labelNickname;
	public UILabel labelRemainHP;
	public UISlider sliderRemainHP;

    public UILabel labelBattleCount;
    public UILabel labelRank;
    public UILabel labelTotalDmg;

	public UILabel labelFishname;
	public UILabel labelFishLevel;
	public UIIcon iconFishIcon;

	public UIDraggablePanel2 dragPanel;
}
