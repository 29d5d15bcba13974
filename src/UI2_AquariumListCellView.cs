using UnityEngine;

// A cell of the aquarium list: an open aquarium shows its fish count and, by the list's use, the button
// to enter it, to move fish into it or to keep the caught fish in it; a locked one shows what opens it.
[System.Serializable]
public class UI2_AquariumListCellView
{
	public enum UITYPE
	{
		ENTER,
		MOVE,
		FISHKEEP,
	}

	public UILabel _lbName;
	public UILabel _lbFishCount;
	public UISprite _spIcon;
	public GameObject _mainMark;
	public GameObject _btnSelect;
	public GameObject[] _typeMarks;		// by UITYPE: what the cell's button does in this list
	public GameObject _lockObj;
	public UILabel _lbNeedLevel;
	public UILabel _lbPrice;
	public UISprite _spPriceType;
	public int ActCode;	// what the list does on a tap: enter 1, keep the caught fish 2, move fish 7; buy for gold 5, for cash 6

	public void SetViewData(UITYPE type, string name, int iconCode, int fishCount, int maxCount, bool isMain)
	{
		SetCommon(name, iconCode, fishCount, maxCount);
		ActCode = type == UITYPE.ENTER ? 1 : type == UITYPE.FISHKEEP ? 2 : 7;
		Myutility.SafeActive(_lockObj, false);
		Myutility.SafeActive(_mainMark, isMain);
		for (int i = 0; i < _typeMarks.Length; i++)
			Myutility.SafeActive(_typeMarks[i], i == (int)type);
	}

	public void SetLockViewData(string name, int iconCode, int fishCount, int maxCount, int needLevel, bool isNeedCash, DefineEnum.eCashType type, int price)
	{
		SetCommon(name, iconCode, fishCount, maxCount);
		ActCode = isNeedCash ? 6 : 5;
		Myutility.SafeActive(_lockObj, true);
		Myutility.SafeActive(_mainMark, false);
		_lbNeedLevel.text = needLevel.ToString();
		_lbPrice.text = price.ToString();
		_spPriceType.spriteName = type.ToString();
		Myutility.SafeActive(_lbNeedLevel, !isNeedCash && needLevel > 0);
	}

	private void SetCommon(string name, int iconCode, int fishCount, int maxCount)
	{
		_lbName.text = name;
		_spIcon.spriteName = iconCode.ToString();
		_lbFishCount.text = string.Format("{0}/{1}", fishCount, maxCount);
	}
}
