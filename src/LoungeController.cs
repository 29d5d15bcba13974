/*
 * Exposes the lounge character and camera; SetCamera places the camera with the LOUNGE view and a
 * 25-degree field of view, and activating plays the lounge BGM.
 */
using UnityEngine;

public class LoungeController : MonoBehaviour
{
   [SerializeField]
   private CharacterCostumScript m_character;
   [SerializeField]
   private Camera m_camera;

   public CharacterCostumScript Character
   {
      get { return m_character; }
   }

   public Camera Camera
   {
      get { return m_camera; }
   }

   public void SetCamera()
   {
      Character.SetCameraPosition( m_camera, CharacterAddInfoController.eCAMERATRANS.LOUNGE, -1f );
      m_camera.fieldOfView = 25f;
   }

   public void SetActive( bool state )
   {
      gameObject.SetActive( state );
      if( state )
      {
          SYSMgr_Audio.Instance.PlayBGMSound(AudioConstants.GetSoundID(AudioConstants.eBGM.LOUNGE), this.gameObject.GetInstanceID());
      }
   }
}
