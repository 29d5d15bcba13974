/*
 * Shows one fish card that flips between its front and back. ShowCard loads the card and fish
 * rows, waits for the world record request, fills both faces, resets the card to its front, and
 * asks Uimgr to show the view. Clicking the card plays the CARDFLIP clip forward or backward
 * depending on m_isFront. Show() and Hide() animate the view and gate clicks through IsActiveAble.
 */
using UnityEngine;
using System.Collections;

public class UI2_FishCardViewController : MonoUI2, UI2_Move
{
	[SerializeField]UI2_AlmanacCardinfoView m_view;

	/// <summary>
	/// The flip clip state is cached once in Init; Act_Flip rewinds it or reverses it.
	/// </summary>
	AnimationState m_flipAni;

	bool m_isFront;

	/// <summary>
	/// Card-list index of the shown card, so UIRefresh can show it again.
	/// </summary>
	private int _cardIndex;

	public override void Init()
	{
		UIEventListener.Get(m_view.BtnClose).onClick = Act;
		UIEventListener.Get(m_view.BtnCard).onClick = Act;

		m_flipAni = m_view.BtnCard.animation["CARDFLIP"];

		Myutility.SafeActive(m_view.gameObject, false);

		ViewCode = UI2_ViewCode.FISHCARD;
	}

	public override bool ViewActiveSelf{
		get{ return m_view.gameObject.activeSelf;}
	}

	#region Card
	/// <summary>
	/// One click handler for both buttons; clicks are ignored until Show() has set IsActiveAble.
	/// </summary>
	private void Act(GameObject g)
	{
		if (IsActiveAble == false)
			return;

		if (g == m_view.BtnClose)
		{
			Act_Close (g);
		}
		else if (g == m_view.BtnCard)
		{
			Act_Flip (g);
		}
	}
	
	private void Act_Close(GameObject g)
	{
		Uimgr.HideUI (ViewCode);
	}
	
	private void Act_Flip(GameObject g)
	{
		// From the front, the clip plays from its start at speed 1. From the back, it starts at
		// its end with speed -1, so it plays in reverse.
		if (m_isFront)
		{
			m_flipAni.normalizedTime = 0;
			m_flipAni.speed = 1;
			m_view.BtnCard.animation.Play();
		}
		else
		{
			m_flipAni.normalizedTime = 1;
			m_flipAni.speed = -1;
			m_view.BtnCard.animation.Play();
		}

		m_isFront = !m_isFront;
	}
	
	/// <summary>
	/// cardIncdex is a card-list index. The world record request finishes before rank 0 is read, so
	/// the back shows whatever that request left.
	/// </summary>
	public IEnumerator ShowCard(int cardIncdex)
	{
		_cardIndex = cardIncdex;
		
		FishData info = GameMgr.Instance.FishBook.FindAlmanacCardByCardListIndex(cardIncdex);
		FishBaseData fishInfo = GameMgr.Instance.Database.FindData<FishBaseData> (info.fishBasecode);

		// The using block disposes of the request once the wait is over.
		using( RequestAsync reqAsync = GameMgr.Instance.FishBook.RequestWorldRecordList(info.fishBasecode))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			if (reqResult != (int)NetworkManager.eResult.SUCCESS )
			{
			}
		}

		FishRankStruct topRank = GameMgr.Instance.FishBook.GetWorldFishRankData (0);

		// The step text looked up for this card is passed to the back as its last argument.
		StepData stage = GameMgr.Instance.FishBook.FindStepDataByMyAlmanacIndex(cardIncdex);
		TextData textData2 = GameMgr.Instance.Database.FindData<TextData> (stage.GetAttribute (StepData.eInt.TextCode));
		string t_detailstr = textData2.GetAttribute(TextData.eStr.Text1);

		
		int iconCode = fishInfo.GetAttribute (FishBaseData.eInt.IconCode);
		int grade =  info.grade;
		int number = cardIncdex+1;
		string fishName = fishInfo.GetTextData();
		// GetPoint is an unsigned attribute, cast to int for display.
		int generateGold = (int)fishInfo.GetAttribute(FishBaseData.eUInt.GetPoint);
		int Level = fishInfo.GetAttribute(FishBaseData.eInt.Level);
		int taste = fishInfo.GetAttribute(FishBaseData.eInt.Taste);
		int species = fishInfo.GetAttribute(FishBaseData.eInt.Species);

		UI2_FishCardFront cardFront = m_view.CardFront.GetComponent<UI2_FishCardFront>();
		cardFront.SetViewData (Level, iconCode, grade, fishName, false);
		cardFront.SetAddInfo(taste);

		UI2_FishCardBack cardInfo = m_view.CardBack.GetComponent<UI2_FishCardBack>();
		cardInfo.SetViewData (fishName, info.length, info.weight, generateGold, topRank, t_detailstr);
		
		// Taste and species codes are turned into text codes by Define and then localized.
		cardInfo.SetAddFishData( taste, SYSMgr_Localize.GetText(Define.GetTextCodeTheTaste(taste)),  SYSMgr_Localize.GetText(Define.GetTextCodeTheSpecies(species)));

		// Each ShowCard resets the card to its front: the rotation is cleared, the front parent is
		// turned on and the back parent is turned off.
		m_isFront = true;

		Transform pos = m_view.CardFront.transform.parent;
		pos.localRotation = Quaternion.identity;

		pos.gameObject.SetActive(m_isFront);
		m_view.CardBack.transform.parent.gameObject.SetActive(!m_isFront);

		Uimgr.ShowUI (ViewCode);
	}

	#endregion



	public void Show()
	{
		if (m_view.gameObject.activeSelf)
			return;

		Myutility.SafeActive(m_view.gameObject, true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}
	public void Hide ()
	{
		if (m_view.gameObject.activeSelf == false)
			return;

		IsActiveAble = false;
		ActiveAnimation.Play (m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}
	private void DeActive (ActiveAnimation anim)
	{
		Myutility.SafeActive(m_view.gameObject, false);
		Uimgr.HideComplete (ViewCode);
	}


	public override void UIRefresh ()
	{
		// A refresh runs ShowCard again, which repeats the world record request.
		StartCoroutine( ShowCard(_cardIndex));
	}

	public override void Back ()
	{
		// Goes through Act, so the IsActiveAble gate applies.
		Act (m_view.BtnClose);
	}
}
