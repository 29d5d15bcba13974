/*
 * Both buttons share one handler, which tells them apart by object and does nothing when no
 * callback is set.
 */
using UnityEngine;

// 받은 친구 신청 셀: 0 수락, 1 거절.
public class UI2_FriendRequestCellViewController : UI2_CellViewController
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
		UIEventListener.Get(View._btnCancel).onClick = Act;
	}

	void Act(GameObject g)
	{
		// Clicks that arrive before the list sets a callback are dropped.
		if (OnCallback == null) return;

		if (g == View._btnOk)
		{
			OnCallback(CellIndex, 0);
		}
		else if (g == View._btnCancel)
		{
			OnCallback(CellIndex, 1);
		}
	}
}
