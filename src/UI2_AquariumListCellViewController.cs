/*
 * A cell of the aquarium list: its select button reports the cell index together with the ActCode
 * that the cell view's last SetViewData or SetLockViewData chose.
 */
using UnityEngine;

public class UI2_AquariumListCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_AquariumListCellView cellView;

	public UI2_AquariumListCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(View._btnSelect).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, View.ActCode);
	}
}
