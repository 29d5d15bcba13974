/*
 * Builds the text a detail view shows for an item code. BasicItemDetailData pairs a BasicItemData
 * with an ItemStateData, and both are built from the same database, code and enchant level.
 * ItemStateData sorts a reward code with Define.ConvertRewardCodeToEnum and hands it to one
 * initializer per kind. Equipment fills fourteen stat slots with coloured text, an enchant label
 * and option texts. Most other kinds leave the slots empty and put one description in
 * _detailOptionText. When a second item is given for comparison, each stat also gets an up or down
 * arrow from CompareState.
 */
using UnityEngine;

/// <summary>
/// Both fields stay null until one of the Init methods runs. Each Init returns this, so a call can
/// be chained straight after the constructor.
/// </summary>
public class BasicItemDetailData
{
	#region Var
	private BasicItemData	itemBasicData;
	private ItemStateData	itemStateData;
	#endregion

	#region ConstFunc
	public BasicItemDetailData()
	{
	}
	#endregion

	#region PublicFunc
	public BasicItemData ItemBasicData
	{
		get
		{
			return itemBasicData;
		}
	}
	
	public ItemStateData ItemStateData
	{
		get
		{
			return itemStateData;
		}
	}
	
	/// <summary>
	/// Uses enchant 0 for both halves, so the state data shows base stats with no enchant bonus.
	/// </summary>
	public BasicItemDetailData Init(LoadAllDataScript db, int itemCode)
	{
		itemBasicData = new BasicItemData(db, itemCode, 0); 
		itemStateData = new ItemStateData(db, itemCode, 0);		
		return this;
	}
	
	/// <summary>
	/// The same enchantLevel goes to both halves, so the basic data and the state text show one
	/// enchant level.
	/// </summary>
	public BasicItemDetailData InitWithEnchant(LoadAllDataScript db, int itemCode, int enchantLevel)
	{
		itemBasicData = new BasicItemData(db, itemCode, enchantLevel);
		itemStateData = new ItemStateData(db, itemCode, enchantLevel);
		return this;
	}

	/// <summary>
	/// The shown item is always built at enchant 0, while the compared item uses compareEnchant.
	/// The comparison runs only for parts-indexed items when neither code is a relic. Any other
	/// case falls back to plain state data with no arrows.
	/// </summary>
	public BasicItemDetailData InitWithCompareItem(LoadAllDataScript db, int itemCode, int compareItemCode, int compareEnchant)
	{
		itemBasicData = new BasicItemData(db, itemCode, 0);
		// The parts index serves only as a gate here: a negative value means the code maps to no
		// equipment slot.
		int index = Define.GetPartsIndexByCode(itemCode);
		if(index < 0 || Define.IsRelicItem(itemCode) || Define.IsRelicItem(compareItemCode))
		{
			itemStateData = new ItemStateData(db, itemCode, 0);
		}
		else
		{
			// Builds the comparison state from raw table rows instead of the code-dispatching
			// constructor, so this path skips the reward-type switch.
			ItemData itemData = db.FindData<ItemData>(itemCode);
			OptionData optionData = db.FindData<OptionData>(itemData.GetAttribute(ItemData.eInt.OptionCode));

			ItemData compareItemData = db.FindData<ItemData>(compareItemCode);
			itemStateData = new ItemStateData(itemData, optionData, 0, compareItemData, compareEnchant);
		}
		return this;
	}
	#endregion
}

