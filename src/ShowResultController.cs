/*
 * Shows the result camera and the fish at index codeFish, looping its "6" clip; Hide turns both
 * off again.
 */
using UnityEngine;

public class ShowResultController : MonoBehaviour
{
   public GameObject resultCamera;
   public GameObject[] fishs;

   public GameObject fishObj;

   string aniName = "6";

   public void Show( int codeFish )
   {
      // Remembered so Hide turns off the same fish.
      fishObj = fishs[codeFish];

      resultCamera.SetActive( true );

      fishObj.SetActive( true );
      fishObj.animation[aniName].wrapMode = WrapMode.Loop;
      fishObj.animation.Play( aniName );
   }

   public void Hide()
   {
      resultCamera.SetActive( false );
      fishObj.SetActive( false );
   }
}
