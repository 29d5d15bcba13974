/*
 * Show first requests the raid's battle rank list, then fills the view and plays the forward
 * animation. SetData reads the current raid from GameMgr: the fish's name, the damage stacked by
 * the note manager, the player's rank found by AccID, the HP text and slider, and the rank cells.
 * Retry runs ActRetry as a task. Exit hides the view and tells the fishing scene that the raid was
 * given up.
 */
using System.Collections;
using UnityEngine;

// The raid battle's result (FishingSceneController shows it when a raid battle is won or lost): the battle's damage,
// the raid's HP left and its ranks; retry joins the raid again for its stamina (while it lives), exit leaves the raid.
public class UI2_RaidResultViewController : MonoUI2, UI2_Move
{
	public UI2_RaidResultView m_view;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.RaidResult;

		UIEventListener.Get(m_view.btnRetry).onClick = Act;
		UIEventListener.Get(m_view.btnExit).onClick = Act;
		m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	private void Act(GameObject g)
	{
		if (IsActiveAble == false)
			return;

		if (g == m_view.btnRetry)
		{
			TaskCoroutine.StartCoroutine(this, ActComplete, ActRetry());
		}
		else if (g == m_view.btnExit)
		{
			Uimgr.HideUI(ViewCode, false);
			FishingSceneController.Instance.RunFish_RaidGiveUp();
		}
	}

	// As the raid list's join: the raid's stamina, the join, the battle count and the user info, then the battle again.
	private IEnumerator ActRetry()
	{
		RaidInfo info = GameMgr.Instance.Raid.CurrentRaid;
		// The stamina cost comes from the raid's data row, found by its raid code.
		int stamina = GameMgr.Instance.Database.FindData<RaidData>(info.RaidCode).GetAttribute(RaidData.eInt.Stamina);

		// If the player cannot pay, the routine ends before anything is spent or sent.
		if (GameMgr.Instance.Player.IsCheckingStaminaWithAddValue(-stamina) == false)
			yield break;

		// The stamina is taken before the join request goes out.
		GameMgr.Instance.Player.ProcessStaminaWithAddValue(-stamina);

		// Each of the three requests must return 1. Any other result ends the routine before the
		// next request, and the view stays open.
		using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidJoin(info.RaidID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			if (reqAsync.GetResult() != 1)
				yield break;
		}

		using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidDiscountBattleCount(info.RaidID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			if (reqAsync.GetResult() != 1)
				yield break;
		}

		using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			if (reqAsync.GetResult() != 1)
				yield break;
		}

		// The view hides and the battle restarts only after all three requests have returned 1.
		Uimgr.HideUI(ViewCode, false);
		FishingSceneController.Instance.SetRetryRaid();
	}

	private void SetData()
	{
		RaidInfo info = GameMgr.Instance.Raid.CurrentRaid;
		FishBaseData fishData = GameMgr.Instance.Database.FindData<FishBaseData>(SYSMgr_Raid.GetRaidFishCode(info.RaidCode, info.RaidType));
		RankListData my = GameMgr.Instance.Raid.GetRankDataWithAccID(GameMgr.Instance.Player.AccID);

		m_view.labelFishName.text = fishData.GetTextData();
		m_view.labelDamage.text = FishingSceneController.Instance.Cs_NoteMgr.StackDmg.ToString();
		// Shows "-" when the player has no entry in the rank list. Otherwise the rank fills
		// localized text 2029.
		m_view.labelRank.text = (my == null) ? "-" : string.Format(SYSMgr_Localize.GetText(2029), my.m_rank.ToString());
		m_view.labelRemainHP.text = string.Format("{0}/{1}", info.CurrentHP.ToString(), info.MaxHP.ToString());
		// The slider shows the share of HP left. For example, 300 of 1200 HP sets it to 0.25.
		m_view.sliderRemainHP.Set((float)info.CurrentHP / (float)info.MaxHP, true);
		// Retry is offered only while the raid still has HP.
		m_view.btnRetry.SetActive(info.CurrentHP > 0);

		// The panel gets the rank count and calls SetCell with each index it shows.
		m_view.dragPanel.Init2(GameMgr.Instance.Raid.GetCountRankList(), SetCell, Act_Cell);
	}

	private void SetCell(GameObject item, int index)
	{
		UI2_RankListCellViewControlloer cell = item.GetComponent<UI2_RankListCellViewControlloer>();
		cell.CellIndex = index;

		RankListData data = GameMgr.Instance.Raid.GetRankDataWithIndex(index);
		// Scores are drawn as POINT records.
		cell.View.SetViewData(data.m_rank, data.m_nickname, data.m_level, data.m_score, (int)DefineEnum.eRecordType.POINT);
	}

	private void Act_Cell(int cellindex, int code)
	{
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf) return;
		StartCoroutine(ShowRoutine());
	}

	private IEnumerator ShowRoutine()
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidBattleRankList(GameMgr.Instance.Raid.CurrentRaid.RaidID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			// The result is read but not checked, so SetData then uses whatever rank list the raid
			// system holds.
			reqAsync.GetResult();
		}

		SetData();

		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if (!m_view.gameObject.activeSelf) return;

		// Clearing this first makes taps during the reverse animation return early in Act.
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
		SetData();
	}

	public override void Back()
	{
	}
}
