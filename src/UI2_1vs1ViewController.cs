/*
 * Runs the 1-vs-1 lobby screen as a state machine. Button clicks send VS-mode requests through
 * GameMgr.RequestWait along with a follow-up method that changes the state. Each frame, Update
 * checks the VS-mode manager for an opponent, an agreed rule, a ready signal or the opponent
 * leaving. When both sides are ready, a coroutine takes the stamina, reports that loading is done,
 * waits for the start state and moves to the fishing scene. Call Init first and Set before Show,
 * because SetData and the match steps use the lounge controller.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_1vs1ViewController : MonoUI2, UI2_Move {
	/// <summary>
	/// Show passes the state cast to int straight to the view, so LOBY to OUTGAME must stay 0 to 5
	/// in this order.
	/// </summary>
	enum eState {
		LOBY,
		SEARCH,
		FREINDWAIT,
		READYOFF,
		READYON,
		OUTGAME,
		RULEWAIT,
		END
	}

	[SerializeField] private UI2_1vs1View m_view;
	[SerializeField] private VSModeController m_vsModeLoungeController;
	private UI2_TopBackAddViewController m_topView;
	[SerializeField] private UI2_1vs1FriendListViewController m_friendListViewController;

	private eState m_currentState;
	private SYSMgr_VSMode _vsMode;
	private bool _isPressOut = false;
	
	public override void Init()
	{
		ViewCode = UI2_ViewCode.VSMode;
		_vsMode = GameMgr.Instance.Vsmode;
		m_topView = new UI2_TopBackAddViewController(m_view.TopView, ViewCode);
		// All buttons share Act, which tells them apart by comparing the clicked object.
		UIEventListener.Get(m_view.BtnDuelRandom).onClick = Act;
		UIEventListener.Get(m_view.BtnDuelFriend).onClick = Act;
		UIEventListener.Get(m_view.BtnReady).onClick = Act;
		UIEventListener.Get(m_view.BtnMatchCancle).onClick = Act;
		UIEventListener.Get(m_view.BtnFriendMatchCancle).onClick = Act;
		UIEventListener.Get(m_view.TopView.BtnBack).onClick = Act;

		m_friendListViewController = Uimgr.GetUIController<UI2_1vs1FriendListViewController>(UI2_ViewCode.VSMODE_FRIENDLIST);
		// The screen starts hidden and disabled, so Update does not poll until Show turns it on.
		Myutility.SafeActive(m_view.gameObject, false);
		enabled = false;
	}

	public override bool ViewActiveSelf
	{
		get
		{
			return m_view.gameObject.activeSelf;
		}
	}

	public void Set(VSModeController controller) {
		m_vsModeLoungeController = controller;
	}

	public void Release() {
		m_vsModeLoungeController = null;
	}

	private void Act(GameObject g) {
		// IsActiveAble is set at the end of Show and cleared at the start of Hide, so clicks made
		// while the screen opens or closes are ignored.
		if(IsActiveAble == false) { return; }
		if(g == m_view.BtnDuelRandom) {
			// Registers for a random match, with ReqRegistMatch passed as the follow-up that
			// enters SEARCH.
			GameMgr.Instance.RequestWait(ReqRegistMatch, GameMgr.Instance.Vsmode.RequestRegisterMath());
		}
		if(g == m_view.BtnDuelFriend) {
			m_friendListViewController.ShowViewData(gameObject);			
		}
		if(g == m_view.BtnReady) {
			int usingstamina = Define.GetUsingStaminInVSMODE(GameMgr.Instance.GameMode);
			// The stamina check happens before sending ready, and the click is dropped if the
			// player cannot pay. The stamina is actually taken later, in ReadyCompleteRoutine.
			if(false==GameMgr.Instance.Player.IsCheckingStaminaWithAddValue(-usingstamina)) {
				return;
			}
			GameMgr.Instance.RequestWait(ReqReady, GameMgr.Instance.Vsmode.RequestReady());
		}
		if(g == m_view.BtnMatchCancle) {
			GameMgr.Instance.RequestWait(SetLoby, GameMgr.Instance.Vsmode.RequestCancleResgisterMath());
		}
		if(g == m_view.BtnFriendMatchCancle) {

			GameMgr.Instance.RequestWait(SetLoby, GameMgr.Instance.Vsmode.RequestCancleInvite());

		}
		if(g == m_view.TopView.BtnBack) {
			// From the lobby, back leaves at once. In any other state a confirmation popup is
			// built, and OutGameRoutine is handed to it to cancel whatever is pending.
			if(m_currentState == eState.LOBY) {
				m_topView.Act_Back(m_view.TopView.BtnBack);
			}else 
			{
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1009), SYSMgr_Localize.GetText(1010), string.Empty, SYSMgr_Localize.GetText(1113), SYSMgr_Localize.GetText(1424), OutGameRoutine());
			}
		}
	}
	
	private void ReqRegistMatch() {
		// VSMODE_MATCHING marks a random match, which ReadyCompleteRoutine checks later to count
		// the random-match mission.
		GameMgr.Instance.GameMode = DefineEnum.eGameMode.VSMODE_MATCHING;
		m_currentState = eState.SEARCH;
		m_view.SetViewDataState(1);
	}

	private void ReqReady() {
		m_currentState = eState.READYON;
		m_view.SetViewDataState(4);
	}

	private void ReqComplete() {}

	private void InviteComplete() {
		m_currentState = eState.FREINDWAIT;
		m_view.SetViewDataState(2);
	}

	private void MatchComplete() {
		StartCoroutine(MatchCompleteRoutine());
	}

	private void ReadyComplete() {
		StartCoroutine(ReadyCompleteRoutine());
	}

	private void RuleSetComplete() {
		StartCoroutine(RuleSetCompleteRoutine());
	}


	/// <summary>
	/// Cancels the pending registration or invite, depending on the state. In any other state it
	/// marks OUTGAME and hides every panel first, so that OutGame, which returns early in OUTGAME,
	/// does not reset to the lobby during this exit. Request results are read but do not change the
	/// flow.
	/// </summary>
	private IEnumerator OutGameRoutine() {
		if(m_currentState == eState.SEARCH){
			using(RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestCancleResgisterMath()) {
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if(reqResult != 1) {
				}
			}
		}
		else if(m_currentState == eState.FREINDWAIT){
			using(RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestCancleInvite()) {
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if(reqResult != 1) {
				}
			}
		}
		else
		{
			m_currentState = eState.OUTGAME;
			m_view.SetViewDataState(5);
			using(RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestVSModeOutGame()) {
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if(reqResult != 1) {
				}
			}
		}
		GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;

		m_topView.Act_Back(m_view.TopView.BtnBack);
		yield break;
	}

	/// <summary>
	/// Called when the opponent has left: it stops running routines such as the ready sequence,
	/// returns to the lobby and clears opponent slot 1 in the lounge.
	/// </summary>
	private void OutGame () {
		if(m_currentState == eState.OUTGAME) { return; }
		GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;
		StopAllCoroutines();
		m_currentState = eState.LOBY;
		m_view.SetViewDataState(0);
		m_view.SetViewData_2P("????", 0);
		m_vsModeLoungeController.ClearPlayer(1);
		return;
	}

	private void SetLoby() {
		GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;
		m_currentState = eState.LOBY;
		m_view.SetViewDataState(0);
	}

	private void SetData() {
		m_view.SetViewData_1P(GameMgr.Instance.Player.GetNickName(), GameMgr.Instance.Player.GetWinPoint());
		// "????" fills the opponent slot until a match supplies a real name.
		m_view.SetViewData_2P("????", 0);
		// Slot 0 is the local player and slot 1 is the opponent, as SetMatchData shows.
		m_vsModeLoungeController.SetPartsVSPlayer(0, GameMgr.Instance.Player.SelectCharacter, GameMgr.Instance.Inventory.GetListPartsCodes());
	}

	private IEnumerator RuleSetCompleteRoutine() {
		yield break;
	}

	private void SetMatchData() {
		int usingstamina = Define.GetUsingStaminInVSMODE(GameMgr.Instance.GameMode);
		m_view.SetStamina(usingstamina);
		m_view.SetViewData_2P(_vsMode.VsPlayer.NickName, _vsMode.VsPlayer.WinPoint);
		m_vsModeLoungeController.SetPartsVSPlayer(1, GameMgr.Instance.Vsmode.VsPlayer.CharacterType, GameMgr.Instance.Vsmode.VsPlayer.PartsCode);
	}

	/// <summary>
	/// The state becomes RULEWAIT before the first yield, so Update stops calling MatchComplete on
	/// the next frame. Only the room master sends a rule, built from the lower licence of the two
	/// players (3 and 5 give 3). The other side waits for that rule in Update.
	/// </summary>
	private IEnumerator MatchCompleteRoutine() {
		m_currentState = eState.RULEWAIT;
		if(GameMgr.Instance.Vsmode.RoomMaster) {
			VSModeRuleInfo ruleInfo = GameMgr.Instance.Vsmode.SetRuleInfo(Mathf.Min(GameMgr.Instance.Player.GetLicence(), _vsMode.VsPlayer.Licence));
			using(RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestSettingRule(ruleInfo)) {
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if(reqResult != 1) {
				}
			}
		}
	}

	/// <summary>
	/// After a 0.5 s pause it takes the stamina locally, pushes user info, and reports that the map
	/// has loaded. It then waits frame by frame for START and stops if the opponent leaves. It
	/// shows message 1368 for a second and counts the mission only for random matches before moving
	/// scenes.
	/// </summary>
	private IEnumerator ReadyCompleteRoutine() {
		yield return new WaitForSeconds(0.5f);
		int usingStamina = Define.GetUsingStaminInVSMODE(GameMgr.Instance.GameMode);
		GameMgr.Instance.Player.ProcessStaminaWithAddValue(-usingStamina);

		using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo()) {
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if(reqResult == 1) {
				
			}
		}

		using(RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestMapLoadingComplete()) {
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if(reqResult == 1) {
				
			}
		}


		while(_vsMode.PlayState != SYSMgr_VSMode.eVSMODPLAYSTATE.START) {
			if(IsOutCheck()) { yield break; }
			yield return null;
		}
		
		UI_PopupMgr.ChangeManual(true, SYSMgr_Localize.GetText(1368));
		yield return new WaitForSeconds(1f);

		if(GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_MATCHING) {
			yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.RandomVsMode, 1));
		}

		StartCoroutine(StartFishingSceneMoveRoutine());
	}

	private IEnumerator StartFishingSceneMoveRoutine()
	{
		// The stage code comes from the agreed rule's map, so both players load the same stage.
		GameMgr.Instance.state = DefineEnum.eUserState.FISHING;
		int stageCode = GameMgr.Instance.Vsmode.RuleInfo.m_mapCode;
		GameMgr.Instance.StageCode = stageCode;
		GameMgr.Instance.StartPlayTimeLog(GameMgr.ePlayLogType.VSMODE, stageCode);
		
		Uimgr.HideUI(ViewCode);
		MainLoungeSceneController.Instance.MoveScene();
		yield break;
	}

	private void Update() {
		
		// END is set just before ReadyComplete, which stops polling so the ready sequence cannot
		// start twice.
		if(m_currentState == eState.END) { return; }
		if(m_currentState == eState.FREINDWAIT) {
			// GameMode returning to NONE means the friend invite ended elsewhere, so the screen
			// goes back to the lobby.
			if(GameMgr.Instance.GameMode == DefineEnum.eGameMode.NONE) {
				SetLoby();
				return;
			}
			// An opponent AccID of 0 means no opponent yet, so waiting goes on.
			if(_vsMode.VsPlayer.AccID == 0){ return;}
			MatchComplete();
			return;
		}
		if(m_currentState == eState.SEARCH) {
			if(_vsMode.VsPlayer.AccID == 0){ return;}
			MatchComplete();
			return;
		}
		if(m_currentState == eState.RULEWAIT) {
			if(IsOutCheck()) { return; }
			// Waits until a rule type is set and the opponent's info has arrived before showing
			// the match data and the ready button.
			if(_vsMode.RuleInfo.m_ruleType == (int)DefineEnum.VSRuleType.NONE || false == _vsMode.IsSetVsPlayerInfo){ return;}
			SetMatchData();
			m_currentState = eState.READYOFF;
			m_view.SetViewDataState(3);
			return;
		}
		if(m_currentState == eState.READYOFF) {
			if(IsOutCheck()) { return; }
			return;
		}
		if(m_currentState == eState.READYON) {
			if(IsOutCheck()) { return; }
			// A READY play state means both players are ready; END stops this branch from firing
			// again.
			if(_vsMode.PlayState == SYSMgr_VSMode.eVSMODPLAYSTATE.READY) {
				m_currentState = eState.END;
				ReadyComplete();
				return;
			}
			return;
		}
	}

	private bool IsOutCheck() {
		// An opponent AccID of 0 in these later states means the opponent left, unless the local
		// player is the one leaving.
		if( _vsMode.VsPlayer.AccID == 0 && false == _isPressOut) {
			// 나간거임
			OutGame();
			return true;
		}
		return false;

	}

	public void Show() {
		if(m_view.gameObject.activeSelf) { return; }
		// In friend mode the screen opens in friend waiting, otherwise in the lobby, and the view
		// gets the state as an int.
		if(GameMgr.Instance.GameMode != DefineEnum.eGameMode.VSMODE_FRIEND) {
			m_currentState = eState.LOBY;
		}
		else {
			m_currentState = eState.FREINDWAIT;
		}
		m_vsModeLoungeController.SetActive(true);
		m_view.SetViewDataState((int)m_currentState);
		SetData();
		m_view.gameObject.SetActive(true);
		// Turning the component on starts the Update polling; clicks are allowed only after the
		// open animation starts.
		enabled = true;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide() {
		if(!m_view.gameObject.activeSelf) { return; }
		// Clicks and polling stop before the close animation. The lounge controller is
		// null-checked because Release may have cleared it.
		IsActiveAble = false;
		enabled = false;
		if(m_vsModeLoungeController != null) {
			m_vsModeLoungeController.SetActive(false);
		}
		
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	/// <summary>
	/// Runs when the reverse animation ends: it turns the view off and tells Uimgr the hide is
	/// done.
	/// </summary>
	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void UIRefresh()
	{
		SetData();
	}

	public override void Back()
	{
		m_topView.Act_Back(null);
	}

};
