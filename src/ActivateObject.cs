/*
 * Mirrors this component's enable state onto a target object. OnEnable and OnDisable call the
 * virtual setters only when the target's own active flag differs, so subclasses can add effects
 * before toggling.
 */
using UnityEngine;

public class ActivateObject : MonoBehaviour
{
    public GameObject target;

    public virtual void SetOnEnable()
    {
        SafeTarget();
        target.SetActive(true);
    }

    public virtual void SetOnDisable()
    {
        SafeTarget();
        target.SetActive(false);
    }

    /// <summary>
    /// Fills a null target with this GameObject, so every caller can use target directly.
    /// </summary>
    protected void SafeTarget()
    {
        if (target == null)
        {
            target = gameObject;
        }
    }

    public void OnEnable()
    {
        SafeTarget();
        if (!target.activeSelf)
        {
            SetOnEnable();
        }
    }
    public void OnDisable()
    {
        SafeTarget();
        if (target.activeSelf)
        {
            SetOnDisable();
        }
    }
}
