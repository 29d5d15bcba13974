/*
 * Plays a child animation from the start at the given position, then deactivates the object once
 * that animation stops. Nothing happens until StartNoteDraw sets the flag, which OnEnable clears.
 */
using UnityEngine;

public class CsRunNoteJudge : MonoBehaviour
{
	private bool m_nOnStart;

	private Animation m_Ani;

	public CsRunNoteJudge()
	{
	}

	private void LateUpdate()
	{
		if (!this.m_nOnStart)
		{
			return;
		}
		if (!this.m_Ani.isPlaying)
		{
			base.transform.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		this.m_nOnStart = false;
	}

	private void StartNoteDraw(Vector3 pos)
	{
		this.m_nOnStart = true;
		base.transform.localPosition = pos;
		this.m_Ani = base.transform.GetComponentInChildren<Animation>();
		this.m_Ani.Stop();
		this.m_Ani.Play();
	}

	private void Start()
	{
	}
}
