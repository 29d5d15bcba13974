/*
 * Fills one guild skill cell: name, level text, current and next value, and the gold and guild
 * points the next level costs.
 */
using UnityEngine;

// 길드 스킬 셀의 화면.
[System.Serializable]
public class UI2_Guild_SkillView
{
    public UILabel _lbName;
    public UILabel _lbLevel;
    public UILabel _lbValue;
    public UILabel _lbNeedGold;
    public UILabel _lbNeedPoint;
    public GameObject _btnLevelUp;
    public GameObject _btnInfo;

    public void SetViewData(string name, string levelText, int nowValue, int futureValue, int needGold, int needGuildPoint) {
        _lbName.text = name;
        _lbLevel.text = levelText;
        // The current and next value are shown side by side, for example 5 and 8 give "5 > 8".
        _lbValue.text = string.Format("{0} > {1}", nowValue, futureValue);
        _lbNeedGold.text = needGold.ToString("#,0");
        // Guild points are written without grouping, unlike the gold above.
        _lbNeedPoint.text = needGuildPoint.ToString();
    }
}
