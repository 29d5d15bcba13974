/*
 * Tracks how many relic pieces of each of six types the player holds, one slot per type in
 * countList. GetCode and GetIndex convert between piece codes and slot indexes, and the other
 * methods use that index to read, check, spend, add or convert counts. Init must run once before
 * any other call, since every other method indexes into the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelicInfo
{
    private const int MAX = 9999999;
    public const int MAX_TYPE_COUNT = 6;

    /// <summary>
    /// Slot i holds the count for the piece whose code is GetCode(i); the list stays empty until
    /// Init adds the six zeros.
    /// </summary>
    public List<int> countList = new List<int>();

    public void Init()
    {
        for (int i = 0; i < MAX_TYPE_COUNT; i++)
        {
            countList.Add(0);
        }
    }
    public void Reset()
    {
        for (int i = 0; i < MAX_TYPE_COUNT; i++)
        {
            countList[i] = 0;
        }
    }
    /// <summary>
    /// Writes the six counts in slot order; UnPack reads them back in that same order into the
    /// existing slots.
    /// </summary>
    public void Pack()
    {
        for (int i = 0; i < MAX_TYPE_COUNT; i++)
        {
            CMsg.Write(countList[i]);
        }
    }
    public RelicInfo UnPack()
    {
        for (int i = 0; i < MAX_TYPE_COUNT; i++)
        {
            countList[i] = CMsg.ReadInt();
        }
        return this;
    }

    

    /// <summary>
    /// Slot indexes start at 0 but sub-codes start at 1, so GetCode adds 1 and GetIndex subtracts
    /// it, keeping the two conversions inverse.
    /// </summary>
    public int GetCode(int index)
    {
        return Myutility.ConvertCodeToInt(20, index + 1);
    }
    public int GetIndex(int code)
    {
        return Myutility.GetSubCodeIndexByCode(code) - 1;
    }


    public int GetRelicCount(int code)
    {
        int index = GetIndex(code);
        return countList[index];
    }
    public int NeedRelicCode(int relicItemLevel)
    {
        // Every ten levels moves to the next slot: levels 1 to 10 give slot 0, 11 to 20 give slot
        // 1, and level 25 gives (25 - 1) / 10 = 2.
        int index = (relicItemLevel - 1) / 10;
        return GetCode(index);
    }
    public bool isEnoughRelic(int relicCode, int count)
    {
        int index = GetIndex(relicCode);
        // When the count is short, a localized popup is shown before returning false.
        if (countList[index] < count)
        {
            UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(1980));
            return false;
        }
        return true;
    }
    public void Use(int relicCode, int needCount)
    {
        int index = GetIndex(relicCode);
        countList[index] -= needCount;
    }

    public string GetRelicName(int relicCode)
    {
        RelicPieceData relicData = GameMgr.Instance.Database.FindData<RelicPieceData>(relicCode);
        int textIndex = relicData.GetAttribute(RelicPieceData.eInt.TextCode);
        TextData textData = GameMgr.Instance.Database.FindData<TextData>(textIndex);

        return textData.GetAttribute(TextData.eStr.Text2);
    }
    public int GetChangeRelic(int relicCode)
    {
        RelicPieceData relicData = GameMgr.Instance.Database.FindData<RelicPieceData>(relicCode);
        return relicData.GetAttribute(RelicPieceData.eInt.ChangeCount);
    }

    /// <summary>
    /// Spends needCount from the source slot and adds GetChangeRelicCount, one piece, to the next
    /// slot; spending 10 from slot 2 adds 1 to slot 3.
    /// </summary>
    public void ChangeRelic(int relicCode, int needCount)
    {
        int index = GetIndex(relicCode);
        countList[index] -= needCount;

        int needIndex = GetChangeRelicIndex(relicCode, needCount);
        int count = GetChangeRelicCount(relicCode, needCount);

        countList[needIndex] += count;
    }
    public int GetChangeRelicIndex(int relicCode, int needCount)
    {
        int index = GetIndex(relicCode);
        return index + 1;
    }
    public int GetChangeRelicCode(int relicCode, int needCount)
    {
        int index = GetChangeRelicIndex(relicCode, needCount);
        return GetCode(index);
    }
    public int GetChangeRelicCount(int relicCode, int needCount)
    {
        int count = 1;
        return count;
    }

    /// <summary>
    /// Reports whether adding count would push the slot past 9999999; Add makes no such check
    /// itself.
    /// </summary>
    public bool IsFull(int relicCode, int count)
    {
        int index = GetIndex(relicCode);
        int value = countList[index] + count;
        return value > MAX;
    }

    public void Add(int relicCode, int count)
    {
        int index = GetIndex(relicCode);
        int value = countList[index] + count;
        countList[index] = value;
    }
}
