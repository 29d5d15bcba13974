/*
 * Extends ActivateObject so that toggling a target also resets its particle effects, either legacy
 * emitters or particle systems as chosen by m_type, before the base class sets the target's active
 * state.
 */
using UnityEngine;

public class ActiveteEffect : ActivateObject
{
    public enum eEffectType
    {
        Emiter,
        Particle,
    }

    public eEffectType m_type;

    public override void SetOnEnable()
    {
        if (m_type == eEffectType.Emiter)
        {
            // Inactive children are included, so effects under disabled objects are reset too.
            ParticleEmitter[] effect = target.GetComponentsInChildren<ParticleEmitter>(true);
            for (int i = 0; i < effect.Length; ++i)
            {
                effect[i].ClearParticles();
            }
        }

        else if(m_type == eEffectType.Particle)
        {
            ParticleSystem[] effect = target.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < effect.Length; ++i)
            {
                effect[i].Play();
            }
        }

        base.SetOnEnable();
    }

    public override void SetOnDisable()
    {
        if (m_type == eEffectType.Emiter)
        {
            ParticleEmitter[] effect = target.GetComponentsInChildren<ParticleEmitter>(true);
            for (int i = 0; i < effect.Length; ++i)
            {
                effect[i].ClearParticles();
            }
        }
        else if (m_type == eEffectType.Particle)
        {
            ParticleSystem[] effect = target.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < effect.Length; ++i)
            {
                effect[i].Stop();
                // Clear(true) also clears child systems, so no leftover particles show when the
                // target is next enabled.
                effect[i].Clear(true);
            }
        }
        base.SetOnDisable();
    }
}
