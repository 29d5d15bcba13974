using System;
using System.Collections;
using UnityEngine;

// The championship (UI2_ViewCode.CHAMP_INFO, the duel choice's championship button): the championship that the battle server holds,
// asked with its match games each time the screen opens; its title, its period and its match games still to come. The one running
// now is entered from its cell: within its levels and with its entry fee paid, the server enters the player in it and the fishing
// scene loads in the championship mode on the championship's stage. The results button shows the results of the match games over
// (CHAMP_RESULT). With no championship held the game says so.
public class UI2_ChampionShipInfoViewController : MonoUI2, UI2_Move
{
	[SerializeField] private UI2_ChampionShipInfoView m_view;
	private int[] m_matchIndexes = new int[0];

	public override void Init()
	{
		ViewCode = UI2_ViewCode.CHAMP_INFO;
		UIEventListener.Get(m_view.btnResult).onClick = Act;
		UIEventListener.Get(m_view.btnClose).onClick = Act;
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	private void Act(GameObject g)
	{
		if (!IsActiveAble) return;

		if (g == m_view.btnResult)
		{
			Uimgr.ShowUI(UI2_ViewCode.CHAMP_RESULT);
		}
		else if (g == m_view.btnClose)
		{
			GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;
			Uimgr.HideUI(ViewCode, false);
		}
	}

	private void SetCell(GameObject item, int index)
	{
		UI2_ChampionShipMatchCellViewController cell = item.GetComponent<UI2_ChampionShipMatchCellViewController>();
		cell.CellIndex = index;
		ChampionShipMatchGame match = GameMgr.Instance.Championship.GetMatchGameData(m_matchIndexes[index]);
		DateTime now = Define.GetCurrentTime().ToLocalTime();
		cell.SetViewData(match, match.StartTime <= now && now < match.EndTime);
	}

	private void Act_Cell(int cellIndex, int code)
	{
		if (!IsActiveAble) return;
		StartCoroutine(EnterRoutine(GameMgr.Instance.Championship.GetMatchGameData(m_matchIndexes[cellIndex])));
	}

	private IEnumerator EnterRoutine(ChampionShipMatchGame match)
	{
		PlayerMgrScript player = GameMgr.Instance.Player;
		if (player.Level < match.MinLevel || player.Level > match.MaxLevel)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), string.Format(SYSMgr_Localize.GetText(3107), match.MinLevel, match.MaxLevel), 0);   // 레벨 {0}~{1}만
			yield break;
		}
		if (!player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, -match.Fee))
			yield break;

		IsActiveAble = false;
		SYSMgr_ChampionShip championship = GameMgr.Instance.Championship;
		using (RequestAsync reqAsync = championship.RequestMatchGameEnter())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			if (reqAsync.GetResult() != RequestAsync.RES_OK || championship.CurrentJoinMatchGame == null)
			{
				IsActiveAble = true;
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(3105), 0);   // 지금 열린 경기가 없어요.
				yield break;
			}
		}

		yield return StartCoroutine(player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.NONE, DefineEnum.eCashType.GOLD, -match.Fee));
		using (RequestAsync reqAsync = player.RequestUpdateUserInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}

		GameMgr.Instance.state = DefineEnum.eUserState.FISHING;   // as the single mode sets it when it leaves for the fishing scene
		GameMgr.Instance.StageCode = championship.GetChampionShipData().StageCode;
		Uimgr.HideUI(ViewCode, false);
		MainLoungeSceneController.Instance.MoveScene();
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf) return;
		StartCoroutine(ShowRoutine());
	}

	private IEnumerator ShowRoutine()
	{
		SYSMgr_ChampionShip championship = GameMgr.Instance.Championship;
		using (RequestAsync reqAsync = championship.RequestChampionShipInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			if (reqAsync.GetResult() != RequestAsync.RES_OK)
			{
				GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;
				Uimgr.HideComplete(ViewCode);
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(3105), 0);
				yield break;
			}
		}
		using (RequestAsync reqAsync = championship.RequestMatchGameList())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}

		ChampionShipData data = championship.GetChampionShipData();
		m_view.labelTitle.text = data.Title;
		m_view.labelPeriod.text = string.Format("{0:MM/dd HH:mm} ~ {1:MM/dd HH:mm}", data.StartDate, data.EndDate);
		m_matchIndexes = championship.GetListRemainMatchGamesIndex();
		m_view.gameObject.SetActive(true);
		m_view.dragPanel.Init2(m_matchIndexes.Length, SetCell, Act_Cell);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if (!m_view.gameObject.activeSelf) return;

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
	}

	public override void Back()
	{
		Act(m_view.btnClose);
	}
}
