/*
 * Passes its receive button's click to the list's callback with this cell's index and code 0. A
 * click is ignored while no callback is set.
 */
using UnityEngine;

// A mail cell: 0 take the attachment.
public class UI2_MailCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_MailCellView cellView;

	public UI2_MailCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(View._btnReceive).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;

		OnCallback(CellIndex, 0);
	}
}
