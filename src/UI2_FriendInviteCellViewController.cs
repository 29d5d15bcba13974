/*
 * Reports a click on the ok button to the list, with the cell's index, only when a callback is
 * set.
 */
using UnityEngine;

// 친구 추가 탭의 셀: 0 친구 신청.
public class UI2_FriendInviteCellViewController : UI2_CellViewController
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

		if (g == View._btnOk)
		{
			OnCallback(CellIndex, 0);
		}
	}
}
