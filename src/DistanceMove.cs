/*
 * Pulls this object toward a target every LateUpdate, but only after SetActive(true) enables it,
 * since Awake starts it disabled.
 */
using UnityEngine;


public class DistanceMove : MonoBehaviour {
    public Transform    m_target;
    public float        m_size;

    private Transform   m_t;

    public void Awake() {
        this.enabled    = false;
        if (m_t == null) {
            m_t = this.transform;
        }
    }

    public void SetActive(bool state) {
        this.enabled    = state;
    }

    void LateUpdate() {
        if (m_target == null) {
            return;
        }

        Vector3 _temp = m_target.position - m_t.position;
        Vector3 _temp2 = m_target.position - (_temp * m_size);
        // Each frame keeps m_size of the remaining gap: target at x 10, self at 0 and m_size 0.5
        // give x 5, then 7.5.
        m_t.position = _temp2;
    }
}
