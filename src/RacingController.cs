/*
 * Keeps one racer's lap count and elapsed milliseconds in a RaceData record. Laps count only when
 * checkpoints are hit in order. SetTotalLab and ResetCheckPoint prepare a race, StartGame starts
 * the clock, and reaching the lap total stops it.
 */
using UnityEngine;

public class RacingController : MonoBehaviour {
	
	private bool m_isStart = false;
	private int m_currentCheckPoint;
	private int m_nextCheckPoint;
	private int m_checkPointCount;
	private RaceData m_raceData = null;
	
	public RaceData RaceData
	{
		get { return m_raceData; }
	}
	
	public long RacingTime
	{
		get { return m_raceData.m_scoreTime; }
	}
	
	public void Reset()
	{
		m_raceData.m_currentLab = 0;
		m_raceData.m_scoreTime = 0;
	}
		
	public void SetTotalLab(int totalLab)
	{
		m_raceData.m_totalLab = totalLab;
		m_raceData.m_currentLab = 0;
		m_raceData.m_scoreTime = 0;
		m_isStart = false;
	}
	
	public void ResetCheckPoint(int count)
	{
		m_checkPointCount = count;
		m_currentCheckPoint = -1;
		m_nextCheckPoint = -1;
	}
	
	public void StartGame()
	{
		m_isStart = true;
	}
	
	void Update()
	{
		if(m_isStart == false)
			return;
		
		// Adds whole milliseconds and drops the fraction, so a 0.016 s frame adds 16.
		m_raceData.m_scoreTime += (long)(Time.deltaTime * 1000);
	}
	
	public void Stage_CheckPoint(int checkIndex)
	{
		// Checkpoint before this one, wrapping around: with 5 checkpoints, the one before index 0
		// is 4.
		int preIndex = (checkIndex == 0)? m_checkPointCount - 1 : checkIndex - 1;
		// A lap counts only on reaching 0 right after the last checkpoint, so the first crossing
		// of the start line adds nothing.
		if(checkIndex == 0 && m_nextCheckPoint == checkIndex && m_currentCheckPoint == preIndex)
		{
			m_raceData.m_currentLab++;
		}
		
		if(m_raceData.m_currentLab >= m_raceData.m_totalLab)
		{
			EndGame();
			return;
		}
		
		// Accepts the expected next checkpoint, or index 0 as the first hit after ResetCheckPoint.
		// Skipped or reversed hits leave the state unchanged.
		if((m_nextCheckPoint == checkIndex && m_currentCheckPoint == preIndex) || (m_currentCheckPoint == -1 && m_nextCheckPoint == -1 && checkIndex == 0))
		{
			m_currentCheckPoint = checkIndex;
			m_nextCheckPoint = (checkIndex == (m_checkPointCount - 1))? 0 : checkIndex + 1;
		}
	}
	
	private void EndGame()
	{
		m_isStart = false;
	}
}
