using UnityEngine;

// The casting gauge of the casting screen: its marker runs up and down; a tap on the cast button
// casts with the marker's height as the casting result (the nearer the top, the better the chance
// of a big fish).
public class UI_CastingScript : MonoBehaviour
{
    private const int MAX_CASTING_RATE = 1000;

    [SerializeField]
    private GameObject m_btnCast;
    [SerializeField]
    private UISlider m_gauge;
    [SerializeField]
    private float m_speed = 1.0f;

    private float m_value;
    private float m_direction = 1.0f;

    public int CastingRate { get { return (int)(m_value * MAX_CASTING_RATE); } }

    public void Init()
    {
        UIEventListener.Get(m_btnCast).onClick = Act_Cast;
        ReSet();
    }

    public void ReSet()
    {
        m_value = 0.0f;
        m_direction = 1.0f;
        if (m_gauge != null)
            m_gauge.Set(m_value, true);
    }

    void Update()
    {
        m_value += m_direction * m_speed * Time.deltaTime;
        if (m_value >= 1.0f)
        {
            m_value = 1.0f;
            m_direction = -1.0f;
        }
        else if (m_value <= 0.0f)
        {
            m_value = 0.0f;
            m_direction = 1.0f;
        }
        if (m_gauge != null)
            m_gauge.Set(m_value, true);
    }

    void Act_Cast(GameObject g)
    {
        FishingSceneController scene = FishingSceneController.Instance;
        if (scene == null || scene.FishingState != eFishingState.CastingMode)
            return;
        scene.SetCastingResult(CastingRate);
    }
}
