using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Short effects (the water splash of a cast, the spark of a bait) made once and used again: Spawn
// takes a free copy of the prefab at that index, shows it at the place asked (local to the parent
// if one is given) and puts it back in the pool when its time is over.
public class PoolManager : MonoBehaviour
{
    private const float LIFE_TIME = 2.0f;
    private const string RESOURCE_FORMAT = "Effect/PoolEffect_{0}";

    static PoolManager instance;

    [SerializeField]
    private GameObject[] m_prefabs;

    private Dictionary<int, List<GameObject>> m_pool = new Dictionary<int, List<GameObject>>();

    public static PoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PoolManager)) as PoolManager;
                if (instance == null)
                    instance = new GameObject("PoolManager").AddComponent<PoolManager>();
            }
            return instance;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public GameObject Spawn(int index, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject obj = GetFree(index);
        if (obj == null)
            return null;

        obj.transform.parent = parent != null ? parent : transform;
        if (parent != null)
        {
            obj.transform.localPosition = position;
            obj.transform.localRotation = rotation;
        }
        else
        {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
        }
        obj.SetActive(true);
        StartCoroutine(Despawn(obj));
        return obj;
    }

    GameObject GetFree(int index)
    {
        List<GameObject> list;
        if (!m_pool.TryGetValue(index, out list))
        {
            list = new List<GameObject>();
            m_pool.Add(index, list);
        }
        list.RemoveAll(o => o == null);
        foreach (GameObject o in list)
        {
            if (!o.activeSelf)
                return o;
        }

        GameObject prefab = (m_prefabs != null && index < m_prefabs.Length) ? m_prefabs[index] : null;
        if (prefab == null)
            prefab = Resources.Load(string.Format(RESOURCE_FORMAT, index)) as GameObject;
        if (prefab == null)
            return null;
        GameObject obj = Instantiate(prefab) as GameObject;
        list.Add(obj);
        return obj;
    }

    IEnumerator Despawn(GameObject obj)
    {
        yield return new WaitForSeconds(LIFE_TIME);
        if (obj != null)
        {
            obj.SetActive(false);
            obj.transform.parent = transform;
        }
    }
}
