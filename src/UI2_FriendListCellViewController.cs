/*
 * Listens on both the cell's own object and its cheer button; selecting the cell also shows or
 * hides its highlight object.
 */
using UnityEngine;

// 친구 목록 셀: 0 선택, 1 응원.
public class UI2_FriendListCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_FriendListCellView cellView;

	public UI2_FriendListCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(gameObject).onClick = Act;
		UIEventListener.Get(View._btnCheer).onClick = Act;
	}

	public override void SetSelect(bool state)
	{
		base.SetSelect(state);
		Myutility.SafeActive(View._select, state);
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;

		if (g == View._btnCheer)
		{
			OnCallback(CellIndex, 1);
		}
		else
		{
			OnCallback(CellIndex, 0);
		}
	}
}
