/*
 * Fills the front face of a fish card with its icon, a single grade marker, the number label, the
 * name, the block overlay and the taste selector.
 */
using UnityEngine;

public class UI2_FishCardFront : MonoBehaviour {
	[SerializeField] UIIcon m_iconImage;
	[SerializeField] UILabel m_labelFishName;
	[SerializeField] UILabel m_labelNumber;
 	[SerializeField] GameObject[] m_gradeList;
	[SerializeField] GameObject m_block;
	public UIObjectSelect _tastObject;

	public void SetViewData (int number, int iconCode, int grade, string fishName, bool isBlock)
	{
		m_iconImage.SetIcon(iconCode);

		// Only the marker at index grade is turned on. For example, grade 2 with four markers
		// shows only the third one, and a grade outside the array turns all markers off.
		for (int i = 0, imax= m_gradeList.Length; i < imax; i++)
		{
			if( grade == i){
				m_gradeList[i].SetActive(true);
			}else{
				m_gradeList[i].SetActive(false);
			}
		}

		m_labelNumber.text = number.ToString();
		m_labelFishName.text = fishName;
		m_block.SetActive (isBlock);
	}

	public void SetAddInfo(int tast)
	{
		// Taste 5 shares selector slot 0.
		if(tast == 5)
		{
			tast = 0;
		}
		_tastObject.SetSelect(tast);
	}
}
