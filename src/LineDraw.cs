using UnityEngine;

// A line between two points of the rod (its tip and the reel, or the tip and the bait).
public class LineDraw : MonoBehaviour
{
    public Transform start;
    public Transform end;

    [SerializeField]
    private LineRenderer m_line;

    void LateUpdate()
    {
        if (m_line == null || start == null || end == null)
            return;
        m_line.SetVertexCount(2);
        m_line.SetPosition(0, start.position);
        m_line.SetPosition(1, end.position);
    }
}
