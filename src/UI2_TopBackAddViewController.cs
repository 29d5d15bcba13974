/*
 * Wires the buttons of a top bar that has a back button to their handlers. Both charge buttons
 * share one handler, and the menu and chat buttons share another; each shared handler tells its
 * buttons apart by the clicked object. Back runs an optional callback, then passes this view's
 * code to the UI manager's MovePopUI.
 */
using System;

public class UI2_TopBackAddViewController
{
	private UI2_TopStateView_AddBack	m_view;
    private UI2_ViewCode m_viewCode;

	/// <summary>
	/// Optional hook that Act_Back runs before calling MovePopUI; when it is null, Act_Back skips
	/// it.
	/// </summary>
	public Action						onBackCallback;

	public UI2_TopBackAddViewController(UI2_TopStateView_AddBack topView, UI2_ViewCode thisViewCode)
	{
		m_view					= topView;
		m_viewCode              = thisViewCode;

		// Plain assignment replaces any onClick handler already set on these buttons.
		UIEventListener.Get(m_view.BtnCashCharge).onClick				= Act_ChargeMoney;
		UIEventListener.Get(m_view.BtnGoldCharge).onClick				= Act_ChargeMoney;
		UIEventListener.Get(m_view.BtnStaminaCharge).onClick				= Act_ChargeStamina;
		UIEventListener.Get(m_view.BtnBack).onClick						= Act_Back;

		UIEventListener.Get(m_view.BtnMenu).onClick						= Act_OpenTopMenu;
		UIEventListener.Get(m_view.BtnChating).onClick					= Act_OpenTopMenu;
		UIEventListener.Get(m_view.m_btnVIp).onClick = Act_Vip;
    }

    void Act_Vip(UnityEngine.GameObject g)
    {
        UI2_UIManager.Instance.ShowUI(UI2_ViewCode.VIP, null);
    }

    public void Act_Back(UnityEngine.GameObject g)
	{
		if(onBackCallback != null)
		{
			onBackCallback();
		}

		UI2_UIManager.Instance.MovePopUI(m_viewCode);
	}

	void Act_ChargeMoney(UnityEngine.GameObject g)
	{
		// Only the gold button opens the gold charge view; the cash button, or any other sender,
		// opens the cash shop instead.
		if (g == m_view.BtnGoldCharge) {
			UI2_CashChargeViewController.eType type = UI2_CashChargeViewController.eType.GOLD;
			GameMgr.Instance.CashCharageViewController.ShowView(type);
		} else {
			GameMgr.Instance.OpenCashShop();
		}
	}

	void Act_ChargeStamina(UnityEngine.GameObject g)
	{
		GameMgr.Instance.Player.ChargeStaminaPopup();
	}

	void Act_OpenTopMenu(UnityEngine.GameObject g)
	{
		// A sender that matches neither button does nothing.
		if(g == m_view.BtnMenu)
		{
			UI2_UIManager.Instance.ShowMenu(m_viewCode);
		}
		else if(g == m_view.BtnChating)
		{
			UI2_UIManager.Instance.ShowUI(UI2_ViewCode.CHATTING_2, null);
		}
	}
}
