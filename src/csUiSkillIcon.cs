/*
 * Shows icons for up to six active fishing skills. OnEnable caches the icon components once and
 * hides every slot. Update acts only when the skill controller raises IsUpdate, then clears the
 * flag. It fills slots in order from ActiveSkillTypes and hides the slots left over.
 */
using UnityEngine;
using System.Collections.Generic;

public class csUiSkillIcon : MonoBehaviour
{
	private const int MAXSKILLCOUNT = 6;
	public GameObject[] m_skillIcons;
	
	private CsNoteManager m_noteMgr;
	private UIIcon[] m_icon;
	private List<int> m_skillType;
	
	private void Reset()
	{
		for(int i = 0; i < MAXSKILLCOUNT; i++)
		{	
			m_skillIcons[i].SetActive(false);
		}
	}
	
	void OnEnable()
	{
		// The icon components are looked up only on the first enable; later enables reuse them.
		if (m_icon == null) {
			m_icon = new UIIcon[MAXSKILLCOUNT];
			for (int i = 0; i < MAXSKILLCOUNT; i++) {
				m_icon[i] = m_skillIcons[i].GetComponent<UIIcon>();
			}
		}
		
		if(m_noteMgr == null)
		{
			m_noteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		}
		
		Reset();
	}

	void Update()
	{
		if(m_noteMgr.FishingSkillController.IsUpdate == false)
			return ;
		
		// The flag is cleared before the list is redrawn, so each raised flag causes one redraw.
		m_noteMgr.FishingSkillController.IsUpdate = false;

		m_skillType = m_noteMgr.FishingSkillController.ActiveSkillTypes;

		for(int i= 0 , iMax = m_skillType.Count ; i < iMax ; i++)
		{
			SetIcon(m_skillType[i], i);
		}

		// Starts at the number of active skills, so slots left over from a longer earlier list are
		// hidden.
		for(int i= m_skillType.Count , iMax = MAXSKILLCOUNT ; i < iMax ; i++)
		{
			HideIcon(i);
		}
	}
	
	private void SetIcon(int skillType, int index)
	{
		// 아이콘이 보여 진다.
		m_skillIcons[index].SetActive(true);
		
		// 스킬코드의 마지막 아이콘을 표시한다.
		SkillTypeData bData = GameMgr.Instance.Database.FindData<SkillTypeData>(Myutility.ConvertCodeToInt((int)stbl_code.스킬타입테이블, skillType + 1));
		// The icon code is taken from the skill type table row for skillType + 1.
		int iconIndex = bData.GetAttribute(SkillTypeData.eInt.IconCode);
		m_icon[index].SetIcon(iconIndex);
	}

	private void HideIcon(int index)
	{
		m_skillIcons[index].SetActive(false);
	}
}
