using UnityEngine;

// Keeps the target's animation m_animationName playing while enabled, whatever else stops it; with m_isReset the animation goes back to its start when the forcing ends.
public class ForceAnimationPlay : MonoBehaviour
{
	public GameObject m_target;
	public string m_animationName;
	public bool m_isReset = true;

	Animation m_animation;

	public void AniInit()
	{
		m_animation = m_target == null ? null : m_target.animation;
		if (m_animation == null || string.IsNullOrEmpty(m_animationName))
			return;

		m_animation[m_animationName].time = 0f;
		m_animation.Play(m_animationName);
	}

	void LateUpdate()
	{
		if (m_animation == null || string.IsNullOrEmpty(m_animationName))
			return;

		if (!m_animation.IsPlaying(m_animationName))
			m_animation.Play(m_animationName);
	}

	void OnDisable()
	{
		if (m_isReset && m_animation != null && !string.IsNullOrEmpty(m_animationName))
			m_animation[m_animationName].time = 0f;
	}
}
