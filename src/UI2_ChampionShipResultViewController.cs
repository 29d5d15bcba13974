using System.Collections;
using UnityEngine;

// The championship's results (UI2_ViewCode.CHAMP_RESULT, the championship screen's results button): the match games over (their
// results final a minute after their end), the latest first, btnPrev and btnNext to the one before or after it; each with its
// ranks from the server (rank, nickname, level, record: the first RANKCOUNT), the player's own rank and record ("-": none) and
// its rewards by rank (the rank reward view). With no match game over the game says so.
public class UI2_ChampionShipResultViewController : MonoUI2, UI2_Move
{
	private const int MINOFFSET = 1;
	private const int RANKCOUNT = 100;

	[SerializeField] private UI2_ChampionShipResultView m_view;
	public UI2_RankRewardViewController m_rewardViewController;
	private int[] m_matchIndexes = new int[0];
	private int m_page;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.CHAMP_RESULT;
		foreach (GameObject btn in new[] { m_view.btnPrev, m_view.btnNext, m_view.btnReward, m_view.btnClose })
			UIEventListener.Get(btn).onClick = Act;
		m_rewardViewController.Init();
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	private ChampionShipMatchGame Match
	{
		get { return GameMgr.Instance.Championship.GetMatchGameData(m_matchIndexes[m_page]); }
	}

	private void Act(GameObject g)
	{
		if (!IsActiveAble) return;

		if (g == m_view.btnPrev && m_page > 0)
		{
			m_page--;
			StartCoroutine(SetDataRoutine());
		}
		else if (g == m_view.btnNext && m_page < m_matchIndexes.Length - 1)
		{
			m_page++;
			StartCoroutine(SetDataRoutine());
		}
		else if (g == m_view.btnReward)
		{
			m_rewardViewController.ShowView(gameObject, Match.ID);
		}
		else if (g == m_view.btnClose)
		{
			Uimgr.HideUI(ViewCode, false);
		}
	}

	private IEnumerator SetDataRoutine()
	{
		IsActiveAble = false;
		SYSMgr_ChampionShip championship = GameMgr.Instance.Championship;
		ChampionShipMatchGame match = Match;
		using (RequestAsync reqAsync = championship.RequestMatchGameResultList(match.ID, MINOFFSET, RANKCOUNT))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}
		using (RequestAsync reqAsync = championship.RequestMyMatchGameResult(match.ID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			reqAsync.GetResult();
		}

		MatchGameResult mine = championship.GetMyMatchGameRankResultData();
		m_view.labelMatch.text = string.Format(SYSMgr_Localize.GetText(3104), match.MatchNumber);   // {0}경기
		m_view.labelMyRank.text = mine.Rank == 0 ? "-" : string.Format(SYSMgr_Localize.GetText(2029), mine.Rank);
		m_view.labelMyRecord.text = mine.Rank == 0 ? "-" : Define.ConvertRecordToTextByRecordType(match.RecordType, mine.Record);
		if (!m_view.gameObject.activeSelf)
		{
			m_view.gameObject.SetActive(true);
			ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		}
		m_view.dragPanel.Init2(championship.GetListMatchGameRankResult().Length, SetCell, null);
		IsActiveAble = true;
	}

	private void SetCell(GameObject item, int index)
	{
		UI2_RankListCellViewControlloer cell = item.GetComponent<UI2_RankListCellViewControlloer>();
		cell.CellIndex = index;
		MatchGameResult result = GameMgr.Instance.Championship.GetMatchGameRankResultData(index);
		cell.View.SetViewData(result.Rank, result.NickName, result.Level, result.Record, (int)Match.RecordType);
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf) return;

		m_matchIndexes = GameMgr.Instance.Championship.GetListAtLastMatchGameResultIndex();
		if (m_matchIndexes.Length == 0)
		{
			Uimgr.HideComplete(ViewCode);
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(3106), 0);   // 아직 끝난 경기가 없어요.
			return;
		}
		m_page = m_matchIndexes.Length - 1;
		StartCoroutine(SetDataRoutine());
	}

	public void Hide()
	{
		if (!m_view.gameObject.activeSelf) return;

		IsActiveAble = false;
		m_rewardViewController.Hide();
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
