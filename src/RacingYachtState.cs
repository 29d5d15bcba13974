/*
 * Keeps a player's stat values. StateValue holds one integer, optionally bounded by a table row
 * that supplies its base, minimum, maximum and type. PlayerState builds one StateValue per stat
 * slot, equip calls add item bonuses on top, and Clear resets each slot to its base. Bonuses
 * accumulate, so applying the same equipment twice counts it twice unless Clear runs in between.
 */
using UnityEngine;

/// <summary>
/// Without table data, the value has no bounds, reads as INT, and clears to 0.
/// </summary>
public class StateValue
{
	private PlayValueData _valueData;	
	
	public StateValue(PlayValueData _data)
	{
		_valueData = _data;
		Value = _valueData.GetAttribute(PlayValueData.eInt.BaseValue);
	}
	
	public StateValue()
	{
		_valueData = null;
		Value = 0;
	}
	
	public int Value{ private set; get;}
	
	public eValueType Type{
		get {
			if(_valueData == null)
				return eValueType.INT;
			return (eValueType)_valueData.GetAttribute(PlayValueData.eInt.Type);
		}
	}
	
	public void SetAddValue(int addValue)
	{
		int value = Value + addValue;
		if(_valueData == null)
		{
			Value = value;
			return;
		}
		
		// With base 10, min 0 and max 100, adding 95 gives 105, which is clamped to 100.
		Value = Mathf.Clamp(value
			, _valueData.GetAttribute(PlayValueData.eInt.MinValue)
			, _valueData.GetAttribute(PlayValueData.eInt.MaxValue));
	}
	
	public void Clear()
	{
		if(_valueData == null)
		{
			Value = 0;			
			return;
		}
		
		Value = _valueData.GetAttribute(PlayValueData.eInt.BaseValue);
	}
	
	/// <summary>
	/// Clamps a given value into the row's range without changing Value.
	/// </summary>
	public int GetClampValue(int value)
	{
		return Mathf.Clamp(value
			, _valueData.GetAttribute(PlayValueData.eInt.MinValue)
			, _valueData.GetAttribute(PlayValueData.eInt.MaxValue));
	}
}

public class PlayerState
{
	private StateValue[] _stateList;
	
	public PlayerState(LoadAllDataScript DB)
	{
		_stateList = new StateValue[(int)eNewState.END] ;		
		for(int i = 0, size = _stateList.Length; i < size; ++i)
		{
			// Slots 0 and 20 get unbounded values with no table row; every other slot finds its
			// row from its index.
			if(i == 0 || i == 20)	// Setting.
				_stateList[i] = new StateValue();
			else
				_stateList[i] = new StateValue(DB.FindData<PlayValueData>(Myutility.ConvertCodeToInt(eTableRefCode.ValueData, i)));
		}
	}
	
	public StateValue this[eNewState key]
	{
		get
		{
			return _stateList[(int)key];
		}
	}
	#region Public Methods	
	
	public void SetEquip(RelicItemInfo itemInfo)
	{	// 초기 유물 데이타.
		// Relic stats use integer division by 1000, so 2500 adds 2; the first stat feeds both ATK
		// and HOOK_ATK.
		this[eNewState.ATK].SetAddValue(itemInfo.relicStateList[0]/1000);
		this[eNewState.HOOK_ATK].SetAddValue(itemInfo.relicStateList[0]/1000);
		this[eNewState.TENTION_ATK].SetAddValue(itemInfo.relicStateList[1]/1000);		
		// Critical chance is multiplied by 10 after the division, so 2500 adds 20.
		this[eNewState.CRI_CHANCE].SetAddValue((itemInfo.relicStateList[2]/1000) * 10);
		this[eNewState.SWING_ATK].SetAddValue(itemInfo.relicStateList[3]/1000);
		this[eNewState.DIST_MAX].SetAddValue(itemInfo.relicStateList[4]/1000);
		this[eNewState.LUCK].SetAddValue(itemInfo.relicStateList[5]/1000);		
	}
	
	public void SetEquip(ItemData itemData, int enchant)
	{
		this[eNewState.ATK].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.ATK), enchant));
		this[eNewState.HOOK_ATK].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.ATK), enchant));
		this[eNewState.TENTION_ATK].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.Tention_ATK), enchant));
		this[eNewState.SWING_ATK].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.Swing_ATK), enchant));
		this[eNewState.LUCK].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.LuckPoint), enchant));		
		this[eNewState.BIGFISH_CHANCE].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.BigFish), enchant) );
		this[eNewState.CRI_CHANCE].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.CRI), enchant));
		this[eNewState.DIST_MAX].SetAddValue(Define.GetTotalStatusByEnchant(itemData.GetAttribute(ItemData.eInt.AddMaxDist), enchant));		
		// These option values are added without enchant scaling, so BIGFISH_CHANCE gets both its
		// scaled BigFish value and GlovesOP.
		this[eNewState.EXP_INCRATE].SetAddValue(itemData.GetAttribute(ItemData.eInt.TPOP));
		this[eNewState.BIGFISH_CHANCE].SetAddValue(itemData.GetAttribute(ItemData.eInt.GlovesOP));
		this[eNewState.TENTION_DEAD_TIME].SetAddValue(itemData.GetAttribute(ItemData.eInt.ShooseOP));
		this[eNewState.SLIDE_ATK_INCRATE].SetAddValue(itemData.GetAttribute(ItemData.eInt.RodOP));
		this[eNewState.HOLD_ATK_INCRATE].SetAddValue(itemData.GetAttribute(ItemData.eInt.ReelOP));		
	}
	
	public void Clear()
	{
		// Resets every slot below END to its table base, or to 0 where it has no table row.
		for(int i = 0, size = (int)eNewState.END; i < size; ++i)
			this[(eNewState)i].Clear();
	}
	#endregion	
}
