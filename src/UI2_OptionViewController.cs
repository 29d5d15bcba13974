/*
 * Init binds all seven buttons to one Act handler and hides the view. Act either asks Uimgr to
 * hide this view or flips the matching flag on GameMgr's shared setting object. It then applies
 * the setting with SetGameSystem and redraws the marks. Show and Hide switch IsActiveAble around
 * the animations, and DeActive reports completion to Uimgr once the reverse animation ends.
 */
using UnityEngine;

// The options screen (from the lounge menu and the battle menu): each tap turns a switch of the game's
// settings over; SYSMgr_GameSetting applies and saves them.
public class UI2_OptionViewController : MonoUI2, UI2_Move
{
	[SerializeField] private UI2_OptionView m_view;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.OPTION;
		UIEventListener.Get(m_view.BtnClose).onClick = Act;
		UIEventListener.Get(m_view.BtnBGM).onClick = Act;
		UIEventListener.Get(m_view.BtnEffectSound).onClick = Act;
		UIEventListener.Get(m_view.BtnGraphicQuality).onClick = Act;
		UIEventListener.Get(m_view.BtnVibration).onClick = Act;
		UIEventListener.Get(m_view.BtnPushAlert).onClick = Act;
		UIEventListener.Get(m_view.BtnController).onClick = Act;

		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf {
		get { return m_view.gameObject.activeSelf; }
	}

	void Act(GameObject g)
	{
		// Taps are ignored until Show has finished and again once Hide has started.
		if(IsActiveAble == false) return;
		SYSMgr_GameSetting setting = GameMgr.Instance.GameSetting;
		if(g == m_view.BtnClose)
		{
			// Close returns at once, so SetGameSystem and the redraw are skipped.
			Uimgr.HideUI(ViewCode);
			return;
		}
		else if(g == m_view.BtnBGM) setting.BGM = !setting.BGM;
		else if(g == m_view.BtnEffectSound) setting.EffectSound = !setting.EffectSound;
		else if(g == m_view.BtnGraphicQuality) setting.GraphicQuality = !setting.GraphicQuality;
		else if(g == m_view.BtnVibration) setting.Vibration = !setting.Vibration;
		else if(g == m_view.BtnPushAlert) setting.PushAlert = !setting.PushAlert;
		else if(g == m_view.BtnController) setting.Controller = !setting.Controller;

		// After a toggle, the changed flags are applied to the game. UIRefresh then redraws the
		// marks from the same object.
		setting.SetGameSystem();
		UIRefresh();
	}

	public void Show()
	{
		// Calling Show on a visible view does nothing, so the forward animation is not replayed.
		if(m_view.gameObject.activeSelf == true) return;
		m_view.gameObject.SetActive(true);
		UIRefresh();
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if(m_view.gameObject.activeSelf == false) return;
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
		m_view.SetViewData(GameMgr.Instance.GameSetting);
	}

	public override void Back()
	{
		Act(m_view.BtnClose);
	}
}
