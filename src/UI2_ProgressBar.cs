using UnityEngine;

// A progress bar: the slider that shows the share, and the label with its number.
public class UI2_ProgressBar : MonoBehaviour
{
    [SerializeField] private UISlider m_sliderProgressBar;
    [SerializeField] private UILabel m_labelNumber;

    public UISlider SliderProgressBar
    {
        get { return m_sliderProgressBar; }
        set { m_sliderProgressBar = value; }
    }

    public UILabel LabelNumber
    {
        get { return m_labelNumber; }
        set { m_labelNumber = value; }
    }
}
