/*
 * Holds one fish placed in an aquarium: its own FishData, the fish and aquarium IDs, and feeding
 * state, from which it derives a feeding rate. The full constructor, the FeedingCount setter and
 * UnPack all recompute that rate with one rule, and Upgrade forces it to 1. Pack and UnPack write
 * and read the fields through CMsg in one fixed order, so the two must change together.
 */
using UnityEngine;

public class AquariumFishData : IF_GetID
{
    private FishData m_fishData;
    private long m_fishID;
    private int m_aquID;

    private byte m_isUpgrade;
    private int m_feedingCount;
    private long m_lastFeedingTime;

    private float m_feedingRate;

    public AquariumFishData() { }
    public AquariumFishData(FishData fishData, long ID, int aquID)
    {
        // Builds a new FishData from the argument instead of keeping the caller's reference, so
        // later grade and length changes land on this instance.
        m_fishData = new FishData(fishData);
        m_fishID = ID;
        m_aquID = aquID;

        m_isUpgrade = 0;
        m_feedingCount = 0;
        m_lastFeedingTime = 0;

        m_feedingRate = 0.0f;
    }
    public AquariumFishData(FishData fishData, long ID, int aquID, byte isUpgrade, int feedingCount, int feedingTime)
    {
        m_fishData = new FishData(fishData);
        m_fishID = ID;
        m_aquID = aquID;

        m_isUpgrade = isUpgrade;
        m_feedingCount = feedingCount;
        m_lastFeedingTime = feedingTime;

        int grade = m_fishData.grade;

        if (m_isUpgrade == 1) {
            m_feedingRate = 1f;
        }
        else {
            // Upgraded fish and grade 5 count as fully fed. Otherwise the rate is the count
            // divided by the table entry at grade-1, so grades 1 to 4 are expected here. If the
            // grade 2 entry were 10, a count of 3 gives 0.3.
            m_feedingRate = (grade==5)?(1.0f):((float)m_feedingCount/(float)Define.SYS_AQU_FEEDINGCOUNT[grade - 1]);
        }
    }

    public float FeedingRate{
        get{
            return m_feedingRate;
        }
    }

    public FishData FishData{
        get{
            return m_fishData;
        }
    }
    public long ID{
        get{
            return m_fishID;
        }
    }
    public int AquariumID
    {
        get{
            return m_aquID;
        }
        set{
            m_aquID = value;
        }
    }
    public int Code
    {
        get{
            return m_fishData.fishBasecode;
        }
    }
    public byte IsUpgrade
    {
        get{
            return m_isUpgrade;
        }
    }
    public int FeedingCount
    {
        get{
            return m_feedingCount;
        }
        set
        {
            // The rate is recomputed only when the value changes; setting the same count leaves it
            // as is.
            if (m_feedingCount != value) {
                m_feedingCount = value;

                int grade = m_fishData.grade;

                if (m_isUpgrade == 1) {
                    m_feedingRate = 1f;
                }
                else {
                    m_feedingRate = (grade == 5) ? (1.0f) : ((float)m_feedingCount / (float)Define.SYS_AQU_FEEDINGCOUNT[grade - 1]);
                }
            }
        }
    }
    public long LastFeedingTime
    {
        get
        {
            return m_lastFeedingTime;
        }
        set
        {
            m_lastFeedingTime = value;
        }
    }
    public int RemainFeedingTime
    {
        get{
            // Seconds left in a one-hour wait after the last feeding: fed at T and read at T+600
            // gives 3000. Grade 5 always yields 0, and a past deadline is clamped to 0.
            int time = (FishData.grade!=5)?(int)(LastFeedingTime+3600 - Define.GetCurrentTimeTotalSecondBy1970()):0;
            if (time <= 0) time = 0;

            return time;
        }
    }
    public void MoveAquarium(int aquID)
    {
        m_aquID = aquID;
    }
    public void Upgrade()
    {
        // Raises the grade by one and marks the fish upgraded. It then recalculates length from
        // the base table for the new grade, and weight from that length.
        int grade = m_fishData.grade + 1;
        m_fishData.grade = (short)grade;
        m_isUpgrade = 1;

        FishBaseData fishBase = GameMgr.Instance.Database.FindData<FishBaseData>(m_fishData.fishBasecode);

        m_fishData.length = Define.CalculateValueByGrade(grade, fishBase.GetAttribute(FishBaseData.eShort.BasicLength), fishBase.GetAttribute(FishBaseData.eShort.IncreaseLength));
        m_fishData.weight = Define.CalculateWeightByLength(m_fishData.length);

        // The last feeding time resets and the rate is fixed at 1, matching the upgraded case in
        // the other rate calculations.
        m_lastFeedingTime = 0;
        m_feedingRate = 1.0f;
    }

    public void Pack()
    {
        // The order is fish ID, aquarium ID, FishData, upgrade flag, feeding count, last feeding
        // time, and UnPack reads back exactly this order.
        CMsg.Write(m_fishID);
        CMsg.Write(m_aquID);

        m_fishData.Pack();

        CMsg.Write(m_isUpgrade);
        CMsg.Write(m_feedingCount);
        CMsg.Write(m_lastFeedingTime);
    }
    public AquariumFishData UnPack()
    {
        m_fishID = CMsg.ReadLong();
        m_aquID = CMsg.ReadInt();

        m_fishData = new FishData();
        m_fishData.UnPack();

        m_isUpgrade = CMsg.ReadByte();
        m_feedingCount = CMsg.ReadInt();
        m_lastFeedingTime = CMsg.ReadLong(); 

        int grade = m_fishData.grade;

        if (m_isUpgrade==1) {
            m_feedingRate = 1f;
        }
        else {
            m_feedingRate = (grade == 5) ? (1.0f) : ((float)m_feedingCount / (float)Define.SYS_AQU_FEEDINGCOUNT[grade-1]);
        }

        // Returns itself so a caller can construct and unpack in one expression.
        return this;
    }
}
