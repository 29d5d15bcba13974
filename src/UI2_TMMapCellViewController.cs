using UnityEngine;

// A treasure map of the map select list: tapping it chooses the map.
public class UI2_TMMapCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_TMMapCellView mapView;

	public UI2_TMMapCellView View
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
		Myutility.SafeActive(View._selectObj, state);
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, 0);
	}
}
