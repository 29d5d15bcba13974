using UnityEngine;

// A map of the fish book's map list: a tap chooses it (0).
public class UI2_AlmanacMapListCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_AlmanacMapListCellView mapView;

	public UI2_AlmanacMapListCellView View
	{
		get
		{
			return mapView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(gameObject).onClick = Act;
	}

	public override void SetSelect(bool state)
	{
		base.SetSelect(state);
		Myutility.SafeActive(View._select, state);
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;

		OnCallback(CellIndex, 0);
	}
}
