/*
 * Displays a popup for one inventory item, which can be a marble, a relic or a regular item, and
 * handles its close, enchant, wear/release and sell buttons. SetData looks the item up by id and
 * type, fills the view and picks which buttons to show. Reflesh reruns SetData with the stored
 * keys. Wear and sell run as coroutines that change the local inventory first, then wait on server
 * requests, then either redraw the popup or hide it. m_isCollision works as a busy flag: Show sets
 * it, the coroutines clear it while they work, and Act_Wear does nothing unless it is set. SetData
 * must run before any action, and CallObject must be set before Hide or Reflesh, because both use
 * that object's inventory controller.
 */
using UnityEngine;
using System.Collections;

public class UI2_ItemInfoPopupViewController : MonoUI2,UI2_Move 
{
	/// <summary>
	/// Holds the UI2_InventoryViewController that Hide and Reflesh refresh. It is only assigned
	/// through CallObject.
	/// </summary>
	GameObject m_callBackObject;
	[SerializeField]
	CharacterCostumScript m_avata;
	/// <summary>
	/// INVEN means the item is shown from the bag, so the wear button equips it. PARTS means the
	/// item is currently worn, so the wear button releases it and selling it unequips it first.
	/// </summary>
	public enum eTYPE
	{
		INVEN,
		PARTS
	}
	UI2_ItemEnchantViewController m_enchnatPopupViewController;
	[SerializeField]
	UI2_ItemInfoPopupView m_view;

	/// <summary>
	/// m_type, m_itemID and m_itemTpye are written only by SetData. Reflesh and every action reuse
	/// them.
	/// </summary>
	eTYPE m_type;
	
	long m_itemID;
	SYSMgr_Inventory.eItemType m_itemTpye;
	/// <summary>
	/// Busy flag. Show sets it true. IEAct_wear and IE_Sell clear it while their requests run, and
	/// they set it back to true on early exits that may be retried.
	/// </summary>
	bool m_isCollision;

	/// <summary>
	/// Assigned only in SetData's non-marble branch. The marble branch leaves whatever value it had
	/// before.
	/// </summary>
	InventoryItemData _invenItemData;
	
	public CharacterCostumScript Avata
	{
		get { return m_avata; }
		set { m_avata = value; }
	}

	[SerializeField]
	public GameObject CallObject
	{
		set
		{
			m_callBackObject = value;
		}
	}

