/*
 * Start only waits 0.1 seconds; ReleaseData tells the scene loader to complete its release.
 */
using UnityEngine;
using System.Collections;

public class ShowLogo : MonoBehaviour
{
   IEnumerator Start()
   {
      yield return new WaitForSeconds( 0.1f );
   }

   public void ReleaseData()
   {
      GameMgr.Instance.Sceneloader.CompleteRelease();
   }
}
