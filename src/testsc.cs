/*
 * Component with an empty Awake; it adds no behavior to its object.
 */
using UnityEngine;

public class testsc : MonoBehaviour {

    void Awake() {
    }
}
