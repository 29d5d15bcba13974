/*
 * Calls m_functionCall with its stored index whenever a collider on the chosen layer leaves this
 * trigger.
 */
using UnityEngine;

public class AutoColliderTrigger : MonoBehaviour {

    public System.Action<int> m_functionCall;
    public int m_Index;
    /// <summary>目標Layer</summary>
    int m_tagetLayer;

    public void SetParameters(int targetLayer, int index)
    {
        m_tagetLayer = targetLayer;
        m_Index = index;
        // Forces the attached collider into trigger mode so that OnTriggerExit can fire.
        if (collider != null && collider.isTrigger == false)
        {
            collider.isTrigger = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != m_tagetLayer)
        {
            return;
        }

        if (m_functionCall != null)
        {
            m_functionCall(m_Index);
        }
    }
}
