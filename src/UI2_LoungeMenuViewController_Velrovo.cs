/*
 * Runs a second version of the lobby menu. Init calls base.Init and then finds the view and seven
 * buttons by name through GetUI instead of using a serialized view component. Every button click
 * goes to one Act handler, which hides this menu and shows or hides other views through Uimgr.
 * Show and Hide animate the view and toggle IsActiveAble, which Act checks first. The view
 * recorded through CallViewCode is closed by the FishBook, Profile and logout actions.
 */
using UnityEngine;

/// <summary>
/// UI2_ LoungeMenuViewController.
/// 로비 메뉴 관련 클래스
/// </summary>
public class UI2_LoungeMenuViewController_Velrovo : MonoUI2 , UI2_Move , UI2_Menu {

	private GameObject _view;
	private GameObject _btnClose;
	private GameObject _btnAchievement;
	private GameObject _btnFishBook;
	private GameObject _btnGameSetting;
	private GameObject _btnProfile;
	private GameObject _btnLogOut;
	private GameObject _btnExit;
	
	private UI2_ViewCode callViewCode;
	#region Init
	public override void Init ()
	{
		base.Init ();
		
		// These name strings must match the names GetUI resolves. If a lookup returns nothing, the
		// UIEventListener.Get calls below have no object to attach to.
		_view = GetUI("View");
		_btnClose = GetUI("BtnClose");
		_btnAchievement = GetUI("BtnAchievement");
		_btnFishBook = GetUI("BtnFishBook");
		_btnGameSetting = GetUI("BtnGameSetting");
		_btnProfile = GetUI("BtnProfile");
		_btnLogOut = GetUI("BtnLogOut");
		_btnExit = GetUI("BtnExit");

		UIEventListener.Get(_btnClose).onClick = Act;
		UIEventListener.Get(_btnAchievement).onClick = Act;
		UIEventListener.Get(_btnFishBook).onClick = Act;
		UIEventListener.Get(_btnGameSetting).onClick = Act;
		UIEventListener.Get(_btnProfile).onClick = Act;
		UIEventListener.Get(_btnLogOut).onClick = Act;
		UIEventListener.Get(_btnExit).onClick = Act;

		Myutility.SafeActive(_view , false);

	}
	#endregion
	
	#region Ac
	public override bool ViewActiveSelf {
		get { return _view.activeSelf; }
	}
	
	void Act(GameObject g)
	{
		// Act returns at once from the start of Hide until the next Show, and Back goes through
		// Act too, so nothing acts during the close animation.
		if(IsActiveAble == false) return;
		if(g == _btnClose)
		{
			Uimgr.HideUI(ViewCode);
		}
		else if(g == _btnFishBook)
		{
			Uimgr.HideUI(ViewCode);
			Uimgr.HideUI(callViewCode);
			Uimgr.ShowUI(UI2_ViewCode.FishBook);
		}
		else if (g == _btnAchievement)
		{
			Uimgr.HideUI(ViewCode);
			Uimgr.ShowUI(UI2_ViewCode.ACHIEVEMENT);
		}
		else if(g==_btnGameSetting)
		{
			Uimgr.HideUI(ViewCode);
			Uimgr.ShowUI(UI2_ViewCode.OPTION);
		}
		else if(g == _btnProfile)
		{
			Uimgr.HideUI(ViewCode);
			// If the menu was opened from the profile view, the profile stays open and only the
			// menu closes.
			if(callViewCode == UI2_ViewCode.Profile)
			{
				//예외 처리
				return;
			}
			// The visited account is set to the player's own AccID, and PROFILETYPE is set to 0,
			// before the Profile view is shown.
			GameMgr.Instance.VisitUserAccID = GameMgr.Instance.Player.AccID;
			Uimgr.HideUI(callViewCode);
			
			UI2_ProfilePopupViewController.PROFILETYPE = 0;
			Uimgr.ShowUI(UI2_ViewCode.Profile);
		}
		else if(g == _btnLogOut)
		{
			// The reset, logout, disconnect and scene change happen only in the lambda passed to
			// CreatePopup. The menu and its caller are hidden first.
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1194), string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424),()=>
			                        {
				Hide ();
				Uimgr.HideUI(callViewCode);
				GameMgr.Reset();
				GameMgr.Instance.LogOut();
				NetworkManager.DisConnectServer(SeverType.GAME);
				GameMgr.Instance.MoveToLoginScene();
			},null);
		}
		else if(g==_btnExit)
		{
			// In this version the Exit button opens LANGUAGE_SELECT and leaves the menu showing.
			Uimgr.ShowUI(UI2_ViewCode.LANGUAGE_SELECT);
		}
	}
	#endregion
	
	#region Show/Hide
	public void Show()
	{
		// Returning when the view is already active keeps the open animation from restarting.
		if(_view.gameObject.activeSelf == true) return;
		_view.gameObject.SetActive(true);
		ActiveAnimation.Play(_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}
	
	public void Hide()
	{
		if(_view.gameObject.activeSelf == false) return;
		IsActiveAble = false;
		ActiveAnimation.Play(_view.animation, AnimationOrTween.Direction.Reverse ,DeActive);
	}
	
	/// <summary>
	/// Called when the reverse animation ends. Here Uimgr.HideComplete runs before the view is
	/// deactivated, the opposite order to UI2_LoungeMenuViewController.
	/// </summary>
	private void DeActive(ActiveAnimation anim)
	{
		Uimgr.HideComplete(ViewCode);
		_view.gameObject.SetActive(false);
	}

	/// <summary>
	/// The property is write-only. Until it is set, callViewCode holds the default value of
	/// UI2_ViewCode.
	/// </summary>
	public UI2_ViewCode CallViewCode {
		set {
			callViewCode = value;
		}
	}
	#endregion
	public override void UIRefresh ()
	{
	}
	
	public override void Back ()

	{
		Act(_btnClose);
	}
}
