/*
 * Controls a two-tab fish ranking popup. Tab 0 fills a friend ranking list and tab 1 a world
 * ranking list from GameMgr.Instance.FishBook. Init wires each tab to Act_Tab, builds the tab
 * controller and hides the view. ShowView must then store the fish code and pick the starting tab
 * before asking the UI manager to show the view. Show and Hide play the view animation forward or
 * in reverse, IsActiveAble gates clicks, and DeActive reports HideComplete once the reverse
 * animation ends.
 */
using UnityEngine;

public class UI2_BattleFishRankViewController : MonoUI2, UI2_Move
{
	[SerializeField]
	private UI2_BattleFishRankView m_view;
	private UI2_GeneralTabViewController m_tabViewController;
	/// <summary>
	/// Fish code from the last ShowView call; the tab fills read it to decide whether the rank-up
	/// image is shown.
	/// </summary>
	private int m_fishCode;


	public override void Init()
	{
		// Every tab reports its selection index to Act_Tab, so the order of TabList decides which
		// list each tab shows.
		for (int i = 0; i < this.m_view.TabList.Length; i++)
		{
			this.m_view.TabList[i].ActionFunction = Act_Tab;
		}
		this.m_tabViewController = new UI2_GeneralTabViewController(this.m_view.TabList);
		UIEventListener.Get(this.m_view.BtnClose).onClick = new UIEventListener.VoidDelegate(this.Act);
		Myutility.SafeActive(this.m_view.gameObject, false);
		base.ViewCode = UI2_ViewCode.RANK_FISH;
	}

	public override bool ViewActiveSelf
	{
		get
		{
			return this.m_view.gameObject.activeSelf;
		}
	}

	private void Act(GameObject g)
	{
		// Clicks are ignored while hidden or while the hide animation runs, because Hide clears
		// IsActiveAble before playing it.
		if (!this.IsActiveAble)
		{
			return;
		}
		base.Uimgr.HideUI(base.ViewCode, false);
	}

	public void ShowView(int fishCode)
	{
		this.m_fishCode = fishCode;
		// Opens on the friend tab when the friend rank-up event holds for this fish, otherwise on
		// the world tab.
		if (GameMgr.Instance.FishBook.IsFishFriendRankUpEvent(fishCode))
		{
			this.m_tabViewController.Act_Tab(0);
		}
		else
		{
			this.m_tabViewController.Act_Tab(1);
		}
		base.Uimgr.ShowUI(base.ViewCode, null);
	}

	private void Act_Tab(int select)
	{
		// Only 0 selects the friend list; any other value falls to the world list.
		if (select == 0)
		{
			this.Act_FreindRank();
		}
		else
		{
			this.Act_WorldRank();
		}
	}

	private void Act_FreindRank()
	{
		UI2_BattleFishRank_FriendTabView component = this.m_view.TabList[0].View.GetComponent<UI2_BattleFishRank_FriendTabView>();
		// One row per slot in the tab's RankList, each filled from the FishBook entry at the same
		// index, so the view's slot count sets how many entries are shown.
		for (int i = 0; i < component.RankList.Length; i++)
		{
			FishRankStruct friendFishRankData = GameMgr.Instance.FishBook.GetFriendFishRankData(i);
			component.RankList[i].SetViewData(friendFishRankData.NickName, friendFishRankData.Date, friendFishRankData.Length, friendFishRankData.Weight);
			component.RankList[i].SetProfileImange(ProfileImangeManager.GetProfileImgUrl(friendFishRankData.AccID));
		}
		component.ObjectIamge.SetActive(GameMgr.Instance.FishBook.IsFishFriendRankUpEvent(this.m_fishCode));
	}

	private void Act_WorldRank()
	{
		UI2_BattleFishRank_WorldTabView component = this.m_view.TabList[1].View.GetComponent<UI2_BattleFishRank_WorldTabView>();
		for (int i = 0; i < component.RankList.Length; i++)
		{
			FishRankStruct worldFishRankData = GameMgr.Instance.FishBook.GetWorldFishRankData(i);
			component.RankList[i].SetViewData(worldFishRankData.NickName, worldFishRankData.Date, worldFishRankData.Length, worldFishRankData.Weight);
			component.RankList[i].SetProfileImange(ProfileImangeManager.GetProfileImgUrl(worldFishRankData.AccID));
		}
		component.ObjectIamge.SetActive(GameMgr.Instance.FishBook.IsFishWorldRankUpEvent(this.m_fishCode));
	}

	public void Show()
	{
		if (this.m_view.gameObject.activeSelf)
		{
			return;
		}
		this.m_view.gameObject.SetActive(true);
		// The rank-up sound plays from Active only after the opening animation finishes.
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Forward, new ActiveAnimation.OnFinished(this.Active));
		this.IsActiveAble = true;
	}

	private void Active(ActiveAnimation anim)
	{
		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.RANK_UP), base.gameObject.GetInstanceID());
	}

	public void Hide()
	{
		if (!this.m_view.gameObject.activeSelf)
		{
			return;
		}
		// Input is disabled before the reverse animation starts, so Act returns early for clicks
		// made while the view closes.
		this.IsActiveAble = false;
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Reverse, new ActiveAnimation.OnFinished(this.DeActive));
	}

	private void DeActive(ActiveAnimation anim)
	{
		this.m_view.gameObject.SetActive(false);
		base.Uimgr.HideComplete(base.ViewCode);
	}

	public override void UIRefresh()
	{
		// Redraws whichever tab is selected so it picks up fresh rank data.
		this.Act_Tab(this.m_tabViewController.CurrentSelected);
	}

	public override void Back()
	{
		// Back goes through the close button path, including the IsActiveAble check.
		this.Act(this.m_view.BtnClose);
	}
}
