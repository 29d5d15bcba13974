/*
 * Wraps one aquarium table row stored in a BaseData and reads its int, short and uint columns by
 * enum position once InitBaseData has supplied the row. GetTextData follows the row's TextCode
 * into the shared database's TextData table and returns that entry's first text string.
 */
using UnityEngine;

public class AquariumData : IF_DataClassFunction<AquariumData> {
	/// <summary>
	/// Reward code and value columns alternate, so RewardCode01 is index 4 and RewardValue04 is
	/// index 11.
	/// </summary>
	public enum eInt{
        Code = 0,
		TextCode,
		IconCode,
		OpenLicence,
        RewardCode01,
        RewardValue01,
        RewardCode02,
        RewardValue02,
        RewardCode03,
        RewardValue03,
        RewardCode04,
        RewardValue04,
	}
	public enum eShort{
		SceneIndex = 0,
		BuyMoneyType,
		MaxCapacity,
		UpgradeCapacity,
		MaxUpGrade,
        LimitUpgradeCount_01,    
        UpgradeMoneyType_01,      
        LimitUpgradeCount_02,     
        UpgradeMoneyType_02,      
        LimitUpgradeCount_03,     
        UpgradeMoneyType_03,      
	}
	/// <summary>
	/// The uint columns form a separate list, so BuyMoneyValue and the short SceneIndex both use
	/// index 0.
	/// </summary>
	public enum eUInt{
		BuyMoneyValue = 0,
		MaxRewardPoint,
        UpgradeMoneyValue_01,      
        UpgradeMoneyValue_02,      
        UpgradeMoneyValue_03, 
	}
	public const int MaxRewardCount = 6;
	
	BaseData m_data;

	public byte		GetAttribute(eByte value) { return m_data.GetByteAtrribut((int)value); }
	public short	GetAttribute(eShort value) { return m_data.GetShortAtrribut((int)value); }
	public int		GetAttribute(eInt value) { return m_data.GetIntAtrribut((int)value); }
	public uint		GetAttribute(eUInt value) { return m_data.GetUIntAtrribut((int)value); }
	public string	GetAttribute(eStr value) { return m_data.GetStringAtrribut((int)value); }

	public void InitBaseData(BaseData p_data) { m_data = p_data; }
	public AquariumData GetThis(){return this;}

	public int Code{get{return GetAttribute (eInt.Code);}}

	public string GetTextData()
	{
		// The lookup is resolved on every call, and nothing is cached on this object.
		TextData textData = GameMgr.Instance.Database.FindData<TextData>(GetAttribute(eInt.TextCode));
		return textData.GetAttribute(TextData.eStr.Text1);
	}

};
