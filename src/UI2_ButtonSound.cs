/*
 * Plays the configured NGUI sound effect through the audio manager when the chosen trigger event
 * reaches this object. NGUI sends OnHover, OnPress and OnClick messages here. Each handler plays
 * the sound only while the component is enabled and only if the event matches the trigger.
 */
using UnityEngine;

public class UI2_ButtonSound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    public AudioConstants.eEffect audioClipID;
    public Trigger trigger;
    public float volume = 1f;
    public float pitch = 1f;

    #region Events
    void OnHover(bool isOver)
    {
        if (enabled)
        {
            // Entering the widget matches OnMouseOver and leaving it matches OnMouseOut.
            if (isOver && trigger == Trigger.OnMouseOver ||
                !isOver && trigger == Trigger.OnMouseOut)
            {
                SYSMgr_Audio.Instance.PlayNGUISound(AudioConstants.GetSoundID(audioClipID));
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            // A press down matches OnPress and the release matches OnRelease.
            if ((isPressed && trigger == Trigger.OnPress) ||
                (!isPressed && trigger == Trigger.OnRelease))
            {
                SYSMgr_Audio.Instance.PlayNGUISound(AudioConstants.GetSoundID(audioClipID));
            }
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            SYSMgr_Audio.Instance.PlayNGUISound(AudioConstants.GetSoundID(audioClipID));
        }
    }
    #endregion
}
