/*
 * One row of the minimap fish list: it sets the fish name, lights stars up to the grade and
 * selects a taste state.
 */
using UnityEngine;

public class UI2_BattleMiniMapFishList : MonoBehaviour
{
	[SerializeField]
	private UILabel m_labelFishName;
	[SerializeField]
	private GameObject[] m_star;
	public UIObjectSelect _tasteSelect;

	public UILabel LabelFishName
	{
		get
		{
			return this.m_labelFishName;
		}
		set
		{
			this.m_labelFishName = value;
		}
	}

	public GameObject[] Star
	{
		get
		{
			return this.m_star;
		}
		set
		{
			this.m_star = value;
		}
	}

	public void SetViewData(string fishName, int grade)
	{
		this.m_labelFishName.text = fishName;
		for (int i = 0; i < this.m_star.Length; i++)
		{
			// Stars below the grade are shown and the rest hidden. For example, grade 2 with five
			// stars shows indices 0 and 1, and a grade of 0 or less hides all of them.
			if (i < grade)
			{
				Myutility.SafeActive(this.m_star[i], true);
			}
			else
			{
				Myutility.SafeActive(this.m_star[i], false);
			}
		}
	}

	public void SetTaste(int taste)
	{
		// A taste of 5 is shown with selection state 0; other values pass through unchanged.
		if (taste == 5)
		{
			taste = 0;
		}
		this._tasteSelect.SetSelect(taste);
	}
}
