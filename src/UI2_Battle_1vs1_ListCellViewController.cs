using UnityEngine;

// A friend of the 1vs1 friend list: its button invites the friend to a VS game.
public class UI2_Battle_1vs1_ListCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_FriendCellView cellView;

	public UI2_FriendCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(View._btnOk).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, 0);
	}
}
