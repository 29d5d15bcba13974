/*
 * Points the assigned third-person camera at t on start, passing 5f.
 */
using UnityEngine;

public class TestUnderSea : MonoBehaviour
{
   public ThirdPersonCamera_Mode c;
   public Transform t;
   public void Start()
   {
      c.ChangeTarget( t, 5f );
   }
}
