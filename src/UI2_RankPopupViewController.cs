/*
 * Shows a rank menu whose four buttons share one click handler, which compares the clicked object
 * with each button. The raid and racing buttons set GameMgr.Instance.StageCode before opening
 * their ranking view. The versus button leaves the stage code as it is. Close resets the stage
 * code to 0 and hides the popup, and Back reuses this close path.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds button references set in the inspector; the controller registers Act on each of them in
/// buttonInit.
/// </summary>
public class UI2_RankPopupView : MonoBehaviour
{
	public GameObject _btnClose;
	public GameObject _btnRaidRank;
	public GameObject _btnRaceRank;
	public GameObject _btnVsRank;
}


public class UI2_RankPopupViewController : MonoUI2, UI2_Move
{
	[SerializeField]
	private UI2_RankPopupView m_view;
	
	#region >>>> UI2Move_Controller <<<<
	public override void Init()
	{
		ViewCode = UI2_ViewCode.RankList;

		buttonInit();
		
		m_view.gameObject.SetActive(false);
	}

	private void buttonInit()
	{
		UIEventListener.Get(m_view._btnClose).onClick = Act;
		UIEventListener.Get(m_view._btnRaidRank).onClick = Act;
		UIEventListener.Get(m_view._btnRaceRank).onClick = Act;
		UIEventListener.Get(m_view._btnVsRank).onClick = Act;
	}

	public override bool ViewActiveSelf { get { return m_view.gameObject.activeSelf; } }

	/// <summary>
	/// Ignored until Show sets IsActiveAble and again once Hide starts; an object that matches no
	/// button does nothing.
	/// </summary>
	private void Act(GameObject g)
	{
		if (IsActiveAble == false)
			return;
		
		if (g == m_view._btnClose)
			Act_Close();
		else if(g == m_view._btnRaidRank)
			Act_RaidRank();
		else if(g == m_view._btnRaceRank)
			Act_RaceRank();
		else if(g == m_view._btnVsRank)
			Act_VsRank();
	}

	private void Act_Close()
	{
		GameMgr.Instance.StageCode = 0;
		Uimgr.HideUI(this.ViewCode,false);
	}

	private void Act_RaidRank()
	{
		GameMgr.Instance.StageCode = SYSMgr_Rank.RAIDSTAGECODE;   // 레이드 랭킹용 스테이지코드
		Uimgr.ShowUI(UI2_ViewCode.Rank_Raid, null);
	}
	
	private void Act_RaceRank()
	{
		// Racing ranks use the first racing stage code.
		GameMgr.Instance.StageCode = GameMgr.Instance.Stage.GetRacingStageCode(0);
		Uimgr.ShowUI(UI2_ViewCode.RANK_RACING, null);
	}

	private void Act_VsRank()
	{
		Uimgr.ShowUI(UI2_ViewCode.RANK_VSMODE, null);
	}

	#endregion

	public void Show()
	{
		if (m_view.gameObject.activeSelf == true)
			return ;
		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if (m_view.gameObject.activeSelf == false)
			return ;
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	/// <summary>
	/// Runs when the closing animation ends: it notifies the UI manager, then hides the view.
	/// </summary>
	private void DeActive(ActiveAnimation anim)
	{
		Uimgr.HideComplete(ViewCode);
		m_view.gameObject.SetActive(false);
	}
	
	public override void UIRefresh()
	{
		
	}

	public override void Back()
	{
		Act(m_view._btnClose);
	}
}
