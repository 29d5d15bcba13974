using UnityEngine;

// A fish card of the fish book's list: a tap opens the card (0).
public class UI2_AlmanacCardlistCellViewControlloer : UI2_CellViewController
{
	[SerializeField] UI2_FishCardFront cardView;

	public UI2_FishCardFront View
	{
		get
		{
			return cardView;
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
