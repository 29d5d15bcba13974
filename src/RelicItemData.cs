/*
 * Wraps one relic item row in a BaseData, read by column index once InitBaseData has attached it.
 */
using UnityEngine;
public class RelicItemData : IF_DataClassFunction<RelicItemData>
{
	public enum eInt
	{
		Code=0,					//代表コード
		Icon,					//アイコンID
		Text_Name,				//レアリティ（現在は名前）テキスト
		Text_Detail,			//詳細テキスト
		RelicPiece,				//レリックピースコード代入中は再抽選回数
		SellPrice,				//売却価格
		Grade,					//グレード
		MaxLevel,				//最大レベル
		UpgradeCode,			//進化先
		StateBase_1,			//ステータス　基礎値１
		StateRange_1,			//　　　　　　変動幅１
		StateUpValue_1,			//　　　　　　レベルアップでの上昇値１
		/// <summary>
		/// These aliases share the values 9, 10 and 11 with the State members, so either name reads
		/// the same column. Six groups of three starting at index 9 would fill 9 to 26, ending just
		/// before MinKillerRate at 27, which is consistent with MAX_STAT of 6.
		/// </summary>
		Ability_Base_0 = StateBase_1,		// the same three, as the detail view reads them
		Ability_Range_0 = StateRange_1,
		Ability_Base_Up_0 = StateUpValue_1,
		
		MinKillerRate = 27,		//キラー効果最小値 (0～10：付けない　1：１０％ 2：２０％　・・・  10：１００％)
		MaxKillerRate = 28,		//キラー効果最大値 (0～10：付けない　1：１０％ 2：２０％　・・・  10：１００％)

		/// <summary>
		/// The explicit values keep 27 to 29 fixed even if members are added above them.
		/// </summary>
		KillerFishCode = 29,	// 特効魚ID

	};
	
	public enum eShort
	{
		Obj_First			,
		Obj_Second			,
		Obj_Effect			,
	};
	const int MAX_STAT = 6;
	private	BaseData		m_data;
	
	public int		Code			{get{return GetAttribute(eInt.Code);}}
	public void InitBaseData(BaseData p_data)	{m_data = p_data;}
	public RelicItemData GetThis()				{return this;}
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}
}
