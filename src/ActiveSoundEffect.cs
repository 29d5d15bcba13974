/*
 * Plays the configured sound code each time the object is enabled, keyed by this object's instance
 * ID.
 */
using UnityEngine;

public class ActiveSoundEffect : MonoBehaviour
{
    public int _soundCode;

    SYSMgr_Audio _sysAudio;

    void OnEnable()
    {
        if (_sysAudio == null)
        {
            _sysAudio = SYSMgr_Audio.Instance;
        }
        _sysAudio.PlaySound(_soundCode, gameObject.GetInstanceID());
    }
}
