/*
 * Guild member cell controller: a tap on the whole cell reports code 0 with the cell's index, and
 * the selection marker follows SetSelect.
 */
using UnityEngine;

// 길드원 셀: 0 선택.
public class UI2_GuildMemberCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_GuildMemberCellView cellView;

	public UI2_GuildMemberCellView View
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
	}

	public override void SetSelect(bool state)
	{
		base.SetSelect(state);
		// After the base selection logic, the cell's own select object is shown or hidden to
		// match.
		Myutility.SafeActive(View._select, state);
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;

		// Code 0 is the only code this cell sends.
		OnCallback(CellIndex, 0);
	}
}
