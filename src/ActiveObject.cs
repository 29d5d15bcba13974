/*
 * Switches GameObjects in an inspector-assigned array on or off, either one by index or all at
 * once. When a slot is reached by index and holds nothing, it is filled with this component's own
 * GameObject before switching.
 */
using UnityEngine;

public class ActiveObject : MonoBehaviour
{
    public GameObject[] target;

    /// <summary>
    /// Indexes at or past the array length return without effect. A null slot is replaced with this
    /// object, so later calls on that index act on it.
    /// </summary>
    public void OnActiveTarget(int targetIndex)      // targetIndex(ScriptIndex)
    {
        if (target ==null || targetIndex >= target.Length)
            return;
        
        if (target[targetIndex] == null)
            target[targetIndex] = this.gameObject;
        
        if (target[targetIndex].activeSelf == false)
            target[targetIndex].SetActive(true);
    }

    public void DisActiveTarget(int targetIndex)
    {
        if (target == null || targetIndex >= target.Length)
            return;

        if (target[targetIndex] == null)
            target[targetIndex] = this.gameObject;

        if (target[targetIndex].activeSelf == true)
            target[targetIndex].SetActive(false);
    }

    /// <summary>
    /// Null slots are skipped here, while the indexed methods fill them.
    /// </summary>
    public void ShowAll()
    {
        if (target != null)
        {
            for (int i = 0; i < target.Length; i++)
            {
                if (target[i] != null)
                    target[i].SetActive(true);
            }
        }
    }

    public void HideAll()
    {
        if (target != null)
        {
            for (int i = 0; i < target.Length; i++)
            {
                if (target[i] != null)
                    target[i].SetActive(false);
            }
        }
    }
}
