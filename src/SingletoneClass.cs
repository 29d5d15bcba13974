/*
 * Returns the scene's SingletoneClass, creating a new GameObject with one if none exists.
 */
using UnityEngine;

public class SingletoneClass : MonoBehaviour
{
    static SingletoneClass instance;

    public static SingletoneClass Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SingletoneClass)) as SingletoneClass;

                if (instance == null)
                {
                    instance = new GameObject("SingletoneClass").AddComponent<SingletoneClass>();
                }
            }
            return instance;
        }
    }

    public void OnDestroy()
    {
        // Clearing the reference lets the next Instance access find or create a new one.
        instance = null;
    }
}
