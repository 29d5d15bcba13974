/*
 * Writes one guild's values into the shared guild info block: name, level, exp bar, member count
 * against the maximum, guild gold, notice, intro and mark icon.
 */
using UnityEngine;

// 내 길드 탭과 길드 관리 탭이 함께 보여주는 길드 정보.
[System.Serializable]
public class UI2_GuildInfoView
{
	public UILabel _lbName;
	public UILabel _lbLevel;
	public UISlider _sliderExp;
	public UILabel _lbMemberCount;
	public UILabel _lbGold;
	public UILabel _lbNotice;
	public UILabel _lbIntro;
	public UIIcon _iconMark;

	public void SetViewData(string name, int level, float exp, int memberCount, int maxMemberCount, int gold, string notice, string intro, int markIndex)
	{
		_lbName.text = name;
		_lbLevel.text = string.Format("Lv.{0}", level);
		// Clamped to 0..1, so an exp of 1.4 fills the bar and -0.2 empties it.
		_sliderExp.sliderValue = Mathf.Clamp01(exp);
		_lbMemberCount.text = string.Format("{0}/{1}", memberCount, maxMemberCount);
		// The "#,0" format groups thousands, so 1234567 shows as 1,234,567 and 0 shows as 0.
		_lbGold.text = gold.ToString("#,0");
		_lbNotice.text = notice;
		_lbIntro.text = intro;
		// The mark index is turned into an icon code together with the guild mark icon base, so
		// callers pass an index here, not an icon code.
		_iconMark.SetIcon(Myutility.ConvertCodeToInt(Define.IC_MAIN_GUILDMARK, markIndex));
	}
}
