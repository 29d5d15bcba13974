using UnityEngine;

public class ResetScript : MonoBehaviour {
	
	Vector2 size;
	// Use this for initialization
	
	void Start () {
		// Screen size is read once, so the button ignores later resizing.
		size = new Vector2(Screen.width, Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(size.x - 100, 50, 100, 50), "Reset"))
		{
			Application.LoadLevel(0);
		}
	}
}