public class ItemStateData
{
#region Var
#region public Var
	/// <summary>
	/// Holds the "level/max" label, or an empty string when the item has no enchant cap.
	/// </summary>
	public string	_enchant;
	/// <summary>
	/// Raw stat per slot. Only the ItemData paths fill it; the default, text-only and marble paths
	/// leave it null.
	/// </summary>
	private int[]	_values;
	/// <summary>
	/// Fourteen display strings in a fixed slot order: ATK, Tention_ATK, Swing_ATK, LuckPoint,
	/// BigFish, CRI, AddMaxDist, Tast, HeadOP, TPOP, GlovesOP, ShooseOP, RodOP, ReelOP. An empty
	/// string means the slot has nothing to show.
	/// </summary>
	public string[]	_valuesText;
	public string	_optionValueText;
	public string	_detailOptionName;
	public string	_detailOptionText;
#endregion
#endregion

#region Const
	const string FORMAT_BASESTATE = "[fefc7d]{0}[-]";
	/// <summary>
	/// Wraps text that FORMAT_BASESTATE has already built, so the bonus appears after the coloured
	/// base value.
	/// </summary>
	const string FORMAT_ADDVALUE  = "{0}[fe2121]({1})[-]";
	const string FORMAT_COMPAREUP = "{0} [00FF00]▲[-]";
	const string FORMAT_COMPAREDOWN = "{0} [FF0000]▼[-]";
	/// <summary>
	/// Matches the fourteen slots filled in order below; a new stat needs this raised and every
	/// fill sequence extended.
	/// </summary>
	const int MAX = 14;
#endregion

#region ConstFunc
	public ItemStateData(ItemData itemData, OptionData optionData, int enchantLevel)
	{
		InitItemStateData(itemData, optionData, enchantLevel);
	}
	
