/*
 * Picks one fish from a registered pool by a weighted random draw. Callers fill the pool with
 * StartAddFishCode, AddFishCode and EndAddFishCode, in that order, because EndAddFishCode creates
 * the weight slots that selection walks; SetFishProbability supplies the fixed rates. Each
 * SelectFishCode call rewrites every weight, first trying a quest-fish-only pass and falling back
 * to the full weighting when that pass finds nothing. It then rolls against the running total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
internal class FishSelector
{
    /// <summary>
    /// Registered fish; entry i pairs with weight i in m_fishRate.
    /// </summary>
    private List<FishSelectStruct> m_fishList = new List<FishSelectStruct>();
    /// <summary>
    /// Per-fish draw weights, rebuilt on every selection; its count bounds each loop.
    /// </summary>
    private List<int> m_fishRate = new List<int>();
    private int _todayRate;
    private int _questRateCount;
    private int _bossRate;
    private int _raidRate;
    private int _normalRate;
    private int _total;

    public FishSelector()
    {
    }

    public void SetFishProbability(int todayRate, int questRateCount, int bossRate, int raidRate, int normalRate)
    {
        this._todayRate = todayRate;
        this._questRateCount = questRateCount;
        this._bossRate = bossRate;
        this._raidRate = raidRate;
        this._normalRate = normalRate;
    }

    public void StartAddFishCode()
    {
        this._total = 0;
        // Clearing both lists keeps them the same length before new fish arrive.
        this.m_fishList.Clear();
        this.m_fishRate.Clear();
    }

    public void AddFishCode(int fishCode, int taste, int species, eBattleType battleType)
    {
        FishSelectStruct item = new FishSelectStruct {
            fishcode = fishCode,
            taste = taste,
            species = species,
            battleType = battleType
        };
        this.m_fishList.Add(item);
    }

    public void EndAddFishCode()
    {
        int count = this.m_fishList.Count;
        for (int i = 0; i < count; i++)
        {
            // One zero weight per fish, so each fish has a weight slot.
            this.m_fishRate.Add(0);
        }
    }

    public FishSelectStruct SelectFishCode(int taste, int species, int speciesRate, int todayFishcode, int questFishcode, int questAddRate, bool isOnlyQuestFish)
    {
        this._total = 0;
        if (isOnlyQuestFish)
        {
            this.SetRateOnlyQuestFish(taste, questFishcode);
        }
        if (this._total == 0)
        {
            this.SetRate(taste, species, speciesRate, todayFishcode, questFishcode, questAddRate);
        }
        int num = 0;
        // Unity's int Range excludes the upper bound, so the roll runs from 0 to total minus one,
        // and a zero total yields 0.
        int num2 = UnityEngine.Random.Range(0, this._total);
        int num3 = 0;
        int count = this.m_fishRate.Count;
        while (num3 < count)
        {
            int num5 = this.m_fishRate[num3];
            // Example: weights 0, 30, 70 give a total of 100; a roll of 45 skips the zero entry,
            // passes 30 and lands on the third fish.
            if (0 != num5)
            {
                num += num5;
                if (num2 < num)
                {
                    return this.m_fishList[num3];
                }
            }
            num3++;
        }
        // Reached when no cumulative sum exceeds the roll, such as a zero total; this needs a
        // non-empty pool.
        return this.m_fishList[0];
    }

    private void SetRateOnlyQuestFish(int tast, int questfish)
    {
        int i = 0;
        int count = this.m_fishRate.Count;
        while (i < count)
        {
            FishSelectStruct fishSelectStruct = this.m_fishList[i];
            // A taste of 5 on either side matches any taste.
            if (questfish == fishSelectStruct.fishcode && (tast == 5 || fishSelectStruct.taste == 5 || fishSelectStruct.taste == tast))
            {
                this.m_fishRate[i] = 10000;
                // Assigned, not summed: the total becomes 10000 once any fish matches and stays 0
                // otherwise, which triggers the full weighting.
                this._total = this.m_fishRate[i];
            }
            else
            {
                this.m_fishRate[i] = 0;
            }
            i++;
        }
    }

    private void SetRate(int taste, int species, int speciesRate, int todayFishcode, int questFishcode, int questAddRate)
    {
        // True only when some normal fish has the requested taste, and never for taste 5.
        bool flag = this.IsTaste(taste);
        this._total = 0;
        int i = 0;
        int count = this.m_fishRate.Count;
        while (i < count)
        {
            this.m_fishRate[i] = 0;
            FishSelectStruct fishSelectStruct = this.m_fishList[i];
            if (fishSelectStruct.fishcode == todayFishcode)
            {
                this.m_fishRate[i] += this._todayRate;
            }
            if (species != 0)
            {
                fishSelectStruct = this.m_fishList[i];
                if (fishSelectStruct.species == species)
                {
                    this.m_fishRate[i] += speciesRate;
                }
            }
            fishSelectStruct = this.m_fishList[i];
            // Raid and boss fish get their fixed rates and skip the taste rules.
            if (fishSelectStruct.battleType == eBattleType.RAID)
            {
                this.m_fishRate[i] += this._raidRate;
            }
            else
            {
                fishSelectStruct = this.m_fishList[i];
                if (fishSelectStruct.battleType == eBattleType.BOSS)
                {
                    this.m_fishRate[i] += this._bossRate;
                }
                else if (!flag)
                {
                    this.m_fishRate[i] += this._normalRate;
                }
                else
                {
                    fishSelectStruct = this.m_fishList[i];
                    // Once the taste filter is on, only matching fish keep weight; others drop to
                    // 0, losing bonuses added earlier. Example: taste 2 requested, fish A of taste
                    // 2 gets 10000, fish B of taste 3 with a today bonus of 50 ends at 0.
                    if (taste != 5 && fishSelectStruct.taste == taste)
                    {
                        this.m_fishRate[i] += 10000;
                    }
                    else
                    {
                        this.m_fishRate[i] = 0;
                    }
                }
            }
            fishSelectStruct = this.m_fishList[i];
            // Added after the taste reset, so a quest fish keeps this bonus even when the filter
            // zeroed it.
            if (fishSelectStruct.fishcode == questFishcode)
            {
                this.m_fishRate[i] += questAddRate;
            }
            this._total += this.m_fishRate[i];
            i++;
        }
    }

    private bool IsTaste(int taste)
    {
        if (taste == 5)
        {
            return false;
        }
        int i = 0;
        int count = this.m_fishRate.Count;
        while (i < count)
        {
            if (this.m_fishList[i].battleType == eBattleType.NORMAL && this.m_fishList[i].taste == taste)
            {
                return true;
            }
            i++;
        }
        return false;
    }
}