	/// <summary>
	/// Routes all four buttons to Act, caches the enchant popup controller, and starts with the
	/// view hidden.
	/// </summary>
	public override void Init()
	{ 

		UIEventListener.Get(m_view.BtnClose ).onClick = Act;
		UIEventListener.Get(m_view.BtnEnchant).onClick = Act;
		UIEventListener.Get(m_view.BtnWear).onClick = Act;
		UIEventListener.Get(m_view.BtnSell).onClick = Act;
		m_enchnatPopupViewController = Uimgr.GetUIController<UI2_ItemEnchantViewController>(UI2_ViewCode.ITEMENCHANT);
		m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf
	{
		get {
			return m_view.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// Clicks are ignored until Show sets IsActiveAble, and again once DeActive clears it after the
	/// hide animation. Each button is compared separately, so exactly one handler runs per click.
	/// </summary>
	void Act(GameObject g)
	{
		if( !IsActiveAble )
			return;

		if( g == m_view.BtnClose )
			Act_Close(g);

		if( g == m_view.BtnEnchant )
			Act_Enchant(g);

		if( g == m_view.BtnWear)
			Act_Wear(g);

		if( g == m_view.BtnSell)
			Act_Sell(g);
			  
		
	}

	void Act_Close(GameObject g)
	{
		Hide();
	}

	void Act_Wear( GameObject g)
	{
		// Stops a second wear request from starting while one is still in progress.
		if( !m_isCollision )
			return;

		// INVEN starts the equip path (true) and PARTS starts the release path (false).
		if( m_type == eTYPE.INVEN )
			TaskCoroutine.StartCoroutine( this , ActComplete ,IEAct_wear(true));
		else
			TaskCoroutine.StartCoroutine( this , ActComplete ,IEAct_wear(false));
	}
	
	/// <summary>
	/// Finds the item's parts slot index from its code. The equip path checks the requirements,
	/// then puts the item in the slot. The release path empties the slot. Either way the local
	/// inventory changes first, then the update is sent to the server, then the avatar is changed.
	/// Every early exit uses yield break without touching m_isCollision, so it stays true and the
	/// user can try again.
	/// </summary>
	IEnumerator IEAct_wear( bool state )
	{
		SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
		long id = m_itemID;
		byte characterType = GameMgr.Instance.Player.SelectCharacter;

		int parts = 0;

		if( Define.IsRelicItem( _invenItemData.item_code ) )
		{
			RelicItemData itemData = GameMgr.Instance.Database.FindData<RelicItemData>(_invenItemData.item_code);
			parts = Define.GetPartsIndexByCode(_invenItemData.item_code);
		}
		else
		{
			// Both branches get the slot from the item code in the same way.
			parts = Define.GetPartsIndexByCode(_invenItemData.item_code);
		}

		if( state )
		{ //do wear
			// Relics skip the character and level checks. Only regular items carry these
			// attributes.
			if( !Define.IsRelicItem( _invenItemData.item_code ) )
			{
				ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(_invenItemData.item_code);
				byte itemCharacterType = (byte)itemData.GetAttribute(ItemData.eShort.CharType);
				// A character type of 0 fits any character. For example, an item of type 2 with
				// character 1 selected shows the mismatch popup and stops.
				if( itemCharacterType != 0 && itemCharacterType != (byte)characterType )
				{ // not Equalize character type
					UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),SYSMgr_Localize.GetText(1145),0);
					yield break;
				}
				
				// The item's level requirement must not be higher than the player's level. For
				// example, a level 30 item with a level 25 player is refused.
				if( itemData.GetAttribute(ItemData.eShort.Level) > GameMgr.Instance.Player.Level )
				{ // not Enouph Level
					UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),SYSMgr_Localize.GetText(1189),0);
					yield break;
				}
			}
			
			// While the user state is FISHING, equipping into slot 7 is refused.
			if( parts == 7 && GameMgr.Instance.state == DefineEnum.eUserState.FISHING )
			{
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),SYSMgr_Localize.GetText(1123),0);
				yield break;
			}

			// Any item already in the slot is released first, so the slot never holds two items.
			InventoryItemData partsItemData = inven.FindInvenItemByIndex(parts);
			if( partsItemData.itemID != 0 )
			{
				inven.ReleaseEquipPartsItem(partsItemData.itemID, parts, characterType);
			}


			m_isCollision = false;
			inven.SetEquipPartsItem(_invenItemData.itemID, parts, characterType);

			using (RequestAsync reqAsync = inven.RequestUpdatePartsItem(characterType))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if (reqResult != (int)NetworkManager.eResult.SUCCESS)
				{
				}
			}

			// Slot 7 does not change the avatar. Every other slot swaps in the new item's code.
			if( parts == 7 )
			{

			}
			else
			{
				m_avata.ChangeCharacterPartsItem(parts, _invenItemData.item_code);
			}

			// Redraws the popup as PARTS, since the item is now worn.
			SetData( eTYPE.PARTS ,m_itemTpye , id );
			m_isCollision = true;

		}
		else 
		{ // do release
			// Releasing slot 5, 6 or 7 is refused while fishing.
			if( parts == 7 || parts == 5 || parts == 6)
			{
				if( GameMgr.Instance.state == DefineEnum.eUserState.FISHING )
				{
					UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),SYSMgr_Localize.GetText(1124),0);
					yield break;
				}
			}
			
			InventoryItemData partsItemData = inven.FindInvenItemByIndex(parts);
			
			// Stops before any change when the bag has no room for the item being released.
			if( GameMgr.Instance.Player.IsFullInvenAndPopup(partsItemData.item_code, 1) )
			{ // Full Inven
				
				yield break;
			}

			m_isCollision = false;
			inven.ReleaseEquipPartsItem( partsItemData.itemID , parts , characterType );
			
			using (RequestAsync reqAsync = inven.RequestUpdatePartsItem(characterType))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if (reqResult != (int)NetworkManager.eResult.SUCCESS)
				{
				}
			}

			if( parts == 7 )
			{
			}
			else
			{
				// Passing code 0 clears that slot on the avatar.
				m_avata.ChangeCharacterPartsItem(parts, 0);
			}

			m_isCollision = true;
		}


		// Both paths end with the popup hidden and the flag cleared. The next Show sets the flag
		// again.
		Hide();
		m_isCollision = false;
	}


	/// <summary>
	/// USING items cannot be enchanted. Marbles and relics close this popup, hide the inventory,
	/// and open a shop screen on a preset tab: tab 2 of marble edit, or tab 1 of the relic shop.
	/// Any other item opens the enchant popup, but only while its enchant count is below
	/// MaxEnchant.
	/// </summary>
	void Act_Enchant(GameObject g)
	{
		if( m_itemTpye == SYSMgr_Inventory.eItemType.USING)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1275), 0);
			return;
		}

		if( m_itemTpye == SYSMgr_Inventory.eItemType.MARBLE)
		{
			Hide();
			UI2_MarbleSocketEditViewController marbleSocketController = Uimgr.GetUIController<UI2_MarbleSocketEditViewController>(UI2_ViewCode.Shop_MarbleEdit);
			marbleSocketController.selectedTabIndex = 2;
			Uimgr.HideUI(UI2_ViewCode.Inventory, false);
			Uimgr.ShowUI(UI2_ViewCode.Shop_MarbleEdit, null);
			
			return;
		}


		if( Define.IsRelicItem( _invenItemData.item_code ) )
		{
			Hide();
			UI2_TMShopRelicViewController relicShopViewController = Uimgr.GetUIController<UI2_TMShopRelicViewController>(UI2_ViewCode.Shop_Relics);
			relicShopViewController.selectedTabIndex = 1;
			Uimgr.HideUI(UI2_ViewCode.Inventory, false);
			Uimgr.ShowUI(UI2_ViewCode.Shop_Relics, null);
			return;
		}

		ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(_invenItemData.item_code);

		int enchantCount = _invenItemData.enchantCount;
		int maxEncghantCount = itemData.GetAttribute( ItemData.eShort.MaxEnchant);

		// For example, an item with an enchant count of 5 and a MaxEnchant of 5 shows the limit
		// popup instead.
		if ( enchantCount >= maxEncghantCount )
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1411), 0);
			return;
		}
		
		m_enchnatPopupViewController.ShowView(m_itemID);

	}

	/// <summary>
	/// Every sale asks for confirmation first. Marbles go to IE_Drop. Equipment sells one piece
	/// through SellEquip, and the message differs when marbles sit in its sockets. Anything else
	/// opens a counter popup that starts at remainCount and passes the chosen amount to
	/// SellUsingItem.
	/// </summary>
	void Act_Sell(GameObject g)
	{

		if( m_itemTpye == SYSMgr_Inventory.eItemType.MARBLE)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(5077), string.Empty
			                        , SYSMgr_Localize.GetText(1495)
			                        , SYSMgr_Localize.GetText(1424)
			                        , delegate {
				TaskCoroutine.StartCoroutine(this, ActComplete, IE_Drop());
			}, null);
			return;
		}

		if( m_itemTpye == SYSMgr_Inventory.eItemType.EQUIP )
		{
			if( Define.IsRelicItem( _invenItemData.item_code ) )
			{ // relic item
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(5077), string.Empty
				                        , SYSMgr_Localize.GetText(1495)
				                        , SYSMgr_Localize.GetText(1424)
				                        , SellEquip, null);
			}
			else if( ExsistSocketInMarbleByEquip(m_itemID) )
			{
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1930), string.Empty
				                        , SYSMgr_Localize.GetText(1495)
				                        , SYSMgr_Localize.GetText(1424)
				                        , SellEquip, null);
			}
			else
			{ //equip item
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(5077), string.Empty
				                        , SYSMgr_Localize.GetText(1495)
				                        , SYSMgr_Localize.GetText(1424)
				                        , SellEquip, null);
			}


		}
		else
		{  // use item

			int minValue = 0;
			int maxValue = 0; 
			int currentValue = _invenItemData.remainCount ;


			UI_PopupMgr.CreateCounterPopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(5078),  
			                               SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), 
			                               minValue, maxValue,  currentValue,  SellUsingItem, null);
		}

	}

	/// <summary>
	/// Returns true only when the current item has a socket record with a nonzero ID and at least
	/// one nonzero marble slot. For example, marbleID {0, 12, 0} gives true and {0, 0, 0} gives
	/// false.
	/// </summary>
	bool ExsistSocketInMarbleByEquip(long equipID)
	{
		SYSMgr_MarbleSocket socket = GameMgr.Instance.SysMarble;
		EquipSocket equipSoket = GameMgr.Instance.SysMarble.FindSocketInfo( m_itemID );
		
		if( equipSoket == null )
			return false;
		
		if( equipSoket.ID == 0 )
			return false;
		
		for(int i = 0 , count = equipSoket.marbleID.Length ; i < count ; i++ )
		{
			if( equipSoket.marbleID[i] == 0 )
				continue;
			
			return true;
			
		}
		
		return false;

	}

	/// <summary>
	/// Equipment is always sold one piece at a time, through TaskCoroutine with ActComplete.
	/// </summary>
	void SellEquip()
	{	
		TaskCoroutine.StartCoroutine( this , ActComplete , IE_Sell(1));
	}

	void SellUsingItem(int result)
	{
		// The amount chosen in the counter popup is passed straight in as the sell count. This
		// path uses a plain StartCoroutine.
		StartCoroutine( IE_Sell( result ) );
	}

	/// <summary>
	/// Waits for SysMarble to remove the marble, then plays the sell sound and hides the popup.
	/// </summary>
	IEnumerator IE_Drop()
	{
		IEResult result = new IEResult();

		yield return StartCoroutine(GameMgr.Instance.SysMarble.RemoveMarble( result , m_itemID ));


		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.SELL), gameObject.GetInstanceID());

		Hide();
		m_isCollision = false;
	}

	/// <summary>
	/// Runs a sale in this order: refuse if a worn item is sold while fishing, work out the price,
	/// check the money cap, unequip the item if it is worn, remove it locally, send the removal to
	/// the server, add the gold while logging the balances before and after, sync the parts and
	/// user info, then hide the popup or redraw it.
	/// </summary>
	IEnumerator IE_Sell( int count )
	{
		m_isCollision = false;

		bool isInven = ( m_type == eTYPE.INVEN );
		SYSMgr_Inventory inven = GameMgr.Instance.Inventory;
		long id = m_itemID;
		byte characterType = GameMgr.Instance.Player.SelectCharacter;

		int parts = Define.GetPartsIndexByCode(_invenItemData.item_code);

		if( !isInven )
		{ // check is fishing
			if( GameMgr.Instance.state == DefineEnum.eUserState.FISHING )
			{
				UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),SYSMgr_Localize.GetText(1490),0);
				m_isCollision = true;
				yield break;
			}
		}

		ItemSellPriceResult result;

		// Relics are priced at zero here, so adding the money for them adds nothing.
		if( Define.IsRelicItem(_invenItemData.item_code))
		{
			result = new ItemSellPriceResult();
			result._originPrice = 0;
			result._skill = 0;
		}
		else
		{
			ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(_invenItemData.item_code);
			int moneyType = itemData.GetAttribute(ItemData.eShort.MoneyType);
			int itemPrice = itemData.GetAttribute(ItemData.eInt.Price);
			result = inven.Calculate_SellItemPrice( (DefineEnum.eCashType) moneyType, itemPrice, count);
		}

		// Worked out before removal. For example, remainCount 3 selling 3 hides the popup, while
		// selling 2 leaves one and calls Reflesh.
		bool willHide = _invenItemData.remainCount - count <= 0;





		// Aborts before any inventory change when the total would break the gold check, and
		// restores the flag.
		if( !GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, result._totalPrice))
		{ // check can money add
			m_isCollision = true;
			yield break;
		}
		
		// A worn item is released from its slot before it is removed.
		if( !isInven )
		{
			InventoryItemData partsItemData  = inven.FindInvenItemByIndex(parts);
			
			inven.ReleaseEquipPartsItem(partsItemData.itemID, parts, characterType);
		}


		// A failed local removal aborts and restores the flag, so nothing is sent to the server.
		if ( !inven.RemoveItem(m_itemTpye , id , count) )
		{
			m_isCollision = true;
			yield break;
		}

		if( m_itemTpye == SYSMgr_Inventory.eItemType.EQUIP ) //item type is equip
		{

			// Equipment also loses its socket data, and relic records are removed after the server
			// removal.
			yield return StartCoroutine(GameMgr.Instance.SysMarble.RemoveSocketRoutineByEquipID( m_itemID ));


			using (RequestAsync reqAsync = inven.RequestEquipItemRemove(m_itemID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if (reqResult == (int)NetworkManager.eResult.SUCCESS)
				{
				}
			}

			if( Define.IsRelicItem( _invenItemData.item_code ) )
			{
				yield return StartCoroutine(GameMgr.Instance.SysRelic.RemoveRelicItem( m_itemID ));
			}



		}
		else //item type is using
		{
			using (RequestAsync reqAsync = inven.RequestUsingItemUpdate(m_itemID))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				int reqResult = reqAsync.GetResult();
				if (reqResult == (int)NetworkManager.eResult.SUCCESS)
				{
				}
			}
		}
		
		// The gold balances read before and after are sent with the sell log.
		int beforMoney = PlayerMgrScript.GetCurrentGoods(DefineEnum.eCashType.GOLD);
		
		yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.SHOP_SELL , DefineEnum.eCashType.GOLD , result._totalPrice ));
		
		int afterMoney = PlayerMgrScript.GetCurrentGoods(DefineEnum.eCashType.GOLD);
		
		using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.SPEND, PlayerMgrScript.ItemAction.SELL , _invenItemData.item_code,count, PlayerMgrScript.GoodsSort.GOLD , result._totalPrice , beforMoney , afterMoney   ))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult == (int)NetworkManager.eResult.SUCCESS)
			{
			}
		}
		



		using (RequestAsync reqAsync = inven.RequestUpdatePartsItem(characterType))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != (int)NetworkManager.eResult.SUCCESS)
			{
			}
		}
		
		using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
        {
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != (int)NetworkManager.eResult.SUCCESS)
			{
			}
		}

		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.SELL), gameObject.GetInstanceID());

		if(willHide)
		{
			Hide();
		}
		else
		{
			Reflesh();
		}
		m_isCollision = false;

		yield break;
	}
	
	

	
	
	/// <summary>
	/// Stores the lookup keys, then labels the wear button by type. Each item kind fills the view
	/// in its own way. If the marble or inventory lookup finds nothing, the method returns and
	/// leaves the view partly updated.
	/// </summary>
	public void SetData(eTYPE type , SYSMgr_Inventory.eItemType itemTpye , long itemID)
	{
		m_itemID = itemID;
		m_itemTpye = itemTpye;
		m_type = type;

		m_view.LabelBtnWear.text = ( type == eTYPE.INVEN ) ? SYSMgr_Localize.GetText(1371) : SYSMgr_Localize.GetText(1483);
		
		if (itemTpye == SYSMgr_Inventory.eItemType.MARBLE)
		{
			SYSMgr_MarbleSocket marbleSocket = GameMgr.Instance.SysMarble;
			MyMarbleData invenItem = marbleSocket.FindMarbleByID( itemID );
			if( invenItem == null ) 
				return;
			
			LoadAllDataScript database = GameMgr.Instance.Database;
			
			MarbleData marbleData = database.FindData<MarbleData>( invenItem.code );
			
			int itemIconCode = marbleData.GetAttribute(MarbleData.eInt.IconCode);
			int itemGrade = marbleData.GetAttribute(MarbleData.eInt.Grade);
			
			int leve;
			int remainExp;
			// Splits the marble's total exp into a level and the exp left over. The level drives
			// the skill text, stats and icon.
			marbleSocket.CalculateLevel(invenItem.exp , out leve , out remainExp);
			
			int maxExp = marbleSocket.MaxExp( leve);
			int exp = invenItem.exp;
			

			TextData itemTextData = database.FindData<TextData> (marbleData.GetAttribute( MarbleData.eInt.NameTextCode) );
			
			string itemName = itemTextData.GetAttribute(TextData.eStr.Text1); 
			
			
			string skillText = marbleData.GetSkillText(leve);
			
			int parts = Define.GetPartsIndexByCode(invenItem.code);
			
			
			m_view.ItemDetailInfo.SetStatuse(new ItemStateData(marbleData , leve ));
			m_view.ItemDetailInfo.SetWearParts(parts);
			m_view.ItemDetailInfo.ItemName.SetNameWithGrade( itemName , itemGrade);			
			m_view.ItemDetailInfo.ItemSlot.SetMarbleViewData(itemIconCode , itemGrade , leve , 0);
			m_view.Enchantlabel.text = SYSMgr_Localize.GetText(1032); //강화하기
			Myutility.SafeActive( m_view.BtnEnchant , true );
			Myutility.SafeActive( m_view.BtnWear , false );
			
			
			
			// For marbles the level label is fixed at 1 and the price at 0, and the socket display
			// is cleared.
			m_view.ItemDetailInfo.SetLevel(1);
			
			m_view.Price.SetPrice(0, 0);


			m_view.ItemDetailInfo.SetSocket(null);

		}
		else
		{
			SYSMgr_Inventory inventoryMgr = GameMgr.Instance.Inventory;
			
			_invenItemData = inventoryMgr.FindItemByID( itemID , itemTpye );
			
			if( _invenItemData == null )
				return;
			
			LoadAllDataScript database = GameMgr.Instance.Database;
			
			
			if( Define.IsRelicItem( _invenItemData.item_code ) )
			{
				RelicItemData relicItemData = database.FindData<RelicItemData>(_invenItemData.item_code);
				RelicItemInfo relicItemInfo = GameMgr.Instance.SysRelic.FindRelicItemInfo( _invenItemData.itemID , false);

				UI2_RelicItemDetailInfo relicItemDetailInfo = m_view.RelicItemDetailInfo;
			
				int grade = relicItemData.GetAttribute(RelicItemData.eInt.Grade);
				int itemIconCode = relicItemData.GetAttribute(RelicItemData.eInt.Icon);
				
				// A relic's enchant level comes from its relic info rather than from the inventory
				// entry.
				int itemEnchant = relicItemInfo.level;
				int itemCount = 1;
				
				int parts = Define.GetPartsIndexByCode(_invenItemData.item_code);

				TextData itemTextData = database.FindData<TextData> (relicItemData.GetAttribute(RelicItemData.eInt.Text_Name) );
				string itemName = itemTextData.GetAttribute(TextData.eStr.Text1);


				relicItemDetailInfo.ItemSlot.SetMarbleViewData(itemIconCode , grade ,itemEnchant,0);
				relicItemDetailInfo.ItemName.SetNameWithGrade(itemName , grade);
				relicItemDetailInfo.SetLevel(itemCount);
				relicItemDetailInfo.SetWearParts( parts );
				relicItemDetailInfo.SetStatuse( new RelicItemStateData( relicItemData , relicItemInfo ) );

				m_view.Price.SetPrice(0, 0);
				m_view.Enchantlabel.text = SYSMgr_Localize.GetText(1032); //강화하기
				Myutility.SafeActive( m_view.BtnEnchant , true );
				Myutility.SafeActive( m_view.BtnWear , true );

			}
			else
			{


				ItemData itemData = database.FindData<ItemData>(_invenItemData.item_code);
				int itemIconCode  = itemData.GetAttribute(ItemData.eInt.IconCode);
				int itemGrade = itemData.GetAttribute(ItemData.eShort.Grade);
				
				
				int itemEnchant = _invenItemData.enchantCount;
				
				
				int itemMaxEncghantCount = itemData.GetAttribute( ItemData.eShort.MaxEnchant);
				int itemCount = _invenItemData.remainCount;
				int itemLevel = itemData.GetAttribute(ItemData.eShort.Level);
				
				int parts = Define.GetPartsIndexByCode(_invenItemData.item_code);
				
				
				
				SYSMgr_MarbleSocket marbleSocket = GameMgr.Instance.SysMarble;
				
				EquipSocket equipSoket = GameMgr.Instance.SysMarble.FindSocketInfo( _invenItemData.itemID );
				int activeSocketCount = (equipSoket == null) ? 0 : equipSoket.count;

				// Items with no wear slot (parts < 0) get no socket info.
				SocketInfo socketInfo = (parts < 0) ? null : GameMgr.Instance.SysMarble.GetSoketInfo( _invenItemData.itemID );
				
				TextData itemTextData = database.FindData<TextData> (itemData.GetAttribute(ItemData.eInt.TextCode));
				string itemName = itemTextData.GetAttribute(TextData.eStr.Text1); 
				
				
				int optionCode = itemData.GetAttribute(ItemData.eInt.OptionCode);
				
				OptionData optionData = database.FindData<OptionData>(optionCode);


				int moneyType = itemData.GetAttribute(ItemData.eShort.MoneyType);
				int itemPrice = itemData.GetAttribute(ItemData.eInt.Price);

				
				int peiceCount = (int) _invenItemData.type == 0 ? 1 : _invenItemData.remainCount ;
				
				// The price shown is for a single piece, whatever the stack size.
				ItemSellPriceResult sellPrice = inventoryMgr.Calculate_SellItemPrice( (DefineEnum.eCashType) moneyType, itemPrice , 1 );

				m_view.ItemDetailInfo.ItemSlot.SetViewData(itemIconCode , itemGrade , itemEnchant , itemCount);
				m_view.ItemDetailInfo.ItemName.SetNameWithGrade( itemName , itemGrade);
				m_view.ItemDetailInfo.SetLevel(itemLevel);
				m_view.ItemDetailInfo.SetWearParts( parts );
				m_view.Price.SetPrice(0, sellPrice._totalPrice);
				
				m_view.ItemDetailInfo.SetSocket( socketInfo );
				
				// When a bag item goes in a slot that is already filled, the stats are compared
				// against the worn item. For worn items, slotless items or empty slots, only the
				// item's own stats are shown.
				if( type == eTYPE.PARTS || parts < 0 )
				{
					m_view.ItemDetailInfo.SetStatuse(new ItemStateData( itemData , optionData , itemEnchant));
				}
				else
				{
					InventoryItemData parsItem = GameMgr.Instance.Inventory.FindPartsItemByparsIndex( parts );
					
					if( parsItem.item_code == 0 )
					{
						m_view.ItemDetailInfo.SetStatuse(new ItemStateData( itemData , optionData , itemEnchant));
					}
					else
					{
						ItemData arriveItemData = GameMgr.Instance.Database.FindData<ItemData>(parsItem.item_code);
						
						m_view.ItemDetailInfo.SetStatuse(new ItemStateData( itemData , optionData , itemEnchant , arriveItemData , parsItem.enchantCount ));
					}
				}
				
				// Usable items hide both the enchant and wear buttons.
				if( itemTpye == SYSMgr_Inventory.eItemType.USING)
				{
					Myutility.SafeActive( m_view.BtnEnchant , false );
					Myutility.SafeActive( m_view.BtnWear , false );
				}
				else
				{
					m_view.Enchantlabel.text = SYSMgr_Localize.GetText(1032); //강화하기
					Myutility.SafeActive( m_view.BtnEnchant , true );
					Myutility.SafeActive( m_view.BtnWear , true );
				}
			}
		}


	}

	/// <summary>
	/// Redraws from the stored keys, then reloads the inventory list data.
	/// </summary>
	public void Reflesh()
	{
		SetData( m_type  , m_itemTpye , m_itemID); 
		m_callBackObject.GetComponent<UI2_InventoryViewController>().RefreshData();
		
	}

	/// <summary>
	/// Does nothing while the view is already visible. Otherwise it re-arms both flags and plays
	/// the opening animation.
	/// </summary>
	public void Show()
	{
		if( m_view.gameObject.activeSelf )
			return;

		m_view.gameObject.SetActive(true);
		m_isCollision = true;
		IsActiveAble = true;
		ActiveAnimation.Play(m_view.animation , AnimationOrTween.Direction.Forward);
	}
	
	/// <summary>
	/// Refreshes the inventory before playing the closing animation. IsActiveAble stays true until
	/// DeActive runs when the animation ends.
	/// </summary>
	public void Hide()
	{
		if( !m_view.gameObject.activeSelf )
			return;

		m_callBackObject.GetComponent<UI2_InventoryViewController>().Refresh();
		
		ActiveAnimation.Play(m_view.animation , AnimationOrTween.Direction.Reverse , DeActive);
		
	}

	/// <summary>
	/// Called at the end of the reverse animation. It blocks input, disables this component and
	/// hides the view.
	/// </summary>
	void DeActive(ActiveAnimation anim)
	{
		IsActiveAble = false;
		enabled = false;
		m_view.gameObject.SetActive(false);
	}

	public override void UIRefresh ()
	{
		Reflesh ();
	}
	public override void Back ()
	{
	
	}
}
