/// <summary>
/// Gives the inventory slot capacity for each of four categories. Each category has a fixed base
/// count from the constructor, plus three slots per unlock, and unlocks stop at 100. Pack and
/// UnPack move only the unlock counts, and both go in category index order.
/// </summary>
public class InvenSlotCount
{
	private const int MAX = 4;
	private const int INC_COUNT = 3; // 한번 해금시 늘어나는 갯수.
	private const int MAXUNLOCK_COUNT = 100; // 최대 해금 횟수.
	
	private int[] _baseCount;	
	private DInt[] _unlockCount;
	
	public InvenSlotCount(int cloth, int marble, int baseGear, int baseBoat)
	{		
		_baseCount = new int[MAX];
		_unlockCount = new DInt[MAX];
		for(int i = 0, size = _unlockCount.Length; i < size; ++i){
			_unlockCount[i] = new DInt();
		}
		
		_baseCount[(byte)eInvenCategory.CLOTH] = cloth;
		_baseCount[(byte)eInvenCategory.MARBLE] = marble;
		_baseCount[(byte)eInvenCategory.GEAR] = baseGear;
		_baseCount[(byte)eInvenCategory.BOAT] = baseBoat;
	}
	
	public bool IsAbleUnlock(eInvenCategory key)
	{
		if(_unlockCount[(int)key] >= MAXUNLOCK_COUNT)
			return false;
			
		return true;
	}
	
	public void IncUnlock(eInvenCategory key)
	{
		// Below the cap the count rises by one; at or above it, the count is pinned to 100.
		if(IsAbleUnlock(key))
			++_unlockCount[((int)key)];
		else
			_unlockCount[((int)key)] = MAXUNLOCK_COUNT;
	}
	
	public int GetTotalCount(eInvenCategory key)
	{
		return GetTotalCount((int)key);
	}
	
	private int GetTotalCount(int index)
	{// 현재 보유할수 있는 인벤 갯수.
		// With base 20 and 5 unlocks, this gives 20 + 5 * 3 = 35 slots.
		return _baseCount[index] + (int)_unlockCount[index] * INC_COUNT;
	}

	public void Pack()
	{
		for(int i = 0, size = _unlockCount.Length; i < size; ++i)
		{
			// Each count is written as a short, and UnPack must read them back in this same order.
			CMsg.Write((short)_unlockCount[i]);
		}
	}

	public void UnPack()
	{
		for(int i = 0, size = _unlockCount.Length; i < size; ++i)
		{
			_unlockCount[i] = CMsg.ReadShort();
		}
	}
	
	public int GetUnlockCount(eInvenCategory key)
	{
		return _unlockCount[(int)key];
	}
}
