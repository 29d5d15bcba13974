/*
 * SetState picks one of the status objects by index and plays its "Fish_Status" clip once;
 * EndAnimation destroys this object half a second later.
 */
using UnityEngine;

public class ShowStatusScript : MonoBehaviour
{
   int state;
   [SerializeField]
   GameObject[] g_status;
   void Show()
   {
      g_status[state].SetActive( true );
      g_status[state].animation.wrapMode = WrapMode.Once;
      g_status[state].animation.Play( "Fish_Status" );
   }

   public void EndAnimation()
   {
      Destroy( gameObject, 0.5f );
   }

   void SetState( int p_state )
   {
      state = p_state;

      Show();
   }
}
