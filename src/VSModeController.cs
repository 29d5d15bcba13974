/*
 * Shows VS-mode characters per slot: SetPartsVSPlayer activates a slot and builds its character
 * from type and parts, ClearPlayer only hides a slot. SetActive acts only when the active state
 * actually changes.
 */
using UnityEngine;

public class VSModeController : MonoBehaviour
{
   enum eState
   {
      LOBY = 0,
      SEARCH,   //대기 방을 찾는중
      READYOFF, //대기중
      READYON, //준비 완료
   }

   [SerializeField]
   CharacterCostumScript[] m_CharacterList;
   public Transform m_cameraT;
   public GameObject m_camera;

   public void SetPartsVSPlayer( int index, byte characterType, int[] parts )
   {
      m_CharacterList[index].gameObject.SetActive( true );
      // NewCharacterGenerate runs as a coroutine on this controller, so the build can finish over
      // later frames.
      StartCoroutine( m_CharacterList[index].NewCharacterGenerate( characterType, parts, string.Empty ) );
   }

   public void ClearPlayer( int index )
   {
      m_CharacterList[index].gameObject.SetActive( false );
   }

   public void SetActive( bool state )
   {
        // Repeated calls with the current state do nothing, so BGM and camera are not restarted.
        if (gameObject.activeSelf != state)
        {
            gameObject.SetActive(state);
            if (state)
            {
                SYSMgr_Audio.Instance.PlayBGMSound(AudioConstants.GetSoundID(AudioConstants.eBGM.LOUNGE), this.gameObject.GetInstanceID());
                // Switches the camera to m_cameraT immediately, passing 0f.
                m_camera.GetComponent<ThirdPersonCamera_Mode>().ChangeTarget(m_cameraT, 0f);
            }

            if (state == false)
            {
                for (int i = 0, cnt = m_CharacterList.Length; i < cnt; i++)
                {
                    // Deactivating destroys the characters in every slot, not just the visible
                    // ones.
                    m_CharacterList[i].DestroyCharacter();
                }
            }
        }

   }
}
