/*
 * Turns raw treasure-mode numbers into slider fills and label text on the view, keeping no state
 * but the view.
 */
using UnityEngine;

// Shows the treasure mode's state on the UI2_TMTopAddStateView.
public class UI2_TMTopBattleViewController
{
	private UI2_TMTopAddStateView m_view;

	public UI2_TMTopBattleViewController(UI2_TMTopAddStateView view)
	{
		m_view = view;
	}

	public void SetBuffTime(int index, int time, int maxTime)
	{
		if (index >= m_view.sdBuffTime.Length)
			return;
		// An index past the slider array is ignored. The fill is time over max clamped to 0–1, so
		// 30 of 60 gives 0.5, and a max of 0 or less gives 0.
		m_view.sdBuffTime[index].Set(maxTime > 0 ? Mathf.Clamp01((float)time / maxTime) : 0f, true);
	}

	public void SetBoatHP(int hp, int maxHP)
	{
		m_view.sdBoatHP.Set(maxHP > 0 ? Mathf.Clamp01((float)hp / maxHP) : 0f, true);
		m_view.lbBoatHP.text = string.Format("{0}/{1}", hp, maxHP);
	}

	public void SetKrakenDist(int dist, int maxDist)
	{
		m_view.sdKrakenDist.Set(maxDist > 0 ? Mathf.Clamp01((float)dist / maxDist) : 0f, true);
		m_view.lbKrakenDist.text = string.Format("{0}m", dist);
	}

	// The time left, in milliseconds.
	public void SetTime(int time)
	{
		// For example, 125000 ms is 125 seconds, shown as "02:05". A negative time shows "00:00".
		int seconds = Mathf.Max(0, time) / 1000;
		m_view.lbTime.text = string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
	}

	// The kraken's look: -1 calm, 0 wary, 1 feeding (GDTreasureMode.krakenLookState).
	public void SetKrakenLookState(int state)
	{
		for (int i = 0; i < m_view.krakenLooks.Length; i++)
			Myutility.SafeActive(m_view.krakenLooks[i], i == state + 1);
	}
}
