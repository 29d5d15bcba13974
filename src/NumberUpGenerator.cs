using System.Collections;
using UnityEngine;

// Counts a shown number up from 0 to a target over a time, on the owner's coroutines, calling back each frame.
public class NumberUpGenerator
{
	private MonoBehaviour m_owner;
	private Coroutine m_routine;
	private int m_target;
	private System.Action<int> m_callback;

	public static NumberUpGenerator Create(MonoBehaviour owner, int target, float time, System.Action<int> callback)
	{
		NumberUpGenerator generator = new NumberUpGenerator();
		generator.m_owner = owner;
		generator.m_target = target;
		generator.m_callback = callback;
		generator.m_routine = owner.StartCoroutine(generator.CountUp(time));
		return generator;
	}

	private IEnumerator CountUp(float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			m_callback((int)(m_target * (elapsed / time)));
			yield return null;
			elapsed += Time.deltaTime;
		}
		m_callback(m_target);
		m_routine = null;
	}

	// Stops counting where it is; the caller shows the final number.
	public void Stop()
	{
		if (m_routine != null)
			m_owner.StopCoroutine(m_routine);
		m_routine = null;
	}
}
