/*
 * Toggles the character-select lounge: deactivating destroys each listed character's model,
 * activating plays the lounge BGM. SetCamera places m_camera by the character at the given index
 * and view type, then sets a 25-degree field of view.
 */
using UnityEngine;

public class CharacterSelectLoungeController : MonoBehaviour
{
   [SerializeField]
   private CharacterCostumScript[] m_characterList;
   [SerializeField]
   private Camera m_camera;

   public CharacterCostumScript[] CharacterList
   {
      get { return m_characterList; }
   }

   public void SetActive( bool state )
   {
      gameObject.SetActive( state );
      if( state == false )
      {
         for( int i = 0, cnt = m_characterList.Length; i < cnt; i++ )
         {
            m_characterList[i].DestroyCharacter();
         }
      }
      else
      {
          SYSMgr_Audio.Instance.PlayBGMSound(AudioConstants.GetSoundID(AudioConstants.eBGM.LOUNGE), this.gameObject.GetInstanceID());
      }
   }

   public void SetCamera( int index, CharacterAddInfoController.eCAMERATRANS type )
   {
      CharacterList[index].SetCameraPosition( m_camera, type, -1f );
      m_camera.fieldOfView = 25f;
   }
}
