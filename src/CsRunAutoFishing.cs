/*
 * Toggles the scene-wide auto-fishing flag from one button. Pressing while it is off turns it on
 * directly. Pressing while it is on freezes time with timeScale 0 and opens a confirmation popup.
 * Both popup actions restore timeScale 1, and ReleaseAutoMode also clears the flag and the button
 * selection.
 */
using UnityEngine;
using System;

public class CsRunAutoFishing : MonoBehaviour
{	
	#region 멤버

	public GameObject m_btnAuto;
	
	CsNoteManager m_noteMgr;
	
	#endregion
	
	private void Awake()
	{
		// The handler is registered once, in Awake, so repeated enables do not stack it.
		UIEventListener.Get(m_btnAuto).onPress = OnPressed;
	}
	
	private void OnEnable()
	{
		if ( m_noteMgr == null )
		{
			m_noteMgr = FishingSceneController.Instance.o_NoteMgr.GetComponent<CsNoteManager>();
		}
		
		if ( FishingSceneController.Instance.AutoFishing == false )
		{
			gameObject.SetActive( false );
		}
		
		// Selection index 1 shows on and 0 shows off, mirroring the flag.
		m_btnAuto.GetComponent<UIObjectSelect>().SetSelect(FishingSceneController.Instance.AutoFishing ? 1 : 0);
	}
	
	private void SetValue(int value)
	{
		
	}
	
	private void OnPressed(GameObject g, bool state)
	{
		// Only the press-down event acts; the release is ignored.
		if(state)
		{
			if(FishingSceneController.Instance.AutoFishing == true)
			{
				// Freezing time also halts the Time.time-based note timeouts while the popup is
				// open.
				Time.timeScale = 0.0f;
				
				UI_PopupMgr.CreatePopup(
					SYSMgr_Localize.GetText(1316),
					SYSMgr_Localize.GetText(1334),
					string.Empty,
					SYSMgr_Localize.GetText(1495),
					SYSMgr_Localize.GetText(1424),
					new Action(ReleaseAutoMode),
					new Action(Cancle),
					0);
			}
			else
			{
				FishingSceneController.Instance.AutoFishing = true;
				
				m_btnAuto.GetComponent<UIObjectSelect>().SetSelect(1);
			}
		}
	}
	
	private void ReleaseAutoMode()
	{
		Time.timeScale = 1.0f;
		
		FishingSceneController.Instance.AutoFishing = false;
		
		m_btnAuto.GetComponent<UIObjectSelect>().SetSelect(0);
	}
	
	private void Cancle()
	{
		Time.timeScale = 1.0f;
	}
}
