/*
 * Holds per-run result values for battle and race modes, and each type has a Reset that returns it
 * to zeros and false.
 */
using UnityEngine;

public struct BattleResultStruct
{
    public FishData fishData;
    public int score;
    public bool isNewGet;
    public bool isNewRecord;
    public bool isBoss;
    public int perfactCount;
    public int goodCount;
    public int MissCount;
    public int feverGold;

    public void Reset()
    {
        // fishData is reset in place when present rather than set to null, so the same object
        // stays attached.
        if (fishData != null)
            fishData.Reset();

        score = 0;
        isNewGet = false;
        isNewRecord = false;
        isBoss = false;
        perfactCount = 0;
        goodCount = 0;
        MissCount = 0;
        feverGold = 0;
    }
}

public struct RaceResultStruct
{
    public long time;
    public long distance;
    public long score;
    public bool isNew;
    public int cleanPoint;

    /// <summary>
    /// Clears time, distance, score, the new flag and clean points together.
    /// </summary>
    public void Reset()
    {
        time = 0;
        distance = 0;
        score = 0;
        isNew = false;
        cleanPoint = 0;
    }
}
