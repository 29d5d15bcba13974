/*
 * Holds another account's aquarium as decoded from a network message. UnPack reads the aquarium
 * code, upgrade count and a short-prefixed list of fish records from CMsg, then derives capacity
 * and scene index from the aquarium's database row. SetData supplies the account and aquarium IDs
 * separately. ResetValue returns the object to its constructed state for reuse. LoadFish and
 * LoadFishData convert stored fish records into FishObject entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherUserAquariumInfo
{
    private int m_accID;
    private int m_aquariumID;
    private int m_aquariumCode;
    private int m_aquariumUpgradeCount;
    private int m_maxCapacity;
    private int m_sceneIndex;

    private List<AquariumFishData> m_fishList;

    public OtherUserAquariumInfo()
    {
        m_accID = 0;
        m_aquariumID = 0;
        m_aquariumCode = 0;
        m_aquariumUpgradeCount = 0;
        m_maxCapacity = 0;
        m_sceneIndex = 0;

        m_fishList = new List<AquariumFishData>();
    }

    public int AquariumCode
    {
        get{
            return m_aquariumCode;
        }
        set{
            m_aquariumCode = value;
        }
    }

    //==========================================================

    public void ResetValue()
    {
        m_accID = 0;
        m_aquariumID = 0;
        m_aquariumCode = 0;
        m_aquariumUpgradeCount = 0;
        m_maxCapacity = 0;
        m_sceneIndex = 0;

        m_fishList.Clear();
    }

    public void AddFish(AquariumFishData fishData)
    {
        m_fishList.Add(fishData);
    }

    public void UnPack()
    {
        // Reads must follow the message layout: aquarium code, upgrade count, a short fish count,
        // then each fish record.
        m_aquariumCode = CMsg.ReadInt();
        m_aquariumUpgradeCount = CMsg.ReadInt();

        // Clearing first makes a repeated UnPack replace the list instead of appending to it.
        m_fishList.Clear();
        short size = CMsg.ReadShort();
        m_fishList.Capacity = size;

        for (int i = 0;i<size; ++i) {
            m_fishList.Add(new AquariumFishData().UnPack());
        }

        AquariumData aquData = GameMgr.Instance.Database.FindData<AquariumData>(m_aquariumCode);
        // Capacity grows linearly with upgrades: a base of 10, an upgrade step of 2 and 3 upgrades
        // gives 10 + 3 * 2 = 16.
        m_maxCapacity = aquData.GetAttribute(AquariumData.eShort.MaxCapacity) + m_aquariumUpgradeCount * aquData.GetAttribute(AquariumData.eShort.UpgradeCapacity);
        m_sceneIndex = aquData.GetAttribute(AquariumData.eShort.SceneIndex);
    }

    /// <summary>
    /// The index is not checked here, so an out-of-range value makes List throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public AquariumFishData GetFIsh(int index)
    {
        return m_fishList[index];
    }

    public void SetData(int accID, int aquariumID)
    {
        m_accID = accID;
        m_aquariumID = aquariumID;
    }

    public int GetCountAquariumFish()
    {
        return m_fishList.Count;
    }

    /// <summary>
    /// Stays zero until UnPack runs, and ResetValue sets it back to zero.
    /// </summary>
    public int MaxCapacity
    {
        get{
            return m_maxCapacity;
        }
    }
    public int SceneIndex
    {
        get
        {
            return m_sceneIndex;
        }
    }

    /// <summary>
    /// Appends to the caller's list without clearing it. Returns false only when no fish are
    /// stored. If every record lacks FishData, it still returns true and adds nothing.
    /// </summary>
    public bool LoadFish(ref List<FishObject> fishObj)
    {
        int size = m_fishList.Count;

        if (size == 0) return false;

        for (int i = 0; i < size; ++i) {
            AquariumFishData data = m_fishList[i];
            FishData fishData = data.FishData;
            if (fishData == null) continue;

            FishBaseData fishBase = GameMgr.Instance.Database.FindData<FishBaseData>(fishData.fishBasecode);

            FishObject obj = new FishObject();
            obj.m_code = data.Code;
            obj.m_length = fishData.length;
            obj.m_id = data.ID;

            fishObj.Add(obj);
        }

        return true;
    }

    /// <summary>
    /// Performs the same conversion as LoadFish but returns a new array. It gives null when no fish
    /// are stored, and an empty array when every record lacks FishData.
    /// </summary>
    public FishObject[] LoadFishData()
    {
        List<FishObject> list = new List<FishObject>();
        int size = m_fishList.Count;
        if (size == 0) return null;

        for (int i = 0; i < size; ++i) {
            AquariumFishData data = m_fishList[i];
            FishData fishData = data.FishData;
            if (fishData == null) continue;

            FishBaseData fishBase = GameMgr.Instance.Database.FindData<FishBaseData>(fishData.fishBasecode);

            FishObject obj = new FishObject();
            obj.m_code = data.Code;
            obj.m_length = fishData.length;
            obj.m_id = data.ID;

            list.Add(obj);
        }

        return list.ToArray();
    }
}
