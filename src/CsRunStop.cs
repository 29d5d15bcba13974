/*
 * Pauses a run-fishing round when the stop button is pressed or when Escape is pressed with no
 * popup open. It sets the time scale to 0, pauses the background music, and shows a two-choice
 * popup. Continue resumes play. GiveUp also resumes, then reports a give-up failure to the note
 * manager.
 */
using UnityEngine;

// 런낚시 나기 버튼 
public class CsRunStop : MonoBehaviour 
{
	public GameObject m_btnStop;
	private CsNoteManager m_noteMgr;

	private void Awake()
	{
		// onPress fires on both press and release; OnPressed acts only on the press.
		UIEventListener.Get(m_btnStop).onPress	= OnPressed;
	}

	private void OnEnable()
	{
		if(m_noteMgr == null)
			m_noteMgr = FishingSceneController.Instance.o_NoteMgr.GetComponent<CsNoteManager>();
	}

	private void Update()
	{
		// Escape is ignored while any popup is listed, so the pause popup cannot be opened twice.
		if(UnityEngine.Input.GetKeyDown(KeyCode.Escape) && UI_PopupMgr.IndexList.Count == 0)
		{
			OnPressed(null, true);
		}
	}

	void OnPressed(GameObject g, bool state)
	{
		if (state == true){
			Time.timeScale = 0.0f;
			SYSMgr_Audio.Instance.PauseBGMSound();
			UI_PopupMgr.CreateReversePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1052), 
			                               string.Empty, SYSMgr_Localize.GetText(1470), SYSMgr_Localize.GetText(1051), new System.Action(GiveUp), new System.Action(Continue), 0);
		}
	}

	void Continue()
	{
		SYSMgr_Audio.Instance.PlayBGMSound();
		Time.timeScale = 1.0f;
	}

	void GiveUp()
	{
		SYSMgr_Audio.Instance.PlayBGMSound();
		Time.timeScale = 1.0f;
		// Time and music are restored before reporting game over, so whatever FishGameOver does
		// runs unpaused.
		m_noteMgr.FishGameOver((int)FishingSceneController.eFishingFail.GIVEUP);
	}

	private void SetValue(int value)
	{
	}
}
