/*
 * Shows the quest-complete popup and tells the caller when it is dismissed. ShowView builds the
 * title, objective and rewards from a mission record and remembers the caller object, and
 * ShowTutorialView does the same from a tutorial record. OK or the Escape key hides the popup and
 * sends "Done" to the caller, at most once per showing. isShow is set in Show and cleared in
 * Active when the opening animation ends.
 */
using UnityEngine;

public class UI2_QuestCompleteViewController : MonoBehaviour, UI2_Move 
{
	[SerializeField] UI2_QuestCompleteView m_view;
	
	GameObject m_parent;
	bool m_isSend;

	bool isShow = false;
	public bool IsShow ()
	{
		return isShow;
	}

    void Update()
    {
        // Escape counts as a press of OK, so it also hides the popup and may send Done.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Act(m_view.BtnOK);
        }
    }
	
    public void Init()
    {
        UIEventListener.Get(m_view.BtnOK).onClick = Act;
        Myutility.SafeActive(m_view.gameObject, false);
    }

	void Act(GameObject g)
	{
		if(g == m_view.BtnOK)
		{
			Hide();
			
            // Both ShowView and ShowTutorialView reset m_isSend, so Done reaches the caller at
            // most once per showing.
            if (!m_isSend)
            {
                m_isSend = true;

                if (m_parent != null)
                {
                    m_parent.SendMessage("Done");
                }
            }
		}
	}
	
	public void ShowView(GameObject g, int QuestCode)
	{
        m_parent = g;
        m_isSend = false;

        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(QuestCode);
        TextData titleData = GameMgr.Instance.Database.FindData<TextData>(missionData.GetAttribute(MissionData.eInt.TitleTextCode));
        TextData objectData = GameMgr.Instance.Database.FindData<TextData>(missionData.GetAttribute(MissionData.eInt.ObjectTextCode));

		
        string headText = titleData.GetAttribute(TextData.eStr.Text1);
        string objectText = objectData.GetAttribute(TextData.eStr.Text1);
		// Slot 0 holds code 20400050 with the mission's CompleteExp as its count. The loop runs
		// once and fills slot 1 from CompleteReward01, and the i*2 step moves to the next pair of
		// code and count attributes.
		RewardStruct[] rewardData = new RewardStruct[2];
		
		rewardData[0].rewardCode = 20400050;
		rewardData[0].rewardCount = missionData.GetAttribute(MissionData.eInt.CompleteExp);
		
		for(int i = 0, cnt = 1; i < cnt; ++i)
		{
			rewardData[1+i].rewardCode = missionData.GetAttribute((MissionData.eInt)((int)MissionData.eInt.CompleteReward01_Code + (i*2)));
			rewardData[1+i].rewardCount = missionData.GetAttribute((MissionData.eInt)((int)MissionData.eInt.CompleteReward01_Count + (i*2)));
		}
		
		m_view.SetViewData(headText, objectText, rewardData);
		
		// The tutorial finger shows only for quest codes up to 11200060.
		m_view.TutoFInger.SetActive(QuestCode <= 11200060 ? true : false);
		
		Show();
	}
	
	public void ShowTutorialView(int TutorialCode)
	{
        // m_parent is not set here, so Done goes to the caller of the last ShowView, or nowhere if
        // ShowView has not been called.
        m_isSend = false;
        TutorialData tutodata = GameMgr.Instance.Database.FindData<TutorialData>(TutorialCode);
        TextData titleData = GameMgr.Instance.Database.FindData<TextData>(tutodata.GetAttribute(TutorialData.eInt.TitleTextCode));


        string headText = titleData.GetAttribute(TextData.eStr.Text1);
        string objectText = SYSMgr_Localize.GetText(1454);
        // Only slots 0 and 1 are filled. Slots 2 and 3 keep a zero code and count and are passed
        // on that way.
        RewardStruct[] rewardData = new RewardStruct[4];

        rewardData[0].rewardCode = 20400050;
        rewardData[0].rewardCount = tutodata.GetAttribute(TutorialData.eInt.Exp);

        for (int i = 0, cnt = 1; i < cnt; ++i)
        {
            rewardData[1 + i].rewardCode = tutodata.GetAttribute((TutorialData.eInt)((int)TutorialData.eInt.Reward01_Code + (i * 2)));
            rewardData[1 + i].rewardCount = tutodata.GetAttribute((TutorialData.eInt)((int)TutorialData.eInt.Reward01_Count + (i * 2)));
        }
		
		m_view.SetViewData(headText, objectText, rewardData);

        Show();
        
	}
	
	public void Show()
	{ 
		if(m_view.gameObject.activeSelf == true) return;
		
		isShow = true;
        m_view.gameObject.SetActive(true);	
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, Active);
	}

	void Active(ActiveAnimation anim)
	{
		if(m_view.gameObject.activeSelf == false) return;

        SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.COMPLETE_QUEST), gameObject.GetInstanceID());

    	// Cleared when the opening animation ends, after the completion sound plays.
    	isShow = false;
	}
	
	public void Hide()
	{
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	void DeActive(ActiveAnimation anim)
	{
        m_view.gameObject.SetActive(false);	
	}

}
