/*
 * Shared enums for game modes, match results, records, rewards, item grades and stats, user and
 * login states, character parts and gender, rule types, currencies and guild positions. Many take
 * implicit values counted from zero, so reordering a member renumbers every later one. Others pin
 * explicit numbers, and three single-member enums take their value from constants on other types.
 */
using UnityEngine;


namespace DefineEnum
{
	public enum eGameMode
	{
		NONE ,
		SINGLE ,
		VSMODE_MATCHING ,
		VSMODE_FRIEND ,
		CHAMPIONSHIP ,
		RACING ,
		RAID ,
		TREASURE,
	}




	/// <summary>
	/// Draw is pinned to 0, so a default-initialised field of this type reads as Draw, not NONE,
	/// which is 3.
	/// </summary>
	public enum eVSMODEWINSTATE
	{
		Draw = 0 ,
		WIN ,
		LOSE ,
		NONE ,
	}




	public enum eRecordType
	{
		LENGTH ,
		POINT ,
		TIME ,
		DISTANCE ,
	}



	public enum eNpcExpress
	{
		NONE ,
		ILLUSTRATION ,
		OBJECT3D,
    }




	/// <summary>
	/// NONE comes last with value 20, so a default value of this type is GOLD (0), not NONE.
	/// </summary>
	public enum eRewardItemType
	{
		GOLD ,
		CASH ,
		NOMARLCOUPON ,
		PREMIUMCOUPON ,
		ITEM ,
		EXP ,
		LICENCE ,
		CLEANPOINT ,
		STAMINA ,
		CASHCHARGE ,
		GOLDCHARGE,
		PACKAGE ,
		MARBLE,
		RELICITEM ,
		RELEICPIECE,
		TREASUREITEM ,
		TREASURE_MAP_PIECE,
		JEWELBOX,
		RandomCountItemBOX,
		RandomItemBox,
		NONE ,
	}

	/// <summary>
	/// Values run implicitly from NONE at 0 to FISHING at 18, then jump to the pinned TREASURE at
	/// 23, so 19 to 22 name no member. Inserting a member before FISHING shifts only the implicit
	/// values.
	/// </summary>
	public enum eRegistItemType
	{
			NONE ,
			DAILY ,										//출석
			LEVELUP ,									//레벨업
			RANK ,										//배틀 랭킹 보상
			QUEST ,										//퀘스트
			ARCHIVEMENT ,								//업적
			FISHBOOKBONUS ,								//도감보너스
			VIP ,										//일일 선물
			CHAMPIONSHIP ,								//월간 선물
			FRIENDINVITE ,								//친구초대
			LINKPHONE ,									//연동기기
			RAID ,										//레이드
			CASH ,										//캐쉬 보상
			EVENT ,										//이벤트
			CHEER ,										//다른 사람 응원하기
			VIPCASH ,									//캐쉬창에 있는 브론즈,실버,금 보상
			RACINGREWARD,								//경기후 보상(승리,보너스,랭킹보상)
			LOTTO ,										//복권 보상
			FISHING,									//낚시
			TREASURE = 23,								//보물찾기
			JEWELBOX = 24,								//보석상자
			RANDOMBOX = 25,								//랜덤상자
			NEW_ACCOUNT_ITEM = 26,						//보상형 New계정생성 컨텐츠
			RANDOMBOX_2 = 27,							//랜덤상자. 보상 표시 여부 ON.
			DAILYMISSION = 28,
			WEEKLYMISSION = 29,
	}



	// The answer of a request to the server.
	public enum ReceiveType
	{
		/// <summary>
		/// The value equals RequestAsync.RES_OK, so a response code cast to this type matches
		/// SUCCESS exactly when the code equals RES_OK.
		/// </summary>
		SUCCESS = RequestAsync.RES_OK,
	}

	/// <summary>
	/// Shares RES_OK with ReceiveType.SUCCESS, so Success and SUCCESS carry the same number.
	/// </summary>
	public enum eNetRequest
	{
		Success = RequestAsync.RES_OK,
	}

	// Main codes of the reward tables.
	public enum eRewardCodeEx
	{
		/// <summary>
		/// LevelUP takes its number from the LevelReward constant, so changing that constant
		/// changes LevelUP too.
		/// </summary>
		LevelUP = StaticMarbleData.DataTableName.LevelReward,
	}

	public enum eUserState
	{
		LOGIN,
		LOUNGE,
		FISHING,
		RACING,
		TREASURE,
	}




	/// <summary>
	/// END is 7, one past RERIC, which equals the number of grades before it.
	/// </summary>
	public enum eITEMGRADE
	{
		LOW ,
		NORMAL ,
		IMPROVEMENT ,
		BETTER ,
		BEST ,
		LIMITE,
		RERIC ,
		END ,
	}

	public enum eITEMSTATE
	{
		NONE ,
		ATK ,
		LUCK ,
		TE_ATK ,
		SW_ATK ,
		BIG ,
		CRI ,
		DIST ,
	}


    public enum eLoginState
    {
        FIRSTLOGIN ,
        LOGOUT ,
        GUEST  ,
        REGULAR_MEMBER ,
    }

    #region Live2D 파츠 정의
    /// <summary>
    /// YACHT, the only part without an index note, is 7, and END is 8.
    /// </summary>
    public enum eParts
    {
		HEAD,                                                       //0 .머리
        TOP,                                                        //1. 상의
        PANTS,                                                      //2. 하의
        GLOVES,                                                     //3. 장갑
        SHOOSE,                                                     //4. 신발
        ROD,                                                        //5. 낚시대
        REEL,                                                       //6. 릴
		YACHT,
        END,
    }
    #endregion

    #region 캐릭터 성별 체크
    /// <summary>
    /// The byte underlying type stores each value in one byte, and OverMale and END are implicitly
    /// 3 and 4.
    /// </summary>
    public enum eCharacterType : byte
    {
		N = 0,
	    Female = 1,
		Male = 2,
		OverMale,
	    END,
		
    }
    #endregion

	#region 챔스 RULE 정의
	/// <summary>
	/// Numbering starts at 1, so default(ChamsShipRuleType) is 0, which matches no named rule.
	/// </summary>
	public enum ChamsShipRuleType
	{
		BiGFISHI = 1 ,
		SMALLFISH = 2 ,
		MANYCATCH = 3 ,
	}
	#endregion

	#region VS RULE 정의
    /// <summary>
    /// END is implicitly 6, one past FAST_COUNTING.
    /// </summary>
    public enum VSRuleType
    {
		NONE = 0 ,
		FAST_TARGET = 1 ,
		FAST_TARGEGRADE = 2 ,
		BIGFISH = 3 ,
		ONLYMANY = 4 ,
		FAST_COUNTING = 5,
		END ,
	}
	#endregion

    #region 재화 타입
    public enum eCashType
    {
        GOLD,
        CASH,
        NORMALCOUPONE,
        PREMIUMCOUPONE,
        REALMONEY,
        CLEANPOINT,
        KEY ,
        STAMINA ,
    }
    #endregion

	#region enum SYS_GUILD_POSITION
	public enum SYS_GUILD_POSITION
	{
		NOMARL = 0,					// 일반
		SUBMASTER = 1,				// 부길드마스터
		MASTER = 2,					// 길드마스터
	}
	#endregion
}
