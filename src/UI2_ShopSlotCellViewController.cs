/*
 * A shop cell that reports each buy-button tap as code 0, with its cell index, to OnCallback when
 * one is set.
 */
using UnityEngine;

public class UI2_ShopSlotCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_ShopSlotCellView cellView;

	public UI2_ShopSlotCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(View.BtnBuy).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, 0);
	}
}
