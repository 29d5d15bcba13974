/*
 * While Escape is held, plays the quit tween and sends PauseGame every frame.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour {
	public ButtonTweensPlay quit;
	void Update() {
		if (Input.GetKey (KeyCode.Escape)) {
			quit.Play ();
			gameObject.SendMessage ("PauseGame");
			return;
		}
	}
}
