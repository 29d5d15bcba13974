/*
 * Wraps one VIP level row in a BaseData, read by int column index after InitBaseData.
 */
using UnityEngine;
public class VIPData : IF_DataClassFunction<VIPData>
{
	public enum eInt
	{
		Code = 0,
		VIPLevel,				//VIPレベル
		ChargeAmount,			//チャージ金額
		/// <summary>
		/// Three item and count pairs interleave, matching MAXITEM of 3: Item_n sits at 2n + 1 and
		/// Count_n at 2n + 2, so Item_3 is 7 and Count_3 is 8.
		/// </summary>
		Item_1,					//付与アイテムコード
		Count_1,				//付与アイテム数
		Item_2,					//付与アイテムコード
		Count_2,				//付与アイテム数
		Item_3,					//付与アイテムコード
		Count_3,				//付与アイテム数
		Gold,					//課金時の付与ゴールド
		AddStamina,				//スタミナ上限増加分
		AddAttackPoint,			//アタックポイント増分
		AddAquSlot,				//雑魚スロット数の増分 200金目の毎に１増える
		AddFishSellGold,		//金目での売却時の割り増し -1　末尾を削除して + 
		EnchantDisCount,		//レリック強化での値引き
		CleanPoint,				//クリーンポイント
		/// <summary>
		/// Index 16; its value is the code listed beside each AddCash member of VIPAddCashData.
		/// </summary>
		AddCashDataCode,		//増えるキャッシュの種類
	};
	public const int		MAXITEM					= 3;		//取り扱うアイテムの最大数
	BaseData m_data;
	
	public int				Code					{get{return GetAttribute(eInt.Code);}}///コードを取得する
	
	public void InitBaseData(BaseData p_data)		{ m_data = p_data; }
	public VIPData GetThis()						{ return this; }
	
	public byte		GetAttribute(eByte value)		{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)		{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)		{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)		{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)		{return m_data.GetStringAtrribut((int)value);}

}
