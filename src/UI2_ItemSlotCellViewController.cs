/*
 * Item slot cell controller: Init also initialises its view, a tap on the cell reports code 0 with
 * its index, and SetSelect shows or hides the m_select object.
 */
using UnityEngine;

public class UI2_ItemSlotCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_ItemSlotCellView cellView;
	[SerializeField] GameObject m_select;

	public UI2_ItemSlotCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		View.Init();
		UIEventListener.Get(gameObject).onClick = Act;
	}

	public override void SetSelect(bool state)
	{
		// Only this controller's own select object is toggled.
		Myutility.SafeActive(m_select, state);
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, 0);
	}
}
