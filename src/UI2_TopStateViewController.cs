using UnityEngine;

/// <summary>
/// Holds no state. Start and Update are empty.
/// </summary>
public class UI2_TopStateViewController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
