/*
 * Makes an object roam around a starting point. It picks a random target within maxDist of that
 * point, moves and turns toward it each frame at speed scaled by the global time scale, and picks
 * a new target once it is within 0.1 units.
 */
using UnityEngine;

public class AutoRangeMovement : MonoBehaviour 
{
	public Vector3 startingPoint;
	public float maxDist;
	public float resetDist;

	public Vector3 rndShift;

	public float speed;

	public void ReSetPosition(Vector3 _pos)
	{
		transform.position = _pos;
		startingPoint = transform.position;
		rndShift = startingPoint + maxDist*Random.insideUnitSphere;
		// Forcing the target's y to the start height keeps roaming on a flat disc around the start
		// instead of inside a sphere.
		rndShift.y = startingPoint.y;
	}

	void Update()
	{
		if(Vector3.Distance(transform.position,rndShift) > 0.1f)
		{
			transform.position = Vector3.MoveTowards(transform.position, rndShift, Time.deltaTime*speed*GlobalEventHandler.timeScale);
			Quaternion s = Quaternion.LookRotation(rndShift - transform.position);
			transform.rotation = Quaternion.Lerp(transform.rotation, s, Time.deltaTime*speed*GlobalEventHandler.timeScale);
		}
		else
		{
			rndShift = startingPoint + maxDist*Random.insideUnitSphere;
			rndShift.y = startingPoint.y;
		}
	}
}
