/*
 * A one-shot counter effect. Each enable finds child "slash" and rewinds its "counter" clip.
 * StartNoteDraw positions it and plays the clip, and LateUpdate hides the object once playback
 * stops.
 */
using UnityEngine;

public class CsRunCounter : MonoBehaviour
{	

	private GameObject mNote;
	
	private bool m_nOnStart;
	
	private void OnEnable()
	{
		m_nOnStart     = false;
		
		mNote = Myutility.FindChildrenByPath( gameObject, "slash" );
		
		SetAnimation();
	}
	
	private void SetAnimation()
	{
		// Uses the legacy animation property, so "slash" needs an Animation with a "counter" clip.
		mNote.animation["counter"].normalizedTime = 0;
	}
	
	private void LateUpdate()
	{
		// Without this gate, the not-yet-playing clip would hide the object on its first frame.
		if(	m_nOnStart == false) return;

		if (mNote.animation.isPlaying == false)
		{
			transform.gameObject.SetActive(false);
		}
	}
	
	public void StartNoteDraw(Vector3 pos)
	{		
		m_nOnStart = true;
		
		transform.localPosition = pos;
		
		mNote.animation.Play( "counter" );
	}
}
