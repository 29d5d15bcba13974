/*
 * Shows an NPC's name and one page of talk text. The NPC image object is shown when the image code
 * is non-zero and hidden when it is 0. The code is not used for anything else.
 */
using UnityEngine;

public class UI2_QuestTalkView : MonoBehaviour 
{
	[SerializeField] GameObject m_btnTouch;
	public GameObject BtnTouch   { get { return m_btnTouch;  }  set { m_btnTouch = value;  } }
	
	[SerializeField] UILabel m_labelNpcName;
	[SerializeField] UILabel m_labelTalkText;
	
	[SerializeField] GameObject m_imgNpc;
	
	public void SetNpcData(string text, int imgCode)
	{
		m_labelNpcName.text = text;

        if (imgCode == 0)
            Myutility.SafeActive(m_imgNpc, false);
        else
            Myutility.SafeActive(m_imgNpc, true);
	}
	
	public void SetTalkText(string text)
	{
		m_labelTalkText.text = text;
	}
	
}
