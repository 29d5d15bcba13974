using UnityEngine;

// A collection bonus of the fish book: 0 the cell, 1 the list of the fish it asks for.
public class UI2_AlmanacBonusListCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_AlmanacBonusListCellView bonusView;

	public UI2_AlmanacBonusListCellView View
	{
		get
		{
			return bonusView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(gameObject).onClick = Act;
		UIEventListener.Get(View._btnFishList).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;

		if (g == View._btnFishList)
		{
			OnCallback(CellIndex, 1);
		}
		else
		{
			OnCallback(CellIndex, 0);
		}
	}
}
