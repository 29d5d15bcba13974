using UnityEngine;

// A recovery item of the race course: it turns in place until the yacht picks it up.
public class RacingRecoveryMove : MonoBehaviour {
	private const float turnSpeed = 90.0f;

	public void Init() {
		transform.localEulerAngles = Vector3.zero;
	}

	public void DeactiveObj() {
		gameObject.SetActive(false);
	}

	private void Update() {
		transform.Rotate(Vector3.up * turnSpeed * Time.smoothDeltaTime);
	}
}
