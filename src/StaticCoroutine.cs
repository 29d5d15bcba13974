using UnityEngine;
using System.Collections;

// Runs coroutines for code that is no MonoBehaviour, on an object of its own that lives through every scene.
public class StaticCoroutine : MonoBehaviour
{
    static StaticCoroutine instance;

    static StaticCoroutine Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("StaticCoroutine");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<StaticCoroutine>();
            }
            return instance;
        }
    }

    public static Coroutine StartRoutine(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
