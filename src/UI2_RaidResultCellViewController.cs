using UnityEngine;

// Taps: take the reward (0), show the raid's ranking (1). Counts down the time left to take the reward.
public class UI2_RaidResultCellViewController : UI2_CellViewController
{
	[SerializeField] UI2_RaidResultCellView cellView;
	long m_endTime;

	public UI2_RaidResultCellView View
	{
		get
		{
			return cellView;
		}
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(View.btnGetReward).onClick = Act;
		UIEventListener.Get(View.btnShowInfo).onClick = Act;
		UIEventListener.Get(View.btnShowInfo2).onClick = Act;
	}

	void Act(GameObject g)
	{
		if (OnCallback == null) return;
		OnCallback(CellIndex, g == View.btnGetReward ? 0 : 1);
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
		if (View == null || View.labelRemainRewardTime == null) return;
		long remain = System.Math.Max(0L, m_endTime - Define.GetCurrentTimeTotalSecondBy1970());
		View.labelRemainRewardTime.text = string.Format("{0:00}:{1:00}:{2:00}", remain / 3600, remain % 3600 / 60, remain % 60);
	}
}
