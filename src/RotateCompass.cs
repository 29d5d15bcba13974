/*
 * Shows a compass whose arrow points horizontally toward the latest player or fish position
 * announced by SYSMgr_MapIndicate. Init subscribes to the add and remove alerts, and Release
 * unsubscribes, so the two must be paired. LateUpdate shows m_object only while both IsShow and
 * m_active are true, keeps the NEWS dial facing world −Z, and turns the arrow every frame.
 */
using UnityEngine;

public class RotateCompass : MonoBehaviour
{
	public GameObject m_object;
	public Transform m_NEWS;
	public Transform m_Arrow;

    bool m_isShow = false;
    public bool IsShow { get { return m_isShow; } set { m_isShow = value; } }

	Vector3 m_ArrowTarget;
	Transform m_t;
	public bool m_active = false;

	public void Init()
	{
		m_t = transform;
		m_active = false;
        m_object.SetActive(false);
        m_isShow = true;

        SYSMgr_MapIndicate.AddAlert += SetTarget;
        SYSMgr_MapIndicate.RemoveAlert += RemoveTarget;
    }

	public void Release()
	{
        SYSMgr_MapIndicate.AddAlert -= SetTarget;
        SYSMgr_MapIndicate.RemoveAlert -= RemoveTarget;
    }

    void LateUpdate()
    {

        if (!m_isShow || !m_active)
        {
            if (m_object.activeSelf) m_object.SetActive(false);
            return;
        }

        if (!m_object.activeSelf) m_object.SetActive(true);

        SetRotateNews();
		SetRotateArrow();
	}

    private void SetTarget(MapIndicate indicateInfo)
    {
        // Only PLAYER and FISHPOS alerts move the arrow, and each one replaces the previous
        // target.
        if (indicateInfo.Type == MapIndicate.type.PLAYER || indicateInfo.Type == MapIndicate.type.FISHPOS)
        {
            m_ArrowTarget = indicateInfo.Position;
            m_active = true;
        }
    }

    private void RemoveTarget(MapIndicate indicateInfo)
    {
        // Any PLAYER or FISHPOS removal hides the arrow, even if it names a different position
        // from the current target.
        if (indicateInfo.Type == MapIndicate.type.PLAYER || indicateInfo.Type == MapIndicate.type.FISHPOS)
        {
            m_ArrowTarget = Vector3.zero;
            m_active = false;
        }
    }

	void SetRotateNews()
	{
		m_NEWS.forward = new Vector3(0, 0, -1);
	}

	void SetRotateArrow()
	{
		Vector3 dir = m_ArrowTarget - m_t.position;
		// Height is dropped so the arrow stays level and points along the ground toward the
		// target.
		dir.y = 0;
		m_Arrow.forward = dir.normalized;
	}
}
