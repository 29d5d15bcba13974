/*
 * Lists the player's other aquariums in a scrolling panel and carries out the action picked on a
 * cell: entering, keeping caught fish, upgrading, setting the main aquarium, buying, or choosing a
 * move target. ShowView records the caller's GameObject and a mode. SetAquariumList then fills
 * m_aquIDList and gives the panel a cell count and two callbacks: SetAquariumCell draws each cell
 * and Act_AquariumCell handles its actions, and both index the same list. Results go back to the
 * caller by name through SendMessage ("Done", "MoveComplete", "KeepComplete", "ReShowAquarium"),
 * so ShowView must run before any cell or close action. Purchases, upgrades and main changes
 * rebuild the list so the cells show the new state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_AquariumListViewController : MonoUI2, UI2_Move
{
	[SerializeField]
	private UI2_AquariumListView m_view;

	private GameObject m_parent;
	private UI2_AquariumListCellView.UITYPE m_type;

	/// <summary>
	/// Aquarium IDs in panel order. A cell index from the panel is used directly as an index here,
	/// so the panel is re-initialised every time this list is refilled.
	/// </summary>
	private List<int> m_aquIDList;

	public override void Init ()
	{
		ViewCode = UI2_ViewCode.AQUARIUMLIST;

		UIEventListener.Get(m_view.BtnClose).onClick = Act_Close;
		m_aquIDList = new List<int>();

		// 위치 보정
		UIViewport port = Myutility.FindChildrenByPath<UIViewport>(m_view.DragPanel.gameObject, "../Camera");
		if (port != null)
		{
			port.sourceCamera = Uimgr.PopupUICaemra.camera;
		}
		// The view starts inactive; Show activates it and enables clicks.
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	private void Act_Close(GameObject g)
	{
		// Clicks are ignored while IsActiveAble is false. Hide sets it false before its closing
		// animation, so a second close during the fade does nothing.
		if(IsActiveAble == false) { return; }

		Uimgr.HideUI(ViewCode, false);

		// Only move mode tells the caller that the list closed without a choice. A completed move
		// sends "MoveComplete" from Act_AquariumCell instead.
		if(m_type == UI2_AquariumListCellView.UITYPE.MOVE)
		{
			m_parent.SendMessage("Done");
		}
	} 

	public void ShowView(GameObject g, UI2_AquariumListCellView.UITYPE type)
	{
		m_parent = g;
		m_type = type;
		SetAquariumList();

		Uimgr.ShowUI(ViewCode);
	}

	private void SetAquariumList()
	{
		if(m_aquIDList.Count != 0)
		{
			m_aquIDList.Clear();
		}
		// The aquarium currently entered (EnterAquID) is excluded, so it never appears as its own
		// entry or as a move target.
		m_aquIDList.AddRange(GameMgr.Instance.Aquarium.GetListExceptAquariumID(GameMgr.Instance.EnterAquID));

		int count = m_aquIDList.Count;

		m_view.DragPanel.Init2(count, SetAquariumCell, Act_AquariumCell);
	}

	private void SetAquariumCell(GameObject item, int index)
	{
		UI2_AquariumListCellViewController controller = item.GetComponent<UI2_AquariumListCellViewController>();
		controller.CellIndex = index;
		int aquID = m_aquIDList[index];
		MyAquairiumInfo info = GameMgr.Instance.Aquarium.FindMyAquariumInfoByID(aquID);

		AquariumData data = GameMgr.Instance.Database.FindData<AquariumData>(info.Code);

		// A non-zero State marks a locked slot, which gets the purchase layout with price and
		// required licence instead of the fish-count layout. isNeedCash is true only when the
		// code's main index equals 66, and it is passed on to the lock view.
		bool isLock = info.State != 0 ? true : false;
		bool isNeedCash = Myutility.GetMainCodeIndexByCode(info.Code) == 66 ? true : false;
		string name = data.GetTextData();
		int iconCode = data.GetAttribute(AquariumData.eInt.IconCode);
		int fishCount = GameMgr.Instance.Aquarium.GetFishCountByAquID(aquID);
		int maxCount = info.MaxCapacity;

		// isMain lets the cell mark the player's main aquarium. SetMainAquarium rebuilds the list
		// so this flag moves to the new main.
		bool isMain = aquID == GameMgr.Instance.Player.MainAquariumID ? true : false;

		if(!isLock)
		{
			controller.View.SetViewData(m_type, name, iconCode, fishCount, maxCount, isMain);
		}
		else
		{
			DefineEnum.eCashType grade;
			int price;
			int needLevel = 0;

			if(isNeedCash == true)
			{
				grade = (DefineEnum.eCashType)data.GetAttribute(AquariumData.eShort.BuyMoneyType);
				price = (int)data.GetAttribute(AquariumData.eUInt.BuyMoneyValue);
				needLevel = data.GetAttribute(AquariumData.eInt.OpenLicence);
			}
			else
			{
				price = (int)data.GetAttribute(AquariumData.eUInt.BuyMoneyValue);
				grade = (DefineEnum.eCashType)data.GetAttribute(AquariumData.eShort.BuyMoneyType);
				needLevel = data.GetAttribute(AquariumData.eInt.OpenLicence);
			}
			controller.View.SetLockViewData (name, iconCode, fishCount, maxCount, needLevel, isNeedCash, grade, price);
		}
	}

	private void Act_AquariumCell(int cellindex, int code)
	{
		int aquID = m_aquIDList[cellindex];
		MyAquairiumInfo info = GameMgr.Instance.Aquarium.FindMyAquariumInfoByID(aquID);

		AquariumData data = GameMgr.Instance.Database.FindData<AquariumData>(info.Code);

		// Codes come from the cell. 1 enters, 2 keeps the battle result's fish, 3 opens the
		// upgrade prompt, 4 sets the main aquarium, 5 buys at once with gold, 6 asks for
		// confirmation before Act_BuyAqurim, and 7 finishes a move.
		switch(code)
		{
		case 1:
			// When ResourceDownLoad returns true the method stops without entering, and the list
			// stays open.
			if(GameMgr.Instance.Aquarium.ResourceDownLoad(aquID))
			{
				return;
			}
			EnterAquarium(aquID);
			break;
		case 2:
			// Only a successful keep raises the aquarium alert count and starts KeepRoutine, which
			// closes the list once both server calls finish.
			if(GameMgr.Instance.Aquarium.Keep_FishInAquarium(aquID, GameMgr.Instance.BattleResultData.fishData))
			{
				NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.AQUARIUM, 1);
				StartCoroutine(KeepRoutine(aquID));
			}
			break;

		case 3:
			Act_Upgrade(info);
			break;

		case 4:
			int mainID = GameMgr.Instance.Player.MainAquariumID;
			if(mainID == aquID)
			{
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1202), UI_PopupMgr.POPUP_OK);
				return;
			}
			StartCoroutine(SetMainAquarium(aquID));
			break;

		case 5:
			// Case 5 always charges gold at the table's BuyMoneyValue, while Act_BuyAqurim uses
			// the table's BuyMoneyType. The affordability check gets the negated price, so a price
			// of 500 is checked as -500.
			int amount = (int)data.GetAttribute(AquariumData.eUInt.BuyMoneyValue);
			DefineEnum.eCashType grade;
			grade = DefineEnum.eCashType.GOLD;

			if(GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(grade, -amount))
			{
				// The slot is unlocked locally before the charge coroutine starts, and the code
				// does not wait for that coroutine. SetAquariumList is handed to RequestWait
				// together with the user-info and aquarium update requests.
				GameMgr.Instance.Aquarium.UnLock_Slot(aquID);
				StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.AQUARIUMBUY, grade, -amount));

				StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(10, 0), 0));

				GameMgr.Instance.RequestWait(SetAquariumList, GameMgr.Instance.Player.RequestUpdateUserInfo(), GameMgr.Instance.Aquarium.RequestUpdateAquarium(aquID));
			}
			break;
		case 6:
			// The delegate captures cellindex, and Act_BuyAqurim looks up the ID, currency and
			// price only when the popup calls it.
			UI_PopupMgr.CreatePopup(
				string.Empty,
				SYSMgr_Localize.GetText(5084),
				string.Empty, 
				SYSMgr_Localize.GetText(1495),
				SYSMgr_Localize.GetText(1424),
				delegate() { Act_BuyAqurim(cellindex); });
			break;
		case 7:
			Uimgr.HideUI(ViewCode, false);
			// The caller receives the chosen aquarium ID as the argument of the MoveComplete
			// message.
			m_parent.SendMessage("MoveComplete", aquID);
			break;
		}
	}

	private void Act_BuyAqurim(int cellindex)
	{
		int aquID = m_aquIDList[cellindex];
		MyAquairiumInfo info = GameMgr.Instance.Aquarium.FindMyAquariumInfoByID(aquID);
		AquariumData data = GameMgr.Instance.Database.FindData<AquariumData>(info.Code);

		DefineEnum.eCashType type = (DefineEnum.eCashType)data.GetAttribute(AquariumData.eShort.BuyMoneyType);
		int amount = (int)data.GetAttribute(AquariumData.eUInt.BuyMoneyValue);


		if(GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(type, -amount))
		{
			GameMgr.Instance.Aquarium.UnLock_Slot(aquID);
			StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.AQUARIUMBUY, type, -amount));

			StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(10, 0), 0));

			GameMgr.Instance.RequestWait(SetAquariumList,GameMgr.Instance.Player.RequestUpdateUserInfo(), GameMgr.Instance.Aquarium.RequestUpdateAquarium(aquID));
		}
	}

	private void EnterAquarium(int aquID)
	{
		// Entering sets the visited account to the player's own AccID. The caller's ReShowAquarium
		// then rebuilds its scene from the new EnterAquID.
		GameMgr.Instance.VisitUserAccID = GameMgr.Instance.Player.AccID;
		GameMgr.Instance.EnterAquID = aquID;

		Uimgr.HideUI(ViewCode, false);
		m_parent.SendMessage("ReShowAquarium");
	}
	
	private void Act_Upgrade(MyAquairiumInfo aquInfo)
	{
		if(aquInfo.isUpgrade() == false)
		{
			UI_PopupMgr.CreatePopup(
				SYSMgr_Localize.GetText(1280),
				SYSMgr_Localize.GetText(1497),
				UI_PopupMgr.POPUP_OK);
			return;
		}

		AquariumData data = aquInfo.Aquarium;	
		DefineEnum.eCashType type = DefineEnum.eCashType.GOLD;
		int amount = 0;

		// Upgrade tiers are read in groups: tier i has its count limit at eShort 5+2i, its
		// currency at eShort 6+2i and its price at eUInt 2+i. With UpgradeCount 0 and a first
		// limit of 3, i=0 matches and reads eShort 6 and eUInt 2. If no limit exceeds
		// UpgradeCount, the prompt shows gold and 0.
		for(int i = 0; i < 3; ++i)
		{
			if(aquInfo.UpgradeCount < (int)data.GetAttribute((AquariumData.eShort)(5 + i * 2)))
			{
				type = (DefineEnum.eCashType)data.GetAttribute((AquariumData.eShort)(6 + i * 2));
				amount = (int)data.GetAttribute((AquariumData.eUInt)(2 + i));
				break;
			}
		}

		
		// Upgrade(...) only creates an iterator here. None of its body, including the money check,
		// runs until the popup iterates it.
		UI_PopupMgr.CreatePopup(
			SYSMgr_Localize.GetText(1280),
			SYSMgr_Localize.GetText(1285),
			SYSMgr_Localize.GetText(1219),
			SYSMgr_Localize.GetText(1496),
			SYSMgr_Localize.GetText(1424),
			amount,
			type,
			Upgrade(aquInfo, type, amount));
	}

	/// <summary>
	/// Sends the fish-add request and then the aquarium update, one after the other. Only after
	/// both does it close the list and send "KeepComplete" to the caller.
	/// </summary>
	private IEnumerator KeepRoutine(int aquID)
	{
		using(RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestAddFishInAquarium())
		{
			yield return NetworkManager.WaitRequest(reqAsync);

			int reqResult = reqAsync.GetResult();
			
			if(reqResult != 1)
			{
				
			}
		}
		
		using(RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestUpdateAquarium(aquID))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			
			if(reqResult != 1)
			{
				
			}
		}

		Uimgr.HideUI(ViewCode, false);
		m_parent.SendMessage("KeepComplete");
	}

	private IEnumerator Upgrade(MyAquairiumInfo aquInfo, DefineEnum.eCashType type, int price)
	{
		// Nothing happens if the player can't afford the price. Otherwise the charge finishes
		// first; then the user info is sent, the upgrade is applied locally, the mission check
		// runs and the aquarium is saved, and only then is the list rebuilt.
		if(GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(type, -price))
		{
			yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.AQUARIUMUPGRADE, type, -price));
			
			using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				
				int reqResult = reqAsync.GetResult();
				
				if(reqResult != 1)
				{
					
				}
			}
			
			aquInfo.Upgrade();
			
			yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(10, 1), 0));
			
			using(RequestAsync reqAsync = GameMgr.Instance.Aquarium.RequestUpdateAquarium((int)aquInfo.ID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				
				int reqResult = reqAsync.GetResult();
				
				if(reqResult != 1)
				{
					
				}
			}
			
			Reflesh();
		}
	}

	private IEnumerator SetMainAquarium(int aquID)
	{
		// The main ID is changed locally before the user-info request is sent. The list is rebuilt
		// afterwards so the main marker follows it.
		GameMgr.Instance.Player.MainAquariumID = aquID;
		
		using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
			
			if(reqResult != 1)
			{
				
			}
		}
		Reflesh();
	}

	private void Reflesh()
	{
		SetAquariumList();
	}

	public void Show()
	{
		// Returns early when the view is already active, so repeated calls don't replay the
		// opening animation.
		if(m_view.gameObject.activeSelf) { return; }

		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if(!m_view.gameObject.activeSelf) { return; }

		IsActiveAble = false;
		// HideComplete is reported at once, but the object is deactivated only when the reverse
		// animation ends, in DeActive.
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
		Uimgr.HideComplete(ViewCode);
	}

	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
	}

	public override void UIRefresh ()
	{
		SetAquariumList();
	}

	public override void Back ()
	{
		// Back goes through Act_Close, so the IsActiveAble guard applies and move mode still sends
		// "Done".
		Act_Close(m_view.BtnClose);
	}
}
