/*
 * Holds the widgets of a boat-mode battle screen as serialized references: top state views,
 * resource counters, return and salvage-mode buttons, a minimap, a joypad, and left and right buff
 * buttons with rate sprites and count labels. Init sets up only topView and each arrResource
 * entry, so every element of that array must be assigned.
 */
using UnityEngine;

public class UI2_TMBoatModeView : UI2_View
{
	public UI2_TopStateView_Battle				originTopView;
	public UI2_TMTopAddStateView				topView;
	public UI2_TMResource[]						arrResource;
	public GameObject							btnReturn;	
	public GameObject							btnChangeSalvageModeLeft;
	public GameObject							btnChangeSalvageModeRight;
	public UI_CircleNavigation					minimap;
	public JoyPad.UI_Joypad						gear;
	public GameObject[]							btnBuffButtonsLeft;
	public GameObject[]							btnBuffButtonsRight;
	public UISprite[]							m_sliderBuffRatesLeft;
	public UILabel[]							m_KeepCountLeft;
	public UISprite[]							m_sliderBuffRatesRight;
	public UILabel[]							m_KeepCountRight;
	public UISprite[]							m_sliderBuffRates;
	public UILabel[]							m_KeepCount;	
	public GameObject							m_SpeedLeft;
	public GameObject							m_SpeedRight;

	public override void Init()
	{
		topView.Init();
		for (int i = 0, count = arrResource.Length; i < count; i++)
		{
			arrResource[i].Init();
		}
	}
}
