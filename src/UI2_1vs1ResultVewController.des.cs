/*
 * Controls the one-on-one result screen. Show reads the outcome from the vs-mode manager and fills
 * the effect and detail views. It then shows the effect at once and the detail panel two seconds
 * later. The OK button or Back sends an out-game request and then asks Uimgr to hide the view.
 * When the reverse animation ends, both views are turned off, completion is reported and the scene
 * moves to the lounge.
 */
using UnityEngine;
using System.Collections;

public class UI2_1vs1ResultVewController : MonoUI2, UI2_Move
{
	[SerializeField] UI2_1vs1ResultEffectView m_effectView = null;
	[SerializeField] UI2_1vs1ResultView m_view = null;


	public override void Init()
	{
		ViewCode = UI2_ViewCode.VSMODEResult;

		UIEventListener.Get(m_view.BtnOK).onClick = Act; 
		Myutility.SafeActive(m_view.gameObject,false);
		Myutility.SafeActive(m_effectView.gameObject,false);
	}

	public override bool ViewActiveSelf
	{
		get{ return m_view.gameObject.activeSelf;}
	}

	void Act(GameObject g)
	{
		// IsActiveAble is only set at the end of ShowRoutine, so OK and Back do nothing during the
		// two-second effect.
		if(!IsActiveAble)
			return;

		StartCoroutine(OutGameRoutine());
	}

	IEnumerator OutGameRoutine()
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestVSModeOutGame())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			
			if (reqResult != NetworkManager.eResult.SUCCESS.GetHashCode())
			{

			}
		}

		Uimgr.HideUI(ViewCode,false);
	}

	void SetData()
	{
		DefineEnum.eVSMODEWINSTATE state = GameMgr.Instance.Vsmode.VSResult;
		m_effectView.SetViewData(state);
		
		// On a loss the player entries are passed in reverse order (1, then 0). Otherwise the
		// order is 0, then 1, with the flag true only for a draw.
		if(state == DefineEnum.eVSMODEWINSTATE.LOSE)
		{
			m_view.SetViewData(false, GameMgr.Instance.Vsmode.GetVSDataByPlayer(1),GameMgr.Instance.Vsmode.GetVSDataByPlayer(0));
		}
		else
		{
			m_view.SetViewData(state == DefineEnum.eVSMODEWINSTATE.Draw ? true : false, GameMgr.Instance.Vsmode.GetVSDataByPlayer(0),GameMgr.Instance.Vsmode.GetVSDataByPlayer(1));
		}
	}


	public void Show()
	{
		if(m_view.gameObject.activeSelf)
		{return;}

		SetData();

		StartCoroutine(ShowRoutine());
	}

	IEnumerator ShowRoutine()
	{
		m_effectView.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if( !m_view.gameObject.activeSelf )
		{return;}
		
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	
	void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		m_effectView.gameObject.SetActive(false);
		
		Uimgr.HideComplete(ViewCode);
		FishingSceneController.Instance.GoLounge();
	}

	public override void UIRefresh()
	{
		SetData();
	}

	public override void Back()
	{
		Act(m_view.BtnOK);
	}
}
