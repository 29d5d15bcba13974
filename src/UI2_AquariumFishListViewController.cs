/*
 * ShowView keeps the screen that opened it, lists the fish of the aquarium the player is in and
 * asks Uimgr to show the view. A tapped cell asks the server to take that fish out; on success the
 * fish is removed locally, the list is rebuilt and the opening screen is told to refresh. Close
 * and Back both go through Act_Close, and taps do nothing while IsActiveAble is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The fish kept in the aquarium the player is in: a tapped fish is taken out of the aquarium.
public class UI2_AquariumFishListViewController : MonoUI2, UI2_Move
{
	[SerializeField]
	private UI2_AquariumListView m_view;

	private GameObject m_parent;
	/// <summary>
	/// Fish IDs in cell order, so a cell index picks the fish to take out; rebuilt by each
	/// SetFishList.
	/// </summary>
	private List<long> m_fishIDList = new List<long>();

	public override void Init()
	{
		ViewCode = UI2_ViewCode.FISHLIST;
		UIEventListener.Get(m_view.BtnClose).onClick = Act_Close;
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	public void ShowView(GameObject g)
	{
		m_parent = g;
		SetFishList();
		Uimgr.ShowUI(ViewCode);
	}

	private void SetFishList()
	{
		m_fishIDList.Clear();
		SYSMgr_Aquarium aquarium = GameMgr.Instance.Aquarium;
		foreach (int index in aquarium.GetListFishIndexByAquID(GameMgr.Instance.EnterAquID, 0))
			m_fishIDList.Add(aquarium.FindFishIDByIndex(index));
		m_view.DragPanel.Init2(m_fishIDList.Count, SetFishCell, Act_FishCell);
	}

	private void SetFishCell(GameObject item, int index)
	{
		UI2_AquariumFishCellViewController controller = item.GetComponent<UI2_AquariumFishCellViewController>();
		// The cell carries its index so that its tap reports which fish it shows.
		controller.CellIndex = index;
		FishData fish = GameMgr.Instance.Aquarium.FindAquariumFishByID(m_fishIDList[index]).FishData;
		FishBaseData fishBase = GameMgr.Instance.Database.FindData<FishBaseData>(fish.fishBasecode);
		controller.View.SetViewData(fishBase.GetTextData(), fishBase.GetAttribute(FishBaseData.eInt.IconCode), fish.grade, fish.length, fish.weight);
	}

	private void Act_FishCell(int cellIndex, int code)
	{
		if (IsActiveAble == false) { return; }
		StartCoroutine(TakeOutRoutine(m_fishIDList[cellIndex]));
	}

	private IEnumerator TakeOutRoutine(long fishID)
	{
		using (RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestRemoveFishInAquarium(fishID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			// On failure a network error popup shows and nothing local changes; leaving the using
			// block still disposes the request.
			if (reqAsync.GetResult() != RequestAsync.RES_OK)
			{
				UI_PopupMgr.CreateBasicNetError(null);
				yield break;
			}
		}
		GameMgr.Instance.Aquarium.RemoveFish(fishID);
		SetFishList();
		// The opener is told by message name, so any screen with a UIRefresh method updates
		// itself.
		if (m_parent != null)
			m_parent.SendMessage("UIRefresh");
	}

	private void Act_Close(GameObject g)
	{
		if (IsActiveAble == false) { return; }
		Uimgr.HideUI(ViewCode, false);
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf) { return; }
		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if (!m_view.gameObject.activeSelf) { return; }
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void UIRefresh()
	{
		SetFishList();
	}

	public override void Back()
	{
		Act_Close(m_view.BtnClose);
	}
}
