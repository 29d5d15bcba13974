using UnityEngine;

// The game camera: it follows a target transform (a camera point of the boat, the player, a
// stage's intro path...). A smooth of 0 or less puts it on the target at once and keeps it there;
// a positive smooth moves it towards the target at that speed.
public class ThirdPersonCamera_Mode : MonoBehaviour
{
    private const float DEFAULT_SMOOTH = 3.0f;

    [SerializeField]
    protected Transform m_target;
    protected float m_smooth;
    private int m_defaultCullingMask = -1;

    public Transform Target { get { return m_target; } }

    protected virtual void Awake()
    {
        if (camera != null)
            m_defaultCullingMask = camera.cullingMask;
    }

    public void ChangeTarget(Transform target, float smooth)
    {
        m_target = target;
        m_smooth = smooth;
        if (m_smooth <= 0f)
            MoveToTarget(1f);
    }

    // Like ChangeTarget, but always moves there smoothly.
    public void ChangeTargetSmooth(Transform target, float smooth)
    {
        m_target = target;
        m_smooth = smooth > 0f ? smooth : DEFAULT_SMOOTH;
    }

    public void CullingMastReset()
    {
        if (camera != null)
            camera.cullingMask = m_defaultCullingMask;
    }

    protected virtual void LateUpdate()
    {
        if (m_target == null)
            return;
        MoveToTarget(m_smooth <= 0f ? 1f : Mathf.Clamp01(Time.deltaTime * m_smooth));
    }

    void MoveToTarget(float t)
    {
        if (m_target == null)
            return;
        transform.position = Vector3.Lerp(transform.position, m_target.position, t);
        transform.rotation = Quaternion.Slerp(transform.rotation, m_target.rotation, t);
    }
}
