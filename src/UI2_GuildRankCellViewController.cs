/*
 * Guild rank cell controller: a tap on the cell reports code 0 with its index, and SetSelect also
 * toggles the cell's own select marker.
 */
using UnityEngine;

// 길드 순위 셀: 0 선택.
public class UI2_GuildRankCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_GuildRankCellView cellView;

	public UI2_GuildRankCellView View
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
		// The view's select object is shown or hidden after the base class handles the state.
		Myutility.SafeActive(View._select, state);
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;

		OnCallback(CellIndex, 0);
	}
}
