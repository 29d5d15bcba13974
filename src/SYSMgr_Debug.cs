/*
 * Declares an empty Unity component whose `Start` and `Update` do nothing.
 */
using UnityEngine;

public class SYSMgr_Debug : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
