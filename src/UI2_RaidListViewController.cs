/*
 * Drives the raid list screen. Its first tab lists raids in state 1 and its second lists raids in
 * states 2 and 3. Picking a tab requests that list from the server, rebuilds m_indexList, and
 * hands the draggable panel a cell count with fill and click callbacks. Every cell callback reads
 * m_indexList to turn a cell index into a raid index, so it always describes whichever tab was
 * filled last. Show loads the first tab and waits for that load before pushing the view and
 * animating it open. Cell clicks start coroutines that enter a raid, open its info view or claim
 * its reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_RaidListViewController : MonoUI2, UI2_Move
{
	public UI2_RaidListView m_view;
	
	
	private UI2_TopBackAddViewController m_topViewController;
	private UI2_GeneralTabViewController m_tabViewController;
	private UI2_RaidInfoViewController m_uiRaidInfoViewController;
	/// <summary>
	/// Raid indices for the cells of the tab filled last: cell n shows the raid at m_indexList[n].
	/// It is cleared and refilled on every tab load.
	/// </summary>
	private List<int> m_indexList = new List<int>();
	
	#region >>>> UI2Move_Controller <<<<
	/// <summary>
	/// Set by RequestRaidList once a list has been loaded; ShowRoutine clears it and waits on it
	/// before showing the view.
	/// </summary>
	private bool m_init;


	/// <summary>
	/// Every tab button gets ActTab as its handler before the tab controller is built over the same
	/// list. The view starts hidden and appears only through Show.
	/// </summary>
	public override void Init()
	{
		ViewCode = UI2_ViewCode.RaidList;
		m_topViewController = new UI2_TopBackAddViewController(this.m_view.TopView, this.ViewCode);
		
		for (int i = 0, max = m_view.TabList.Length; i < max; i++)
			m_view.TabList[i].ActionFunction = ActTab;
		m_tabViewController = new UI2_GeneralTabViewController(this.m_view.TabList);
		m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf { get { return m_view.gameObject.activeSelf; } }

	/// <summary>
	/// Tab index 0 loads the battle list; any other index loads the end list.
	/// </summary>
	private void ActTab(int index)
	{
		StartCoroutine(RequestRaidList(index));
	}

	private IEnumerator RequestRaidList(int type)
	{
		Action act;
		// The fill method is chosen before the request and run after the wait whatever GetResult
		// returns, so the tab is rebuilt from the raid data the manager holds at that point.
		if (type == 0)
		{
			act = Set_BattleListTab;
			using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidBattleList())
			{
				yield return NetworkManager.WaitRequest(reqAsync);

				int reqResult = reqAsync.GetResult();
				if (reqResult == 1)
				{
				}
			}
		}
		else
		{
			act = Set_EndListTab;
			using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidEndList())
			{
				yield return NetworkManager.WaitRequest(reqAsync);	
	
				int reqResult = reqAsync.GetResult();
				if (reqResult == 1)
				{
				}
			}
		}
		act();
		
		// Releases the wait loop in ShowRoutine.
		if (m_init == false)
			m_init = true;
	}

	private void Set_BattleListTab()
	{
		var target = m_view.TabList[0].View.GetComponent<UI2_DraggablePanelTabView>();
		m_indexList.Clear();
		// Only raids in state 1 go on this tab. Init2 gets the count and the two callbacks it uses
		// for each cell's content and each cell's buttons.
		m_indexList.AddRange(GameMgr.Instance.Raid.GetListRaidWithState(1));
		var count = m_indexList.Count;
		target.DragPanel.Init2(count, BattleListTab_SetCell, BattleListTab_Act_Cell);
	}

	/// <summary>
	/// Fills one cell from the raid at m_indexList[index] and its RaidData row. It stores the cell
	/// index on the controller so the cell's buttons can report it back through
	/// BattleListTab_Act_Cell.
	/// </summary>
	private void BattleListTab_SetCell(GameObject item, int index)
	{
		var cellController = item.GetComponent<UI2_RaidCellTypeCellViewController>();
		cellController.CellIndex = index;
		var cellView = cellController.View;
		RaidInfo raidInfo = GameMgr.Instance.Raid.GetRaidInfoWithIndex(m_indexList[index]);
		RaidData raidData = GameMgr.Instance.Database.FindData<RaidData>(raidInfo.RaidCode);
		
		FishBaseData fishBaseData;
		int iconIndex;
		
		// RaidType 0 takes the fish and small icon from the Friend_ attributes and uses background
		// 0. Any other type uses the Guild_ attributes and background 1.
		if (raidInfo.RaidType == 0)
		{
			fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(raidData.GetAttribute(RaidData.eInt.Friend_FishCode));
			iconIndex = raidData.GetAttribute(RaidData.eInt.Friend_Icon_Small);
			cellView.objectSelectBackGround.SetSelect(0);
		}
		else
		{
			fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(raidData.GetAttribute(RaidData.eInt.Guild_FishCode));
			iconIndex = raidData.GetAttribute(RaidData.eInt.Guild_Icon_Small);
			cellView.objectSelectBackGround.SetSelect(1);
		}
		
		int raidLevel = raidInfo.RaidLevel;
		string fishName = fishBaseData.GetTextData();
		string finderNickname = raidInfo.FinderNickname;
		int battleCount = raidInfo.MyBattleCount;
		int currentHP = raidInfo.CurrentHP;
		int maxHP = raidInfo.MaxHP;
		int usingStamina = raidData.GetAttribute(RaidData.eInt.Stamina);

		cellView.iconFishIamage.SetIcon(iconIndex);
		cellView.labelLevel.text = string.Format("Lv{0}", raidLevel.ToString());
		cellView.labelFishName.text = fishName;
		cellView.labelFinderNickname.text = finderNickname;
		cellView.labelBattleCount.text = string.Format("[fffd7e]{0}[-]", battleCount.ToString());
		cellView.labelCurrentHP.text = string.Format("{0}/{1}", currentHP.ToString(), maxHP.ToString());
		// The slider fill is the HP ratio, so 750 of 1000 HP gives 0.75.
		cellView.sliderCurrentHP.Set(((float)currentHP / (float)maxHP), true);
		cellView.labelUsingStamina.text = usingStamina.ToString();
		// The cell's countdown targets the raid start time plus the fixed battle duration.
		cellController.SetTime(raidInfo.StartRaidTime + Define.RAID_BATTLETIME);
		
		cellView.btnShowInfo2.SetActive(false);
	}

	/// <summary>
	/// Clicks are ignored while IsActiveAble is false, which is before ShowRoutine finishes and
	/// from the moment Hide starts. Code 0 enters the raid, code 1 opens its info, and other codes
	/// do nothing.
	/// </summary>
	private void BattleListTab_Act_Cell(int cellindex, int code)
	{
		if (IsActiveAble == false)
			return;

		if (code == 0)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, ActEnterRaid(cellindex));
		}
		else if (code == 1)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, ActShowInfo(cellindex));
		}
		else
		{
			
		}
	}
	
	private IEnumerator ActShowInfo(int index)
	{
		RaidInfo info = GameMgr.Instance.Raid.GetRaidInfoWithIndex(m_indexList[index]);
		// The raid info controller is looked up on first use and then kept in the field.
		if (m_uiRaidInfoViewController == null)
			m_uiRaidInfoViewController = Uimgr.GetUIController<UI2_RaidInfoViewController>(UI2_ViewCode.RaidInfo);
		var raidID = info.RaidID;
		m_uiRaidInfoViewController.ShowView(raidID);
		yield break;
	}
	
	/// <summary>
	/// Checks stamina, deducts it and marks the raid current, then sends the join, battle-count and
	/// user-info requests in that order. A result other than 1 from any request ends the routine,
	/// with the stamina change and current raid already applied. Only when all three return 1 does
	/// it switch into raid fishing and change scene.
	/// </summary>
	private IEnumerator ActEnterRaid(int index)
	{
		RaidInfo info = GameMgr.Instance.Raid.GetRaidInfoWithIndex(m_indexList[index]);
		RaidData raidData = GameMgr.Instance.Database.FindData<RaidData>(info.RaidCode);

		int stamina = raidData.GetAttribute(RaidData.eInt.Stamina);
		var raidID = info.RaidID;

		// The cost is passed negated, as an amount to add; if the player cannot cover it, nothing
		// else happens.
		if (GameMgr.Instance.Player.IsCheckingStaminaWithAddValue(-stamina) == false)
			yield break;
		
		GameMgr.Instance.Player.ProcessStaminaWithAddValue(-stamina);
		GameMgr.Instance.Raid.SetCurrentRaid(info);


		using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidJoin(raidID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);

			int reqResult = reqAsync.GetResult();
			if (reqResult == 1)
			{
				
			}
			else
			{
				yield break;
			}
		}
		
		using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidDiscountBattleCount(raidID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);

			int reqResult = reqAsync.GetResult();
			if (reqResult == 1)
			{
				
			}
			else
			{
				yield break;
			}
		}

		using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);

			int reqResult = reqAsync.GetResult();
			if (reqResult == 1)
			{
				
			}
			else
			{
				yield break;
			}
		}
		
		// Mode, user state and stage code are set before the mission update and play log, and the
		// log uses the stage code just assigned.
		GameMgr.Instance.GameMode = DefineEnum.eGameMode.RAID;
		GameMgr.Instance.state = DefineEnum.eUserState.FISHING;
		
		GameMgr.Instance.StageCode = GameMgr.Instance.Stage.GetFishingStageCode(0);
		// 레이드 미션 카운트
		yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Raid, 1));
		
		GameMgr.Instance.StartPlayTimeLog(GameMgr.ePlayLogType.RAID, GameMgr.Instance.StageCode);
		MainLoungeSceneController.Instance.MoveScene();
	}

	private void Set_EndListTab()
	{
		var target = m_view.TabList[1].View.GetComponent<UI2_DraggablePanelTabView>();
		m_indexList.Clear();
		// State 2 raids are added before state 3 raids, so they fill the first cells of the end
		// tab.
		m_indexList.AddRange(GameMgr.Instance.Raid.GetListRaidWithState(2));
		m_indexList.AddRange(GameMgr.Instance.Raid.GetListRaidWithState(3));
		var count = m_indexList.Count;
		target.DragPanel.Init2(count, EndListTab_SetCell, EndListTab_Act_Cell);
	}

	/// <summary>
	/// Fills icon, level, name, finder and battle count as the battle tab does, then adds result
	/// text, reward buttons and a reward countdown.
	/// </summary>
	private void EndListTab_SetCell(GameObject item, int index)
	{
		var cellController = item.GetComponent<UI2_RaidResultCellViewController>();
		cellController.CellIndex = index;
		var cellView = cellController.View;
		RaidInfo raidInfo = GameMgr.Instance.Raid.GetRaidInfoWithIndex(m_indexList[index]);
		RaidData raidData = GameMgr.Instance.Database.FindData<RaidData>(raidInfo.RaidCode);
		
		FishBaseData fishBaseData;
		int iconIndex;
		
		if (raidInfo.RaidType == 0)
		{
			fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(raidData.GetAttribute(RaidData.eInt.Friend_FishCode));
			iconIndex = raidData.GetAttribute(RaidData.eInt.Friend_Icon_Small);
			cellView.objectSelectBackGround.SetSelect(0);
		}
		else
		{
			fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(raidData.GetAttribute(RaidData.eInt.Guild_FishCode));
			iconIndex = raidData.GetAttribute(RaidData.eInt.Guild_Icon_Small);
			cellView.objectSelectBackGround.SetSelect(1);
		}
		
		int raidLevel = raidInfo.RaidLevel;
		string fishName = fishBaseData.GetTextData();
		string finderNickname = raidInfo.FinderNickname;
		int battleCount = raidInfo.MyBattleCount;
		int currentHP = raidInfo.CurrentHP;
		int maxHP = raidInfo.MaxHP;
		int raidResultState = raidInfo.State;
		int myRank = raidInfo.RaidResult;
		int isGetReward = raidInfo.IsGetReward;
		
		cellView.iconFishIamage.SetIcon(iconIndex);
		cellView.labelLevel.text = string.Format("Lv{0}", raidLevel.ToString());
		cellView.labelFishName.text = fishName;
		cellView.labelFinderNickname.text = finderNickname;
		cellView.labelBattleCount.text = string.Format("[fffd7e]{0}[-]", battleCount.ToString());
		// A RaidResult of 0 picks text 1634 in any state. Otherwise state 3 picks 1633 and state 2
		// picks 1744, and any other state leaves the label unchanged.
		if (myRank == 0)
			cellView.labelCurrentHP.text = SYSMgr_Localize.GetText(1634);
		else if (raidResultState == 3)
			cellView.labelCurrentHP.text = SYSMgr_Localize.GetText(1633);
		else if (raidResultState == 2)
			cellView.labelCurrentHP.text = SYSMgr_Localize.GetText(1744);
		
		// State 2 always offers the reward buttons. State 3 offers them only with a nonzero
		// result, nonzero total damage and IsGetReward still 0; for example, result 2, damage 500
		// and IsGetReward 0 gives true. Any other state gives false.
		bool rewardAvaliable = false;
		if (raidResultState == 3)
		{
			if (raidInfo.RaidResult == 0)
				rewardAvaliable = false;
			else if (raidInfo.MytotalDamage == 0)
				rewardAvaliable = false;
			else
				rewardAvaliable = isGetReward == 0 ? true : false;
		}
		else if (raidResultState == 2)
			rewardAvaliable = true;

		SetEndListCellButtonActiveState(cellView, rewardAvaliable);
		
		cellView.sliderCurrentHP.Set(((float)currentHP / (float)maxHP), true);
		cellView.labelRemainRewardTime.text = string.Empty;
		// The countdown ends at the raid end time plus the reward and rank periods.
		cellController.SetTime(raidInfo.EndRaidTime + Define.RAID_REWARDTIME + Define.RAID_RANKTIME);
	}

	/// <summary>
	/// The reward and info buttons are shown or hidden together, and btnShowInfo2 always takes the
	/// opposite state.
	/// </summary>
	private void SetEndListCellButtonActiveState(UI2_RaidResultCellView view, bool active)
	{
		Myutility.SafeActive(view.btnGetReward, active);
		Myutility.SafeActive(view.btnShowInfo, active);
		Myutility.SafeActive(view.btnShowInfo2, !active);
	}

	/// <summary>
	/// Uses the same gating as the battle tab. Code 0 claims the reward and code 1 opens the raid
	/// info.
	/// </summary>
	private void EndListTab_Act_Cell(int cellindex, int code)
	{
		if (IsActiveAble == false)
			return;

		if (code == 0)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, ActGetReward(cellindex));
		}
		else if (code == 1)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, ActShowInfo(cellindex));
		}
	}

	private IEnumerator ActGetReward(int cellIndex)
	{
		RaidInfo info = GameMgr.Instance.Raid.GetRaidInfoWithIndex(m_indexList[cellIndex]);
		// A raid still in state 2 only gets a popup; no request is sent and the list is not
		// reloaded.
		if (info.State == 2)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1759), 0);
		}
		else
		{
			var raidID = info.RaidID;
	
			using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidGetReward(raidID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
 
				int reqResult = reqAsync.GetResult();
				if (reqResult == 1)
				{
				}
			}
			
			// After the request, whatever its result, asks the tab controller to act on tab 1, the
			// end list.
			m_tabViewController.Act_Tab(1);
		}
	}

	/// <summary>
	/// Walks each item in the battle tab's drag panel list and each line cell inside it, resolving
	/// that cell's controller and view.
	/// </summary>
	private void SetBattleListCellTime(DateTime currentTime)
	{
		UI2_DraggablePanelTabView tabView = m_view.TabList[0].View.GetComponent<UI2_DraggablePanelTabView>();
		for (int i = 0, max = tabView.DragPanel.List.Count; i < max; i++)
		{
			cUIScrollListBase scrollListBase = tabView.DragPanel.List[i].Target.GetComponent<cUIScrollListBase>();
			for (int j = 0, max2 = scrollListBase.lineCell.Length; j < max2; j++)
			{
				UI2_RaidCellTypeCellViewController controller = scrollListBase.lineCell[j].GetComponent<UI2_RaidCellTypeCellViewController>();
				UI2_RaidCellTypeCellView view = controller.View;
			}
		}
	}

	private void SetEndListCellTime(DateTime currentTime)
	{
		
	}
	
	#endregion

	public void Show()
	{
		// Returns at once while the view is already active, so a second call cannot start another
		// load.
		if (this.m_view.gameObject.activeSelf == true)
			return ;
		StartCoroutine(ShowRoutine());
	}

	private IEnumerator ShowRoutine()
	{
		// Cleared first so the wait loop below holds until RequestRaidList finishes a load.
		m_init = false;
		
		using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidBattleList())
		{
			yield return NetworkManager.WaitRequest(reqAsync);

			int reqResult = reqAsync.GetResult();
			if (reqResult == 1)
			{
			}
		}
		// Selects the battle tab through the tab controller; the view stays hidden until the loop
		// below sees m_init set.
		m_tabViewController.Act_Tab(0);
		
		while(m_init == false)
			yield return null;
		
		Uimgr.PushUIStack(ViewCode);
		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if (this.m_view.gameObject.activeSelf == false)
			return ;
		// Clicks are refused from the start of the closing animation, and DeActive runs when it
		// ends.
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}


	public override void UIRefresh()
	{
		m_tabViewController.Act_Tab();
	}

	public override void Back()
	{
		m_topViewController.Act_Back(null);
	}
}
