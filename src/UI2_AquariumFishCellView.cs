using UnityEngine;

// A fish kept in an aquarium: its name, grade, length and weight.
[System.Serializable]
public class UI2_AquariumFishCellView
{
	public UILabel _lbName;
	public UILabel _lbLength;
	public UILabel _lbWeight;
	public UISprite _spIcon;
	public UI2_ItemNameView _nameView;

	public void SetViewData(string name, int iconCode, int grade, int length, int weight)
	{
		_lbName.text = name;
		_spIcon.spriteName = iconCode.ToString();
		_lbLength.text = Define.GetFishLengthText(length);   // length in mm, as the result shows it
		_lbWeight.text = Define.GetFishWeightText(weight);
		if (_nameView != null)
			_nameView.SetNameWithGrade(name, grade);
	}
}
