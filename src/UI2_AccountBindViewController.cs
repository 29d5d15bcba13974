using System.Collections;
using UnityEngine;

// The account connection (the lounge menu's connect, for an account that is not a guest): ties the account to this device's
// Facebook or Google user at the login server (SYSMgr_Account's connect requests), so that either signs in to it.
public class UI2_AccountBindViewController : MonoUI2, UI2_Move
{
	const string KEY_GOOGLE_ID = "GOOGLE_ID";
	const int TEXT_CONNECTED = 8901;   // "the account is connected"

	[SerializeField] GameObject m_view;
	[SerializeField] GameObject m_btnFacebook;
	[SerializeField] GameObject m_btnGoogle;
	[SerializeField] GameObject m_btnClose;

	public override void Init()
	{
		UIEventListener.Get(m_btnFacebook).onClick = Act;
		UIEventListener.Get(m_btnGoogle).onClick = Act;
		UIEventListener.Get(m_btnClose).onClick = Act;
		Myutility.SafeActive(m_view, false);
		this.ViewCode = UI2_ViewCode.ACCOUNT_BIND;
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	private void Act(GameObject g)
	{
		if (IsActiveAble == false) {
			return;
		}

		if (g == m_btnClose) {
			Uimgr.HideUI(ViewCode, false);
		}
		else {
			TaskCoroutine.StartCoroutine(this, ActComplete, ConnectRoutine(g == m_btnFacebook));
		}
	}

	// The login server keeps the connection; a refusal (the user already tied to another account) has shown its popup.
	private IEnumerator ConnectRoutine(bool facebook)
	{
		SYSMgr_Account account = GameMgr.Instance.Account;
		int accID = GameMgr.Instance.Player.AccID;
		IsActiveAble = false;
		using (RequestAsync reqAsync = facebook ? account.RequestFacebookConnect(accID, UI2_LoginViewController.FacebookID())
			: account.RequestGoogleConnect(accID, UI2_LoginViewController.DeviceUserID(KEY_GOOGLE_ID))) {
			yield return NetworkManager.WaitRequest(reqAsync);
			if (reqAsync.GetResult() == RequestAsync.RES_OK) {
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(TEXT_CONNECTED));
			}
		}
		IsActiveAble = true;
	}

	#region Base Func
	public void Show() {
		if (m_view.activeSelf) {
			return;
		}
		m_view.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}
	public void Hide() {
		if (!m_view.activeSelf) {
			return;
		}
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	void DeActive(ActiveAnimation anim) {
		m_view.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}
	public override void UIRefresh() {
	}

	public override void Back() {
		Act(m_btnClose);
	}
	#endregion
}
