/*
 * Runs the casting screen's controller. Init connects the view's buttons to click handlers and
 * creates the shop popup once. Show takes the scene's shared usingItemState and calls SetData,
 * which sets the per-mode objects, the chosen bait's info panel, the paired using-item buttons
 * with their buff icons, and the paged bait list. While the view is active, Update recomputes the
 * item states each frame. It also refreshes the recommendation marks whenever the mission's
 * recommended taste or item changes. Hide releases the shared state and reverses the animation,
 * and DeActive finishes hiding once that animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_BattleCastingViewController : MonoUI2, UI2_Move
{
	#region Serializable Varibales

	/// <summary>
	/// Scene references for every button, list and label this controller reads or drives.
	/// </summary>
	[SerializeField] UI2_BattleCastingView m_view;
	#endregion

	#region Private Mothods 
	private UI2_TopBattleViewController m_topView = null;

	//상점 팝업 로드 오브젝트
	public UIPrefab _shopPopup;
	/// <summary>
	/// Created once in InitShopPopupViewController. Act_UsingItemBuyPopup reuses it for every
	/// purchase prompt.
	/// </summary>
	UI2_ExShopPopupViewController _shopPopupViewController;
	#endregion

	#region Mothods

	/// <summary>
	/// Set only at the end of Init, so Update skips the item check until every listener and the
	/// popup exist.
	/// </summary>
	bool _bInit = false;
	/// <summary>
	/// Shared with FishingSceneController and assigned in Show, then set to null in Hide. Its
	/// per-item arrays use the same index as Define.CASTING_USING_ITEMCODE. Its bait fields hold
	/// the code and count of the bait shown in the info panel.
	/// </summary>
	UsingItemState usingItemState;	
	bool _isEventUpdate = false;
	/// <summary>
	/// Last recommendation values Update saw. Both start at 0, and a change in the mission's value
	/// triggers a refresh of only the recommendation marks.
	/// </summary>
	int currentMissionTaste;
	int currentMissionUseItemCode;
	int selectionBaitCode;	
	/// <summary>
	/// Index into baitCodeList as a whole, not into one page. It is -1 when the player has no bait
	/// set.
	/// </summary>
	int selectedIndex = 0;
	/// <summary>
	/// Buff slot i uses entry i*2 when the first item of its pair is Using, and otherwise entry
	/// i*2+1.
	/// </summary>
	private readonly string[] SPRITENAME_BUF = new string[]{"016.psd", "012.psd", "013.psd", "009.psd", "014.psd", "010.psd", "015.psd", "011.psd" };
	/// <summary>
	/// Order matters: the view is initialised before its children are wired, and the view is
	/// deactivated at the end so that Show's activeSelf guard lets the first Show through.
	/// </summary>
	public override void Init()
	{
		ViewCode = UI2_ViewCode.BattleCasting;
		m_view.Init();
		m_topView = new UI2_TopBattleViewController(m_view.TopView, UI2_ViewCode.BattleCasting);

		// Most buttons share Act, which works out which button was clicked by comparing the
		// clicked GameObject. Buff icons, bait slots and the event mission button have their own
		// handlers.
		UIEventListener.Get(m_view.BtnBoatMode).onClick = Act;
		UIEventListener.Get(m_view.BtnAutoMode).onClick = Act;
		UIEventListener.Get(m_view.BtnBait).onClick = Act;
		UIEventListener.Get(m_view.BtnQuest).onClick = Act;
		UIEventListener.Get(m_view.BtnRank).onClick = Act;
		UIEventListener.Get(m_view.BtnVSRule).onClick = Act;
		for(int i=0, size = m_view.UsingItemList.Length; i<size; ++i)
		{
			UIEventListener.Get(m_view.UsingItemList[i].Btn).onClick = Act;
		}
		for(int i=0, size = m_view._buffList.Length; i<size; ++i)
		{
			UIEventListener.Get(m_view._buffList[i]).onClick = Act_BuffDetail;
		}
		UIEventListener.Get(m_view._baitSlotListView._btnLeftPage).onClick = Act;
		UIEventListener.Get(m_view._baitSlotListView._btnRightPage).onClick = Act;
		UIEventListener.Get(m_view._baitInfoSlotView._btnBuy).onClick = Act;
		UIEventListener.Get(m_view._btnEventMission).onClick = Act_EventMission;
		for(int i=0, size = m_view._baitSlotListView._baitSlotList.Length; i<size; ++i)
		{
			UIEventListener.Get(m_view._baitSlotListView._baitSlotList[i].gameObject).onClick = Act_BaitList;
		}

		InitShopPopupViewController();

		m_view.Casting.Init();

		m_view.gameObject.SetActive(false);
		_isEventUpdate = false;
		_bInit = true;
	}

	private void InitShopPopupViewController()
	{
		// The instance is placed under _shopPopup._root before Init runs on its controller.
		GameObject obj = Instantiate(_shopPopup._prefab) as GameObject;

		Myutility.SetTransformByParent(obj.transform, _shopPopup._root, true);

		_shopPopupViewController = obj.GetComponent<UI2_ExShopPopupViewController>();
		_shopPopupViewController.Init();
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	private void Act(GameObject g)
	{
		// IsActiveAble is true only between Show and Hide, so clicks during the hide animation are
		// ignored.
		if(!IsActiveAble)
			return;
		// Using-item buttons are matched first. Their position in UsingItemList is the item index
		// passed on.
		for(int i=0, size = m_view.UsingItemList.Length; i<size; ++i)
		{
			if(m_view.UsingItemList[i].Btn == g)
			{
				Act_UsingItem(i);
				return;
			}
		}

		if(g == m_view.BtnBoatMode)
		{
			Act_BoatMode(g);
			return;
		}
		else if(g == m_view.BtnQuest) 
		{
			Act_Quest(g);
			return;
		}
		else if(g == m_view.BtnRank)
		{
			Act_Rank(g);
			return;
		}
		else if(g == m_view.BtnVSRule)
		{
			Act_Rule(g);
			return;
		}
		else if(g == m_view._baitSlotListView._btnLeftPage)
		{
			// Paging wraps around: with 10 baits and 4 slots, maxPage is 2, so Left from page 0
			// goes to page 2.
			SetBaitSlotList(currentPage - 1 < 0 ? maxPage : currentPage - 1);
			return;
		}
		else if(g == m_view._baitSlotListView._btnRightPage)
		{
			SetBaitSlotList(currentPage + 1 > maxPage? 0 : currentPage + 1);
			return;
		}
		else if(g == m_view._baitInfoSlotView._btnBuy)
		{
			// The buy button always targets the player's currently set bait, not the slot under
			// the cursor.
			int baitCode = GameMgr.Instance.Player._setBaitCode;
			if(Define.IsBuyableBait(baitCode)){
				Act_UsingItemBuyPopup(GameMgr.Instance.Player._setBaitCode);
			}
			else{
				UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5094), 0);
			}
			return;
		}
	
	}

	private void Act_BuffDetail(GameObject g)
	{
		for(int i=0, size = m_view._buffList.Length; i<size; ++i)
		{
			if(m_view._buffList[i] == g)
			{ 
				// Buff slot i covers items i*2 and i*2+1; for example, slot 1 covers items 2 and
				// 3. The first item's skill text is shown if it is Using, and otherwise the
				// second's.
				int remainItemCode = usingItemState._usingItemState[i * 2] == (int)eUsingItemState.Using ? Define.CASTING_USING_ITEMCODE[i * 2] : Define.CASTING_USING_ITEMCODE[i * 2 + 1];
				
				LoadAllDataScript database = GameMgr.Instance.Database;
				ItemData itemdata = database.FindData<ItemData>(remainItemCode);
				OptionData optiondata = database.FindData<OptionData>(itemdata.GetAttribute(ItemData.eInt.OptionCode));
				// If no option row is found, the popup opens with empty text.
				string text = optiondata == null ? string.Empty : optiondata.GetSkillText();
				Act_DetailPopup( text );
				break;
			}
		}
	}

	/// <summary>
	/// Toggles using item i. Item 0 is allowed only in SINGLE mode and takes the server-checked
	/// path in UsingRaidItem. Items 0 and 1 are refused while a tutorial number is set.
	/// </summary>
	private void Act_UsingItem(int i)
	{
		int itemCode = Define.CASTING_USING_ITEMCODE[i];
		if(GameMgr.Instance.GameMode != DefineEnum.eGameMode.SINGLE && itemCode == Define.CASTING_USING_ITEMCODE[0])
		{
			UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5113) //"해당 아이템은 스테이지모드에서만 사용 가능합니다.", 
				, 0);
			return;
		}
		if(FishingSceneController.Instance.GetTutoNumber () != 0)
		{
			if(itemCode == Define.CASTING_USING_ITEMCODE[0] || itemCode == Define.CASTING_USING_ITEMCODE[1])
			{
				UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5112)//"튜토리얼에서는 사용가능한 상태로 설정해도 상시 사용되지 않습니다.",
					, 0);
				return;
			}
		}

		if(itemCode == Define.CASTING_USING_ITEMCODE[0])
		{
			StartCoroutine(UsingRaidItem());
			return;
		}
		else if(!GameMgr.Instance.Player.GetUsingItemState(itemCode))
		{
			// Items form pairs that exclude each other. An even index is paired with the next item
			// and an odd index with the one before, so i=3 pairs with 2.
			int otherUsingItemCode = i % 2 == 0 ? Define.CASTING_USING_ITEMCODE[i + 1] : Define.CASTING_USING_ITEMCODE[i - 1];
		
			SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
			
			// With none in stock, the shop opens instead of turning the item on.
			if( inven.GetCountUseItemByCode(itemCode) == 0)
			{
				Act_UsingItemBuyPopup(itemCode);
				return;
			}

			GameMgr.Instance.Player.SetUsingItemState(itemCode, true);
			// _isUsedItem records the choice on the shared state. SetUsingItemCheck later uses it
			// to switch items 1 and up back on in the player.
			usingItemState._isUsedItem[i] = true;
				
			if(GameMgr.Instance.Player.GetUsingItemState(otherUsingItemCode))
			{
				GameMgr.Instance.Player.SetUsingItemState(otherUsingItemCode, false);
				usingItemState._isUsedItem[i % 2 == 0 ? i + 1 : i - 1] = false;
			}
			// This path skips SetUsingItem. While the view is active, Update's SetUsingItemCheck
			// sees the changed state on the next frame and redraws.
			return;
		}
		else
		{
			GameMgr.Instance.Player.SetUsingItemState(itemCode, false);
			usingItemState._isUsedItem[i] = false;
		}
		SetUsingItem();
	}


	/// <summary>
	/// Turning the raid item off is never refused. Turning it on needs stock, SINGLE mode and a
	/// positive IsAbleSpawnRaid answer. That answer is read only after the last raid time has been
	/// fetched.
	/// </summary>
	private IEnumerator UsingRaidItem()
	{
		int itemCode = Define.CASTING_USING_ITEMCODE[0];
		if(GameMgr.Instance.Player.GetUsingItemState(itemCode)) // 레이드 아이템을 끌때는 무조건 끈다.
		{
			GameMgr.Instance.Player.SetUsingItemState(itemCode, false);
			usingItemState._isUsedItem[0] = false;
			yield break;
		}
		
		if(GameMgr.Instance.Inventory.GetCountUseItemByCode(itemCode) == 0)
		{
			Act_UsingItemBuyPopup(itemCode);
			yield break;
		}

		if( GameMgr.Instance.GameMode != DefineEnum.eGameMode.SINGLE)
		{
			//해당 아이템은 스테이지모드 에서만 사용 가능 합니다.
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), 
			SYSMgr_Localize.GetText(1694), 
				0);
			yield break;
		}

		// The request is awaited inside using, so it is disposed once the reply has been waited on
		// and before the spawn check.
		using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestLastRaidTime())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
		}

		if(!GameMgr.Instance.Player.IsAbleSpawnRaid())
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), 
				SYSMgr_Localize.GetText(1694), 
				0);
			yield break;
		}

		int duplicateOptionItemCode = Define.CASTING_USING_ITEMCODE[1];
		GameMgr.Instance.Player.SetUsingItemState(itemCode, true);
		usingItemState._isUsedItem[0] = true;

		if(GameMgr.Instance.Player.GetUsingItemState(duplicateOptionItemCode)) // 레이드 스킬 이용권은 끈다.
		{
			GameMgr.Instance.Player.SetUsingItemState(duplicateOptionItemCode, false);
			usingItemState._isUsedItem[1] = false;
		}
		// Only this enable path redraws directly. The early exits above leave the display to
		// SetUsingItemCheck.
		SetUsingItem();
	}
	/// <summary>
	/// Zero-based current page and zero-based last page, both kept by SetBaitList and the page
	/// buttons.
	/// </summary>
	int currentPage;
	int maxPage;
	/// <summary>
	/// Filled only on the first SetBaitList call, so an event bait present at that moment stays
	/// listed for the life of this object.
	/// </summary>
	List<int> baitCodeList = new List<int>();
	private void SetBaitList()
	{
		if(baitCodeList.Count == 0)
		{
			baitCodeList.AddRange(Define.BAIT_LIST);
			AddEventBait();
			// maxPage is the page count rounded up, minus one. For example, 9 baits in 4 slots
			// gives 9/4=2, plus 1 for the remainder, minus 1, which is 2 (pages 0–2).
			maxPage = baitCodeList.Count / m_view._baitSlotListView._baitSlotList.Length;
			if(baitCodeList.Count % m_view._baitSlotListView._baitSlotList.Length != 0)
				maxPage ++;
			maxPage = maxPage - 1;
		}
		
		int index = 0;
		selectionBaitCode = GameMgr.Instance.Player._setBaitCode;		
		if(selectionBaitCode != 0){
			// If the player's bait is not in the list, selectedIndex keeps its previous value.
			for(int i=0, size = (int)baitCodeList.Count; i<size; ++i)
			{
				if(baitCodeList[i] == selectionBaitCode){
					selectedIndex = i;
					break;
				}
			}
			// Opens the page that holds the selection: index 5 with 4 slots gives page 1.
			index = selectedIndex / m_view._baitSlotListView._baitSlotList.Length;			
		}else{
			selectedIndex = -1;
		}
		SetBaitSlotList( index );
	}

	/// <summary> 미끼 테스트 이벤트가 진행 중이면 이벤트 미끼를 리스트에 추가 </summary>
	private void AddEventBait()
	{
		bool isExist = GameMgr.Instance.GameEvent.IsExsitEvent(18);
		if(isExist)
		{
			baitCodeList.Add(900220);
		}
	}

	/// <summary>
	/// Slot i on page index shows list entry index*size+i. For example, page 2 with 4 slots puts
	/// entry 9 in slot 1. Slots past the end of the list are hidden.
	/// </summary>
	private void SetBaitSlotList(int index)
	{
		currentPage = index;
		// The page label is one-based.
		m_view._baitSlotListView._lbPageCount.text = (index + 1).ToString();
		LoadAllDataScript database = GameMgr.Instance.Database;
		SYSMgr_Inventory inven = GameMgr.Instance.Inventory;

		for(int i=0, size = m_view._baitSlotListView._baitSlotList.Length; i<size; ++i)
		{
			int arrayIndex = index * size  + i;
			int itemCode = 0;
			if(arrayIndex < baitCodeList.Count)
				itemCode = baitCodeList[arrayIndex];

			if(itemCode == 0)
			{
				m_view._baitSlotListView._baitSlotList[i].gameObject.SetActive(false);
			}
			else
			{
				m_view._baitSlotListView._baitSlotList[i].gameObject.SetActive(true);
				ItemData data = database.FindData<ItemData>(itemCode);
				int icon = data.GetAttribute(ItemData.eInt.IconCode);
				int grade = data.GetAttribute(ItemData.eShort.Grade);
				int readLevel = 0;
				int itemCount = inven.GetCountUseItemByCode(itemCode);
				int itemTaste = data.GetAttribute(ItemData.eInt.Tast);

				m_view._baitSlotListView._baitSlotList[i]._baitSlot.SetViewData(icon, grade, readLevel, itemCount);
				// The recommend mark follows the mission's recommended taste, and
				// SetCurrentRecommendTaste refreshes it later.
				if(itemTaste == GameMgr.Instance.Mission.GetCurrentRecommendTaste())
					m_view._baitSlotListView._baitSlotList[i]._baitSlot.SetRecommendIcon(true);
				else
					m_view._baitSlotListView._baitSlotList[i]._baitSlot.SetRecommendIcon(false);

				if(arrayIndex == selectedIndex){
					m_view._baitSlotListView._baitSlotList[i]._baitSelection.SetActive(true);
					// Drawing the selected slot also writes its code back as the player's bait and
					// refreshes the info panel. That is why Act_BaitList only needs to redraw.
					GameMgr.Instance.Player._setBaitCode = itemCode;

					SetBaitData(itemCode);
				}
				else{
					m_view._baitSlotListView._baitSlotList[i]._baitSelection.SetActive(false);
				}
			}
		}
	}

	private void Act_UsingItemBuyPopup(int itemCode)
	{
		_shopPopupViewController.SetData(itemCode);
		// SetData is registered as the popup's callback, which rebuilds the whole screen.
		_shopPopupViewController._callback = SetData;
		_shopPopupViewController.Show();
	}
	private void Act_BaitList(GameObject g)
	{
		int index = -1;

		for(int i=0, size = m_view._baitSlotListView._baitSlotList.Length; i<size; ++i)
		{
			if(m_view._baitSlotListView._baitSlotList[i].gameObject == g)
			{
				// Converts the clicked slot into a list index using the same mapping as
				// SetBaitSlotList.
				index = currentPage * size  + i;
				break;
			}
		}
		
		int itemCode = baitCodeList[index];
		ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(itemCode);
		short readLevel = itemData.GetAttribute(ItemData.eShort.Level);

		// Baits whose Level attribute is above the player's level are refused with a popup, and
		// the selection stays as it was.
		if(readLevel > GameMgr.Instance.Player.Level)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),
					SYSMgr_Localize.GetText(1189),
					0);

			return;
		}

		selectedIndex = index;

		SetBaitSlotList(currentPage);
	}

	private void Act_Quest(GameObject g)
	{
		Uimgr.ShowUI(UI2_ViewCode.QUEST, null);
	}

	/// <summary>
	/// Hides without adding to the UI stack and switches the scene to DrivingMode. Back also comes
	/// here when no popup is open.
	/// </summary>
	private void Act_BoatMode(GameObject g)
	{
		Uimgr.HideUI(ViewCode, bAddStackView: false);
		Uimgr.MovePopUI(ViewCode);
		
		FishingSceneController.Instance.FishingState = eFishingState.DrivingMode;
	}

	private void Act_Rank(GameObject g)
	{
		Uimgr.ShowUI(UI2_ViewCode.RANK_STAGE, null);
	}

	private void Act_Rule(GameObject g)
	{
		Uimgr.ShowUI(UI2_ViewCode.VSMODE_RULE, null);
	}

	private void Act_DetailPopup(string text)
	{
		UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), text, 0);
	}

	private void Act_EventMission(GameObject g)
	{
		// 현재 진행중인 이벤트 미션이 없으면 팝업 띄우기.
		if(GameMgr.Instance.GameEvent.IsExsitEvent(2) || GameMgr.Instance.GameEvent.IsExsitEvent(8))
		{
			Uimgr.ShowUI(UI2_ViewCode.EventMission, null);
		}
		else
		{
			UI_PopupMgr.CreatePopup(
				SYSMgr_Localize.GetText(1316), 						//='알림'
				SYSMgr_Localize.GetText(1743), 						//='진행중인 이벤트가 없습니다.'
				0);
			return;
		}
	}

	/// <summary>
	/// SINGLE shows the quest, jackpot and rank objects, CHAMPIONSHIP shows only its own object,
	/// and every other mode shows the VS record.
	/// </summary>
	private void SetData()
	{
		if(GameMgr.Instance.GameMode == DefineEnum.eGameMode.SINGLE)
		{
			m_view.BtnQuest.SetActive(true);
			m_view.QuestInfo.SetActive(true);
			m_view.JackpotGold.SetActive(true);
			m_view.BtnRank.SetActive(true);
			m_view.VSRecord.SetActive(false);
			m_view.ChampionShipObject.SetActive(false);
		}
		else if(GameMgr.Instance.GameMode == DefineEnum.eGameMode.CHAMPIONSHIP)
		{
			m_view.BtnQuest.SetActive(false);
			m_view.QuestInfo.SetActive(false);
			m_view.VSRecord.SetActive(false);
			m_view.JackpotGold.SetActive(false);
			m_view.BtnRank.SetActive(false);
			m_view.ChampionShipObject.SetActive(true);
		}
		else
		{
			m_view.BtnQuest.SetActive(false);
			m_view.QuestInfo.SetActive(false);
			m_view.VSRecord.SetActive(true);
 			m_view.JackpotGold.SetActive(false);
			m_view.BtnRank.SetActive(false);
			m_view.ChampionShipObject.SetActive(false);
		}

		// The info panel is filled from the player's bait first. SetBaitList then redraws the
		// page, and the selected slot calls SetBaitData again.
		SetBaitData( GameMgr.Instance.Player._setBaitCode);
		// Item states are refreshed before the list and icons that depend on them are drawn.
		SetUsingItemCheck();
		m_view.Casting.ReSet();

		 SetBaitList();
	}

	private void SetBaitSlot()
	{
		// Reads the bait that SetBaitData stored. A code of 0 hides the panel and both auto-mode
		// objects.
		int code = usingItemState._usingBaitCode;
		if(code == 0)
		{
			m_view._baitInfoSlotView.gameObject.SetActive(false);
			Myutility.SafeActive(m_view.ObjAutoBait, false);
			Myutility.SafeActive(m_view.BtnAutoMode, false);
			return;
		}
		m_view._baitInfoSlotView.gameObject.SetActive(true);
		
		LoadAllDataScript database = GameMgr.Instance.Database;
		ItemData itemdata = database.FindData<ItemData>(code);
		int grade = itemdata.GetAttribute(ItemData.eShort.Grade);
		int icon = itemdata.GetAttribute(ItemData.eInt.IconCode);
		int iOptionCode = 0;
		int num = usingItemState._usingBaitCount;

		m_view._baitInfoSlotView._itemSlotView.SetViewData(icon, grade, iOptionCode, num);

		int state = itemdata.GetAttribute(ItemData.eInt.ATK);
		int luck = itemdata.GetAttribute(ItemData.eInt.LuckPoint);

		TextData textdata = database.FindData<TextData>(itemdata.GetAttribute(ItemData.eInt.TextCode));
		string name = textdata.GetAttribute(TextData.eStr.Text1);

		OptionData OptionData = database.FindData<OptionData>(itemdata.GetAttribute(ItemData.eInt.OptionCode));
		
		string fishingTaste = string.Format(SYSMgr_Localize.GetText(2058), SYSMgr_Localize.GetText(Define.GetTextCodeTheTaste(itemdata.GetAttribute(ItemData.eInt.Tast))));
		
		m_view._baitInfoSlotView._nameView.SetNameWithGrade(name, grade);
		m_view._baitInfoSlotView._lbTast.text = string.Format("{0}", fishingTaste);
		// The ATK line is left blank when the bait adds 0.
		m_view._baitInfoSlotView._lbState.text = (state == 0) ? string.Empty : string.Format("{0} +{1}", SYSMgr_Localize.GetText(1057), state.ToString());

		bool isautomode = false;
		if(OptionData == null)
		{
			isautomode = false;
		}
		else
		{
			// The auto-mode button is shown only for a bait whose option skill converts to
			// FISHING_AUTOFISH. A missing option row counts as no auto mode.
			isautomode = SkillManager.ConvertSkillCodeToType(OptionData.GetAttribute(OptionData.eInt.SkillTypeCode)) == eSkill.FISHING_AUTOFISH;
		}
		// ObjAutoBait is hidden on both paths.
		Myutility.SafeActive(m_view.ObjAutoBait, false);
		Myutility.SafeActive(m_view.BtnAutoMode, isautomode);
	}

	private void SetBaitData(int code)
	{
		usingItemState._usingBaitCode = code;
		// The count comes from the inventory at call time, so buying or using bait shows up on the
		// next SetBaitData.
		usingItemState._usingBaitCount = GameMgr.Instance.Inventory.GetCountUseItemByCode(code);
		
		SetBaitSlot();
	}

	/// <summary>
	/// Redraws using-item buttons from the cached states and counts, so SetUsingItemCheck must fill
	/// them first.
	/// </summary>
	private void SetUsingItem()
	{
		LoadAllDataScript database = GameMgr.Instance.Database;

		for(int i=0, size = m_view.UsingItemList.Length; i<size; ++i)
		{
			int itemCode = Define.CASTING_USING_ITEMCODE[i];
			bool isSetted = GameMgr.Instance.Player.GetUsingItemState(itemCode);

			int count = usingItemState._usingItemCount[i];
			int state = usingItemState._usingItemState[i];

			m_view.UsingItemList[i].SetCount(state, count);

			ItemData itemdata = database.FindData<ItemData>(itemCode);
			m_view.UsingItemList[i].SetIcon( itemdata.GetAttribute(ItemData.eInt.IconCode));
			if(itemCode == GameMgr.Instance.Mission.GetCurrentRecommendUseItemCode())
				m_view.UsingItemList[i].SetRecommendIcon(true);
			else
				m_view.UsingItemList[i].SetRecommendIcon(false);
			
			TextData textdata = database.FindData<TextData>(itemdata.GetAttribute(ItemData.eInt.TextCode));
			m_view.UsingItemList[i].SetText(textdata.GetAttribute(TextData.eStr.Text1));
		}

		for(int i = 0,  size = m_view._buffList.Length; i < size; ++i) 
		{
			// A buff icon is shown when either item of its pair is Using.
			if(usingItemState._usingItemState[i * 2] != (int)eUsingItemState.Using && usingItemState._usingItemState[i * 2 + 1] != (int)eUsingItemState.Using) // case : 레이드어드벤티지는 해제
			{
				m_view._buffList[i].SetActive(false);
			}
			else
			{
				m_view._buffList[i].SetActive(true);
				UISprite sprite = Myutility.FindChildrenByPath<UISprite>(m_view._buffList[i], "Background");
				if(sprite != null)
				{
					sprite.spriteName = usingItemState._usingItemState[i * 2] == (int)eUsingItemState.Using
						? SPRITENAME_BUF[i * 2]
						: SPRITENAME_BUF[i * 2 + 1];
				}
			}
		}

		// Repositions _eventGrid after buff icons are shown or hidden.
		m_view._eventGrid.Reposition();

	}


	private void SetUsingItemOptionValue()
	{
	}

	/// <summary>
	/// Per item, the state is NotExisted when stock is 0 or less, Using when the player has it set,
	/// and Using again when it was chosen earlier and is not item 0. Otherwise it is Existed. For
	/// example, a set item whose stock drops to 0 becomes NotExisted.
	/// </summary>
	private void SetUsingItemCheck()
	{
		SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
		bool isChanged = false;
		
		for(int i=0, size = m_view.UsingItemList.Length; i<size; ++i)
		{
			int itemCode = Define.CASTING_USING_ITEMCODE[i];
			bool isSetted = GameMgr.Instance.Player.GetUsingItemState(itemCode);

			int state = (int)eUsingItemState.Existed;
			int count = inven.GetCountUseItemByCode(itemCode);

			if(count <= 0)
			{
				state = (int)eUsingItemState.NotExisted;
			}
			else if(isSetted)
			{
				state = (int)eUsingItemState.Using;
			}
			else if(i != 0 && usingItemState._isUsedItem[i]) // case : 레이드어드벤티지는 자동으로 활성화되지 않음
			{
				// Switches the player flag back on for an item chosen earlier that is back in
				// stock.
				GameMgr.Instance.Player.SetUsingItemState(itemCode, true);
				state = (int)eUsingItemState.Using;
			}

			if(usingItemState._usingItemState[i] != state)
			{
				usingItemState._usingItemState[i] = state;
				isChanged = true;
			}

			if(usingItemState._usingItemCount[i] != count)
			{
				usingItemState._usingItemCount[i] = count;
				isChanged = true;
			}
		}

		// Redraws only when a state or count changed, which keeps the per-frame call from
		// rebuilding the buttons every frame.
		if(isChanged)
		{
			SetUsingItem();
		}
		SetUsingItemOptionValue();
	}

	/// <summary>
	/// Runs only while enabled, and Show and Hide switch that on and off. The recommendation checks
	/// do not depend on _bInit.
	/// </summary>
	void Update()
	{
		if(_bInit && m_view.gameObject.activeSelf)
		{
			SetUsingItemCheck();
		}

		if(currentMissionTaste != GameMgr.Instance.Mission.GetCurrentRecommendTaste())
		{
			currentMissionTaste = GameMgr.Instance.Mission.GetCurrentRecommendTaste();
			SetCurrentRecommendTaste();
		}
		if(currentMissionUseItemCode != GameMgr.Instance.Mission.GetCurrentRecommendUseItemCode())
		{
			currentMissionUseItemCode = GameMgr.Instance.Mission.GetCurrentRecommendUseItemCode();
			SetCurrentRecommendUseItemCode();
		}
		
	}
	
	/// <summary>
	/// Updates only the marks on the current page, using the same slot mapping as SetBaitSlotList.
	/// </summary>
	private void SetCurrentRecommendTaste()
	{
		if(baitCodeList == null)// not binding...
			return;
		LoadAllDataScript database = GameMgr.Instance.Database;

		for(int i=0, size = m_view._baitSlotListView._baitSlotList.Length; i<size; ++i)
		{
			int arrayIndex = currentPage * size  + i;
			int itemCode = 0;
			if(arrayIndex < baitCodeList.Count)
				itemCode = baitCodeList[arrayIndex];

			if(itemCode != 0)
			{
				ItemData data = database.FindData<ItemData>(itemCode);
				int itemTaste = data.GetAttribute(ItemData.eInt.Tast);
				if(itemTaste == GameMgr.Instance.Mission.GetCurrentRecommendTaste())
					m_view._baitSlotListView._baitSlotList[i]._baitSlot.SetRecommendIcon(true);
				else
					m_view._baitSlotListView._baitSlotList[i]._baitSlot.SetRecommendIcon(false);
			}
		}
	}
	
	private void SetCurrentRecommendUseItemCode()
	{
		for(int i=0, size = m_view.UsingItemList.Length; i<size; ++i)
		{
			int itemCode = Define.CASTING_USING_ITEMCODE[i];
			if(itemCode == GameMgr.Instance.Mission.GetCurrentRecommendUseItemCode())
				m_view.UsingItemList[i].SetRecommendIcon(true);
			else
				m_view.UsingItemList[i].SetRecommendIcon(false);
		}
	}

	public void Show()
	{
		// Already visible, so the call does nothing and the UI stack is not pushed twice.
		if(m_view.gameObject.activeSelf) 
			return;
		
		if(usingItemState == null)
		{
			// Taken again on each Show because Hide clears it, and SetData below reads it.
			usingItemState = FishingSceneController.Instance.usingItemState;
		}
		SetData();

		Uimgr.PushUIStack(ViewCode);
		
		enabled = true;
		m_view.gameObject.SetActive(true);
		
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, ShowComplete);
		// Clicks are enabled right away rather than when the animation ends.
		IsActiveAble = true;
	}

	private void ShowComplete(ActiveAnimation anim)
	{

		GameMgr.Instance.Guide.StartGuid(13100030); // #12 - 가이드 완료 체크 하기
	}

	public void Hide()
	{
		if(!m_view.gameObject.activeSelf) 
			return;
		IsActiveAble = false;
		_isEventUpdate = false;
		// The shared object is released, and the next Show fetches it again from the scene
		// controller.
		usingItemState = null;

		enabled = false;

		// DeActive runs when the reverse animation ends and deactivates the view.
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

    public override void UIRefresh()
    {
        SetData();
    }

    /// <summary>
    /// Closes the shop popup if it is open. Otherwise Back acts like the boat-mode button, which
    /// Act still gates on IsActiveAble.
    /// </summary>
    public override void Back()
	{
		if(_shopPopupViewController.ViewActiveSelf)
			_shopPopupViewController.Hide();
		else
			Act(m_view.BtnBoatMode);
	}

	#endregion	
}
