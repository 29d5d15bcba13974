/*
 * Drives the raid info popup. ShowView stores a raid ID and asks Uimgr to open the screen.
 * ShowRoutine then requests that raid's battle rank list, and SetData fills the labels, sets a
 * countdown target and builds the rank list cells. Update turns the countdown into an hour and
 * minute label each frame, but rewrites it only when one of those changes. The close button and
 * Back both hide the screen through Uimgr.
 */
using System;
using System.Collections;
using UnityEngine;

public class UI2_RaidInfoViewController : MonoUI2, UI2_Move
{
	public UI2_RaidInfoView m_view;
	/// <summary>
	/// Set by ShowView, then read by ShowRoutine and UIRefresh.
	/// </summary>
	private long m_raidID;

	/// <summary>
	/// The last hour and minute written to the label, kept so that unchanged values skip the text
	/// formatting.
	/// </summary>
	private int cachMin;
	private int cachHour;

	public override void Init()
	{
		this.ViewCode = UI2_ViewCode.RaidInfo;

		UIEventListener.Get(m_view.btnClose).onClick = Act;
        m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf
	{
		get
		{
			return m_view.gameObject.activeSelf;
		}
	}

	private void Act(GameObject g)
	{
		// Clicks are ignored until ShowRoutine enables input, and after Hide disables it.
		if (false == IsActiveAble) return;

		if (g == m_view.btnClose)
		{
            Uimgr.HideUI(this.ViewCode, false);
		}
	}

	public void ShowView(long raidID)
	{
		// The ID is stored before ShowUI so it is in place for the later reads in ShowRoutine and
		// UIRefresh.
		m_raidID = raidID;
		Uimgr.ShowUI(this.ViewCode, null);
	}

	/// <summary>
	/// An unknown raid ID hides the screen straight away. The player's own rank entry may be
	/// missing, in which case the rank is treated as 0.
	/// </summary>
	private void SetData(long raidID)
	{
		RaidInfo info = GameMgr.Instance.Raid.GetRaidInfoWithID(raidID);
		RankListData data = GameMgr.Instance.Raid.GetRankDataWithAccID(GameMgr.Instance.Player.AccID);

        if ( info == null )
        {
            Uimgr.HideUI(this.ViewCode, false);
            return;
        }

		FishBaseData fData;
		int iconCode = 0;
		int raidCode = info.RaidCode;
		RaidData rData = GameMgr.Instance.Database.FindData<RaidData>(raidCode);

		// Raid type 0 uses the friend fish and icon; any other type uses the guild fields.
		if (info.RaidType == 0)
		{
			fData = GameMgr.Instance.Database.FindData<FishBaseData>(rData.GetAttribute(RaidData.eInt.Friend_FishCode));
			iconCode = rData.GetAttribute(RaidData.eInt.Friend_IconCode_Big);
		}
		else
		{
			fData = GameMgr.Instance.Database.FindData<FishBaseData>(rData.GetAttribute(RaidData.eInt.Guild_FishCode));
			iconCode = rData.GetAttribute(RaidData.eInt.Guild_Icon_Big);
		}

		int countUser = GameMgr.Instance.Raid.GetCountRankList();
		int fishLevel = info.RaidLevel;
		string fishName = fData.GetTextData();
		string userName = info.FinderNickname;
		int maxHp = info.MaxHP;
		int remainHP = info.CurrentHP;
		int count = info.MyBattleCount;

		int damage = info.MytotalDamage;
		int rank = (data == null) ? 0 : data.m_rank;
		int state = info.State;
		int result = info.RaidResult;
	
		// The target is an absolute time in seconds since 1970, the same scale Update compares
		// against. In state 1 it is the start plus battle time, for example 1000 + 3600 = 4600. In
		// any other state it is the end plus reward and rank time.
		if ( state == 1 )
		{
			this.SetTime(info.StartRaidTime + Define.RAID_BATTLETIME);
		}
		else
		{
			this.SetTime(info.EndRaidTime + Define.RAID_REWARDTIME + Define.RAID_RANKTIME);
		}

		m_view.iconFishIcon.SetIcon(iconCode);
		m_view.labelFishLevel.text = string.Format("Lv{0}", fishLevel.ToString());
		m_view.labelUserCount.text = string.Format(SYSMgr_Localize.GetText(2053), countUser.ToString());
		m_view.labelFishname.text = fishName;
		m_view.labelNickname.text = userName;
		m_view.labelRemainHP.text = string.Format("{0}/{1}", remainHP.ToString(), maxHp.ToString());
		// The float casts keep the fraction from truncating, so 500 of 1000 gives 0.5.
		m_view.sliderRemainHP.Set((float)remainHP / (float)maxHp, true);

		m_view.labelBattleCount.text = string.Format("{0}", count.ToString());
		// A rank of 0 means no entry and shows "-".
		m_view.labelRank.text = (rank == 0) ? "-" : string.Format(SYSMgr_Localize.GetText(2029), rank.ToString());
		m_view.labelTotalDmg.text = damage.ToString();

		this.MakeCell();
	}

	/// <summary>
	/// Initializes the drag panel with the rank list count, with SetCell filling each row by its
	/// index.
	/// </summary>
	private void MakeCell()
	{
		int countList = GameMgr.Instance.Raid.GetCountRankList();
		m_view.dragPanel.Init2(countList, this.SetCell, Act_Cell);
	}

	/// <summary>
	/// Fills a row from the index-th rank entry, showing its score as damage formatted as points.
	/// </summary>
	private void SetCell(GameObject item, int index)
	{
		UI2_RankListCellViewControlloer cell = item.GetComponent<UI2_RankListCellViewControlloer>();
		cell.CellIndex = index;

		RankListData data = GameMgr.Instance.Raid.GetRankDataWithIndex(index);
		int rank = data.m_rank;
		string name = data.m_nickname;
		long damage = data.m_score;

		DefineEnum.eRecordType type = DefineEnum.eRecordType.POINT;

		cell.View.SetViewData(rank, name, data.m_level, damage, (int)type);
	}

	private void Act_Cell(int cellindex, int code)
	{

	}

	private long m_timeSec;

	public void SetTime(long t)
	{
		m_timeSec = t;
	}

	/// <summary>
	/// The remaining time is the target minus now, and 0 or less shows "-". For example, 3725
	/// seconds left is 1 hour 2 minutes and uses the hour-and-minute text, while anything under an
	/// hour uses the minute-only text.
	/// </summary>
	private void Update()
	{
		long curTime = Define.GetCurrentTimeTotalSecondBy1970();
     
	    curTime = m_timeSec - curTime;

		if ( curTime <= 0 )
		{
			m_view.labelRemainTime.text = "-";
			return;
		}
		TimeSpan _timeSpan = TimeSpan.FromSeconds(curTime);
		bool refresh = false;
		if (cachHour != _timeSpan.Hours)
		{
			cachHour = _timeSpan.Hours;
			refresh = true;
		}
		if (cachMin != _timeSpan.Minutes)
		{
			cachMin = _timeSpan.Minutes;
			refresh = true;
		}

		if (refresh == true)
		{
			if (cachHour == 0)
			{
				m_view.labelRemainTime.text = string.Format(SYSMgr_Localize.GetText(2052), cachMin.ToString());
			}
			else
			{
				m_view.labelRemainTime.text = string.Format(SYSMgr_Localize.GetText(2051), cachHour.ToString(), cachMin.ToString());
			}
		}
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf) return;
		StartCoroutine(ShowRoutine());
	}

	/// <summary>
	/// Awaits the rank list request, then fills the data, plays the opening animation and enables
	/// input.
	/// </summary>
	private IEnumerator ShowRoutine()
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidBattleRankList(m_raidID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);

			int reqResult = reqAsync.GetResult();

			if (reqResult == 1)
			{

			}
		}

		this.SetData(m_raidID);

		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	/// <summary>
	/// Does nothing if already hidden; otherwise it blocks input and plays the reverse animation,
	/// and DeActive finishes the hide.
	/// </summary>
	public void Hide()
	{
		if (!m_view.gameObject.activeSelf) return;

		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(this.ViewCode);
	}

	/// <summary>
	/// Re-reads everything for the same raid ID, including the countdown target and the rank cells.
	/// </summary>
	public override void UIRefresh()
	{
		this.SetData(m_raidID);
	}

    /// <summary>
    /// Goes through the close button path, so it is also ignored while input is disabled.
    /// </summary>
    public override void Back()
	{
        Act( this.m_view.btnClose);
	}
}
