/*
 * Loads scene index 1 as soon as this object starts, replacing the current scene.
 */
using UnityEngine;

public class ShowNextScene : MonoBehaviour
{
   void Start()
   {
      Application.LoadLevel(1);
   }
}
