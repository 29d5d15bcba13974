/// <summary>
/// Holds m_totalLab and m_currentLab counts and a long m_scoreTime.
/// </summary>
public class RaceData
{
	public int m_totalLab;
	public int m_currentLab;
	public long m_scoreTime;
}
