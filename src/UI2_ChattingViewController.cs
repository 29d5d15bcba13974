/*
 * Init prepares the chat manager and wires the close button and the input's submit. Show joins a
 * channel only while the channel number is 0, then opens the view with its animation and takes
 * input. While the view is active, Update copies the chat manager's text into the label every
 * frame, so new lines appear without a refresh call. Hide blocks input, plays the animation in
 * reverse, and only then deactivates the view and reports completion to the UI manager.
 */
using System.Collections;
using UnityEngine;

// The chat (the top bar's chat button): joins a channel the first time, shows the channel's talk and sends the player's
// messages, banned words masked (the message by the chat filter, the nickname by the name filter).
public class UI2_ChattingViewController : MonoUI2, UI2_Move
{
	[SerializeField] GameObject m_view;
	[SerializeField] GameObject m_btnClose;
	[SerializeField] UIInput m_input;
	[SerializeField] UILabel m_labelChat;
	[SerializeField] SYSMgr_Chatting m_chatting;

	public override void Init()
	{
		m_chatting.Init();
		UIEventListener.Get(m_btnClose).onClick = Act_Close;
		m_input.onSubmit = Act_Send;
		Myutility.SafeActive(m_view, false);
		this.ViewCode = UI2_ViewCode.CHATTING_2;
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	void Update()
	{
		if (m_view.activeSelf) {
			m_labelChat.text = m_chatting.ChatText.GetText();
		}
	}

	private void Act_Send(string text)
	{
		// Empty submissions are ignored, and so is any input during the open or close animation.
		if (IsActiveAble == false || string.IsNullOrEmpty(text)) {
			return;
		}

		// The field is cleared before the request is sent, so the text is gone however the request
		// ends.
		m_input.text = string.Empty;
		string nickName = SYSMgr_NameFilter.GetInstance().TargetStrToFilteredStr(GameMgr.Instance.Player.GetNickName());
		string message = SYSMgr_ChattingFilter.GetInstance().TargetStrToFilteredStr(text);
		GameMgr.Instance.RequestWait(null, m_chatting.RequestSendMessage(nickName, message));
	}

	private void Act_Close(GameObject g)
	{
		if (IsActiveAble == false) {
			return;
		}

		Uimgr.HideUI(ViewCode);
	}

	private IEnumerator ShowRoutine()
	{
		// A channel number of 0 means none has been joined yet; the view opens only after the join
		// routine ends.
		if (m_chatting.CurrentChannel == 0) {
			yield return StartCoroutine(m_chatting.InitChannelRoutin());
		}
		m_view.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	#region Base Func
	public void Show() {
		if (m_view.activeSelf) {
			return;
		}
		StartCoroutine(ShowRoutine());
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
		Act_Close(m_btnClose);
	}
	#endregion
}
