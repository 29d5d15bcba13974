/*
 * Plays queued strings one at a time on a UILabel through its legacy Animation. PlayLabelAni
 * appends text. Each Update, once the animation is idle and playback has been enabled with
 * SetPlayAble, the next string is shown starting from zero alpha. Reset restores the label only
 * when the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(UILabel))]
public class UILabelReset : MonoBehaviour 
{
	public Vector3 m_resetPosition;	// 리셋 위치

	private string m_resetText;		// 기존 문자 삽입
	private bool m_bPlayable;

	private List<string> m_text = new List<string>();

	
	//==========================================
	// 스크립트 시작
	//==========================================
	public void SetPlayAble(bool state)
	{
		m_bPlayable = state;
	}


	/// <summary>
	/// Strings are queued in order, and Update shows one per finished animation.
	/// </summary>
	public void PlayLabelAni(params string[] str)
	{
		m_text.AddRange(str);
	}


	void Update()
	{	
		if(m_text.Count == 0) return;
		if(animation.isPlaying) return;
		if(!m_bPlayable) return;

		AniPlay();
	}


	void AniPlay()
	{
		UILabel label	= gameObject.GetComponent<UILabel>();
		label.text		= m_text[0];

		m_text.RemoveAt(0);

		// Stop followed by Play restarts the clip from its start each time.
		animation.Stop();

		label.alpha = 0;

		animation.Play();
	}



	public void Reset()
	{
		if(m_text.Count == 0)
		{
			UILabel label	= gameObject.GetComponent<UILabel>();
			label.text		= m_resetText;	// 기존 문자 삽입

			label.transform.localPosition = m_resetPosition;
			label.alpha = 1;
		}
	}
}
