/*
 * Shows a popup with a subject and body, activating it if it is hidden and restarting its tweens
 * in group 0.
 */
using UnityEngine;

public class UI_PopUpScript : MonoBehaviour
{
    public UILabel m_subject;
    public UILabel m_content;

    public void SetPopupText(string subject, string content)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        m_subject.text = subject;
        m_content.text = content;

        UITweener[] tweeners = this.gameObject.GetComponents<UITweener>();

        foreach (UITweener tw in tweeners)
        {
            // Tweens in any other group are left as they are.
            if (tw.tweenGroup == 0)
            {
                tw.Reset();
                tw.Play(true);
            }
        }
    }
}
