/*
 * Turns any reward code into the few fields a slot draws. The constructor asks
 * Define.ConvertRewardCodeToEnum for the kind, looks the code up in that kind's table through db,
 * and copies icon, grade and name, plus level and parts for items, marbles and relics. Money kinds
 * take an icon constant and a localized text instead. A kind with no case, or a code missing from
 * its table, keeps the defaults: icon, grade and level 0, name and parts empty, and enchant as
 * passed.
 */
using UnityEngine;

// What every reward or item shows in a slot, found from its code: its kind, icon, grade, name, level, parts and enchant.
public class BasicItemData
{
	#region Var
	/// <summary>
	/// Set for every code, so a caller can tell the kind even when the lookup found nothing and the
	/// other fields are still defaults.
	/// </summary>
	public DefineEnum.eRewardItemType	itemType;
	public int		iconCode;
	public int		grade;
	/// <summary>
	/// Starts empty rather than null, so a kind without a case, or a missing row, leaves an empty
	/// name.
	/// </summary>
	public string	name = string.Empty;
	public int		level;
	public string	parts = string.Empty;
	public int		enchant;
	#endregion

	#region ConstFunc
	public BasicItemData(LoadAllDataScript db, int itemCode, int enchantLevel = 0)
	{
		itemType = Define.ConvertRewardCodeToEnum(itemCode);
		// Stored before the switch because the marble case reads it and may raise it.
		enchant = enchantLevel;
		switch(itemType)
		{
		// Money kinds have no table row. The icon is a Define constant, grade is 0, and the name
		// comes from SYSMgr_Localize by a fixed text code, not from db.
		case DefineEnum.eRewardItemType.GOLD:          InitMoney(Define.IC_GOLD, 1056); break;
		case DefineEnum.eRewardItemType.CASH:          InitMoney(Define.IC_CASH, 1440); break;
		case DefineEnum.eRewardItemType.CLEANPOINT:    InitMoney(Define.IC_CLEAN, 5088); break;
		case DefineEnum.eRewardItemType.NOMARLCOUPON:  InitMoney(Define.IC_COUPON_NORMAL, 1139); break;
		case DefineEnum.eRewardItemType.PREMIUMCOUPON: InitMoney(Define.IC_COUPON_PREMIUM, 1473); break;
		case DefineEnum.eRewardItemType.ITEM:
			ItemData item = db.FindData<ItemData>(itemCode);
			if(item == null)
				break;
			// Grade and level are read through the eShort indexes, while icon and text code use
			// eInt ones.
			iconCode = item.GetAttribute(ItemData.eInt.IconCode);
			grade = item.GetAttribute(ItemData.eShort.Grade);
			level = item.GetAttribute(ItemData.eShort.Level);
			name = GetText(db, item.GetAttribute(ItemData.eInt.TextCode));
			// The parts text comes from the code itself through Define's parts index, not from the
			// row; ITEM, MARBLE and RELICITEM each set it this way.
			parts = Define.GetTextParts(Define.GetPartsIndexByCode(itemCode));
			break;
		case DefineEnum.eRewardItemType.MARBLE:
			MarbleData marble = db.FindData<MarbleData>(itemCode);
			// An enchant of 0 is raised to 1 and used as the level before the null check, so even
			// a marble missing from its table reports level 1; with enchantLevel 3, both enchant
			// and level are 3.
			if(enchant == 0)
				enchant = 1;
			level = enchant;
			if(marble == null)
				break;
			iconCode = marble.GetAttribute(MarbleData.eInt.IconCode);
			grade = marble.GetAttribute(MarbleData.eInt.Grade);
			name = GetText(db, marble.GetAttribute(MarbleData.eInt.NameTextCode));
			parts = Define.GetTextParts(Define.GetPartsIndexByCode(itemCode));
			break;
		case DefineEnum.eRewardItemType.RELICITEM:
			RelicItemData relic = db.FindData<RelicItemData>(itemCode);
			// Unlike a marble, a relic keeps an enchant of 0, so new BasicItemData(db, relicCode)
			// gives level 0; level is likewise set before the null check.
			level = enchant;
			if(relic == null)
				break;
			iconCode = relic.GetAttribute(RelicItemData.eInt.Icon);
			grade = relic.GetAttribute(RelicItemData.eInt.Grade);
			name = GetText(db, relic.GetAttribute(RelicItemData.eInt.Text_Name));
			parts = Define.GetTextParts(Define.GetPartsIndexByCode(itemCode));
			break;
		case DefineEnum.eRewardItemType.RELEICPIECE:
			RelicPieceData piece = db.FindData<RelicPieceData>(itemCode);
			// The kinds from here on set only icon, grade and name; level and parts stay at their
			// defaults, and a relic piece passes grade 0.
			if(piece != null)
				Init(piece.GetAttribute(RelicPieceData.eInt.IconCode), 0, GetText(db, piece.GetAttribute(RelicPieceData.eInt.TextCode)));
			break;
		case DefineEnum.eRewardItemType.PACKAGE:
			PackageData package = db.FindData<PackageData>(itemCode);
			if(package != null)
				Init(package.GetAttribute(PackageData.eInt.IconCode), package.GetAttribute(PackageData.eInt.Grade), GetText(db, package.GetAttribute(PackageData.eInt.TextCode)));
			break;
		// Both charge kinds read the same CashChargeData table, with grade fixed at 0.
		case DefineEnum.eRewardItemType.CASHCHARGE:
		case DefineEnum.eRewardItemType.GOLDCHARGE:
			CashChargeData charge = db.FindData<CashChargeData>(itemCode);
			if(charge != null)
				Init(charge.GetAttribute(CashChargeData.eInt.IconCode), 0, GetText(db, charge.GetAttribute(CashChargeData.eInt.TextCode)));
			break;
		case DefineEnum.eRewardItemType.TREASUREITEM:
			TreasureFloatingItemData treasure = db.FindData<TreasureFloatingItemData>(itemCode);
			if(treasure != null)
				Init(treasure.GetAttribute(TreasureFloatingItemData.eInt.IconCode), treasure.GetAttribute(TreasureFloatingItemData.eInt.Grade), GetText(db, treasure.GetAttribute(TreasureFloatingItemData.eInt.TextCode)));
			break;
		case DefineEnum.eRewardItemType.TREASURE_MAP_PIECE:
			TreasureLandMapPieceData map = db.FindData<TreasureLandMapPieceData>(itemCode);
			if(map != null)
				Init(map.GetAttribute(TreasureLandMapPieceData.eInt.IconCode), 0, GetText(db, map.GetAttribute(TreasureLandMapPieceData.eInt.TextCode)));
			break;
		case DefineEnum.eRewardItemType.JEWELBOX:
			JewelBoxData jewel = db.FindData<JewelBoxData>(itemCode);
			if(jewel != null)
				Init(jewel.GetAttribute(JewelBoxData.eInt.IconCode), jewel.GetAttribute(JewelBoxData.eInt.Grade), GetText(db, jewel.GetAttribute(JewelBoxData.eInt.TextCode)));
			break;
		case DefineEnum.eRewardItemType.RandomCountItemBOX:
			RandomCountItemBoxData countBox = db.FindData<RandomCountItemBoxData>(itemCode);
			if(countBox != null)
				Init(countBox.GetAttribute(RandomCountItemBoxData.eInt.IconCode), countBox.GetAttribute(RandomCountItemBoxData.eInt.Grade), GetText(db, countBox.GetAttribute(RandomCountItemBoxData.eInt.TextCode)));
			break;
		case DefineEnum.eRewardItemType.RandomItemBox:
			RandomItemBoxData box = db.FindData<RandomItemBoxData>(itemCode);
			if(box != null)
				Init(box.GetAttribute(RandomItemBoxData.eInt.IconCode), box.GetAttribute(RandomItemBoxData.eInt.Grade), GetText(db, box.GetAttribute(RandomItemBoxData.eInt.TextCode)));
			break;
		}
	}
	#endregion

	#region PrivateFunc
	private void InitMoney(int icon, int textCode)
	{
		Init(icon, 0, SYSMgr_Localize.GetText(textCode));
	}

	/// <summary>
	/// Overwrites only icon, grade and name; level, parts and enchant are left as they are.
	/// </summary>
	private void Init(int icon, int itemGrade, string itemName)
	{
		iconCode = icon;
		grade = itemGrade;
		name = itemName;
	}

	/// <summary>
	/// A missing text row gives an empty string, so one absent name does not stop the rest of the
	/// slot from being filled.
	/// </summary>
	private static string GetText(LoadAllDataScript db, int textCode)
	{
		TextData text = db.FindData<TextData>(textCode);
		return text == null ? string.Empty : text.GetAttribute(TextData.eStr.Text1);
	}
	#endregion
}
