using UnityEngine;

// A fish of the aquarium's fish list: tapping it takes the fish out.
public class UI2_AquariumFishCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_AquariumFishCellView fishView;

	public UI2_AquariumFishCellView View
	{
		get
		{
			return fishView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(gameObject).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, 0);
	}
}
