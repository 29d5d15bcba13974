using UnityEngine;

// A particle effect whose strength follows a rate (0 = off, 1 = full), e.g. the water drops of a
// boat that grow with its speed.
public class ParticleSystemController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_particle;

    private float m_rate;

    public float Rate { get { return m_rate; } }

    public void SetRate(float rate)
    {
        m_rate = Mathf.Clamp01(rate);
        if (m_particle == null)
            return;
        if (m_rate > 0f && !m_particle.isPlaying)
            m_particle.Play();
        else if (m_rate <= 0f && m_particle.isPlaying)
            m_particle.Stop();
    }
}
