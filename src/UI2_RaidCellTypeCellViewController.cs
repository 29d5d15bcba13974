using UnityEngine;

// Taps: join (0), show the raid's ranking (1). Counts down the raid's time left.
public class UI2_RaidCellTypeCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_RaidCellTypeCellView cellView;
	long m_endTime;

	public UI2_RaidCellTypeCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(View.btnJoin).onClick = Act;
		UIEventListener.Get(View.btnShowInfo).onClick = Act;
		UIEventListener.Get(View.btnShowInfo2).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, g == View.btnJoin ? 0 : 1);
	}

	// endTime: seconds since 1970, as the server sends the raid's times.
	public void SetTime(long endTime)
	{
		m_endTime = endTime;
		ShowRemainTime();
	}

	void Update()
	{
		ShowRemainTime();
	}

	void ShowRemainTime()
	{
		if (View == null || View.labelRemainTime == null) return;
		long remain = System.Math.Max(0L, m_endTime - Define.GetCurrentTimeTotalSecondBy1970());
		View.labelRemainTime.text = string.Format("{0:00}:{1:00}:{2:00}", remain / 3600, remain % 3600 / 60, remain % 60);
	}
}