	/// <summary>
	/// Follows InitItemStateData but adds a comparison mark to every numeric slot. With partsData
	/// null the mark is forced to 1, so every nonzero stat gets an up arrow.
	/// </summary>
	public ItemStateData(ItemData itemData, OptionData optionData, int enchantLevel, ItemData partsData, int partsEnchant)
	{
		if(itemData == null)
		{
			InitDefault();
			return;
		}
		
		_values		= new int[MAX];
		_valuesText	= new string[MAX];
		
		int index = 0;
		// A MaxEnchant of 0 marks the item as not enchantable, so no level label is shown.
		int maxEnchant = itemData.GetAttribute(ItemData.eShort.MaxEnchant);
		if(maxEnchant == 0)
		{
			_enchant = string.Empty;
		}
		else
		{
			_enchant = string.Format("[fffd7e]{0}[-]/[ffffff]{1}[-]", enchantLevel.ToString(), maxEnchant.ToString());
		}

		_values[index] = itemData.GetAttribute(ItemData.eInt.ATK);
		// The comparison argument treats partsData as the original and this item as the new one.
		// For example, a stat of 120 with an enchant bonus of 12 that beats the compared item
		// gives "[fefc7d]120[-][fe2121](12)[-] [00FF00]▲[-]".
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 
		                                           partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.ATK), partsEnchant, _values[index], enchantLevel));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.Tention_ATK);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 
		                                           partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.Tention_ATK), partsEnchant, _values[index], enchantLevel));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.Swing_ATK);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 
		                                           partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.Swing_ATK), partsEnchant, _values[index], enchantLevel));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.LuckPoint);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 
		                                           partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.LuckPoint), partsEnchant, _values[index], enchantLevel));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.BigFish);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 
		                                           partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.BigFish), partsEnchant, _values[index], enchantLevel));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.CRI);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 
		                                           partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.CRI), partsEnchant, _values[index], enchantLevel));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.AddMaxDist);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 
		                                           partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.AddMaxDist), partsEnchant, _values[index], enchantLevel));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.Tast);
		// Taste and species slots show a localized name looked up through a text code instead of a
		// number. They get no enchant bonus or comparison arrow, and a value of 0 hides them.
		_valuesText[index] = _values[index] == 0 ? string.Empty : string.Format(SYSMgr_Localize.GetText(2058), SYSMgr_Localize.GetText(Define.GetTextCodeTheTaste(_values[index])));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.HeadOP);
		_valuesText[index] = _values[index] == 0 ? string.Empty : string.Format(SYSMgr_Localize.GetText(2057), SYSMgr_Localize.GetText(Define.GetTextCodeTheSpecies(_values[index])));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.TPOP);
		// The part-option slots carry no enchant bonus, so both sides of the comparison use
		// enchant 0.
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.TPOP), 0, _values[index], 0));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.GlovesOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.GlovesOP), 0, _values[index], 0));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.ShooseOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.ShooseOP), 0, _values[index], 0));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.RodOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.RodOP), 0, _values[index], 0));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.ReelOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, partsData == null ? 1 : CompareState(partsData.GetAttribute(ItemData.eInt.ReelOP), 0, _values[index], 0));
		index++;
		
		// The option heading is set even when optionData is null, while the title and skill texts
		// fall back to empty strings.
		_detailOptionName = SYSMgr_Localize.GetText(1459);
		_optionValueText = optionData == null ? string.Empty : optionData.GetTitleText();
		_detailOptionText = optionData == null ? string.Empty : optionData.GetSkillText();
	}

	public ItemStateData(MarbleData itemData, int level)
	{
		InitItemMarbleState(itemData, level);
	}
	
	public ItemStateData(string text)
	{
		InitItemStateData(text);
	}

	/// <summary>
	/// An itemCode of 0, a LICENCE code or any type not listed below runs no initializer. In those
	/// cases every field stays null, so callers must handle null _valuesText and option texts.
	/// </summary>
	public ItemStateData(LoadAllDataScript db, int itemCode, int enchant = 0)
	{
		if(itemCode != 0)
		{
			DefineEnum.eRewardItemType type = Define.ConvertRewardCodeToEnum(itemCode);
			switch(type)
			{
			case DefineEnum.eRewardItemType.NOMARLCOUPON:  InitNormalCoupone(); break;
			case DefineEnum.eRewardItemType.PREMIUMCOUPON: InitPrimiupCoupone(); break;
			case DefineEnum.eRewardItemType.LICENCE:       break;
			case DefineEnum.eRewardItemType.PACKAGE:       InitPackageData(db, itemCode); break;
			case DefineEnum.eRewardItemType.CASHCHARGE:    InitCashChargeData(db, itemCode); break;
			case DefineEnum.eRewardItemType.GOLDCHARGE:    InitGoldChargeData(db, itemCode); break;
			// The enchant argument is passed on as the marble's level.
			case DefineEnum.eRewardItemType.MARBLE:        InitMarbleData(db, itemCode, enchant); break;
			case DefineEnum.eRewardItemType.RELICITEM:     InitRelicData(db, itemCode); break;
			case DefineEnum.eRewardItemType.RELEICPIECE:   InitRelicPieceData(db, itemCode); break;
			case DefineEnum.eRewardItemType.ITEM:          
				InitItemData(db, itemCode, enchant);       
				break;
			case DefineEnum.eRewardItemType.TREASUREITEM:  InitTreasureItemData(db, itemCode); break;
			case DefineEnum.eRewardItemType.JEWELBOX:      InitJewelBoxData(db, itemCode); break;
			case DefineEnum.eRewardItemType.RandomCountItemBOX:
														   InitExpJewelBoxData(db, itemCode); break;
			case DefineEnum.eRewardItemType.TREASURE_MAP_PIECE:          InitTreasureMapPeiceData(db, itemCode); break;
			case DefineEnum.eRewardItemType.RandomItemBox: InitRandomItemBoxData(db, itemCode); break;
			}
		}
	}
	#endregion

	#region PublicFunc
	#endregion
	#region PrivateFunc
	private void InitItemData(LoadAllDataScript db, int itemcode, int enchant)
	{
		ItemData itemData = db.FindData<ItemData>(itemcode);
		// An option code of 0 means the item has no option. The resulting null optionData leaves
		// the option title and skill texts empty.
		int code = itemData.GetAttribute(ItemData.eInt.OptionCode);
		OptionData optionData = code != 0 ? db.FindData<OptionData>(code) : null;
		InitItemStateData(itemData, optionData, enchant);
	}

	private void InitTreasureItemData(LoadAllDataScript db, int itemcode)
	{
		TreasureFloatingItemData treasureFloating = db.FindData<TreasureFloatingItemData>(itemcode);
		// Treasure floating items show only the default empty texts.
		InitDefault();
	}

	private void InitMarbleData(LoadAllDataScript db, int itemcode, int enchant)
	{
		MarbleData marble = db.FindData<MarbleData>(itemcode);
		// A level of 0 is raised to 1, so the label never reads "0/max".
		InitItemMarbleState(marble, enchant == 0 ? 1 : enchant);
	}

	private void InitRelicPieceData(LoadAllDataScript db, int itemcode)
	{
		RelicPieceData relicPiece = db.FindData<RelicPieceData>(itemcode);
		// Resolves the text row through the global GameMgr database instead of the db argument.
		TextData text = GameMgr.Instance.Database.FindData<TextData>(relicPiece.GetAttribute(RelicPieceData.eInt.TextCode));
		InitItemStateData(text.GetAttribute(TextData.eStr.Text1));
	}

	private void InitRelicData(LoadAllDataScript db, int itemcode)
	{
		RelicItemData relicItem = db.FindData<RelicItemData>(itemcode);
		InitDefault();
	}

	/// <summary>
	/// Both coupon kinds show no stats and an empty description.
	/// </summary>
	private void InitPrimiupCoupone()
	{
		InitItemStateData(string.Empty);
	}

	private void InitNormalCoupone()
	{
		InitItemStateData(string.Empty);
	}

	/// <summary>
	/// Fills localized format 2078 with the chip value grouped by thousands. For example, 12345
	/// becomes "12,345" under a comma-grouping culture.
	/// </summary>
	private void InitCashChargeData(LoadAllDataScript db, int itemcode)
	{
		CashChargeData cashcharge = db.FindData<CashChargeData>(itemcode);
		
		string format = SYSMgr_Localize.GetText(2078);

		InitItemStateData(string.Format(format, cashcharge.GetAttribute(CashChargeData.eUInt.CashChipValue).ToString("#,0")));
	}

	private void InitGoldChargeData(LoadAllDataScript db, int itemcode)
	{
		// Gold charges are read from the same CashChargeData table and field as cash charges; only
		// the format text (2079) differs.
		CashChargeData goldcharge = db.FindData<CashChargeData>(itemcode);
		
		string format = SYSMgr_Localize.GetText(2079);

		InitItemStateData(string.Format(format, goldcharge.GetAttribute(CashChargeData.eUInt.CashChipValue).ToString("#,0")));
	}
	
	/// <summary>
	/// Lists up to ten package contents, one per line.
	/// </summary>
	private void InitPackageData(LoadAllDataScript db, int itemcode)
	{
		PackageData package = db.FindData<PackageData>(itemcode);

		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		for(int i = 0, cnt = 10; i < cnt; ++i)
		{
			// Relies on the enum listing each code attribute right before its value attribute.
			// Step i reads ItemCode_01 + 2i and ItemValue_01 + 2i, so i = 1 reads the second pair.
			int code1 = package.GetAttribute(PackageData.eInt.ItemCode_01 + i * 2);
			int count1 = package.GetAttribute(PackageData.eInt.ItemValue_01 + i * 2);
			// Skips a pair when either its code or its count is 0.
			if(code1 == 0 || count1 == 0)
				continue;

			// A reward type that GetPackageItemText does not support still adds a blank line,
			// because AppendLine runs on the empty string.
			builder.AppendLine(GetPackageItemText(db, code1, count1));
		}

		InitItemStateData(builder.ToString());
	}

	private void InitJewelBoxData(LoadAllDataScript db, int itemcode)
	{
		// Jewel boxes, random-count boxes, map pieces and random item boxes all show only Text1 of
		// the row named by their DetailTextCode.
		JewelBoxData box = db.FindData<JewelBoxData>(itemcode);
		TextData text = db.FindData<TextData>(box.GetAttribute(JewelBoxData.eInt.DetailTextCode));
		InitItemStateData(text.GetAttribute(TextData.eStr.Text1));
	}
	
	private void InitExpJewelBoxData(LoadAllDataScript db, int itemcode)
	{
		RandomCountItemBoxData box = db.FindData<RandomCountItemBoxData>(itemcode);
		TextData text = db.FindData<TextData>(box.GetAttribute(RandomCountItemBoxData.eInt.DetailTextCode));
		InitItemStateData(text.GetAttribute(TextData.eStr.Text1));
	}
	
	private void InitTreasureMapPeiceData(LoadAllDataScript db, int itemcode)
	{
		TreasureLandMapPieceData map = db.FindData<TreasureLandMapPieceData>(itemcode);
		InitItemStateData(db.FindData<TextData>(map.GetAttribute(TreasureLandMapPieceData.eInt.DetailTextCode)).GetAttribute(TextData.eStr.Text1));
	}

	private void InitRandomItemBoxData(LoadAllDataScript db, int itemcode)
	{
		RandomItemBoxData item = db.FindData<RandomItemBoxData>(itemcode);
		InitItemStateData(db.FindData<TextData>(item.GetAttribute(RandomItemBoxData.eInt.DetailTextCode)).GetAttribute(TextData.eStr.Text1));
	}
	#endregion

	#region PrivateFunc
	/// <summary>
	/// Leaves _values null and sets every string field to empty, so a view can bind without null
	/// checks.
	/// </summary>
	private void InitDefault()
	{
		_valuesText = new string[MAX];
		_enchant = string.Empty;
		for(int i = 0, valuecnt = _valuesText.Length; i < valuecnt; ++i)
			_valuesText[i] = string.Empty;
		
		_optionValueText	= string.Empty;
		_detailOptionName	= string.Empty;
		_detailOptionText	= string.Empty;
	}

	/// <summary>
	/// Same layout as InitDefault, except the given text becomes the detail description.
	/// </summary>
	private void InitItemStateData(string text)
	{
		_valuesText = new string[MAX];
		_enchant = string.Empty;
		for(int i = 0, valuecnt = _valuesText.Length; i < valuecnt; ++i)
			_valuesText[i] = string.Empty;
		
		_optionValueText	= string.Empty;
		_detailOptionName	= string.Empty;
		_detailOptionText	= text;
	}

	/// <summary>
	/// The level label is always shown, since a marble has a MaxLevel, and the skill text depends
	/// on the level.
	/// </summary>
	private void InitItemMarbleState(MarbleData itemData, int level)
	{
		_valuesText = new string[MAX];
		int maxLevel = itemData.GetAttribute(MarbleData.eInt.MaxLevel);

		_enchant = string.Format("[fffd7e]{0}[-]/[ffffff]{1}[-]", level.ToString(), maxLevel.ToString());
		for(int i = 0, valuecnt = _valuesText.Length; i < valuecnt; ++i)
			_valuesText[i] = string.Empty;
		_optionValueText = string.Empty;
		_detailOptionName = SYSMgr_Localize.GetText(1459);
		_detailOptionText = itemData.GetSkillText(level);
	}

	/// <summary>
	/// Passes 0 as the comparison mark, so no slot gets an arrow.
	/// </summary>
	private void InitItemStateData(ItemData itemData, OptionData optionData, int enchantLevel)
	{
		if(itemData == null)
		{
			InitDefault();
			return;
		}

		_valuesText = new string[MAX];
		_values = new int[MAX];
		
		int index = 0;
		int maxEnchant = itemData.GetAttribute(ItemData.eShort.MaxEnchant);
		if(maxEnchant == 0)
		{
			_enchant = string.Empty;
		}
		else
		{
			_enchant = string.Format("[fffd7e]{0}[-]/[ffffff]{1}[-]", enchantLevel.ToString(), maxEnchant.ToString());
		}

		// Each enchantable stat shows its base value plus the bonus that
		// Define.GetAddStatusByEnchant works out for the current level.
		_values[index] = itemData.GetAttribute(ItemData.eInt.ATK);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.Tention_ATK);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.Swing_ATK);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.LuckPoint);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.BigFish);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.CRI);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.AddMaxDist);
		_valuesText[index] = GetStateTextWithValue(_values[index], Define.GetAddStatusByEnchant(_values[index], enchantLevel), 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.Tast);
		_valuesText[index] = _values[index] == 0 ? string.Empty : string.Format(SYSMgr_Localize.GetText(2058), SYSMgr_Localize.GetText(Define.GetTextCodeTheTaste(_values[index])));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.HeadOP);
		_valuesText[index] = _values[index] == 0 ? string.Empty : string.Format(SYSMgr_Localize.GetText(2057), SYSMgr_Localize.GetText(Define.GetTextCodeTheSpecies(_values[index])));
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.TPOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.GlovesOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.ShooseOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.RodOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, 0);
		index++;
		_values[index] = itemData.GetAttribute(ItemData.eInt.ReelOP);
		_valuesText[index] = GetStateTextWithValue(_values[index], 0, 0);
		index++;
		
		_detailOptionName = SYSMgr_Localize.GetText(1459);
		_optionValueText = optionData == null ? string.Empty : optionData.GetTitleText();
		_detailOptionText = optionData == null ? string.Empty : optionData.GetSkillText();
	}

	/// <summary>
	/// Compares totals that include each side's enchant bonus. It returns 1 when the new item is
	/// higher, -1 when lower and 0 when equal. For example, an original of 100 with a bonus of 10
	/// (110) against a new 105 with no bonus (105) gives -1, which shows a down arrow.
	/// </summary>
	private int CompareState(int origine_value, int origine_enchant, int new_value, int new_enchant)
	{
		int originevalue = origine_value + Define.GetAddStatusByEnchant(origine_value, origine_enchant);
		int newvalue = new_value + Define.GetAddStatusByEnchant(new_value, new_enchant);
		if(originevalue > newvalue)
			return -1;
		else if(originevalue < newvalue)
			return 1;
		else
			return 0;
	}

	/// <summary>
	/// Returns "title xcount", such as the gold text followed by " x500". Only gold, cash, clean
	/// points, both coupon kinds, items and marbles get a line; any other type returns an empty
	/// string.
	/// </summary>
	private string GetPackageItemText(LoadAllDataScript db, int code, int count)
	{
		string title = string.Empty;
		DefineEnum.eRewardItemType type = Define.ConvertRewardCodeToEnum(code);
		switch(type)
		{
		case DefineEnum.eRewardItemType.GOLD:          title = SYSMgr_Localize.GetText(1056); break;
		case DefineEnum.eRewardItemType.CASH:          title = SYSMgr_Localize.GetText(1440); break;
		case DefineEnum.eRewardItemType.CLEANPOINT:    title = SYSMgr_Localize.GetText(5088); break;
		case DefineEnum.eRewardItemType.NOMARLCOUPON:  title = SYSMgr_Localize.GetText(1139); break;
		case DefineEnum.eRewardItemType.PREMIUMCOUPON: title = SYSMgr_Localize.GetText(1473); break;
		case DefineEnum.eRewardItemType.ITEM:          
			ItemData itemData = db.FindData<ItemData>(code);
			TextData itemText = db.FindData<TextData>(itemData.GetAttribute(ItemData.eInt.TextCode));
			title = itemText.GetAttribute(TextData.eStr.Text1); 
			break;
		case DefineEnum.eRewardItemType.MARBLE:        
			MarbleData marbleData = db.FindData<MarbleData>(code);
			TextData marbleText = db.FindData<TextData>(marbleData.GetAttribute(MarbleData.eInt.TextCode));
			title = marbleText.GetAttribute(TextData.eStr.Text1); 
			break;
		default:
			return string.Empty;
		}
		return string.Format("{0} x{1}", title, count.ToString());
	}

	private string GetStateTextWithValue(int value, int addValue, int isCompare)
	{
		// A zero value hides the slot even when the compared item has that stat, so a loss to zero
		// never shows a down arrow.
		if(value == 0)
		{
			return string.Empty;
		}

		string text = string.Format(FORMAT_BASESTATE, value);
		if(addValue != 0)
		{
			text = string.Format(FORMAT_ADDVALUE, text, addValue.ToString());
		}
		// A mark of 0 (equal totals) adds no arrow, leaving only the base value and bonus.
		if(isCompare > 0)
		{
			text = string.Format(FORMAT_COMPAREUP, text);
		}
		else if(isCompare < 0)
		{
			text = string.Format(FORMAT_COMPAREDOWN, text);
		}
		return text;
	}
	#endregion
}
