/// <summary>
/// チュートリアルデータ / main_tutorial
/// </summary>
public class TutorialData : IF_DataClassFunction<TutorialData>
{
	/// <summary>
	/// Int column indexes run from Code 0 to RewardValueList 13 in declaration order; Exp is 11.
	/// </summary>
	public enum eInt
	{
		Code = 0,			//チュートリアルコード
		ConditionCode,		//条件コード
		TitleTextCode,		//タイトルテキストコード
		TalkTextCode,		//会話テキストコード
		BlockIndex,			//ブロック参照コード
		SucessCondition,	//クリア条件
		SucessCount,		//達成に必要なカウント値
		SucessTalkText,		//成功時NPCからの言葉
		SucessNextCode,		//成功時次のチュートリアルコード
		FailTalkText,		//失敗時NPCからの言葉
		FailNextCode,		//失敗時次のチュートリアルコード
		Exp,				//獲得exp
		RewardCodeList,		//報酬アイテムコードリスト
		RewardValueList,	//報酬アイテム量リスト
		/// <summary>
		/// These aliases have the values 12 and 13: Reward01_Code reads the same column as
		/// RewardCodeList, and Reward01_Count the same as RewardValueList, beside the MaxReward
		/// limit of 3.
		/// </summary>
		Reward01_Code = RewardCodeList,
		Reward01_Count = RewardValueList,
	};
	public enum eShort
	{
		/// <summary>
		/// Short indexes restart at 0 and go to GetShortAtrribut, so they do not collide with
		/// eInt.Code.
		/// </summary>
		StartCondition = 0,		// 釣り中に起動されるか
		IsReward,				// 総合報酬フラグ　0=single　1=総合
	}
	public const int		MaxReward				= 3;			//報酬リストの最大値
	
	public int				Code					{get{return GetAttribute(eInt.Code);}}			//チュートリアルコード
	
	BaseData m_data;
	/// <summary>
	/// Attach the row before reading Code or any attribute.
	/// </summary>
	public void InitBaseData(BaseData p_data)	{ m_data = p_data; }
	public TutorialData GetThis()				{ return this; }
	
	public byte		GetAttribute(eByte value)	{return m_data.GetByteAtrribut((int)value);}
	public short	GetAttribute(eShort value)	{return m_data.GetShortAtrribut((int)value);}
	public int		GetAttribute(eInt value)	{return m_data.GetIntAtrribut((int)value);}
	public uint		GetAttribute(eUInt value)	{return m_data.GetUIntAtrribut((int)value);}
 	public string	GetAttribute(eStr value)	{return m_data.GetStringAtrribut((int)value);}


}
