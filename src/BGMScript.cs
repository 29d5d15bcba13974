using Engine;
using Engine.Utility;

using UnityEngine;
using UI_Enum;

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
