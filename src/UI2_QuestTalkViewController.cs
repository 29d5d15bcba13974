/*
 * Runs an NPC dialogue one page at a time. ShowView or ShowTutorialView sets the NPC name and
 * image, splits the text on '/' into pages and shows the first page. Each tap moves forward one
 * page, and a tap past the last page sends "TalkComplete" to the caller object. Init must run
 * first, because it creates the page list. Reaching the end does not close the view; closing is
 * done through Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI2_QuestTalkViewController : MonoBehaviour, UI2_Move 
{
	[SerializeField] UI2_QuestTalkView m_view;
	
	GameObject m_parent;
	List<string> m_talkTextList;
	
	int m_currentTalkIndex = 0;
	
	const char token_page = '/';
	
	bool isShow = false;
	public bool IsShow ()
	{
		return isShow;
	}

	public void Init()
	{
		UIEventListener.Get(m_view.BtnTouch).onClick = Act;
        m_talkTextList = new List<string>();
        Myutility.SafeActive(m_view.gameObject, false);
	}
		
	void Act(GameObject g)
	{
		// The text "A/B/C" makes three pages: the first tap shows B, the second shows C, and the
		// third sends TalkComplete.
		m_currentTalkIndex++;
		
		if(m_currentTalkIndex >= m_talkTextList.Count)
		{
			m_parent.SendMessage("TalkComplete");
		}
		else
		{
			SetTalkData();	
		}
		
	}

	public void ShowView(GameObject g, int questTalkData)
	{
        m_parent = g;
        QuestTalkData talkdata = GameMgr.Instance.Database.FindData<QuestTalkData>(questTalkData);
		int isNpc3d = talkdata.GetAttribute(QuestTalkData.eShort.NpcExpress);

        int npcCode = talkdata.GetAttribute(QuestTalkData.eInt.NpcCode);
        NPCData npcData = GameMgr.Instance.Database.FindData<NPCData>(npcCode);
		
		// For an NPC shown as a 3D object, the camera also moves to that NPC's script.
		if(isNpc3d == (int)DefineEnum.eNpcExpress.OBJECT3D)
		{
            Set3DNpcView(npcCode);
		}
		
        string npcName = GameMgr.Instance.Database.FindData<TextData>(npcData.GetAttribute(NPCData.eInt.NameText)).GetAttribute(TextData.eStr.Text1);
        int imgCode = npcData.GetAttribute(NPCData.eInt.IllustCode);
		m_view.SetNpcData(npcName, imgCode);
		
		if(m_talkTextList.Count != 0)
		{
			m_talkTextList.Clear();
		}
		
		
        TextData npcText = GameMgr.Instance.Database.FindData<TextData>(talkdata.GetAttribute(QuestTalkData.eInt.TextCode));
		
        m_talkTextList.AddRange(npcText.GetAttribute(TextData.eStr.Text1).Split(new char[]{token_page}));
		
		m_currentTalkIndex = 0;
		SetTalkData();
		
		Show();
	}

    public void ShowTutorialView(GameObject g, string tutorialText)
    {
        m_parent = g;
        // The tutorial speaker is a fixed NPC code built from 144 and 1.
        int npcCode = Myutility.ConvertCodeToInt(144, 1);
        NPCData npcData = GameMgr.Instance.Database.FindData<NPCData>(npcCode);

        string npcName = GameMgr.Instance.Database.FindData<TextData>(npcData.GetAttribute(NPCData.eInt.NameText)).GetAttribute(TextData.eStr.Text1);
        int imgCode = npcData.GetAttribute(NPCData.eInt.IllustCode);
        m_view.SetNpcData(npcName, imgCode);

        if (m_talkTextList.Count != 0)
        {
            m_talkTextList.Clear();
        }

        // An empty text still splits into one empty page, so SetTalkData finds an entry at index
        // 0.
        m_talkTextList.AddRange(tutorialText.Split(new char[] { token_page }));

        m_currentTalkIndex = 0;
        SetTalkData();

        Show();
    }

	void SetTalkData()
	{
		m_view.SetTalkText(m_talkTextList[m_currentTalkIndex]);
	}
	
	void Set3DNpcView(int npcCode)
	{
		NpcScript.GetNpcScript(npcCode).ShowMoveCamera();
	}
	
	public void Show()
	{ 
		if(m_view.gameObject.activeSelf == true) return;

        isShow = true;
        m_view.gameObject.SetActive(true);	
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
	}
	
	public void Hide()
	{
        if (m_view.gameObject.activeSelf == false) return;

        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);

        // isShow is cleared as soon as the closing animation starts, not when it ends.
        isShow = false;
	}
	
	void DeActive(ActiveAnimation anim)
	{
        m_view.gameObject.SetActive(false);	
    }
}
