/*
 * Behaviour whose Start, Update and OnDestroy hooks are empty, so it has no effect by itself.
 */
using UnityEngine;

public class DebugComponet : MonoBehaviour
{
	void Start ()
    {

    }
	
	void Update ()
    {
	
	}

    void OnDestroy()
    {
    }
}
