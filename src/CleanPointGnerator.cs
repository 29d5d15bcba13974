using UnityEngine;
using System.Collections.Generic;

// Puts the stage's clean points (the litter that gives clean points when the boat runs into it)
// at the places of the position table whose object is a clean object.
public class CleanPointGnerator : MonoBehaviour
{
    private List<CleanPointObject> m_objects = new List<CleanPointObject>();
    private int m_stageCode;

    public int StageCode { get { return m_stageCode; } }
    public List<CleanPointObject> Objects { get { return m_objects; } }

    public void Init(int stageCode)
    {
        Release();
        m_stageCode = stageCode;

        LoadAllDataScript db = GameMgr.Instance.Database;
        int[] codes = db.GetCodeArray<ObjectPositionData>(Define.MC_DATA_ACTPOSITION, IsCleanPoint);
        for (int i = 0; i < codes.Length; i++)
        {
            ObjectPositionData pos = db.FindData<ObjectPositionData>(codes[i]);
            CleanObjectData clean = db.FindData<CleanObjectData>(pos.GetAttribute(ObjectPositionData.eInt.QuestObjectCode));
            float x = pos.GetAttribute(ObjectPositionData.eInt.X) * 0.01f;
            float z = pos.GetAttribute(ObjectPositionData.eInt.Z) * 0.01f;

            GameObject obj = new GameObject(string.Format("CleanPoint_{0}", codes[i]));
            obj.transform.parent = transform;
            CleanPointObject point = obj.AddComponent<CleanPointObject>().Init();
            point.SetActiveObject(FishingSceneController.Instance.StageInfo.GetStepIndex(x, z), codes[i],   // its step, read at its place on the step map
                clean.GetAttribute(CleanObjectData.eInt.ResourceCode), x, z);
            m_objects.Add(point);
        }
    }

    public void Release()
    {
        for (int i = 0; i < m_objects.Count; i++)
        {
            if (m_objects[i] != null)
                Destroy(m_objects[i].gameObject);
        }
        m_objects.Clear();
    }

    static bool IsCleanPoint(ObjectPositionData pos)
    {
        return Myutility.GetMainCodeIndexByCode(pos.GetAttribute(ObjectPositionData.eInt.QuestObjectCode)) == Define.MC_DATA_QUESTOBJECT;
    }
}
