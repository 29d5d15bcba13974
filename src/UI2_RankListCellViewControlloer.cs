/*
 * Init sends taps on the cell itself and on its profile button to Act. Act reports code 1 for the
 * profile button and 0 for any other object, along with the cell index, when OnCallback is set.
 */
using UnityEngine;

// 순위 셀: 0 선택, 1 프로필 보기.
public class UI2_RankListCellViewControlloer : UI2_CellViewController
{
	[SerializeField] UI2_RankListCellView cellView;

	public UI2_RankListCellView View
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
		UIEventListener.Get(View._btnProfile).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;

		if (g == View._btnProfile)
		{
			OnCallback(CellIndex, 1);
		}
		else
		{
			OnCallback(CellIndex, 0);
		}
	}
}
