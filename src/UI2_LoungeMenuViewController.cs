/*
 * Runs the lounge menu popup. Init routes every button of UI2_LoungeMenuView to Act and starts the
 * view hidden. Show and Hide play the open and close animations. Act compares the clicked object
 * with each button and asks Uimgr to hide or show views. IsActiveAble gates every click.
 * CallViewCode names the view that some actions close along with the menu.
 */
using UnityEngine;

public class UI2_LoungeMenuViewController : MonoUI2 , UI2_Move , UI2_Menu {

	[SerializeField] private UI2_LoungeMenuView m_view;
	
	private UI2_ViewCode callViewCode;
	#region Init
	public override void Init ()
	{
		ViewCode = UI2_ViewCode.LOUNGE_MENU;
		UIEventListener.Get(m_view.BtnClose).onClick = Act;
		UIEventListener.Get(m_view.BtnProfile).onClick = Act;
		UIEventListener.Get(m_view.BtnLogOut).onClick = Act;
		UIEventListener.Get(m_view.BtnExit).onClick = Act;
		UIEventListener.Get(m_view.BtnFishBook).onClick = Act;
		UIEventListener.Get(m_view.BtnAchievement).onClick = Act;
		UIEventListener.Get(m_view.BtnGameSetting).onClick = Act;
		UIEventListener.Get(m_view.Btn_Connect).onClick = Act;

		Myutility.SafeActive(m_view.gameObject , false);

	}
	#endregion
	
	#region Ac
	public override bool ViewActiveSelf {
		get { return m_view.gameObject.activeSelf; }
	}
	
	void Act(GameObject g)
	{
		// IsActiveAble is cleared when Hide starts and set again by Show. Until then, clicks and
		// Back do nothing, so no action runs while the close animation plays.
		if(IsActiveAble == false) return;
		if(g == m_view.BtnClose)
		{
			Uimgr.HideUI(ViewCode);
		}
		else if(g == m_view.BtnFishBook)
		{
			Uimgr.HideUI(ViewCode);
			Uimgr.HideUI(callViewCode);
			Uimgr.ShowUI(UI2_ViewCode.FishBook);
		}
		else if (g == m_view.BtnAchievement)
		{
			Uimgr.HideUI(ViewCode);
			Uimgr.ShowUI(UI2_ViewCode.ACHIEVEMENT);
		}
		else if(g==m_view.BtnGameSetting)
		{
			Uimgr.HideUI(ViewCode);
			Uimgr.ShowUI(UI2_ViewCode.OPTION);
		}
		else if(g == m_view.BtnProfile)
		{
			Uimgr.HideUI(ViewCode);
			// When the caller is the profile view, only the menu closes, and the profile is left
			// as it is rather than being hidden and shown again.
			if(callViewCode == UI2_ViewCode.Profile)
			{
				//예외 처리
				return;
			}
			// The visited account is set to the player's own AccID and PROFILETYPE to 0 before
			// Profile is shown.
			GameMgr.Instance.VisitUserAccID = GameMgr.Instance.Player.AccID;
			Uimgr.HideUI(callViewCode);
			
			UI2_ProfilePopupViewController.PROFILETYPE = 0;
			Uimgr.ShowUI(UI2_ViewCode.Profile);
		}
		else if(g == m_view.BtnLogOut)
		{
			// The logout steps run only inside the lambda given to CreatePopup. The menu and its
			// caller are hidden before GameMgr is reset, the game server is disconnected and the
			// login scene is loaded.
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
		else if(g==m_view.BtnExit)
		{
			// No exit happens here despite the button's name: the player's AccID is passed to
			// BRARIMEXCoupon.OpenBRARIMEXCoupone.
			BRARIMEXCoupon.OpenBRARIMEXCoupone(GameMgr.Instance.Player.AccID);
			Debug.Log("Coupone");
		}
		else if(g == m_view.Btn_Connect)
		{
			Act_Connect();
		}
	}
	void Act_Connect()
	{
		// Guests only get a message popup and never reach the web page or the ACCOUNT_BIND view.
		if (GameMgr.Instance.ILogin.IsGuest ())
		{
			UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(2000));
			return;
		}
		
		FGPlatform_WebView.OpenWebURL("http://203.0.113.10/FB/FBTest.html");
		Uimgr.ShowUI(UI2_ViewCode.ACCOUNT_BIND);
	}
	#endregion
	
	#region Show/Hide
	public void Show()
	{
		// The early return keeps the open animation from replaying on a view that is already
		// visible.
		if(m_view.gameObject.activeSelf == true) return;
		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}
	
	public void Hide()
	{
		if(m_view.gameObject.activeSelf == false) return;
		IsActiveAble = false;
		// DeActive runs when the reverse animation finishes, so the object is deactivated, and
		// Uimgr told, only after the animation.
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse ,DeActive);
	}
	
	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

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
		Act(m_view.BtnClose);
	}
}
