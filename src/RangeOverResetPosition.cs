/*
 * Each frame, measures the distance to a target, which defaults to the fishing scene's player.
 * Once it reaches the set distance, it resets the player's position and flags a tutorial failure.
 */
using UnityEngine;

public class RangeOverResetPosition : MonoBehaviour
{
	public Transform target = null;
	public float distance = 0f;

	private void Awake()
	{
		if(target == null)
		{
			target = FishingSceneController.Instance.Player.transform;
		}
	}

	private void Update()
	{
		if(target == null)
		{
			return;
		}


		float localDistance = Vector3.Distance(target.transform.position, transform.position);

		if(localDistance >= this.distance)
		{
			FishingSceneController.Instance.ResetPlayerPosition ();
			GameMgr.Instance.Tutorial.SetFailCheck();
		}
	}
}
