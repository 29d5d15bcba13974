/*
 * Wires the buttons of a top bar without a back button: cash, gold, stamina, mail, menu, chat and
 * VIP. Before doing anything else, each handler calls DummyController.Skip. Shared handlers pick
 * their action by comparing the clicked object with the view's buttons.
 */
using UnityEngine;

public class UI2_TopViewController
{
	private UI2_TopStateView	m_view;
	private UI2_ViewCode		m_viewCode;

	public UI2_TopViewController(UI2_TopStateView topView, UI2_ViewCode viewCode)
	{
		m_view		= topView;
		m_viewCode	= viewCode;

		UIEventListener.Get(m_view.BtnCashCharge).onClick	= Act_ChargeMoney;
		UIEventListener.Get(m_view.BtnGoldCharge).onClick	= Act_ChargeMoney;
		UIEventListener.Get(m_view.BtnStaminaCharge).onClick = Act_ChargeStamina;

		UIEventListener.Get(m_view.BtnMail).onClick		= Act_OpenTopMenu;
		UIEventListener.Get(m_view.BtnMenue).onClick	= Act_OpenTopMenu;
		UIEventListener.Get(m_view.BtnChating).onClick	= Act_OpenTopMenu;
        UIEventListener.Get(m_view.m_btnVIp).onClick = Act_Vip;
    }

    void Act_Vip(GameObject g)
    {
        // Every handler in this class calls Skip before its own action, so any top-bar click goes
        // through it first.
        GameMgr.Instance.DummyController.Skip();
        UI2_UIManager.Instance.ShowUI(UI2_ViewCode.VIP, null);
    }
    
    void Act_ChargeMoney(GameObject g)
	{
		GameMgr.Instance.DummyController.Skip();
		// Only the gold button opens the gold charge view; the cash button falls through to the
		// cash shop.
		if (g == m_view.BtnGoldCharge) {
			UI2_CashChargeViewController.eType type = UI2_CashChargeViewController.eType.GOLD;
			GameMgr.Instance.CashCharageViewController.ShowView(type);
		} else {
			GameMgr.Instance.OpenCashShop();
		}
	}

	void Act_ChargeStamina(GameObject g)
	{
		GameMgr.Instance.DummyController.Skip();
		GameMgr.Instance.Player.ChargeStaminaPopup();
	}

	void Act_OpenTopMenu(GameObject g)
	{
		GameMgr.Instance.DummyController.Skip();
		// A sender that matches none of the three buttons still triggers Skip, but opens nothing.
		if (g == m_view.BtnMail)
		{
			UI2_UIManager.Instance.ShowUI(UI2_ViewCode.MailBox, null);
		}
		else if (g == m_view.BtnMenue)
		{
			UI2_UIManager.Instance.ShowMenu(m_viewCode);
		}
		else if (g == m_view.BtnChating)
		{
			UI2_UIManager.Instance.ShowUI(UI2_ViewCode.CHATTING_2, null);
		}
	}
}
