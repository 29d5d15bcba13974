/*
 * Receives integer animation events on this object and forwards each one, with this object's
 * Animator, to the assigned callback if one is set.
 */
using UnityEngine;
using System;

public class AnimatorEventListener : MonoBehaviour
{
	public Action<int, Animator> callback;
	private void AnimatorEvent(int eventCode)
	{
		if(callback != null)
		{
			callback(eventCode, GetComponent<Animator>());
		}
	}
}
