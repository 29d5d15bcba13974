/*
 * Draws the options screen from a settings object. SetViewData turns six "on" marks on or off from
 * the matching flags of SYSMgr_GameSetting. The buttons are exposed read-only, so a controller can
 * register taps and tell which button was hit by comparing the tapped object.
 */
using UnityEngine;

// The options screen: a button a switch of the game's settings, each with its mark shown while the switch is on.
public class UI2_OptionView : MonoBehaviour
{
	[SerializeField] private GameObject m_btnClose;
	public GameObject BtnClose { get { return m_btnClose; } }

	[SerializeField] private GameObject m_btnBGM;
	public GameObject BtnBGM { get { return m_btnBGM; } }
	[SerializeField] private GameObject m_btnEffectSound;
	public GameObject BtnEffectSound { get { return m_btnEffectSound; } }
	[SerializeField] private GameObject m_btnGraphicQuality;
	public GameObject BtnGraphicQuality { get { return m_btnGraphicQuality; } }
	[SerializeField] private GameObject m_btnVibration;
	public GameObject BtnVibration { get { return m_btnVibration; } }
	[SerializeField] private GameObject m_btnPushAlert;
	public GameObject BtnPushAlert { get { return m_btnPushAlert; } }
	[SerializeField] private GameObject m_btnController;
	public GameObject BtnController { get { return m_btnController; } }

	[SerializeField] private GameObject m_onBGM;
	[SerializeField] private GameObject m_onEffectSound;
	[SerializeField] private GameObject m_onGraphicQuality;
	[SerializeField] private GameObject m_onVibration;
	[SerializeField] private GameObject m_onPushAlert;
	[SerializeField] private GameObject m_onController;

	/// <summary>
	/// The controller calls this on Show and after each toggle. The marks therefore follow the
	/// flags of the object that is passed in at that moment.
	/// </summary>
	public void SetViewData(SYSMgr_GameSetting setting)
	{
		// Each mark follows one flag: a true flag shows the mark and a false flag hides it.
		Myutility.SafeActive(m_onBGM, setting.BGM);
		Myutility.SafeActive(m_onEffectSound, setting.EffectSound);
		Myutility.SafeActive(m_onGraphicQuality, setting.GraphicQuality);
		Myutility.SafeActive(m_onVibration, setting.Vibration);
		Myutility.SafeActive(m_onPushAlert, setting.PushAlert);
		Myutility.SafeActive(m_onController, setting.Controller);
	}
}
