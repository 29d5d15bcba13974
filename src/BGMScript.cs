
/*
 * Starts both assigned background audio sources together when playBGM is called.
 */
using UnityEngine;

public class BGMScript : MonoBehaviour {
	public AudioSource bg1;
	public AudioSource bg2;
	
	void Start() {
		
	}
	
	void Update() {
		
	}
	public void playBGM(){
		bg1.Play();
		bg2.Play();
	}
}
