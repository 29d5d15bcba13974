/*
 * Attaches a configurable joint chain to a target rigidbody. SetTarget hides the chain and arms
 * setup. FixedUpdate then waits two physics steps, places the joint at the target plus m_secondPos
 * with no rotation, connects it and shows the chain again. If the connection is later lost while a
 * target remains, setup runs again.
 */
using UnityEngine;

public class ChainTracker : MonoBehaviour {

    [SerializeField]
    ConfigurableJoint m_configurJoint;

    Rigidbody m_target;

    [SerializeField]
    Vector3 m_secondPos;
    /// <summary>
    /// 每次切換都會先開啟
    /// </summary>
    bool m_setup;
    readonly int m_waitCount = 2;
    int m_currentCount;

    public void SetTarget(Rigidbody target)
    {
        SetActiveChain(false);
        m_target = target;
        m_currentCount = 0;
        m_setup = true;
    }

    void FixedUpdate()
    {
        if (m_setup)
        {
            // With m_waitCount at 2, the steps with count 0 and 1 return early, and the third step
            // connects the joint.
            if (m_waitCount > m_currentCount)
            {
                ++m_currentCount;
                return;
            }
            
            if (m_target == null)
            {
                return;
            }

            m_configurJoint.transform.position = m_target.transform.position + m_secondPos;
            m_configurJoint.transform.rotation = Quaternion.identity;
            m_configurJoint.connectedBody = m_target;

            m_currentCount = 0;
            m_setup = false;
            SetActiveChain(true);
            return;
        }
        if (m_configurJoint.connectedBody != null)
        {//正常來說
            return;
        }
        if (m_target && !m_configurJoint.connectedBody)
        {//有player目標卻沒接連結
            SetTarget(m_target);
        }
    }

    public void SetActiveChain(bool active)
    {
        m_configurJoint.gameObject.SetActive(active);
    }
}
