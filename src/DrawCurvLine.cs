using UnityEngine;

// The fishing line: a sagging curve from the rod's tip (startPoint) to the bait or the fish.
// With no end point the line is not drawn.
public class DrawCurvLine : MonoBehaviour
{
    private const int SEGMENTS = 16;

    public Transform startPoint;
    public float sag = 0.5f;

    [SerializeField]
    private LineRenderer m_line;
    private Transform m_endPoint;

    public Transform EndPoint { get { return m_endPoint; } }

    public void SetEndPoint(Transform endPoint)
    {
        m_endPoint = endPoint;
        if (m_line != null)
            m_line.enabled = endPoint != null;
    }

    void LateUpdate()
    {
        if (m_line == null || startPoint == null || m_endPoint == null)
            return;
        Vector3 start = startPoint.position;
        Vector3 end = m_endPoint.position;
        Vector3 middle = (start + end) * 0.5f + Vector3.down * sag * Vector3.Distance(start, end) * 0.1f;
        m_line.SetVertexCount(SEGMENTS + 1);
        for (int i = 0; i <= SEGMENTS; i++)
        {
            float t = (float)i / SEGMENTS;
            Vector3 a = Vector3.Lerp(start, middle, t);
            Vector3 b = Vector3.Lerp(middle, end, t);
            m_line.SetPosition(i, Vector3.Lerp(a, b, t));
        }
    }
}
