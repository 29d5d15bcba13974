/*
 * Runs the aquarium scene's HUD. It builds the aquarium through an AquariumController, shows
 * reward progress and the reward buttons, and opens the fish list, the aquarium list and the
 * upgrade prompt. Set must supply the controller before Show, because ShowRoutine and SetView both
 * use it. SetView has one branch for the player's own aquarium, driven by EnterAquID and
 * m_aquariumInfoData, and one for another user's aquarium, which clears that field. Update polls
 * the reward points each frame, so the component is enabled only for the player's own aquarium and
 * is disabled by Init and Hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_AquariumViewController : MonoUI2, UI2_Move 
{
	[SerializeField]
	private UI2_AquariumView m_view;

	private UI2_TopBackAddViewController m_topView;

	private MyAquairiumInfo m_aquariumInfoData;
	private UI2_AquariumFishListViewController m_fishListViewController;
	private UI2_AquariumListViewController m_aquariumListViewController;
	private AquariumController m_aquController;

	private int m_maxPoint;
	private int m_currentPoint;
	private int m_fishAddPoint;
	private int m_phase;

    
    /// <summary>
    /// One entry per reward phase. SetView fills all six from the table, with codes at eInt 4+2i
    /// and counts at eInt 5+2i, so i=5 reads eInt 14 and 15.
    /// </summary>
    private RewardStruct[] m_reward = new RewardStruct[6];

	public override void Init() 
	{
		ViewCode = UI2_ViewCode.Aquarium;

		UIEventListener.Get(m_view.BtnExpand).onClick = ViewAct;
		UIEventListener.Get(m_view.BtnFishList).onClick = ViewAct;
		UIEventListener.Get(m_view.BtnAquariumList).onClick = ViewAct;
		UIEventListener.Get(m_view.BtnHideUI).onClick = ViewAct;

		// Every button, each reward button included, routes to ViewAct, which tells them apart by
		// reference.
		for(int i = 0, max = m_view.BtnReward.Length; i < max; i++)
        {
			UIEventListener.Get(m_view.BtnReward[i]).onClick = ViewAct;
		}

		m_topView = new UI2_TopBackAddViewController(m_view.TopView, ViewCode);
		m_fishListViewController = Uimgr.GetUIController<UI2_AquariumFishListViewController>(UI2_ViewCode.FISHLIST);
		m_aquariumListViewController = Uimgr.GetUIController<UI2_AquariumListViewController>(UI2_ViewCode.AQUARIUMLIST);

		Myutility.SafeActive(m_view.gameObject, false);

		// Disabled so that Update, which reads m_aquariumInfoData, does not run before ShowRoutine
		// has set that field.
		enabled = false;
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	public void Set(AquariumController controller)
	{
		m_aquController = controller;
	}

	public void Relase()
	{
		m_aquController = null;
	}

	private void ViewAct(GameObject g)
	{
		// Ignored while IsActiveAble is false; ShowRoutine sets it true once the view is shown.
		if(IsActiveAble == false) { return; }

		if(g == m_view.BtnExpand)
		{
			Act_Upgrade(m_aquariumInfoData);
		}

		if(g == m_view.BtnFishList)
		{
			m_fishListViewController.ShowView(gameObject);
			return;
		}

		if(g == m_view.BtnAquariumList)
		{
			// The list opens in enter mode with this GameObject as the caller, so choosing an
			// aquarium comes back here as ReShowAquarium.
			m_aquariumListViewController.ShowView(gameObject, UI2_AquariumListCellView.UITYPE.ENTER);
			return;
		}

		if(g == m_view.BtnHideUI)
		{
			GameMgr.Instance.UIHide();
			return;
		}

		for(int i = 0, max = m_view.BtnReward.Length; i < max; i++)
        {
			if(g == m_view.BtnReward[i])
            {
				// GetReward(i) is created as an iterator, with i fixed to the clicked button, and
				// it runs only when the popup iterates it.
				UI_PopupMgr.CreatePopup(
					SYSMgr_Localize.GetText(1316),
					SYSMgr_Localize.GetText(1698),
					string.Empty,
					SYSMgr_Localize.GetText(1495),
					SYSMgr_Localize.GetText(1424),
					GetReward(i));
				return;
			}
		}
	}

	private void Act_Upgrade(MyAquairiumInfo aquInfo)
	{
		if(aquInfo.isUpgrade() == false)
		{
			UI_PopupMgr.CreatePopup(
				SYSMgr_Localize.GetText(1280),
				SYSMgr_Localize.GetText(1497),
				UI_PopupMgr.POPUP_OK);
			return;
		}

        AquariumData data = aquInfo.Aquarium;	
        DefineEnum.eCashType type = DefineEnum.eCashType.GOLD;
		int amount = 0;

		// Same tier lookup as the list's upgrade prompt: limits at eShort 5+2i, currency at eShort
		// 6+2i, price at eUInt 2+i. No match leaves gold and 0.
		for(int i = 0; i < 3; ++i)
		{
			if(aquInfo.UpgradeCount < (int)data.GetAttribute((AquariumData.eShort)(5 + i * 2)))
			{
				type = (DefineEnum.eCashType)data.GetAttribute((AquariumData.eShort)(6 + i * 2));
				amount = (int)data.GetAttribute((AquariumData.eUInt)(2 + i));
				break;
			}
		}

		
		UI_PopupMgr.CreatePopup(
			SYSMgr_Localize.GetText(1280),
			SYSMgr_Localize.GetText(1285),
			SYSMgr_Localize.GetText(1219),
			SYSMgr_Localize.GetText(1496),
			SYSMgr_Localize.GetText(1424),
			amount,
			type,
			Upgrade(aquInfo, type, amount));
	}

	private IEnumerator Upgrade(MyAquairiumInfo aquInfo, DefineEnum.eCashType type, int price)
	{
		if(GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(type, -price))
		{
			yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.AQUARIUMUPGRADE, type, -price));

			using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
			{
				yield return NetworkManager.WaitRequest(reqAsync);

				int reqResult = reqAsync.GetResult();

				if(reqResult != 1)
				{

				}
			}

			// Unlike the list controller's Upgrade, nothing here redraws the view after saving.
			aquInfo.Upgrade();

			yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(10, 1), 0));

			using(RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestUpdateAquarium((int)aquInfo.ID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				
				int reqResult = reqAsync.GetResult();
				
				if(reqResult != 1)
				{
					
				}
			}
		}
	}

	private IEnumerator GetReward(int index)
	{
		GameMgr.Instance.SetGetRewardStart();
		
		IEResult result = new IEResult();
		// state starts at 1, and GetRewardItemRoutine may set it to 0. In that case the reward is
		// not marked as taken and nothing is saved.
		result.state = 1;
		
		int itemCode = (int)m_reward[index].rewardCode;
		int itemCount = m_reward[index].rewardCount;
		yield return StartCoroutine(GameMgr.Instance.GetRewardItemRoutine(itemCode, itemCount, result, 
      		PlayerMgrScript.ActionSort.AQUARIUM_REWARD, PlayerMgrScript.ItemAction.AQUARIUM_REWARD));
		
		if(result.state == 0)
		{
			yield break;
		}

		m_aquariumInfoData.TakeReward();

		using(RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestUpdateAquarium((int)m_aquariumInfoData.ID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			
			if(reqResult != 1)
			{
				
			}
		}
        SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.GET_AQU_REWARD), gameObject.GetInstanceID());
    }

	/// <summary>
	/// Not called within this class; like ReShowAquarium, it can be reached by name through
	/// SendMessage. It forwards to the AquariumController, so Set must have run.
	/// </summary>
	private void FishMoveComplete(long fishID)
	{
		m_aquController.RemoveFish(fishID);
	}
	
	private void FishSizeUp(long fishID)
	{
		var info = GameMgr.Instance.Aquarium.FindAquariumFishByID(fishID);
		m_aquController.ReSizeFish(fishID, info.FishData.length);
	}

	private void ReShowAquarium()
	{
		StartCoroutine(ShowRoutine());
	}

	private void Reflesh()
	{
		SetView();
	}

	private void SetView()
	{
        // For the player's own aquarium, EnterAquID picks the info, the aquarium is generated from
        // its stored fish, and the points, phase and rewards are loaded. For max 1000 and current
        // 250 the rate is 0.25, and GetRewardPhase turns that into the phase ShowReward uses.
        if (GameMgr.Instance.IsOtherVisit != true)
        {
            Myutility.SafeActive(m_view.BtnAquariumList, true);
            Myutility.SafeActive(m_view.BtnExpand, true);
            Myutility.SafeActive(m_view.BtnFishList, true);
            Myutility.SafeActive(m_view.LabelNumber.gameObject, true);

            m_aquariumInfoData = GameMgr.Instance.Aquarium.FindMyAquariumInfoByID((int)GameMgr.Instance.EnterAquID);

            StartCoroutine(m_aquController.GenerateAquairum(m_aquariumInfoData.Code, GameMgr.Instance.Aquarium.LoadFish((int)m_aquariumInfoData.ID)));

            m_maxPoint = (int)m_aquariumInfoData.Aquarium.GetAttribute(AquariumData.eUInt.MaxRewardPoint);
            m_currentPoint = m_aquariumInfoData.CurrentRewardPoint;
            float rate = (float)m_currentPoint / (float)m_maxPoint;
            m_phase = GameMgr.Instance.Aquarium.GetRewardPhase(rate);
            m_fishAddPoint = m_aquariumInfoData.IncreaseRewardPoint;

            for (int i = 0, max = 6; i < max; i++)
            {
                m_reward[i].rewardCode = m_aquariumInfoData.Aquarium.GetAttribute((AquariumData.eInt)(4 + i * 2));
                m_reward[i].rewardCount = m_aquariumInfoData.Aquarium.GetAttribute((AquariumData.eInt)(5 + i * 2));
            }
            m_view.SetViewData(m_currentPoint, m_maxPoint, m_fishAddPoint, m_reward);

            // ShowReward must follow SetViewData, which hides every reward button and caches the
            // block sprites ShowReward needs.
            m_view.ShowReward(m_phase);

            m_view.UpdateSlider(m_currentPoint, m_maxPoint, m_fishAddPoint, rate);

            m_view.LabelAquariumName.text = m_aquariumInfoData.Aquarium.GetTextData();
            var fishCount = GameMgr.Instance.Aquarium.GetFishCountByAquID(GameMgr.Instance.EnterAquID);
            var fishMax = m_aquariumInfoData.MaxCapacity;
            m_view.SetFishNumberLabel(fishCount, fishMax);
        }
        else
        {
            // For a visit, the info field is cleared and nothing is read from it. SetViewData(0,
            // 1, 0) hides the bar, and ShowReward is not called, so every reward button stays
            // hidden.
            m_aquariumInfoData = null;
            var userInfo = GameMgr.Instance.Aquarium.OtherUserAquarium;
            var aqData = GameMgr.Instance.Database.FindData<AquariumData>(userInfo.AquariumCode);
            StartCoroutine(m_aquController.GenerateAquairum(userInfo.AquariumCode, userInfo.LoadFishData()));
            Myutility.SafeActive(m_view.BtnAquariumList, false);
            Myutility.SafeActive(m_view.BtnExpand, false);
            Myutility.SafeActive(m_view.BtnFishList, false);
            Myutility.SafeActive(m_view.LabelNumber.gameObject, false);

            for (int i = 0, max = 6; i < max; i++)
            {
                m_reward[i].rewardCode = aqData.GetAttribute((AquariumData.eInt)(4 + i * 2));
                m_reward[i].rewardCount = aqData.GetAttribute((AquariumData.eInt)(5 + i * 2));
            }
            m_view.SetViewData(0, 1, 0, m_reward);

            m_view.LabelAquariumName.text = aqData.GetTextData();
            var fishCount = userInfo.GetCountAquariumFish();
            var fishMax = userInfo.MaxCapacity;
            m_view.SetFishNumberLabel(fishCount,fishMax);

        }
    }

	private void Update()
	{
        // Repaints only when the points have changed, and lays out the buttons again only when the
        // phase has changed. For example, going from 250 to 300 of 1000 updates the slider, but
        // ShowReward runs only if GetRewardPhase gives a new value.
        int current = m_aquariumInfoData.CurrentRewardPoint;

        if (m_currentPoint != current)
        {
            m_currentPoint = current;
            float rate = (float)m_currentPoint / (float)m_maxPoint;

            m_view.UpdateSlider(m_currentPoint, m_maxPoint, m_fishAddPoint, rate);
            int newPhase = GameMgr.Instance.Aquarium.GetRewardPhase(rate);

            if (m_phase != newPhase)
            {
                m_phase = newPhase;
                m_view.ShowReward(m_phase);
            }
        }
	}

	public void Show()
	{
		if(m_view.gameObject.activeSelf) { return; }
		
		StartCoroutine(ShowRoutine());
    }

	private IEnumerator ShowRoutine()
	{
		m_aquController.SetActive(true);
		// Update is enabled only for the player's own aquarium, because the visit branch of
		// SetView leaves m_aquariumInfoData null.
		if(GameMgr.Instance.IsOtherVisit)
		{
			enabled = false;
		}
		else
		{
			enabled = true;
			
			NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.AQUARIUM);
		}
		SetView();
		
		m_view.gameObject.SetActive(true);
		IsActiveAble = true;		
		// ShowComplete starts the guide once the opening animation finishes.
		ActiveAnimation.Play(m_view.animation,AnimationOrTween.Direction.Forward,ShowComplete);

		yield break;
	}

	private void ShowComplete(ActiveAnimation anim)
    {
        GameMgr.Instance.Guide.StartGuid(13100120);
	}

	public void Hide()
	{
		if(!m_view.gameObject.activeSelf) { return; }

		enabled = false;

		// EnterAquID is reset to 0 on hide. The list controller's EnterAquarium sets it again
		// before sending ReShowAquarium.
		GameMgr.Instance.EnterAquID = 0;
		m_aquController.SetActive(false);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void UIRefresh ()
	{
		SetView();
	}

	public override void Back ()
	{
		// Back does nothing while GameMgr reports the UI hidden, which BtnHideUI causes through
		// UIHide; otherwise it defers to the top bar's back handler.
		if(!GameMgr.Instance.IsUIShow) { return; }
		
		m_topView.Act_Back(null);
	}
}
