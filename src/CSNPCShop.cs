/*
 * Opens the clean-shop UI when the target comes within range on the horizontal plane. It fires
 * once per entry and re-arms after the target leaves.
 */
using UnityEngine;

public class CSNPCShop : MonoBehaviour 
{
	/// <summary>
	/// Read only in OnEnable, so a change while enabled takes effect on the next enable.
	/// </summary>
	public float m_range = 5.0f;

	Transform m_target;
	Transform m_t;

	float m_sqrDist;
	bool m_enter;

	public Transform Target
	{
		get { return m_target; }
		set { m_target = value; }
	}

	private void OnEnable()
	{
		if(m_t == null)
		{
			m_t = this.transform;
		}

		// Squared so that Update can compare against it without a square root; the default 5
		// becomes 25.
		m_sqrDist = m_range * m_range;
		m_enter = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(m_target == null)
		{
			return;
		}

		var pos1 = m_t.position;
		var pos2 = m_target.position;

		// Heights are flattened so that only horizontal distance decides entry.
		pos1.y = 0.0f;
		pos2.y = 0.0f;

		var sqrDist = Vector3.SqrMagnitude(pos2 - pos1);

		if( sqrDist > m_sqrDist)
		{
			// Leaving only re-arms the trigger and has no other effect.
			if (m_enter)
			{
				m_enter = false;
			}
		}
		else
		{
			if (m_enter == false)
			{
				// Setting the flag first keeps the shop from opening again every frame while the
				// target stays in range.
				m_enter = true;
				
				m_target.SendMessage("ForceChangeVelocity", (object)0.0f);   // the value, not the options that a constant zero binds to
				UI2_UIManager.Instance.ShowUI(UI2_ViewCode.CLEANSHOP, null);
			}
		}
	

	}
}
