/*
 * Controls the quest window, which has a story tab and an event tab. Each opening selects tab 0,
 * which fills the story tab from the current main quest, and choosing the event tab shows a popup
 * and switches back to tab 0. The story tab's go button teleports the player to the current map
 * indicator. The teleport is free while the gold teleport count is 0 and otherwise follows a
 * priced confirmation popup. TeleportMoveRoutine pays, reports the new counts to the server and
 * jumps, and it stops at the first step that fails.
 */
using UnityEngine;
using System.Collections;

public class UI2_QuestViewController : MonoUI2, UI2_Move
{
	[SerializeField] UI2_QuestView m_view;

	UI2_GeneralTabViewController m_tabViewController;

    public override void Init()
    {
        ViewCode = UI2_ViewCode.QUEST;
        // Both tabs use SetTab, which branches on the index it receives.
        m_view.TabList[0].ActionFunction = SetTab;
		m_view.TabList[1].ActionFunction = SetTab;

        m_tabViewController = new UI2_GeneralTabViewController(m_view.TabList);
		UIEventListener.Get(m_view.BtnClose).onClick = Act;


        InitQuestTab();

		Myutility.SafeActive(m_view.gameObject, false);
    }

    public override bool ViewActiveSelf { get { return m_view.gameObject.activeSelf; } }

    void Act(GameObject g)
    {
        if (!IsActiveAble) return;

        if (g == m_view.BtnClose)
        {	
			Uimgr.HideUI(ViewCode);
        }
    }

    void SetTab(int index)
    {
        if (index == 0)
        {
            SetStoryQuestTab();
        }
        else
        {
            SetEventQuestTab();
        }
    }

    void InitQuestTab()
    {
        UI2_Quest_QuestTabView storyTabView = m_view.TabList[0].View.GetComponent<UI2_Quest_QuestTabView>();

        UIEventListener.Get(storyTabView.BtnGoQuestPosition).onClick = QuestTab_Act;
    }

