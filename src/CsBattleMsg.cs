/*
 * Re-shows the first child each time this object is enabled, then hides this object once that
 * child has deactivated itself.
 */
using UnityEngine;

public class CsBattleMsg : MonoBehaviour {
    private Transform t;

    public void OnEnable()
    {
        t = transform.GetChild(0);
        t.gameObject.SetActive(true);
    }

    public void LateUpdate()
    {
        if(!t.gameObject.activeSelf)
        {
            transform.gameObject.SetActive(false);
        }
    }
}
