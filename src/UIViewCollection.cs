using UnityEngine;
using System.Collections.Generic;

// The named parts of a screen, as its prefab lists them: the screen's controller asks for them by name.
// A part that the list does not hold is looked for by name under the collection's object.
public class UIViewCollection : MonoBehaviour
{
    [SerializeField] private GameObject[] uiList = new GameObject[0];

    private Dictionary<string, GameObject> m_table;

    public GameObject GetUI(string name)
    {
        if (m_table == null)
        {
            m_table = new Dictionary<string, GameObject>();
            for (int i = 0; i < uiList.Length; i++)
            {
                if (uiList[i] != null && !m_table.ContainsKey(uiList[i].name))
                {
                    m_table.Add(uiList[i].name, uiList[i]);
                }
            }
        }

        GameObject obj;
        if (m_table.TryGetValue(name, out obj) && obj != null)
        {
            return obj;
        }

        Transform found = FindByName(transform, name);
        if (found == null)
        {
            Debug.LogWarning(string.Format("UIViewCollection {0}: no UI named {1}", gameObject.name, name));
            return null;
        }
        m_table[name] = found.gameObject;
        return found.gameObject;
    }

    public T GetUI<T>(string name) where T : Component
    {
        GameObject obj = GetUI(name);
        return obj != null ? obj.GetComponent<T>() : null;
    }

    private static Transform FindByName(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindByName(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
