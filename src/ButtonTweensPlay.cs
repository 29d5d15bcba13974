using UnityEngine;

// A button that plays its tweens from the start when it is clicked (or when Play is called).
public class ButtonTweensPlay : MonoBehaviour
{
    public UITweener[] tweens = new UITweener[0];
    public bool forward = true;

    void OnClick()
    {
        Play();
    }

    public void Play()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i] == null)
            {
                continue;
            }
            tweens[i].Reset();
            tweens[i].Play(forward);
        }
    }
}
