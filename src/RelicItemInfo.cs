/*
 * Holds one relic item's state (ids, six stat values, killer rate, restat count, level and exp)
 * along with the table math that turns game data rows into stat ranges, enchant costs and restat
 * costs. Stat ranges grow linearly with level and spread by a per-mille range around a base value;
 * GetNextStat carries a stat's relative position across a change of item or level. Init must come
 * before Reset, UnPack and SetRandomStat because they assign the six stat slots by index. Pack and
 * UnPack use the same field order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RelicItemInfo
{
    public const int MAX_STAT_COUNT = 6;

    public int id;
    public Int64 itemID;
    public int itemCode;
    public int killerFishCode;
    public int killerRate;
    public int restatCount;
    public List<int> relicStateList = new List<int>();
    public int level;
    public int exp;

    public void Init()
    {
        for (int i = 0; i < MAX_STAT_COUNT; i++)
        {
            relicStateList.Add(0);
        }
    }
    /// <summary>
    /// Resets to a fresh item: level 1, no exp, no restats and a killer rate of 1000; itemID is
    /// left unchanged.
    /// </summary>
    public void Reset()
    {
        id = 0;
        itemCode = 0;
        for (int i = 0; i < MAX_STAT_COUNT; i++)
        {
            relicStateList[i] = 0;
        }
        killerFishCode = 0;
        killerRate = 1000;
        restatCount = 0;
        level = 1;
        exp = 0;
    }
    public void Pack()
    {
        CMsg.Write(id);
        CMsg.Write(itemID);
        CMsg.Write(itemCode);
        for (int i = 0; i < MAX_STAT_COUNT; i++)
        {
            CMsg.Write(relicStateList[i]);
        }
        CMsg.Write(killerRate);
        CMsg.Write(restatCount);
        CMsg.Write(level);
        CMsg.Write(exp);
    }
    /// <summary>
    /// Reads fields in Pack's order. killerFishCode is not sent, so it is looked up from the item's
    /// data row using the itemCode just read, which must therefore be read before the lookup.
    /// </summary>
    public RelicItemInfo UnPack()
    {
        id = CMsg.ReadInt();
        itemID = CMsg.ReadLong();
        itemCode = CMsg.ReadInt();
        for (int i = 0; i < MAX_STAT_COUNT; i++)
        {
            relicStateList[i] = CMsg.ReadInt();
        }

        RelicItemData data = GameMgr.Instance.Database.FindData<RelicItemData>(itemCode);
        killerFishCode = data.GetAttribute(RelicItemData.eInt.KillerFishCode);


        killerRate = CMsg.ReadInt();
        restatCount = CMsg.ReadInt();
        level = CMsg.ReadInt();
        exp = CMsg.ReadInt();

        return this;
    }


    #region 테이블
    /// <summary>
    /// Linear growth from level 1: base 100, up 20 and level 6 give 100 + 5 * 20 = 200.
    /// </summary>
    public static int GetBaseValue(int targetLevel, int tableBase, int tableUpValue)
    {
        return tableBase + (targetLevel - 1) * tableUpValue;
    }
    /// <summary>
    /// tableRange is in thousandths of the base: base 200 and range 150 give 200 * 150 * 0.001 =
    /// 30, so min 170 and max 230; the cast truncates toward zero.
    /// </summary>
    public static int GetRange(int baseValue, int tableRange)
    {
        return (int)(baseValue * tableRange * 0.001f);
    }
    public static int GetMinAttribute(int targetLevel, int tableBase, int tableRange, int tableUpValue)
    {
        int baseValue = GetBaseValue(targetLevel, tableBase, tableUpValue);
        int range = GetRange(baseValue, tableRange);
        return baseValue - range;
    }
    public static int GetMaxAttribute(int targetLevel, int tableBase, int tableRange, int tableUpValue)
    {
        int baseValue = GetBaseValue(targetLevel, tableBase, tableUpValue);
        int range = GetRange(baseValue, tableRange);
        return baseValue + range;
    }
    /// <summary>
    /// Keeps a stat's relative place between min and max when the item or level changes: value 200
    /// in 170..230 sits halfway, so an after range of 300..400 yields 350. A zero before gap maps
    /// to afterMin.
    /// </summary>
    public static int GetNextStat(int statIndex, int beforeValue, int beforeItemCode, int beforeLevel, int afterItemCode, int afterLevel)
    {
        RelicItemData beforeData = GameMgr.Instance.Database.FindData<RelicItemData>(beforeItemCode);
        RelicItemData afterData = GameMgr.Instance.Database.FindData<RelicItemData>(afterItemCode);

        // Each stat owns three consecutive attribute columns starting at 9 + 3 * statIndex, so
        // stat 0 uses 9, 10, 11 and stat 5 uses 24, 25, 26.
        int tableBaseIndex = 9 + statIndex * 3;
        int tableUpIndex = 10 + statIndex * 3;
        int tableRangeIndex = 11 + statIndex * 3;

        int beforeTableBase = beforeData.GetAttribute((RelicItemData.eInt)tableBaseIndex);
        int beforeTableUp = beforeData.GetAttribute((RelicItemData.eInt)tableUpIndex);
        int beforeTableRange = beforeData.GetAttribute((RelicItemData.eInt)tableRangeIndex);

        int afterTableBase = afterData.GetAttribute((RelicItemData.eInt)tableBaseIndex);
        int afterTableUp = afterData.GetAttribute((RelicItemData.eInt)tableUpIndex);
        int afterTableRange = afterData.GetAttribute((RelicItemData.eInt)tableRangeIndex);

        int beforeMin = GetMinAttribute(beforeLevel, beforeTableBase, beforeTableUp, beforeTableRange);
        int beforeMax = GetMaxAttribute(beforeLevel, beforeTableBase, beforeTableUp, beforeTableRange);
        int afterMin = GetMinAttribute(afterLevel, afterTableBase, afterTableUp, afterTableRange);
        int afterMax = GetMaxAttribute(afterLevel, afterTableBase, afterTableUp, afterTableRange);

        int beforeGap = beforeMax - beforeMin;
        float percent = beforeGap != 0 ? (float)(beforeValue - beforeMin) / (float)(beforeGap) : 0;

        float afterGap = (afterMax - afterMin) * percent;
        
        return afterMin + (int)afterGap;
    }

    public static int GetMaxExp(int targetLevel)
    {
        int code = GetRelicEnchantCode(targetLevel);
        RelicEnchantData data = GameMgr.Instance.Database.FindData<RelicEnchantData>(code);

        return data.GetAttribute(RelicEnchantData.eInt.Exp);
    }

    public int GetExp(int relicCode, int relicCount)
    {
        RelicPieceData data = GameMgr.Instance.Database.FindData<RelicPieceData>(relicCode);
        int value = data.GetAttribute(RelicPieceData.eInt.Exp);

        return value * relicCount;
    }
    public int GetEnchantGold(int targetLevel, int relicCount)
    {
        int code = GetRelicEnchantCode(targetLevel);
        RelicEnchantData data = GameMgr.Instance.Database.FindData<RelicEnchantData>(code);
        return data.GetAttribute(RelicEnchantData.eInt.NeedGold) * relicCount;
    }

    /// <summary>
    /// Returns the smallest piece count, from 0 up to myRelicCount, that brings this item's current
    /// exp up to the exp bound of the top level, or myRelicCount if none does. Without an upgrade
    /// code the bound is taken one level lower. Example: with a bound of 1000, exp 400 and 100 exp
    /// per piece, the result is 6; if exp already meets the bound, the result is 0.
    /// </summary>
    public int GetMaxEnchantRelic(int startItemCode, int myRelicCount)
    {
        RelicItemData data = GameMgr.Instance.Database.FindData<RelicItemData>(startItemCode);

        int maxLevel = data.GetAttribute(RelicItemData.eInt.MaxLevel);
        int changeItemCode = data.GetAttribute(RelicItemData.eInt.UpgradeCode);
        if (changeItemCode == 0)
        {
            --maxLevel;
        }
        int maxExp = GetMaxExp(maxLevel);
        int relicPiece = data.GetAttribute(RelicItemData.eInt.RelicPiece);

        int value = myRelicCount;
        for (int i = 0; i < myRelicCount + 1; i++)
        {
            int tmpExp = GetExp(relicPiece, i);
            if (maxExp <= exp + tmpExp)
            {
                value = i;
                break;
            }
        }
        return value;
    }

    private static int GetRelicEnchantCode(int targetLevel)
    {
        return Myutility.ConvertCodeToInt(171, targetLevel);
    }
    #endregion  // 테이블

    
    /// <summary>
    /// Walks levels from 1 and returns the first whose GetMaxExp exceeds exp, treating GetMaxExp as
    /// a cumulative bound: bounds of 100 and 250 place exp 180 at level 2. If exp reaches every
    /// bound, maxLevel is returned.
    /// </summary>
    public int GetLevel(int exp)
    {
        RelicItemData data = GameMgr.Instance.Database.FindData<RelicItemData>(itemCode);
        int maxLevel = data.GetAttribute(RelicItemData.eInt.MaxLevel);

        int beforeExp = 0;
        for (int i = 1; i < maxLevel + 1; i++)//level = 1 시작
        {
            if (beforeExp <= exp)
            {
                if (exp < GetMaxExp(i))
                {
                    return i;
                }
                beforeExp = GetMaxExp(i);
            }
        }
        return maxLevel;//루프를 원할하게 하지 못한 경우
    }

    /// <summary>
    /// Rolls each of the six stats within the min and max for the current level and itemCode, so
    /// both must be set first.
    /// </summary>
    public void SetRandomStat()
    {
        RelicItemData data = GameMgr.Instance.Database.FindData<RelicItemData>(itemCode);
        for (int i = 0; i < 6; i++)
        {
            int tableBaseIndex = 9 + i * 3;
            int tableUpIndex = 10 + i * 3;
            int tableRangeIndex = 11 + i * 3;

            int tableBase = data.GetAttribute((RelicItemData.eInt)tableBaseIndex);
            int tableUp = data.GetAttribute((RelicItemData.eInt)tableUpIndex);
            int tableRange = data.GetAttribute((RelicItemData.eInt)tableRangeIndex);

            int min = GetMinAttribute(level, tableBase, tableUp, tableRange);
            int max = GetMaxAttribute(level, tableBase, tableUp, tableRange);
            // UnityEngine's integer Random.Range excludes its upper bound, hence max + 1 so that
            // max itself can be rolled.
            int rand = UnityEngine.Random.Range(min, max + 1);

            relicStateList[i] = rand;
        }

        int minKillerRate = data.GetAttribute(RelicItemData.eInt.MinKillerRate);
        int maxKillerRate = data.GetAttribute(RelicItemData.eInt.MaxKillerRate);
        killerRate = UnityEngine.Random.Range(minKillerRate, maxKillerRate + 100);
    }




    #region 테이블
    public int GetInitCash()
    {
        return 150;
    }
    public int GetRestatGold()
    {
        int code = GetRelicRestateGoldCode();
        RelicRestateGoldData data = GameMgr.Instance.Database.FindData<RelicRestateGoldData>(code);
        int value = data.GetAttribute(RelicRestateGoldData.eInt.NeedGold);

        return value;
    }
    /// <summary>
    /// The gold row is picked by the next restat number, so an item that has never been restated
    /// uses row 1.
    /// </summary>
    private int GetRelicRestateGoldCode()
    {
        int count = restatCount + 1;
        return Myutility.ConvertCodeToInt(173, count);
    }

    public int GetRestatCleanPoint()
    {
        int code = GetRelicRestateCode();
        RelicRestateData data = GameMgr.Instance.Database.FindData<RelicRestateData>(code);
        int value = data.GetAttribute(RelicRestateData.eInt.CleanPoint);

        return value;
    }
    public int GetRestatRelec()
    {
        int code = GetRelicRestateCode();
        RelicRestateData data = GameMgr.Instance.Database.FindData<RelicRestateData>(code);
        int baseCount = data.GetAttribute(RelicRestateData.eInt.BaseRelicCount);
        int conditionCount = data.GetAttribute(RelicRestateData.eInt.RelicCountCondition);
        int upCount = data.GetAttribute(RelicRestateData.eInt.RelicCountUp);

        // Integer division raises the count once per conditionCount restats: base 5, condition 10,
        // up 2 and restatCount 23 give 5 + 2 * 2 = 9.
        return baseCount + restatCount / conditionCount * upCount;
    }

    private int GetRelicRestateCode()
    {
        // Rows step every ten levels: levels 1 to 10 use row 1, and levels 11 to 20 use row 2.
        int count = (level - 1) / 10 + 1;
        return Myutility.ConvertCodeToInt(172, count);
    }
    #endregion  // 테이블
}
