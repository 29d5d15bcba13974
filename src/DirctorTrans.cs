/*
 * Serializable holder for a director object, a camera transform and several object transforms, so
 * Unity can store and edit them as a group.
 */
using UnityEngine;

[System.Serializable]
public class DirctorTrans {
    public GameObject mainDirctorObject;
    public Transform cameraTrans ;
    public Transform[] objectsTrans;
}
