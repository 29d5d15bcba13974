/*
 * Base for UI panels, with active-state helpers and an abstract Back that every panel must
 * implement.
 */
using UnityEngine;

public abstract class MonoUI : MonoBehaviour 
{
    public bool ActiveSelf { get { return gameObject.activeSelf; } }
    public void SetActive(bool active) { if(ActiveSelf != active) gameObject.SetActive(active); }

    public abstract void Back();    
}
