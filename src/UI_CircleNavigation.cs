using UnityEngine;

// The round map in the corner of the boat screen: the stage's map slides under it so that the
// target (the boat) stays at its centre, and the arrow turns with the target.
public class UI_CircleNavigation : MonoBehaviour
{
    public Transform target;

    [SerializeField]
    private UITexture m_mapTexture;
    [SerializeField]
    private Transform m_arrow;
    [SerializeField]
    private float m_mapSize = 256f;

    private StageInfo m_stageInfo;

    public void Init()
    {
        target = null;
        m_stageInfo = null;
    }

    public void Set(Transform target, StageInfo stageInfo)
    {
        this.target = target;
        m_stageInfo = stageInfo;
        SetMapData();
    }

    public void SetMapData()
    {
        if (m_stageInfo != null && m_mapTexture != null)
            m_mapTexture.mainTexture = m_stageInfo.MiniMapTex;
    }

    public void Release()
    {
        target = null;
        m_stageInfo = null;
        if (m_mapTexture != null)
            m_mapTexture.mainTexture = null;
    }

    void LateUpdate()
    {
        if (target == null || m_stageInfo == null)
            return;

        Vector2 pos = Myutility.ConvertSourcePositionToDestPosition(new Vector2(target.position.x, target.position.z),
            m_stageInfo.Offset, m_stageInfo.Size, Vector2.zero, new Vector2(m_mapSize, m_mapSize));
        if (m_mapTexture != null)
            m_mapTexture.transform.localPosition = new Vector3(-pos.x, -pos.y, 0f);
        if (m_arrow != null)
            m_arrow.localEulerAngles = new Vector3(0f, 0f, -target.eulerAngles.y);
    }
}
