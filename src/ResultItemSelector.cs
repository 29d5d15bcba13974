/*
 * Draws the reward items for a caught fish. GetResultItem first picks a reward kind by a weighted
 * roll over the list given to SetProbablity, then fills one to three entries from an
 * experience-marble count, a marble code of a rolled grade and a treasure map piece. Grade weights
 * are read against a fixed total of 1000, while kind weights are read against their own sum.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResultItemSelector
{
    /// <summary>
    /// Roll range for grade weights; grade weights summing below this leave some rolls with no
    /// grade.
    /// </summary>
    private const int MAX_PROB = 0x3e8;
    private List<int> _probList = new List<int>();
    private int[] _probGrade;
    private List<int> _marbleCodeList;

    public ResultItemSelector()
    {
    }

    /// <summary>
    /// Appends to earlier entries rather than replacing them; the grade array is kept by reference.
    /// </summary>
    public void SetProbablity(List<int> probList, int[] grad)
    {
        for (int i = 0; i < probList.Count; i++)
        {
            this._probList.Add(probList[i]);
        }
        this._probGrade = grad;
    }

    private int GetMaxProb()
    {
        int num = 0;
        for (int i = 0; i < this._probList.Count; i++)
        {
            num += this._probList[i];
        }
        return num;
    }

    private int GetItemType()
    {
        int maxProb = this.GetMaxProb();
        int num2 = UnityEngine.Random.Range(0, maxProb);
        int num3 = 0;
        // Example: weights 50, 30, 20 give a roll from 0 to 99; a roll of 60 passes 50 and stops
        // at index 1.
        for (int i = 0; i < this._probList.Count; i++)
        {
            num3 += this._probList[i];
            if (num2 < num3)
            {
                return i;
            }
        }
        // Reached when the roll meets no cumulative sum; an empty list returns -1, which falls to
        // the three-item default.
        return (this._probList.Count - 1);
    }

    private int GetExpMarbleCount(int level)
    {
        // Int Range excludes the upper bound: 1 to 3, plus level times 2 integer-divided by 5 to
        // 10. At level 10 that gives 3 to 7.
        return ((UnityEngine.Random.Range(1, 4) + ((level * 2) / UnityEngine.Random.Range(5, 11))));
    }

    private int GetMarbleCode()
    {
        if (this._marbleCodeList == null)
        {
            this._marbleCodeList = new List<int>();
        }
        int num = 0;
        int grade = 0;
        int num3 = UnityEngine.Random.Range(0, MAX_PROB);
        for (int i = 0; i < this._probGrade.Length; i++)
        {
            num += this._probGrade[i];
            if (num3 < num)
            {
                // Grades count from 1; if the roll exceeds every cumulative weight, grade stays 0.
                grade = i + 1;
                break;
            }
        }
        this._marbleCodeList.Clear();
        // The lambda captures grade to filter marble entries; the next line needs at least one
        // matching code.
        int[] codeArray = GameMgr.Instance.Database.GetCodeArray<MarbleData>(30, temp => temp.GetAttribute(MarbleData.eInt.Grade) == grade);
        return codeArray[UnityEngine.Random.Range(0, codeArray.Length)];
    }

    public ResultItem[] GetResultItem(int fishLevel)
    {
        switch (this.GetItemType())
        {
            case 0:
            {
                ResultItem[] item = new ResultItem[1];
                item[0].code = this.GetMarbleCode();
                item[0].count = 1;
                return item;
            }
            case 1:
            {
                ResultItem[] itemArray2 = new ResultItem[1];
                itemArray2[0].code = 3000010;
                itemArray2[0].count = this.GetExpMarbleCount(fishLevel);
                return itemArray2;
            }
            case 2:
            {
                ResultItem[] itemArray3 = new ResultItem[2];
                itemArray3[0].code = 3000010;
                itemArray3[0].count = this.GetExpMarbleCount(fishLevel);
                itemArray3[1].code = this.GetMarbleCode();
                itemArray3[1].count = 1;
                return itemArray3;
            }
            case 3:
            {
                ResultItem[] item = new ResultItem[1];
                item[0].code = GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCode();
                // Range(0, 10) gives 0 to 9, so 1 to 10 pieces.
                item[0].count = UnityEngine.Random.Range(0, 10) + 1;
                return item;
            }
            case 4:
            {
                ResultItem[] itemArray4 = new ResultItem[2];
                itemArray4[0].code = this.GetMarbleCode();
                itemArray4[0].count = 1;
                itemArray4[1].code = GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCode();
                itemArray4[1].count = UnityEngine.Random.Range(0, 10) + 1;
                return itemArray4;
            }
            case 5:
            {
                ResultItem[] itemArray5 = new ResultItem[2];
                itemArray5[0].code = 3000010;
                itemArray5[0].count = this.GetExpMarbleCount(fishLevel);
                itemArray5[1].code = GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCode();
                itemArray5[1].count = UnityEngine.Random.Range(0, 10) + 1;
                return itemArray5;
            }
        }
        // Any kind index above 5 grants all three rewards.
        ResultItem[] itemArray6 = new ResultItem[3];
        itemArray6[0].code = 3000010;
        itemArray6[0].count = this.GetExpMarbleCount(fishLevel);
        itemArray6[1].code = this.GetMarbleCode();
        itemArray6[1].count = 1;
        itemArray6[2].code = GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCode();
        itemArray6[2].count = UnityEngine.Random.Range(0, 10) + 1;
        return itemArray6;
    }
}
