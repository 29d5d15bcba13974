/*
 * Wires the battle top bar's buttons in the constructor: the charge buttons open the gold view,
 * the cash shop or the stamina popup, and the menu and chat buttons open the battle menu or chat.
 * m_viewCode is passed to the battle menu as the screen that called it.
 */
using UnityEngine;

// The top bar of the battle screens: charges and the battle menu.
public class UI2_TopBattleViewController
{
	private UI2_TopStateView_Battle	m_view;
	private UI2_ViewCode			m_viewCode;

	public UI2_TopBattleViewController(UI2_TopStateView_Battle topView, UI2_ViewCode viewCode)
	{
		m_view		= topView;
		m_viewCode	= viewCode;

		UIEventListener.Get(m_view.BtnCashCharge).onClick		= Act_ChargeMoney;
		UIEventListener.Get(m_view.BtnGoldCharge).onClick		= Act_ChargeMoney;
		UIEventListener.Get(m_view.BtnStaminaCharge).onClick	= Act_ChargeStamina;

		UIEventListener.Get(m_view.BtnMenu).onClick		= Act_OpenTopMenu;
		UIEventListener.Get(m_view.BtnChating).onClick	= Act_OpenTopMenu;
	}

	// The Back key in battle opens the battle menu.
	public void GoBack()
	{
		ShowBattleMenu();
	}

	void Act_ChargeMoney(GameObject g)
	{
		// The gold button opens the gold charge view, and any other button on this handler opens
		// the cash shop.
		if (g == m_view.BtnGoldCharge) {
			GameMgr.Instance.CashCharageViewController.ShowView(UI2_CashChargeViewController.eType.GOLD);
		} else {
			GameMgr.Instance.OpenCashShop();
		}
	}

	void Act_ChargeStamina(GameObject g)
	{
		GameMgr.Instance.Player.ChargeStaminaPopup();
	}

	void Act_OpenTopMenu(GameObject g)
	{
		if (g == m_view.BtnMenu)
		{
			ShowBattleMenu();
		}
		else if (g == m_view.BtnChating)
		{
			UI2_UIManager.Instance.ShowUI(UI2_ViewCode.CHATTING_2, null);
		}
	}

	void ShowBattleMenu()
	{
		// The menu is fetched first so that CallViewCode is set before it shows. If no UI2_Menu is
		// found or loaded for the code, nothing opens.
		UI2_Menu menu = UI2_UIManager.Instance.GetUIController(UI2_ViewCode.BATTLE_MENU) as UI2_Menu;
		if (menu == null)
			return;
		menu.CallViewCode = m_viewCode;
		UI2_UIManager.Instance.ShowUI(UI2_ViewCode.BATTLE_MENU);
	}
}
