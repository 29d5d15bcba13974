/*
 * Writes the slider's fill percentage into its number label every frame. The percentage is the
 * foreground's x scale divided by the Background child's x scale. Both transforms are looked up on
 * the first Update and reused afterwards.
 */
using UnityEngine;

public class UI2_ChangeLabelWithSlider : MonoBehaviour
{
    public string textFormat;

    private UILabel m_label;

    private UILabel m_shadow;

    [SerializeField] private UI2_ProgressBar m_slider;

    private Transform m_backGround;

    private Transform m_forGround;

    private void Update()
    {
        if (m_backGround == null)
        {
            m_backGround = m_slider.SliderProgressBar.gameObject.FindChildrenByPath<Transform>("Background");
        }

        if (m_forGround == null)
        {
            m_forGround = m_slider.SliderProgressBar.foreground;
        }

        // For example, a foreground x scale of 150 over a background of 200 gives 0.75, which the
        // int cast turns into "75" before textFormat is applied; fractions are truncated, not
        // rounded.
        float bold = m_forGround.localScale.x / m_backGround.localScale.x;

        m_slider.LabelNumber.text = string.Format(textFormat, ((int)(bold * 100)).ToString());
            
    }
}