    void SetStoryQuestTab()
    {
        string headText;
        string objectText;
        string storyText;
        RewardStruct[] rewardData = new RewardStruct[2];

        LoadAllDataScript data = GameMgr.Instance.Database;

		int currentCode = GameMgr.Instance.Mission.GetCurrentMainQuestCode();
		
		UI2_Quest_QuestTabView storyTabView = m_view.TabList[0].View.GetComponent<UI2_Quest_QuestTabView>(); 
		
		// Quest code 11203030 shows an empty tab instead of quest details.
		if(currentCode == 11203030)
		{
			storyTabView.SetEmpty();
			return;
		}
		
		int stageCode = GameMgr.Instance.StageCode;
		
		MissionData missionData = data.FindData<MissionData>(currentCode);
		
		// A missing record gives an empty tab, and so does a quest whose stage differs from the
		// current stage. A current stage code of 0 skips the stage check.
		if(missionData == null || (stageCode != 0 && missionData.GetAttribute(MissionData.eInt.StageCode) != stageCode))
		{	
			storyTabView.SetEmpty();

			return;
		}			

			headText = data.FindData<TextData>(missionData.GetAttribute(MissionData.eInt.TitleTextCode)).GetAttribute(TextData.eStr.Text1);
			storyText = data.FindData<TextData>(missionData.GetAttribute(MissionData.eInt.StoryTextCode)).GetAttribute(TextData.eStr.Text1);
			// The objective reads "text (progress/count)", so progress 2 and CompleteCount 5 give
			// "... (2/5)".
			objectText = string.Format("{0} ({1}/{2})", data.FindData<TextData>(missionData.GetAttribute(MissionData.eInt.ObjectTextCode)).GetAttribute(TextData.eStr.Text1), GameMgr.Instance.Mission.GetCurrentQuestProcess().ToString(), missionData.GetAttribute(MissionData.eShort.CompleteCount).ToString());
			
			rewardData[0].rewardCode = 20400050;
			rewardData[0].rewardCount = missionData.GetAttribute(MissionData.eInt.CompleteExp);

			
			for(int i = 0, cnt = 1; i < cnt; ++i)
			{
				rewardData[1+i].rewardCode = missionData.GetAttribute((MissionData.eInt)((int)MissionData.eInt.CompleteReward01_Code + (i*2)));
				rewardData[1+i].rewardCount = missionData.GetAttribute((MissionData.eInt)((int)MissionData.eInt.CompleteReward01_Count + (i*2)));
			}
			
			storyTabView.SetViewData(headText, objectText, storyText, rewardData);

            // The go button shows only in single-player mode, and only when the indicator's type
            // is not END.
            if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.SINGLE)
            {
                MapIndicate mapIndeicate = GameMgr.Instance.MapIndicate.GetCurrentIndicate();
                if (mapIndeicate.Type == MapIndicate.type.END)
                {
                    storyTabView.BtnGoQuestPosition.SetActive(false);
                }
                else
                {
                    UILabel btnLabel = Myutility.FindChildrenByPath<UILabel>(storyTabView.BtnGoQuestPosition, "Label");
                    if (btnLabel != null)
                    {
                        // Refreshes the teleport counters before the remaining free count is read
                        // for the label, which then shows something like "(1/3)".
                        GameMgr.Instance.Player.CheckResetKeyPoint();

                        int remainCount = GameMgr.Instance.Player.RemainFreeTeleportCount;

                        btnLabel.text = string.Format("{0} ({1}/{2})", SYSMgr_Localize.GetText(1695), remainCount, GameMgr.Instance.Player.MaxTeleportCount);
                    }

                    storyTabView.BtnGoQuestPosition.SetActive(true);
                }
            }
            else
            {
                storyTabView.BtnGoQuestPosition.SetActive(false);
            }
    }
    

    void SetEventQuestTab()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1315), 0);
        m_tabViewController.Act_Tab(0);
    }

    void QuestTab_Act(GameObject g)
    {
        UI2_Quest_QuestTabView storyTabView = m_view.TabList[0].View.GetComponent<UI2_Quest_QuestTabView>();
        if (storyTabView.BtnGoQuestPosition == g)
        {
            if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.SINGLE)
            {
                MapIndicate mapIndeicate = GameMgr.Instance.MapIndicate.GetCurrentIndicate();
                if (mapIndeicate.Type == MapIndicate.type.END)
                    return;

                // A count of 0 teleports at no cost. Any other count is priced by
                // Define.GetTeleportPrice, and the routine with that price goes to the
                // confirmation popup.
                int count = GameMgr.Instance.Player.GetCountGoldTeleport();

                if (count == 0)
                {
                    StartCoroutine(TeleportMoveRoutine(0));
                }
                else
                {
                    int price = Define.GetTeleportPrice(count);

                    string text = string.Format(SYSMgr_Localize.GetText(1821), price);
                    UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), text, string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), price, DefineEnum.eCashType.GOLD, TeleportMoveRoutine(price), null);
                }
            }
        }
    }

    IEnumerator TeleportMoveRoutine(int price)
    {
        // A price of 0 skips payment. Otherwise the gold is checked and deducted and the user info
        // is sent, and any result other than 1 ends the routine before the teleport.
        if (price > 0)
        {
            if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, -price))
                yield break;

            yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.TELEPORT, DefineEnum.eCashType.GOLD, -price));

            using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();
                switch (reqResult)
                {
                    case 1:
                        break;

                    default:
                        {
                            yield break;
                        }
                }
            }
        }

        // The count is raised locally before the request, and a result other than 1 ends the
        // routine without a jump.
        GameMgr.Instance.Player.AddTeleportCount(1); // step up Count
        using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestTeleportCountUpdate())
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            switch (reqResult)
            {
                case 1:
                    break;

                default:
                    {
                        yield break;
                    }
            }
        }

        MapIndicate indicate = GameMgr.Instance.MapIndicate.GetCurrentIndicate();
        Vector3 pos = indicate.Position;
        // The height is set to zero, so only the indicator's horizontal position is used.
        pos.y = 0;
        FishingSceneController.Instance.JumpPosition(pos);
        Uimgr.HideUI(ViewCode);
    }
	
	public void Show()
	{ 
		if(m_view.gameObject.activeSelf == true) return;

        // Tab 0 is selected again on every opening, before the open animation plays.
        m_view.gameObject.SetActive(true);
        m_tabViewController.Act_Tab(0);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);

        IsActiveAble = true;
	}
	
	public void Hide()
	{
        if (m_view.gameObject.activeSelf == false) return;
        // IsActiveAble is cleared first, so clicks, including Back, do nothing while the close
        // animation runs.
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	void DeActive(ActiveAnimation anim)
	{
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(ViewCode);
	}

    public override void UIRefresh()
    {
        m_tabViewController.Act_Tab();
    }

    /// <summary>
    /// Back goes through Act, so it is ignored while IsActiveAble is false.
    /// </summary>
    public override void Back() { Act(m_view.BtnClose); }
}
