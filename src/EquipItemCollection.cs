/*
 * Sorts equipment items into three lists (cloth, gear, boat) by testing a one-bit mask built from
 * each item's code, and offers lookup, counting, removal and ID generation across those lists. Add
 * chooses the list, FindID and Remove scan the lists, and CreateID reads every list plus the
 * remembered LastID, so an ID it issues is above every item present when it runs. The constructor
 * must run first because every method indexes the lists it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipItemCollection
{
    /// <summary>
    /// Bit masks over 1 &lt;&lt; main-code index: 31 covers indexes 0–4, 96 covers indexes 5–6 and
    /// 256 covers index 8.
    /// </summary>
    public const int BITCODE_CLOTH = 31;
	public const int BITCODE_GEAR = 96;
	public const int BITCODE_YACHT = 256;

    public enum eEquipItem
    {
        CLOTH = 0,
        GEAR,
        BOAT,
        END
    }

    /// <summary>
    /// One list per eEquipItem value before END, indexed by the enum's int value.
    /// </summary>
    List<EquipItemData>[] m_invenItemList = new List<EquipItemData>[(int)eEquipItem.END];
    private bool checkLastID = false;
    /// <summary>
    /// Highest ID seen or issued so far; nothing lowers it, so removing items or calling Clear does
    /// not make CreateID hand out a number again.
    /// </summary>
    private long LastID;

    public EquipItemCollection()
    {
        for(int i = 0, count = m_invenItemList.Length; i < count; ++i)
            m_invenItemList[i] = new List<EquipItemData>();
    }

    public void ChekLastID()
    {
    }

    /// <summary>
    /// Raises LastID to the largest ID held, then pre-increments it; with items 3 and 7 the first
    /// call returns 8, and a second call with nothing added returns 9.
    /// </summary>
    public long CreateID()
    {
        for (int i = 0, count = m_invenItemList.Length; i < count; ++i)
        {
            for (int j = 0, count2 = m_invenItemList[i].Count; j < count2 ; ++j)
            {
                if(m_invenItemList[i][j].ID > LastID)
                    LastID =m_invenItemList[i][j].ID;
            }
        }
        return ++LastID;
    }

    public void Clear()
    {
        for(int i = 0, count = m_invenItemList.Length; i < count; ++i)
            m_invenItemList[i].Clear();
    }

    public void Add(EquipItemData item)
    {
        // An item code of zero is logged and the item is dropped, so it ends up in no list.
        if (item.ItemCode == 0)
        {
            Myutility.LogError(string.Format("NoItemCode\n{0}, itemData:{1}", GameMgr.Instance.Player.AccID.ToString() , item.ID.ToString()));
            return;
        }

        // mainCodeIndex holds a single set bit, and the checks below place the item only when that
        // bit lies inside a mask. For example, index 5 gives 32: 32 & 31 is 0, so it is not cloth,
        // and 32 & 96 is 32, so it is gear. Index 7 gives 128, which matches no mask, so the item
        // is stored nowhere.
        int mainCodeIndex = 0;
        if (Define.IsRelicItem(item.ItemCode))
        {
            RelicItemData data = GameMgr.Instance.Database.FindData<RelicItemData>(item.ItemCode);

            mainCodeIndex = 1 << Define.GetPartsIndexByCode(item.ItemCode);
        }
        else
        {
            mainCodeIndex = 1 << Myutility.GetMainCodeIndexByCode(item.ItemCode);
        }

        // slot 32bit
        if (mainCodeIndex == (mainCodeIndex & BITCODE_CLOTH))
             m_invenItemList[(int)eEquipItem.CLOTH].Add(item);
        else if (mainCodeIndex == (mainCodeIndex & BITCODE_GEAR))
            m_invenItemList[(int)eEquipItem.GEAR].Add(item);
        else if (mainCodeIndex == (mainCodeIndex & BITCODE_YACHT))
            m_invenItemList[(int)eEquipItem.BOAT].Add(item);

    }
    
    /// <summary>
    /// Returns the stored list itself, so any edit a caller makes changes the collection.
    /// </summary>
    public List<EquipItemData> GetList(eEquipItem type)
    {
        return m_invenItemList[(int)type];
    }

    /// <summary>
    /// parts 0–4 search CLOTH, 5–6 search GEAR and 7 searches BOAT; any other value returns null
    /// without searching.
    /// </summary>
    public EquipItemData FindID(int parts, long id)
    {
        eEquipItem iType = eEquipItem.END;
        switch (parts)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                iType = eEquipItem.CLOTH;
                break;
            case 5:
            case 6:
                iType = eEquipItem.GEAR;
                break;
            case 7:
                iType = eEquipItem.BOAT;
                break;
            default:
                return null;
        }

        for (int i=0, count = m_invenItemList[(int)iType].Count; i < count; ++i)
        {
            if (m_invenItemList[(int)iType][i].ID == id)
                return m_invenItemList[(int)iType][i];
        }
        return null;
    }

    /// <summary>
    /// Searches CLOTH, then GEAR, then BOAT, and returns the first item whose ID matches, or null.
    /// </summary>
    public EquipItemData FindID(long id)
    {
        for (int i = 0, count1 = m_invenItemList.Length; i < count1; ++i)
        {
            for (int j = 0, count2 = m_invenItemList[i].Count; j < count2; ++j)
            {
                if (m_invenItemList[i][j].ID == id)
                    return m_invenItemList[i][j];
            }
        }

        return null;
    }

    public int Count()
    {
        int count = 0;
        for (int i = 0, maxCount = m_invenItemList.Length; i < maxCount; ++i)
            count +=  m_invenItemList[i].Count;

        return count;
    }

    public int Count(eEquipItem type)
    {
        return m_invenItemList[(int)type].Count;
    }

    /// <summary>
    /// Removes only the first match and returns true; returns false when no list holds the ID.
    /// </summary>
    public bool Remove(long id)
    {
        for (int i = 0, count1 = m_invenItemList.Length; i < count1; ++i)
        {
            for (int j = 0, count2 = m_invenItemList[i].Count; j < count2; ++j)
            {
                if (m_invenItemList[i][j].ID == id)
                {
                    m_invenItemList[i].RemoveAt(j);
                    return true;
                }
            }
        }
        return false;
    }
}
