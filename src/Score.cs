/// <summary>
/// Holds a catch's hit counts, combo, new-fish and new-record flags and a final score. Clear resets
/// everything except m_totalFishScore.
/// </summary>
public struct Score
{
    public int m_perfactCount;
    public int m_goodCount;
    public int m_missCount;
    public int m_comboCount;
    public bool m_isNewFish;
    public bool m_isNewRecord;
    public int m_totalFishScore;

    public void Clear()
    {
        m_perfactCount = 0;
        m_goodCount = 0;
        m_missCount = 0;
        m_comboCount = 0;
        m_isNewFish = false;
        m_isNewRecord = false;
    }

    public void SetScore(bool newFish, bool newRecord)
    {
        m_isNewFish = newFish;
        m_isNewRecord = newRecord;
    }
    public void SetPlayScore(int per, int good, int miss, int combo)
    {
        m_perfactCount = per;
        m_goodCount = good;
        m_missCount = miss;
        m_comboCount = combo;
    }
    public void SetFishingTotalScore(int basicScore, float addRate)
    {
        // The cast truncates toward zero: 999 times 1.5 is 1498.5, stored as 1498.
        m_totalFishScore = (int)(basicScore * addRate);
    }
}
