/*
 * Pressing the 0 key flips puaseState and passes it to GameMgr's OnApplicationPause, so the pause
 * and resume path can be tried by hand.
 */
using UnityEngine;

public class RestartTest : MonoBehaviour 
{
    public bool puaseState = false;

	void Start ()
    {

    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            puaseState = !puaseState;
            GameMgr.Instance.OnApplicationPause(puaseState);

        }
	}
}
