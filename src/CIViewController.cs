/*
 * Plays the logo movie full screen, waits half a second, starts loading scene 1 additively,
 * records the INITLOAD start time, polls each frame until the load finishes, then calls
 * GameMgr.Instance.StartGame.
 */
using UnityEngine;
using System.Collections;

public class CIViewController : MonoBehaviour
{
   public float _waitTime;

   IEnumerator Start()
   {

       Handheld.PlayFullScreenMovie("Logos.mp4", Color.white,FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
       yield return new WaitForSeconds( 0.5f );

       AsyncOperation async = Application.LoadLevelAdditiveAsync( 1 );
       Myutility.SetStartTime( Myutility.TIMELIST.INITLOAD );
       yield return null;

       while( async.isDone == false ) yield return null;

       GameMgr.Instance.StartGame();
   }
}
