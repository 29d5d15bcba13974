using UnityEngine;

// The power fight's note: tapped again and again. SetCount sets the taps asked for (its label shows those
// left, or the taps past them once over-hit); Count is the taps so far; SetPosition moves it and plays
// the animation of that place.
public class CsRunPowerNote : MonoBehaviour {
	
	public UILabel m_countLabel;
	public GameObject m_overhit;
	
	private int m_count;
	private int m_maxCount;
	private bool m_isOverHit;
	
	public int Count{
		get{
			return m_count;
		}
	}
	
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
	
	public void SetCount(int count)
	{
		m_maxCount = count;
		m_count = 0;
		UpdateLabel();
	}
	
	public void SetOverHitState(bool overHit)
	{
		m_isOverHit = overHit;
		m_overhit.SetActive(overHit);
		UpdateLabel();
	}
	
	public void SetPosition(int aniIndex, float x, float y)
	{
		transform.localPosition = new Vector3(x, y, 0f);
		if(animation != null)
			animation.Play("power_" + aniIndex);
	}
	
	void OnPress(bool isDown)
	{
		if(!isDown)
			return;
		m_count++;
		UpdateLabel();
	}
	
	private void UpdateLabel()
	{
		m_countLabel.text = m_isOverHit ? (m_count - m_maxCount).ToString() : Mathf.Max(m_maxCount - m_count, 0).ToString();
	}
}
