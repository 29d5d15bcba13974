/*
 * Holds a treasure map cell's labels, icons and selection marker; SetData fills them from a cell's
 * data.
 */
using UnityEngine;

[System.Serializable]
public class UI2_TMMapCellView
{
	public UILabel _lbTitle;
	public UILabel _lbHaveCount;
	public UILabel _lbSpendCount;
	public UISprite _spMapIcon;
	public UISprite _spPieceIcon;
	public GameObject _selectObj;

	public void SetData(IUI2.IUI2_TMMapCellViewData data)
	{
		_lbTitle.text = data.title;
		_lbHaveCount.text = data.haveCount;
		_lbSpendCount.text = data.spendCount;
		// Each sprite's name is its icon code written as a decimal number.
		_spMapIcon.spriteName = data.mapIconCode.ToString();
		_spPieceIcon.spriteName = data.mapPieceIconCode.ToString();
	}
}
