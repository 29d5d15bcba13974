using UnityEngine;

// An obstacle of the race course. A special one drifts from side to side across the lanes.
public class RacingObstacleMove : MonoBehaviour {
	private const float sideRange = 6.0f;
	private float sideSpeed;
	private bool isSpecial;
	private float startX;
	private int dir = 1;

	public void Init(float speed) {
		sideSpeed = speed * 0.05f;
	}

	public void SetSpecial() {
		isSpecial = true;
		startX = transform.localPosition.x;
		dir = startX > 0 ? -1 : 1;
	}

	private void OnDisable() {
		isSpecial = false;
	}

	private void Update() {
		if (!isSpecial)
			return;
		Vector3 pos = transform.localPosition;
		pos.x += dir * sideSpeed * Time.smoothDeltaTime;
		if (Mathf.Abs(pos.x - startX) >= sideRange) {
			pos.x = startX + (pos.x > startX ? sideRange : -sideRange);
			dir = -dir;
		}
		transform.localPosition = pos;
	}
}
