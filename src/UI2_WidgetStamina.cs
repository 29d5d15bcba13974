using UnityEngine;

namespace Bleak
{
	// The stamina of the top bar: stamina out of its most, and while it is below that, the time to the next point.
	public class UI2_WidgetStamina : MonoBehaviour
	{
		[SerializeField] private UILabel m_labelStamina;
		[SerializeField] private UILabel m_labelRemainTime;
		[SerializeField] private UISlider m_sliderStamina;

		public void SetData(int max, int stamina, int remainSec)
		{
			m_labelStamina.text = string.Format("{0}/{1}", stamina, max);
			if (m_sliderStamina != null)
			{
				m_sliderStamina.Set(max > 0 ? Mathf.Clamp01((float)stamina / max) : 0f, true);
			}

			bool recovering = stamina < max && remainSec > 0;
			Myutility.SafeActive(m_labelRemainTime, recovering);
			if (recovering)
			{
				m_labelRemainTime.text = string.Format("{0:00}:{1:00}", remainSec / 60, remainSec % 60);
			}
		}
	}
}
