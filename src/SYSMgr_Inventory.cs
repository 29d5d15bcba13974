/*
 * Keeps the client's item inventory in memory and exchanges it with the game server. Equipment,
 * consumable and worn-slot records each write and read their fields through CMsg in a fixed order,
 * and InventoryItemData flattens any of them, or a marble record, into one row for UI lists.
 * SYSMgr_Inventory holds the local player's lists plus one set for another user, fills them from
 * list responses, and answers lookups by slot, ID or code. Consumable edits are marked in _state
 * and later turned into update, add or remove requests. List getters that return invenitems or
 * result hand back a shared list that the next such call clears and refills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InventoryItemData
{
	public long		itemID;
	public SYSMgr_Inventory.eItemType	type;
	public int		index;			//인벤내에서의 인덱스
	public int		item_code;
	/// <summary>
	/// Reused by type: enchant level for EQUIP rows, marble exp for MARBLE rows, and -1 for USING
	/// rows.
	/// </summary>
	public int		enchantCount;
	/// <summary>
	/// Stack size for USING rows; -1 for every other type, which is also the constructor default.
	/// </summary>
	public int		remainCount;
	public bool		_isEquip;

	/// <summary>
	/// The defaults describe an empty EQUIP row with item_code 0, which the lookups below hand back
	/// when nothing is found.
	/// </summary>
	public InventoryItemData()
	{
		itemID				= 0L;
		type				= SYSMgr_Inventory.eItemType.EQUIP;
		index				= 0;
		item_code			= 0;
		enchantCount		= 0;
		remainCount			= -1;
        _isEquip = false;
	}

	// 리턴 되는 변수는 아직 사용하지 않지만, 리턴을 받지 않을 경우 주의 메시지 뜨므로 일단 이렇게 처리.
	public InventoryItemData Init(EquipItemData item)
	{
		// On null only the ID and code are reset, so type, counts and _isEquip keep whatever they
		// held; on a fresh instance that means the constructor defaults.
		if(item != null)
		{
			itemID				= item.ID;
			item_code			= item.ItemCode;
			enchantCount		= (int)(item.EnchantCount);
			remainCount			= -1;
			type				= SYSMgr_Inventory.eItemType.EQUIP;
            // IsEquip is 0 when unworn and a nonzero owner code when worn, so any nonzero value
            // counts as equipped.
            _isEquip            = (item.IsEquip != 0) ? true : false;
		}
		else
		{
			itemID				= 0L;
			item_code			= 0;
		}

		return this;
	}

	// 리턴 되는 변수는 아직 사용하지 않지만, 리턴을 받지 않을 경우 주의 메시지 뜨므로 일단 이렇게 처리.
	public InventoryItemData Init(UsingItemData item)
	{
		if(item != null)
		{
			itemID				= item.ID;
			item_code			= item.ItemCode;
			// -1 marks that an enchant level does not apply to consumables.
			enchantCount		= -1;
			remainCount			= item.RemainCount;
			type				= SYSMgr_Inventory.eItemType.USING;
            _isEquip            = false;
		}
		else
		{
			itemID				= 0L;
			item_code			= 0;
		}

		return this;
	}

    // 리턴 되는 변수는 아직 사용하지 않지만, 리턴을 받지 않을 경우 주의 메시지 뜨므로 일단 이렇게 처리.
    public InventoryItemData Init(MyMarbleData item)
    {
        if (item != null)
        {
            itemID = item.ID;
            item_code = (int)(item.code);
            // Marble exp goes into the enchant field, so readers must check type before treating
            // the value as an enchant level.
            enchantCount = (int)(item.exp);
            remainCount = -1;
            type = SYSMgr_Inventory.eItemType.MARBLE;
            _isEquip = item.isEquip;
        }
        else
        {
            itemID = 0L;
            item_code = 0;
        }

        return this;
    }
}

/// <summary>
/// 소모품
/// </summary>
public class UsingItemData : IF_GetID
{
	private long	m_itemID;				// 해당 아이템의 고유 ID
	private int		m_itemCode;				// 아이템 코드(문서상에 존재하는)
	private int m_remainCount;           // 남은 수량

	/// <summary>
	/// RequestUsingItemUpdate(long) chooses the server command from this value; AddUsingItemCount
	/// sets 1 for a new stack and RemoveItem sets 2 when the count runs out.
	/// </summary>
	public	int _state = 0;      // 0 : 갱신, 1: 신규, 2: 소멸

	public UsingItemData()
	{
	}


	public long ID
	{
		get{ return m_itemID;	}
		set{ m_itemID = value;	}
	}

	public int ItemCode
	{
		get {return m_itemCode;}
		set {m_itemCode = value;}
	}

	public int RemainCount
	{
		get{ return m_remainCount;		}
		set{ m_remainCount = value;		}
	}

	/// <summary>
	/// Writes ID, code and count as long, int, int; UnPack reads the same order and widths, so the
	/// two must change together.
	/// </summary>
	public void Pack()
	{
		CMsg.Write(m_itemID);
		CMsg.Write(m_itemCode);
		CMsg.Write(m_remainCount);
	}

	public void UnPack()
	{
		m_itemID				= CMsg.ReadLong();
		m_itemCode				= CMsg.ReadInt();
		m_remainCount			= CMsg.ReadInt();
	}

	public int GetMainCode()
	{
		return Myutility.GetMainCodeIndexByCode(m_itemCode);
	}
}

/// <summary>
/// 장비류
/// </summary>
public class EquipItemData : IF_GetID
{
	const int MAXSOCKET = 3;
	private long m_itemID;					// 해당 아이템의 고유 ID
	private int m_itemCode;					// 아이템 코드(문서상에 존재하는)
	private short m_EnchantCount;			// 강화치
	private int m_isEquip;					// 장착여부(0이면 미착용, 1이상이면 NPC코드, 캐릭타입코드)

	/// <summary>
	/// Socket data lives only in memory: Pack and UnPack carry just ID, code and enchant.
	/// </summary>
	int[] marbleSoketIndex = new int[MAXSOCKET];
	int[] marbleIndex = new int[MAXSOCKET];

    public EquipItemData()
	{
	}

	public int IsEquip
	{
		get {return m_isEquip;}
		set{ m_isEquip = value;	}
	}

	public int ItemCode
	{
		get {return m_itemCode;}
		set {m_itemCode = value;}
	}

	public short EnchantCount
	{
		get {return m_EnchantCount;}
		set {m_EnchantCount = value;}
	}

	public long ID
	{
		get{ return m_itemID;	}
		set{ m_itemID = value;	}
	}

	/// <summary>
	/// The enchant value goes out as a short, matching ReadShort in UnPack; the worn flag is not
	/// part of this record.
	/// </summary>
	public void Pack()
	{
		CMsg.Write(m_itemID);
		CMsg.Write(m_itemCode);
		CMsg.Write(m_EnchantCount);
	}

	public void UnPack()
	{
		m_itemID				= CMsg.ReadLong();
		m_itemCode				= CMsg.ReadInt();
		m_EnchantCount			= CMsg.ReadShort();
	}

	public int GetMainCode()
	{
		return Myutility.GetMainCodeIndexByCode(m_itemCode);
	}

	// 착용되고 있는 아이템의 마블정보 저장.
	// 단, 착용되고 있는 아이템의 정보를 갖고 있는 클래스일 때만 호출
	public void SetMarbleData(int index, int socketIndex, int marbleIndex)
	{
		// index must be 0 to MAXSOCKET-1 (0..2), otherwise the array write throws
		// IndexOutOfRangeException.
		marbleSoketIndex[index] = socketIndex;
		this.marbleIndex[index] = marbleIndex;
	}
}

public class PartsItemData
{
	/// <summary>
	/// One equipment ID per slot, 0 meaning an empty slot.
	/// </summary>
	private long[] m_itemID;

	/// <summary>
	/// Nine slots are stored and sent, while the lookups in SYSMgr_Inventory only read slots 0 to
	/// 7.
	/// </summary>
	const int MAX = 9;

	public PartsItemData()
	{
		m_itemID = new long[MAX];
		for(int i=0; i<MAX; ++i)
			m_itemID[i] = 0L;
	}

	public long this[int i]
	{
		get{ return m_itemID[i]; }
		set{ m_itemID[i] = value; }
	}

	public void Pack()
	{
		int len = m_itemID.Length;

		// Sends all nine IDs in slot order, the same count UnPack reads back.
		for(int i=0; i<len; ++i)
			CMsg.Write( m_itemID[i] );
	}

	public void UnPack()
	{
		int len = m_itemID.Length;

		for(int i=0; i<len; ++i)
			m_itemID[i] = CMsg.ReadLong();
		
		// After all nine reads, the last slot is set back to 0 locally.
		m_itemID[8] = 0;
	}

	public void Clear()
	{
		int len = m_itemID.Length;

		for(int i=0; i<len; ++i)
			m_itemID[i] = 0L;
	}

	/// <summary>
	/// Returns the backing array itself, so a caller writing into it changes the stored slots.
	/// </summary>
	public long[] ToArray()
	{
		return m_itemID;
	}
}

/// <summary>
/// 인벤토리 시스템
/// </summary>
public class SYSMgr_Inventory : MonoBehaviour
{
    #region 멤버 변수
    
	const int MAX_INVENCATEGORY = 4;
	
	/// <summary>
	/// Indexes into basicInvenCount, one per inventory category.
	/// </summary>
	const int	IC_CLOTH	= 0;
	const int	IC_MARBLE	= 1;
	const int	IC_GEAR		= 2;
	const int	IC_BOAT		= 3;
	const int REQCOUNT = 10;

	int[] basicInvenCount;			//기본 인벤카운트인데,, 이거는 아직 없다고 보고...

	int invenCount;					//현재 인벤토리에 들어 있는 총 아이템 수

	/// <summary>
	/// Output buffer shared by every GetListInvenItem_* method; callers must copy it before calling
	/// another of them.
	/// </summary>
	List<InventoryItemData> invenitems = new List<InventoryItemData>();

	EquipItemCollection		m_equipItems		= new EquipItemCollection();
	List<UsingItemData>		m_usingItems		= new List<UsingItemData>();
	/// <summary>
	/// Worn-slot IDs keyed by character type byte, created or refilled by ResponsePartsItemList.
	/// </summary>
	Dictionary<byte, PartsItemData>	m_partsItems		= new Dictionary<byte, PartsItemData>();
	/// <summary>
	/// The other-user fields are filled when a list response carries an account ID other than the
	/// local player's.
	/// </summary>
	List<EquipItemData>		m_otherUserEquipItem	= new List<EquipItemData>();
	List<UsingItemData>		m_otherUserUsingItem	= new List<UsingItemData>();
	PartsItemData			m_otherUserPartsItem	= new PartsItemData();

	
	/// <summary>
	/// Buffer shared by the code-list methods; the int[] versions return copies,
	/// GetIndexListInvenItemWithCloth returns this list itself.
	/// </summary>
	List<int>		result		= new List<int>();

	public enum eItemType
	{
		EQUIP,
		USING,
		MARBLE,
	}
    #endregion

	public void Init()
	{
		//해주는 거 없음
	}

	public void Reset()
	{
		// Base slot counts per category: 12 cloth, 12 marble, 8 gear, 4 boat.
		basicInvenCount = new int[MAX_INVENCATEGORY];
		
		basicInvenCount[IC_CLOTH]		= 12;
		basicInvenCount[IC_MARBLE]		= 12;
		basicInvenCount[IC_GEAR]		= 8;
		basicInvenCount[IC_BOAT]		= 4;

		invenCount = 0;
		
			invenitems.Clear();

			m_equipItems.Clear();

			m_otherUserEquipItem.Clear();
			m_otherUserUsingItem.Clear();
			m_otherUserUsingItem.Clear();

			m_partsItems.Clear();
			m_usingItems.Clear();

            result.Clear();
	}


	#region  인벤토리에서 눌러 줘야할 부분


	public InventoryItemData FindInvenItemByIndex(int p_InvenIndex)
	{
		// Uses the currently selected character's worn slots.
		byte characterType = GameMgr.Instance.Player.SelectCharacter;

		return FindInvenItemByIndex(p_InvenIndex, characterType);
	}

	public InventoryItemData FindCostumByIndex(int index)
	{
		InventoryItemData item = new InventoryItemData();

		// index counts into the CLOTH list only; an index past its end throws
		// ArgumentOutOfRangeException.
		item.Init( m_equipItems.GetList(EquipItemCollection.eEquipItem.CLOTH)[index] );
		
		return item;
	}

	/// <summary>
	/// Slots 0 to 7 read the character's worn ID and look it up; any higher index returns the empty
	/// default row. The dictionary indexer throws KeyNotFoundException if the character has no
	/// parts entry yet.
	/// </summary>
	InventoryItemData FindInvenItemByIndex(int p_InvenIndex, byte characterType)
	{
		InventoryItemData item	= new InventoryItemData();

		if(p_InvenIndex < 8)	//이 일이 장비칸 일 때
		{
			long tempID = m_partsItems[characterType][p_InvenIndex];

			// When FindID yields null, Init leaves the default empty row, so an unfilled slot
			// reads as item_code 0.
			item.Init( m_equipItems.FindID(tempID) );
		}

		return item;
	}

	// 다른 유저 Item
	public InventoryItemData FindOtherUserInvenItemByIndex(int p_InvenIndex)
	{
		// Indexes 0 to 7 map to the other user's worn slots, and 8 onward to their equipment list
		// at index minus 8; for example index 10 reads m_otherUserEquipItem[2]. Any index past
		// that list returns the empty row.
		InventoryItemData item	= new InventoryItemData();

		// 착용우너소
		if(p_InvenIndex < 8)
		{
			long tempID = m_otherUserPartsItem[p_InvenIndex];
			
			item.Init( Myutility.FindID<EquipItemData>(m_otherUserEquipItem, tempID) );
			item.type = SYSMgr_Inventory.eItemType.EQUIP;
		}
		// 인벤에 있는 아이템원소
		else if(p_InvenIndex < 8 + m_otherUserEquipItem.Count)
		{
			int index = p_InvenIndex - 8;

			item.Init( m_otherUserEquipItem[index] );
		}

		return item;
	}



	public InventoryItemData FindPartsItemByparsIndex(int parts)
	{
		int initIndex = parts;

		return FindInvenItemByIndex(initIndex);
	}

	
	public InventoryItemData FindItemByID(long id, eItemType type)
	{
		// EQUIP searches the equipment collection and yields a row even when FindID gives null;
		// every other type, MARBLE included, scans consumables by ID and returns null on no match.
		if(type == eItemType.EQUIP)
		{
			return new InventoryItemData().Init( m_equipItems.FindID(id) );
		}
		else
		{
			int len = m_usingItems.Count;

			for(int i=0; i<len; ++i)
			{
				if( m_usingItems[i].ID == id )
				{
					return new InventoryItemData().Init( m_usingItems[i] );
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Collects IDs of unworn boats whose data row exists, whose Level attribute is at most level
	/// and whose CharType is 0 or equals character. For example with level 5, a boat needing level
	/// 6 is skipped, and CharType 0 passes for any character.
	/// </summary>
	public long[] GetYachtListInvenItemID(int level, byte character)
	{
		List<long> result = new List<long>();

		LoadAllDataScript	database	= GameMgr.Instance.Database;
		

		List<EquipItemData> items = m_equipItems.GetList(EquipItemCollection.eEquipItem.BOAT);

		for(int i=0, max=items.Count; i<max; ++i)
		{
			if(items[i].IsEquip != 0)
				continue;

			ItemData itemData = database.FindData<ItemData>( items[i].ItemCode );

			if(itemData == null)
				continue;

			int enableLv = itemData.GetAttribute(ItemData.eShort.Level);
			if(enableLv > level)
				continue;

			int chartype = itemData.GetAttribute(ItemData.eShort.CharType);
			if(chartype != 0)
			{
				if(chartype != character)
					continue;
			}

			result.Add(items[i].ID);
		}

		return result.ToArray();
	}

	/// <summary>
	/// Returns the first stack with this code, or null when there is none.
	/// </summary>
	public UsingItemData GetUsingItemData(int code)
	{
		int len = m_usingItems.Count;

		for(int i=0; i<len; ++i)
		{
			if( m_usingItems[i].ItemCode == code )
			{
				return m_usingItems[i];
			}
		}

		return null;
	}

	public long[] GetPatsIDs(byte character)
	{
		// Returns the stored slot array, not a copy; throws KeyNotFoundException if the character
		// has no entry.
		return m_partsItems[character].ToArray();
	}

	/// <summary>
	/// Adds up every stack with the code; stacks of 3 and 5 give 8, and no match gives 0.
	/// </summary>
	public int GetCountUseItemByCode(int code)
	{
		int count = 0;

		for(int i=0, max = m_usingItems.Count; i<max; ++i)
		{
			if(m_usingItems[i].ItemCode != code)
				continue;

			count += m_usingItems[i].RemainCount;
		}

		return count;
	}

	#endregion

	#region 캐릭터 착용중인 아이템 정보

	/// <summary>
	/// Item codes of the selected character's eight worn slots, copied to a new array; empty slots
	/// give 0.
	/// </summary>
	public int[] GetListPartsCodes()
	{
		result.Clear();
		int len = 8;
		for(int i=0; i<len; ++i)
		{
			result.Add( FindInvenItemByIndex(i).item_code );
		}

		return result.ToArray();
	}

	/// <summary>
	/// Gets the list of item codes.
	/// </summary>
	public int[] GetListPartsCodes(byte characterType)
	{
		result.Clear();
		int len = 8;
		for(int i=0; i<len; ++i)
		{
			result.Add( FindInvenItemByIndex(i, characterType).item_code );
		}

		return result.ToArray();
	}

	// 보트 코드 하나만 가져오기.
	public int GetListPartsCodes(byte characterType, DefineEnum.eParts parts)
	{
		// The enum value is used directly as the slot index, so it must fall in 0 to 7 to return a
		// real item.
		InventoryItemData item = FindInvenItemByIndex((int)(parts), characterType);

		return item.item_code;
	}

	public int[] GetListOtherUserPartsCodes()
	{
		result.Clear();
		int len = 8;
		for(int i=0; i<len; ++i)
		{
			result.Add( FindOtherUserInvenItemByIndex(i).item_code );
		}
		
		return result.ToArray();
	}

	#endregion

	#region 장비리스트

	/// <summary>
	/// Returns 0 to n-1 for the n cloth items, in the shared result list.
	/// </summary>
	public List<int> GetIndexListInvenItemWithCloth()
	{
		result.Clear();

		List<EquipItemData>		clothList	= m_equipItems.GetList(EquipItemCollection.eEquipItem.CLOTH);

		for(int i=0, cloth_max=clothList.Count; i<cloth_max; ++i)
		{
			result.Add( i );
		}

		return result;
	}

	/// <summary>
	/// containParts true also includes worn items; false lists only unworn ones.
	/// </summary>
	public List<InventoryItemData> GetListInvenItem_Costume(bool containParts = false)
	{
		invenitems.Clear();

		GetListInvenItem_equip(EquipItemCollection.eEquipItem.CLOTH, containParts);

		return invenitems;
	}

	public List<InventoryItemData> GetListInvenItem_Boat()
	{
		invenitems.Clear();

		GetListInvenItem_equip(EquipItemCollection.eEquipItem.BOAT, false);

		return invenitems;
	}

	public List<InventoryItemData> GetListInvenItem_FishingEquipment(bool containParts = false)
	{
		invenitems.Clear();

		GetListInvenItem_equip(EquipItemCollection.eEquipItem.GEAR, containParts);

		return invenitems;
	}

    public List<InventoryItemData> GetListInvenItem_Marble()
    {
        invenitems.Clear();

        // Rows come from the marble system's own index list, not from this class's lists.
        SYSMgr_MarbleSocket MgrMarble = GameMgr.Instance.SysMarble;

        List<int> indexList = MgrMarble.GetIndexListMarble(false);

		for(int i=0, max= indexList.Count; i<max; ++i)
        {
			invenitems.Add( new InventoryItemData().Init( MgrMarble.FindMarbleByIndex(indexList[i]) ) );
		}

		return invenitems;
    }

	public List<InventoryItemData> GetListInvenItem_UsingItem()
	{
		invenitems.Clear();

		GetListInvenItem_using();
		
		return invenitems;
	}

	#endregion

	#region 유틸
	// 장비류
	void GetListInvenItem_equip(EquipItemCollection.eEquipItem type, bool containParts = false)
	{
		List<EquipItemData> _items = m_equipItems.GetList(type);
		int _count = _items.Count;

		for(int i = 0; i < _count; ++i)
		{
			// Worn items are skipped unless containParts is set.
			if(!containParts && _items[i].IsEquip != 0)
				continue;

			invenitems.Add( new InventoryItemData().Init( _items[i] ) );
		}
	}
	
	// 소모류
	void GetListInvenItem_using()
	{
		int count = m_usingItems.Count;

		for(int i = 0; i < count; ++i)
		{
			invenitems.Add( new InventoryItemData().Init( m_usingItems[i] ) );
		}
	}

	/// <summary>
	/// Turns a 1-based character number into a 0-based index, for example 3 into 2.
	/// </summary>
	int SelectPartsByType( int t )
	{
		//1~9까지가 캐릭터 번호
		return t - 1;
	}
	#endregion

	#region 아이템 구입
	/// <summary>
	/// Merges consumable stacks that share a code into the first stack seen for that code. For
	/// example stacks A (code 7, count 3) and B (code 7, count 4) leave A at 7 and queue B's ID for
	/// removal. With nothing to merge it ends at once; otherwise it sends an update for each kept
	/// stack, then a remove for each merged ID, waiting on each request in turn, and only then
	/// swaps in the merged list.
	/// </summary>
	public IEnumerator ClearUsingItem()
	{
		List<UsingItemData> temp = new List<UsingItemData>();

		List<long> deleteIDList = new List<long>();
		bool isClear = false;

		for(int i=0, imax = m_usingItems.Count; i<imax; ++i)
		{
			int itemCode = m_usingItems[i].ItemCode;
			int itemCount = m_usingItems[i].RemainCount;
			long ID = m_usingItems[i].ID;

			bool exist = false;
			for(int j=0, jmax = temp.Count; j<jmax; ++j)
			{
				if(temp[j].ItemCode == itemCode)
				{
					exist = true;
					isClear = true;

					// temp holds the same objects as m_usingItems, so this raises the live stack's
					// count immediately, before any request is sent.
					temp[j].RemainCount += itemCount;
					deleteIDList.Add(ID);
					
					break;
				}
			}
			
			if(!exist)
				temp.Add(m_usingItems[i]);
		}

		if(!isClear)
			yield break;

		for(int i=0, imax = temp.Count; i<imax; ++i)
		{
			using(RequestAsync reqAsync = RequestUsingItemUpdate(temp[i]))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				
				int reqResult = reqAsync.GetResult();
				if(reqResult == RequestAsync.RES_OK)
				{
				}
			}
		}

		for(int i=0, imax = deleteIDList.Count; i<imax; ++i)
		{
			using(RequestAsync reqAsync = RequestUsingItemRemove(deleteIDList[i]))
			{
				yield return NetworkManager.WaitRequest(reqAsync);
				
				int reqResult = reqAsync.GetResult();
				if(reqResult == RequestAsync.RES_OK)
				{
				}
			}
		}
		
		m_usingItems.Clear();
		deleteIDList.Clear();
		m_usingItems = temp;
	}

	/// <summary>
	/// Checks the last stack with this code: returns -1 if adding count would pass 999, its ID
	/// otherwise, and 0 when no stack has the code. For example 995 plus 5 is 1000, giving -1.
	/// </summary>
	public long GetUsingItemIDByAddItemCode(int _item_code, int count)
	{
		long result = 0;

		int addCount = count;

		int itemlen = m_usingItems.Count;
		for (int i = itemlen - 1; i >= 0; i--)
		{
            if (_item_code == m_usingItems[i].ItemCode)
            {
                int totalCount = m_usingItems[i].RemainCount + addCount;

                if (totalCount > 999)
                {
                    result = -1;
                    break;
                }

                result = m_usingItems[i].ID;
                break;
            }
		}

		return result;
	}

	/// <summary>
	/// Same 999 rule as above as a bool; with no matching stack the add is allowed.
	/// </summary>
	public bool IsAddUsingItem(int _item_code , int count)
	{
		int addCount = count;

		int itemlen = m_usingItems.Count;
		for (int i = itemlen - 1; i >= 0; i--)
		{
			if (_item_code == m_usingItems[i].ItemCode)
			{
				int totalCount = m_usingItems[i].RemainCount + addCount;

				if (totalCount > 999)
					return false;
				else
					return true;
			}
		}

		return true;
	}

    public long AddUsingItemCount(int code, int count)
    {
        // Searches from the front while the two checks above search from the back; with one stack
        // per code they reach the same stack.
        for (int i = 0; i < m_usingItems.Count; i++)
        {
            if (m_usingItems[i].ItemCode == code)
            {
                m_usingItems[i].RemainCount += count;
                // State 0 means the next RequestUsingItemUpdate(long) sends this stack as an
                // update.
                m_usingItems[i]._state = 0;
                return m_usingItems[i].ID;
            }
        }

        UsingItemData _itemData = new UsingItemData();
        _itemData.ID = Myutility.GetNextID<UsingItemData>(m_usingItems);
        _itemData.ItemCode = code;
        _itemData.RemainCount = count;
		// State 1 makes RequestUsingItemUpdate(long) send an add for this stack.
		_itemData._state = 1;

        m_usingItems.Add(_itemData);
       
		return _itemData.ID;
    }

	/// <summary>
	/// Local only: the new item starts unworn with enchant 0, and RequestEquipItemAdd with the
	/// returned ID sends it to the server.
	/// </summary>
	public long AddEquipItem(int code)
	{
		EquipItemData itemdata = new EquipItemData();
        itemdata.ID = m_equipItems.CreateID();
		itemdata.ItemCode = code;
        itemdata.EnchantCount = 0;

        m_equipItems.Add(itemdata);

		return itemdata.ID;
	}

	/// <summary>
	/// EQUIP removes the item from the collection. USING subtracts _count: 5 minus 2 leaves 3 with
	/// state 0, while 2 minus 2 marks state 2 and leaves RemainCount unchanged, keeping the stack
	/// in the list until RequestUsingItemUpdate(long) removes it. MARBLE matches no case and
	/// returns true.
	/// </summary>
	public bool RemoveItem(eItemType _type, long _itemID, int _count)
	{
		bool isSuccess = true;
		switch(_type)
		{
			case eItemType.EQUIP:
				isSuccess = m_equipItems.Remove(_itemID);
			break;
			case eItemType.USING:
				UsingItemData data = Myutility.FindID<UsingItemData>(m_usingItems, _itemID);
				int remain = data.RemainCount - _count;

				if (remain <= 0)
				{
					data._state = 2;
					isSuccess = true; ;
				}
				else if (0 < remain)
				{
					data.RemainCount = remain;
					data._state = 0;
					isSuccess = true;
				}
				break;
		}

		return isSuccess;
	}
	#endregion


	#region 아이템 착용
	
	/// <summary>
	/// Reapplies worn flags from the stored slots. Passing the byte character type second picks the
	/// overload that looks up by slot and skips IDs it cannot find.
	/// </summary>
	public void AllItemCheck()
	{
		foreach (byte e in Enum.GetValues(typeof(DefineEnum.eCharacterType)))
		{
			if (m_partsItems.ContainsKey(e))
			{

				int max = 8;
				for (int i = 0; i < max; ++i)
				{
					if (m_partsItems[e][i] != 0)
						SetEquipItem(m_partsItems[e][i], e, i);
				}
			}
		}
	}

    /// <summary>
    /// Takes one from the last stack with this code, syncs that stack, reports mission progress and
    /// sends a spend log, waiting on each request in turn.
    /// </summary>
    public IEnumerator SpendUsingItem(int code)
    {
        int itemlen = m_usingItems.Count;
        long id = 0;
        for (int i = itemlen - 1; i >= 0; i--)
        {
            if (m_usingItems[i].ItemCode == (int)code)
            {
                id = m_usingItems[i].ID;
                break;
            }
        }

        bool result = RemoveItem(eItemType.USING, id, 1);

        if (result)
        {
            // The long argument selects the state-based overload: an update while items remain, a
            // remove once the stack reached zero.
            using (RequestAsync reqAsync = RequestUsingItemUpdate(id))
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();
                if (reqResult == RequestAsync.RES_OK)
                {
                }
            }
        }

        int completeCode = 0;
        // Main code index 9 selects the GACHA dispatch type for the mission code; every other code
        // uses EQUIP.
        if (Myutility.GetMainCodeIndexByCode(code) == 9)
            completeCode = Myutility.ConvertCodeToInt((int)DefineEnum.eMissionRank.ITEMUSE, (int)DefineItemCode.eDispatchType.GACHA);
        else
            completeCode = Myutility.ConvertCodeToInt((int)DefineEnum.eMissionRank.ITEMUSE, (int)DefineItemCode.eDispatchType.EQUIP);
        
        StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(completeCode, code));

        using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.SPEND, PlayerMgrScript.ItemAction.USING, code, 1, PlayerMgrScript.GoodsSort.NONE, 0, 0, 0))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            if (reqResult == RequestAsync.RES_OK) 
            {
            }
        }
    }
	#endregion

	#region 강화

	/// <summary>
	/// Sets enchant to the given level plus one, capped at the item's MaxEnchant; with max 5, level
	/// 4 becomes 5 and level 5 stays 5. Returns true in every case.
	/// </summary>
	bool EncahantItem(long ID, short _enchantCount)
	{
		EquipItemData item = m_equipItems.FindID(ID);
		
		short max = ((ItemData)GameMgr.Instance.Database.FindData<ItemData>( item.ItemCode )).GetAttribute(ItemData.eShort.MaxEnchant);
		short curr = (short)(_enchantCount + 1);
		
		if(max < curr)
			curr = max;
	
		item.EnchantCount = curr;
		return true;
	}

	public bool IsSucessEnchant(bool _isNormal, int _enchantCount, int listIndex)
	{
		int percent = 0;
		bool isResult = false;

		if (_isNormal)
		{
			percent = Define.SYS_ENCHANTNORMAL_SUCESS(_enchantCount);

		}
		else
		{
			percent = Define.SYS_ENCHANTSUPER_SUCESS(_enchantCount);
		}

		// Range(0, 100) yields 0 to 99 and success is roll <= percent, so a percent of p succeeds
		// in p+1 of 100 rolls; for example 30 gives 31%.
		var randPercent = UnityEngine.Random.Range(0, 100);
		if (randPercent <= percent)
		{
			isResult = true;
		}

		string str = string.Empty;
		if (isResult)
		{
			str = SYSMgr_Localize.GetText(1034);

			// The item is found by slot index, so listIndex must be a worn slot 0 to 7 of the
			// selected character.
			var itemid = FindInvenItemByIndex(listIndex).itemID;
			EncahantItem(itemid, (short)_enchantCount);
		}
		else
		{
			str = SYSMgr_Localize.GetText(1035);
		}

        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), str);

        return isResult;
    }
	/// <summary>
	/// Same roll as above, but enchants by item ID and shows no popup.
	/// </summary>
	public bool IsSucessEnchant(bool _isNormal, int _enchantCount, long itemID)
	{
		int percent = 0;
		bool isResult = false;

		if (_isNormal)
		{
			percent = Define.SYS_ENCHANTNORMAL_SUCESS(_enchantCount);

		}
		else
		{
			percent = Define.SYS_ENCHANTSUPER_SUCESS(_enchantCount);
		}

		var randPercent = UnityEngine.Random.Range(0, 100);
		if (randPercent <= percent)
		{
			isResult = true;
		}

		if (isResult)
		{
			var id = itemID;
			EncahantItem(id, (short)_enchantCount);
		}

		return isResult;
	}

	#endregion

	#region 아이템 수정
	
	/// <summary>
	/// Changes only the code; ID and enchant stay, and no request is sent here.
	/// </summary>
	public void UpgradeItem(long id, int code)
	{
		EquipItemData item = m_equipItems.FindID(id);
		item.ItemCode = code;
	}

	#endregion

	#region 아이템 교체
	/// <summary>
	/// 파츠 교체(인벤,파츠 / 파츠,인벤)
	/// </summary>
	public void SetEquipPartsItem(long itemID, int parts, byte _characterType)
	{
		// Player options are recomputed after the slot changes so stats follow the new gear.
		SetEquipItem(itemID, parts, _characterType);
		GameMgr.Instance.Player.SetAllOptionSetup();
	}

	public void ReleaseEquipPartsItem(long itemID, int parts, byte _characterType)
	{
		ReleaseEquipItem(itemID, parts, _characterType);
		GameMgr.Instance.Player.SetAllOptionSetup();
	}

	void SetEquipItem(long _itemID, byte _characterType, int parts)
	{
		// This overload looks the item up by slot as well as ID and leaves everything unchanged
		// when it is not found.
		EquipItemData itemdata = m_equipItems.FindID(parts, _itemID);
		
		if (itemdata == null)
			return;

		// The worn flag stores the character type, which is how the nonzero IsEquip checks
		// elsewhere tell that an item is worn.
		itemdata.IsEquip = (int)_characterType;

		m_partsItems[_characterType][parts] = itemdata.ID;
	}

	void SetEquipItem(long _itemID, int parts, byte _characterType )
	{
        // Looks up by ID alone and uses the result without a null check.
        EquipItemData itemdata = m_equipItems.FindID(_itemID);
		itemdata.IsEquip = (int)_characterType;

		m_partsItems[_characterType][parts] = itemdata.ID;
	}

	void ReleaseEquipItem(long _itemID, int parts ,byte _characterType)
	{
		// Clears both the worn flag and the slot locally; RequestUpdatePartsItem sends the slots
		// to the server.
		EquipItemData itemdata = m_equipItems.FindID(_itemID);
		itemdata.IsEquip = 0;

		m_partsItems[_characterType][parts] = 0;
	}	

	#endregion

	IEnumerator WaitListData()
	{
		yield break;
	}

	/// <summary>
	/// Compares base value plus enchant bonus for each side: -1 when the original is higher, 1 when
	/// the new one is higher, 0 when equal.
	/// </summary>
	public int CompareState(int origine_value, int origine_enchant, int new_value, int new_enchant)
	{
		int base_off = origine_value + Define.GetAddStatusByEnchant(origine_value, (int)origine_enchant);
		int after_off = new_value + Define.GetAddStatusByEnchant(new_value, (int)new_enchant);

		if (base_off > after_off)
		{
			return -1;
		}
		else if (base_off < after_off)
		{
			return 1;
		}
		
		return 0;
	}
	
	#region 네트워크 응답
	
	public RequestAsync RequestEquipItemList(int accID)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_EQUIP_ITEM_LIST;
		int reqId = RequestAsync.GetREQID();

		CMsg.PushStart (cmd, reqId);
		CMsg.Write(accID);
		CMsg.PushStop ();
		
		// ResponseEquipItemList runs on the reply and fills the equipment lists.
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg(), ResponseEquipItemList);
	}
	
	/// <summary>
	/// Reads a result byte, then on success an account ID, a short count and that many records. The
	/// local player's account replaces the own equipment; any other account replaces the other-user
	/// list. The result byte is returned as the status.
	/// </summary>
	int ResponseEquipItemList()
	{
		CMsg.PopStart();

		byte result		= CMsg.ReadByte();

		if(result == RequestAsync.RES_OK)
		{
			int ackAccID			= CMsg.ReadInt();
			if(ackAccID == GameMgr.Instance.Player.AccID)
			{
				m_equipItems.Clear();

				int len = (int)CMsg.ReadShort();
				for(int i=0; i < len; ++i)
				{
					EquipItemData itemdata = new EquipItemData();
					itemdata.UnPack();

					m_equipItems.Add(itemdata);
				}
			}
			else
			{
				m_otherUserEquipItem.Clear();
				
				int len = (int)CMsg.ReadShort();
				for(int i=0; i < len; ++i)
				{
					EquipItemData itemdata = new EquipItemData();
					itemdata.UnPack();
					
					m_otherUserEquipItem.Add(itemdata);
				}
			}
		}
		else
		{
		}

		return result;
	}
	
	public RequestAsync RequestEquipItemUpdate(long ID)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_EQUIP_ITEM_UPDATE;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);

		// Sends the item's current local fields, so local edits must come before this call.
		m_equipItems.FindID(ID).Pack();

		CMsg.PushStop ();
		
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg());
	}

	public RequestAsync RequestEquipItemAdd(long ID)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_EQUIP_ITEM_ADD;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);
		m_equipItems.FindID(ID).Pack();
		CMsg.PushStop ();

		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg());
	}

	public RequestAsync RequestEquipItemRemove(long _itemID)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_EQUIP_ITEM_REMOVE;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);
		CMsg.Write(_itemID);
		CMsg.PushStop ();
		
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg());
	}
	
	// 소모아이템
	public RequestAsync RequestUsingItemList(int accID)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_USING_ITEM_LIST;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);
		CMsg.Write(accID);
		CMsg.PushStop ();
		
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg(), ResponseUsingItemList);
	}
	
	int ResponseUsingItemList()
	{
		CMsg.PopStart();
		
		byte result		= CMsg.ReadByte();
		
		if(result == RequestAsync.RES_OK)
		{
			int ackAccID			= CMsg.ReadInt();
			if(ackAccID == GameMgr.Instance.Player.AccID)
			{
				m_usingItems.Clear();

				short len = CMsg.ReadShort();
				for(int i=0; i < len; ++i)
				{
					UsingItemData usingitem = new UsingItemData();
					usingitem.UnPack();
                    // Freshly loaded stacks match the server, so they start in update state.
                    usingitem._state = 0;
					m_usingItems.Add(usingitem);
				}
			}
			else
			{
				m_otherUserUsingItem.Clear();
				
				short len = CMsg.ReadShort();
				for(int i=0; i < len; ++i)
				{
					UsingItemData usingitem = new UsingItemData();
					usingitem.UnPack();
					
					m_otherUserUsingItem.Add(usingitem);
				}
			}
		}
		else
		{
		}
		
		return result;
	}
	
	/// <summary>
	/// State 0 sends an update, state 2 drops the stack locally and sends a remove, and any other
	/// state, such as 1, sends an add.
	/// </summary>
	public RequestAsync RequestUsingItemUpdate(long _itemID)
	{
		UsingItemData itemdata = Myutility.FindID<UsingItemData>(m_usingItems, _itemID);
		switch(itemdata._state)
		{
		case 0 :
			return RequestUsingItemUpdate(itemdata);
		case 2 :
			// The object stays valid after leaving the list, so its ID can still be read for the
			// remove request.
			m_usingItems.Remove(itemdata);
			return RequestUsingItemRemove(itemdata.ID);
		}

		return RequestUsingItemAdd(itemdata);
	}

	/// <summary>
	/// Uses the first stack with the code and sends it as an update whatever its state.
	/// </summary>
	RequestAsync RequestUsingItemUpdate(int code)
	{
		UsingItemData itemdata = null;

        int count = m_usingItems.Count;
        for (int i = 0; i < count; i++)
		{
			if(m_usingItems[i].ItemCode == code)
			{
				itemdata = m_usingItems[i];
				break;
			}
		}
		
		return RequestUsingItemUpdate(itemdata);
	}

	RequestAsync RequestUsingItemUpdate(UsingItemData usingItem)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_USING_ITEM_UPDATE;
		int reqId = RequestAsync.GetREQID();

		CMsg.PushStart (cmd, reqId);

		usingItem.Pack();

		CMsg.PushStop ();
		
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg());
	}
	
	RequestAsync RequestUsingItemAdd(UsingItemData itemdata)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_USING_ITEM_ADD;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);
		
		itemdata.Pack();
		
		CMsg.PushStop ();

		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg());
	}
	
	public RequestAsync RequestUsingItemRemove(long _itemID)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_USING_ITEM_REMOVE;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);

		CMsg.Write(_itemID);

		CMsg.PushStop ();
		
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg());
	}
	
	// 착용장비
	public RequestAsync RequestPartsItemList(int accID, byte _characterType)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_PARTS_ITEM_LIST;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);
		CMsg.Write(accID);
		CMsg.Write(_characterType);
		CMsg.PushStop ();
		
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg(), ResponsePartsItemList);
	}
	
	/// <summary>
	/// Reads result, account ID and character type, then nine slot IDs. The own account gets a new
	/// or cleared entry for that character before reading; any other account refills the single
	/// other-user slot set.
	/// </summary>
	int ResponsePartsItemList()
	{
		CMsg.PopStart();
		
		byte result	= CMsg.ReadByte();

		if(result == RequestAsync.RES_OK)
		{
			int ackAccID			= CMsg.ReadInt();
			if(ackAccID == GameMgr.Instance.Player.AccID)
			{
				byte _characterType = CMsg.ReadByte();

				if(m_partsItems.ContainsKey(_characterType) == false)
				{
					m_partsItems.Add(_characterType, new PartsItemData());
				}
				else
				{
					m_partsItems[_characterType].Clear();
				}

				m_partsItems[_characterType].UnPack();
			}
			else
			{
				// The character type byte is read even though only one other-user set is kept, so
				// the slot IDs are read from the right position.
				byte _characterType = CMsg.ReadByte();
				m_otherUserPartsItem.Clear();
				
				m_otherUserPartsItem.UnPack();
			}
		}
		else
		{
		}

		return result;
	}
	
	public RequestAsync RequestUpdatePartsItem(byte _characterType)
	{
		int cmd = (int)NETWORK_COMMAND.REQ_PARTS_ITEM_UPDATE;
		int reqId = RequestAsync.GetREQID();
		
		CMsg.PushStart (cmd, reqId);
		
		CMsg.Write(_characterType);

		// Writes the character type, then all nine slot IDs; throws KeyNotFoundException if the
		// character has no entry.
		m_partsItems[_characterType].Pack();

		CMsg.PushStop ();
		
		return RequestAsync.SendAsync (SeverType.GAME, cmd, reqId, CMsg.GetMsg());
	}
	
	/// <summary>
	/// Reads only the result byte and changes no local state.
	/// </summary>
	int ResponseUpdatePartsItem()
	{
		CMsg.PopStart();
		
		byte result		= CMsg.ReadByte();
		
		if(result == RequestAsync.RES_OK)
		{
		}
		else
		{
		}
		
		return result;
	}

    // 마블
    // 소켓에 건 갯수, 마블 종류 기록
    public void SetSocketInEquipItem(EquipItemData itemData, int count, int socketIndex, int marbleIndex)
    {
        // count is passed as the marble slot position, so it must be 0 to 2.
        itemData.SetMarbleData(count, socketIndex, marbleIndex);
    }
	#endregion

    /// <summary>
    /// 강화가격 계산.
    /// </summary>
    /// <param name="enchantCount">현재 강화치.</param>
    /// <param name="isCash">캐쉬 가격 여부.</param>
    /// <param name="price">가격.</param>
    /// <returns>강화가격.</returns>
    public EnchantPriceResult Calculate_EnchantPrice(int enchantCount, bool isCash, int price)
    {
        EnchantPriceResult result = new EnchantPriceResult();

        #region 가격 계산
        // 1000원 = 1,000,000 게임머니. 신규로 만들어지는 강화에 대한 것은 캐쉬 가격으로 적용.
        int salePrice = isCash ? price * 1000 : price;

        enchantCount = enchantCount + 1;
        // The fee is (level+1)×10% of the sale price; for example a gold price of 500 at level 2
        // gives 500×0.30 = 150, truncated to int.
        result._originPrice = (int)(salePrice * ((float)(enchantCount * 10f) * 0.01f));

        // 스킬, vip 할인
        int skillValue = (int)(result._originPrice * ((ISkillSystem)GameMgr.Instance.Player).GetPassiveValue(eNewState.GOLD_ITEMENCHANT_DECRATE) * 0.001f);

        // The VIP discount is added as a flat amount, and 0 is used when there is no VIP data.
        skillValue = (GameMgr.Instance.Player.CachVipData != null ? GameMgr.Instance.Player.CachVipData.GetAttribute(VIPData.eInt.EnchantDisCount) : 0) + skillValue;
        result._disCountPrice = skillValue;

        #endregion

        return result;
    }
    #region 판매 가격 계산
    public ItemSellPriceResult Calculate_SellItemPrice(DefineEnum.eCashType moneyType, int price, int count)
    {
        ItemSellPriceResult result;

        /// 판매 클린포인트에는 스킬 20번 적용 안함.
        if (moneyType == DefineEnum.eCashType.CLEANPOINT)
        {
            result._originPrice = 0;
            result._skill = 0;
        }
        else
        {
            int tempPrice;
            // Cash prices are scaled by 3000, then 5% is taken and truncated before multiplying by
            // count; a gold price of 150 with count 2 gives 7 times 2, so 14.
            tempPrice = moneyType == DefineEnum.eCashType.CASH ? price * 3000 : price;
            tempPrice = (int)(tempPrice * 0.05f);
            tempPrice *= count;
            result._originPrice = tempPrice;
            // The skill value is read as a percent of the sell price.
            result._skill = (int)(tempPrice * (GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.GOLD_PASSIVE_SELLINC_RATE) * 0.01f));
        }
        return result;
    }
    #endregion
    
}
