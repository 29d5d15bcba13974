/*
 * Drives the in-battle menu. Act is the one click handler for all eight buttons and branches by
 * comparing the clicked object with each one. Fish book, inventory and shop replace the view that
 * opened the menu, which is set through CallViewCode. Mail, option and achievement open on top of
 * that view. Map-out asks for confirmation and then runs OutRoutine. Unless Act returns early, it
 * ends by hiding the menu itself. Show and Hide play the animation and toggle IsActiveAble.
 */
using DefineEnum;
using System;
using System.Collections;
using UnityEngine;

public class UI2_BattleMenuViewController : MonoUI2, UI2_Move, UI2_Menu
{
	[SerializeField]
	private UI2_BattleMenuView m_view;
	/// <summary>
	/// The view that opened this menu; it is hidden when a replacing view is chosen.
	/// </summary>
	private UI2_ViewCode m_callViewCode;

	public override void Init()
	{
		base.ViewCode = UI2_ViewCode.BATTLE_MENU;
		UIEventListener.Get(this.m_view.BtnAlmanac).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnBag).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnClose).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnMailBox).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnOption).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnQuest).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnShop).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnMapOut).onClick = new UIEventListener.VoidDelegate(this.Act);
		Myutility.SafeActive(this.m_view.gameObject, false);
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
		if (!this.IsActiveAble)
		{
			return;
		}
		// NONE is kept for close and map-out; this value only steers the comparisons below.
		UI2_ViewCode ui2_ViewCode = UI2_ViewCode.NONE;
		if (g == this.m_view.BtnClose)
		{
			ui2_ViewCode = UI2_ViewCode.NONE;
		}
		if (g == this.m_view.BtnAlmanac)
		{
			ui2_ViewCode = UI2_ViewCode.FishBook;
			// When the chosen view is already the one that opened the menu, no swap happens and
			// only the menu closes.
			if (ui2_ViewCode != this.m_callViewCode)
			{
				base.Uimgr.HideUI(this.m_callViewCode, false);
				base.Uimgr.ShowUI(ui2_ViewCode, null);
			}
		}
		if (g == this.m_view.BtnBag)
		{
			ui2_ViewCode = UI2_ViewCode.Inventory;
			if (ui2_ViewCode != this.m_callViewCode)
			{
				// When IsCostumeResourceLoad(null) returns true, Act returns here without
				// switching views and without hiding the menu.
				if (GameMgr.Instance.IsCostumeResourceLoad(null))
				{
					return;
				}
				base.Uimgr.HideUI(this.m_callViewCode, false);
				base.Uimgr.ShowUI(ui2_ViewCode, null);
			}
		}
		if (g == this.m_view.BtnMailBox)
		{
			ui2_ViewCode = UI2_ViewCode.MailBox;
			base.Uimgr.ShowUI(ui2_ViewCode, null);
		}
		if (g == this.m_view.BtnOption)
		{
			ui2_ViewCode = UI2_ViewCode.OPTION;
			base.Uimgr.ShowUI(ui2_ViewCode, null);
		}
		if (g == this.m_view.BtnQuest)
		{
			ui2_ViewCode = UI2_ViewCode.ACHIEVEMENT;
			base.Uimgr.ShowUI(ui2_ViewCode, null);
		}
		if (g == this.m_view.BtnShop)
		{
			ui2_ViewCode = UI2_ViewCode.Shop_Lounge;
			if (ui2_ViewCode != this.m_callViewCode)
			{
				if (GameMgr.Instance.IsCostumeResourceLoad(null))
				{
					return;
				}
				base.Uimgr.HideUI(this.m_callViewCode, false);
				base.Uimgr.ShowUI(ui2_ViewCode, null);
			}
		}
		if (g == this.m_view.BtnMapOut)
		{
			ui2_ViewCode = UI2_ViewCode.NONE;
			// The confirm callback starts OutRoutine as a task with ActComplete as its completion
			// action. The menu is hidden right away below, whether or not the player confirms.
			UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5099), string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), delegate
			{
				TaskCoroutine.StartCoroutine(this, new Action<int>(base.ActComplete), this.OutRoutine());
			}, null, 0);
		}
		base.Uimgr.HideUI(base.ViewCode, false);
	}

	private IEnumerator OutRoutine()
	{
		// In versus modes the out-game request is sent and its network reply awaited before the
		// scene is left.
		if (GameMgr.Instance.GameMode == eGameMode.VSMODE_MATCHING || GameMgr.Instance.GameMode == eGameMode.VSMODE_FRIEND)
		{
			using (RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestVSModeOutGame())
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				reqAsync.GetResult();
			}
		}
		// Treasure mode ends through its own scene controller; every other mode goes back to the
		// lounge.
		if (GameMgr.Instance.GameMode == eGameMode.TREASURE)
		{
			TreasureModeSceneController.Instance.SuccessTreasureMode();
		}
		else
		{
			FishingSceneController.Instance.GoLounge();
		}
		yield break;
	}

	public void Show()
	{
		if (this.m_view.gameObject.activeSelf)
		{
			return;
		}
		this.m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Forward);
		this.IsActiveAble = true;
	}

	public void Hide()
	{
		if (!this.m_view.gameObject.activeSelf)
		{
			return;
		}
		this.IsActiveAble = false;
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Reverse, new ActiveAnimation.OnFinished(this.DeActive));
	}

	private void DeActive(ActiveAnimation anim)
	{
		this.m_view.gameObject.SetActive(false);
		base.Uimgr.HideComplete(base.ViewCode);
	}

	public UI2_ViewCode CallViewCode
	{
		set
		{
			this.m_callViewCode = value;
		}
	}

	/// <summary>
	/// The menu shows no data, so there is nothing to refresh.
	/// </summary>
	public override void UIRefresh()
	{
	}

	public override void Back()
	{
		// Back goes through the close button path.
		this.Act(this.m_view.BtnClose);
	}
}
