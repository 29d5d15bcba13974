/*
 * Wraps one treasure map row in a BaseData and resolves its description. GetTextData looks up the
 * TextCode column in the TextData table and returns that row's Text1.
 */
using UnityEngine;

public class TreasureMapData : IF_DataClassFunction<TreasureMapData>
{
	public enum eInt
	{
		Code	= 0,		//発見時におおまかな場所が分かるデータ（A,B,Cとか？）
		Number,				//ブロックインデックス
		IconCode,			//地図画像アイコンコード
		TextCode,			//地図説明文章コード
		PieceCode,			//リリック専用になるかもしれないので 検索は行わない
		NeedCount,
		DropItemListCode,	//次宝箱提にドロップするかもしれないアイテムの抽選テーブル
		MainDropListCode,	//必ず（プラスカウントが分かると良いかも・・・）ドロップするアイテムの抽選テーブル
		IsOpen,
	};
	public enum eShort
	{
		/// <summary>
		/// Short indexes 0 and 1, numbered apart from eInt and eStr.
		/// </summary>
		ResourceNumber,		// アイコンイメージナンバー
		SubResourceNumber,	// アイコンイメージサブナンバー
	}
	
	public enum eStr
	{
		Eff_Add,			//付けるエフェクト
		Eff_Env,			//ステージごとの環境エフェクト
	};
	
	public const int		MAX_DROPITEM			=10;
	BaseData m_data;
	
	public int				Code					{get{return GetAttribute(eInt.Code);}}				//何番目のお宝マップか？
	
	public void InitBaseData(BaseData p_data)		{ m_data = p_data; }
	public TreasureMapData GetThis()				{ return this; }
	
	public byte		GetAttribute(eByte value)		{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)		{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)		{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)		{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)		{return m_data.GetStringAtrribut((int)value);}
	
	/// <summary>
	/// The lookup result is dereferenced without a null check, so TextCode (int column 3) must name
	/// an existing TextData row or a NullReferenceException is thrown.
	/// </summary>
	public string GetTextData()
	{
		TextData d = GameMgr.Instance.Database.FindData<TextData>(this.GetAttribute(eInt.TextCode));
		return d.GetAttribute(TextData.eStr.Text1);
	}
}
