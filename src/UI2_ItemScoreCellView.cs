/*
 * Draws one scored item row: score text, reward icon, and graded name from an ItemCellData. Init
 * finds the child widgets by name, and UIRefresh redraws from the last data passed in.
 */
using UnityEngine;








public class UI2_ItemScoreCellView : MonoUI2 {
	
	UILabel lbScore;
	UI2_Reward itemSlotView;
	UI2_ItemNameView itemNameView;
	

	ItemCellData _data;
	
	public override void Init ()
	{
		base.Init ();
		lbScore = GetUI<UILabel>("LB_Score");
		itemSlotView = GetUI<UI2_Reward>("Icon");
		itemNameView = GetUI<UI2_ItemNameView>("Name");
	}
	
	public override bool ViewActiveSelf
	{
		get { return gameObject.activeSelf; }
	}
	
	public void SetData(ItemCellData data)
	{
		_data = data;
		lbScore.text = data.score.ToString();
		itemSlotView.SetReward(data.type, data.iconCode, data.grade, data.count);
		itemNameView.SetNameWithGrade(data.name, data.grade);
	}

	public override void UIRefresh ()
	{
		SetData(_data);
	}
	public override void Back ()
	{
	}
}
