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
		_lbLength.text = string.Format("{0}cm", length);
		_lbWeight.text = string.Format("{0}g", weight);
		if (_nameView != null)
			_nameView.SetNameWithGrade(name, grade);
	}
}
