/*
 * Holds game-wide constants, lookup tables and small static helpers that turn item codes, levels,
 * grades and times into prices, rates, categories and localized labels. Many helpers classify an
 * item by passing its code to Myutility.GetMainCodeIndexByCode and comparing the result with the
 * MC_DATA_* indexes. Several methods read parallel tables by the same index, so their lengths and
 * order must stay in step. The time helpers share static sync state. SetSyncTime records a server
 * offset and a realtime anchor, and GetCurrentTime and every helper built on it depend on that
 * call having run first.
 */
using UnityEngine;
using System;

internal static class Define
{
	// The treasure mode player's state (GDTreasureMode.playerState) as the kraken looks at it.
	public enum eTreasureCard
	{
		General = 0,
		Repair = 1,
		Salvage = 2,
		SamePosition = 3,
	}

	#region const value
	
	private const string SceneBasicePath = "FishHunterAsset/Scene/";

	public const string SceneNo_LogIn = "2_00_LogInScene" ;
	public const string SceneNo_CharacterSelect = "02_CharacterSelectScene";
	public const string SceneNo_Lounge = "2_00_LoungeScene";
	public const string SceneNo_FishingBase = "2_00_FishingBaseScene";
	public const string SceneNo_RacingBase = "2_00_RacingBaseScene";
	public const string SceneNo_TreasureBase = "2_00_TreasureModeScene";
	public const string SceneNo_Empty = "00_EmptyScene";

	public const int SYS_GUILD_CREATEPRICE = 30000;
	public const int SYS_GUILD_MAXCHATLENGTH = 60;
	public const int SYS_GUILD_ADDFISHCONTRIBUTION = 1;								//물고기를 버면 주는 기여도

	/// <summary>
	/// INIT_GUILDMEMBERCOUNT, CONST_INCREASEMEMBERCOUNT and CONST_INCREASEMEMBERUPGOLD feed
	/// SYS_GUILD_GETGOLD_GUILDMEMBERINCRESE, so changing any of them changes every member-expansion
	/// price.
	/// </summary>
	private const int INIT_GUILDMEMBERCOUNT = 10;
	public const int MAX_GUILDMEMBER = 200;
	/// <summary>
	/// Gold cost per guild skill level. SYS_GUILD_GETGOLD_SKILLUP uses the level itself as the
	/// index, so entry 0 is the cost at level 0.
	/// </summary>
	private static readonly int[] CONST_INCRESESKILLUPGOLD = new int[11] { 10000, 13000, 19000, 28000, 40000, 55000, 73000, 94000, 118000, 145000, 9999999 };
	//길드 체정도 골드 
	private const int INIT_LEVELUPGOLD = 2000000;
	private const int CONST_INCREASEMEMBERCOUNT = 2;
	private const int CONST_INCREASEMEMBERUPGOLD = 750000;
	/// <summary>
	/// Per-skill multipliers for SYS_GUILD_SKILLVALUE, indexed by the same skillIndex as GUILDSKILL
	/// and GUILDSKILL_VALUETYPE. All three hold eight entries and must stay aligned.
	/// </summary>
	private static readonly float[] CONST_INCREASESKILLVALUE = new float[8] { 50.0f, 1.5f, 1.2f, 1.5f, 1.0f, 1.0f, 1.2f, 1.0f };
	public static readonly int[] SYS_GUILD_DONATEMONEY = new int[] { 10000, 50000, 10000 };

	public const int MIN_ENTER_GUILD_LEVEL = 5;

	/// <summary>
	/// Main-code indexes that helpers compare with Myutility.GetMainCodeIndexByCode(code).
	/// Equipment slots 0–6 double as part indexes in GetPartsIndexByCode, while the yacht (8) is
	/// mapped to slot PARTS_COUNT - 1, which is 7.
	/// </summary>
	public const int MC_DATA_HEAD = 0;
	public const int MC_DATA_TOP = 1;
	public const int MC_DATA_PANTS = 2;
	public const int MC_DATA_GLOVES = 3;
	public const int MC_DATA_SHOES = 4;
	public const int MC_DATA_ROD = 5;
	public const int MC_DATA_REEL = 6;
	public const int MC_DATA_YACHT = 8;
	public const int MC_DATA_BAIT = 9;
	public const int MC_DATA_USE = 10;

	public const int MC_TEXT_ITEMNAME = 11;
	public const int MC_TEXT_ITEMDETAIL = 12;

	public const int MC_DATA_SHOPLIST = 16;

	/// <summary>
	/// Relic equipment main codes. IsRelicItem tests exactly these seven, and GetPartsIndexByCode
	/// folds each one onto the matching normal slot from 0 to 6.
	/// </summary>
	public const int MC_DATA_RELICITEM_HEAD = 164;
	public const int MC_DATA_RELICITEM_TOP = 165;
	public const int MC_DATA_RELICITEM_PANTS = 166;
	public const int MC_DATA_RELICITEM_GLOVES = 167;
	public const int MC_DATA_RELICITEM_SHOES = 168;
	public const int MC_DATA_RELICITEM_ROD = 169;
	public const int MC_DATA_RELICITEM_REEL = 170;

	public const int MC_TEXT_RELICITEM = 18;
	public const int MC_TEXT_RELICITEMDETAIL = 19;

	public const int MC_DATA_RELICPIECE = 20;
	public const int MC_TEXT_RELICPIECE = 21;

	public const int MC_DATA_RELICEXCHANGE = 22;

	public const int MC_DATA_YACHTADD = 24;

	public const int MC_TEXT_MARBLE = 28;
	public const int MC_TEXT_MARBLEDETAIL = 29;
	public const int MC_DATA_MARBLE = 30;
	public const int MC_DATA_MARBLESKILL = 31;
	public const int MC_DATA_FISH = 32;
	public const int MC_TEXT_FISHNAME = 33;

	public const int MC_TEXT_TREASURE_MAPPEACE = 35;
	public const int MC_DATA_TREASURE_MAPPEACE = 36;
	public const int MC_DATA_TREASURE_LAND_DRAP_DATA = 37;
	public const int MC_DATA_TREASURE_LAND_MAIN_DRAP_DATA = 38;
	public const int MC_DATA_TREASURE_ITEM_DATA = 39;
	public const int MC_TEXT_TREASURE_ITEM_DATA = 40;

	public const int MC_DATA_GAMEDATA = 46;
	public const int MC_DATA_CLAMPVALUE = 47;
	public const int MC_DATA_MAP = 48;
	public const int MC_DATA_STEP = 49;
	public const int MC_TEXT_MAPNAME = 50;
	public const int MC_TEXT_STEPNAME = 51;
	public const int MC_DATA_DIFFICULTLEVEL = 52;
	public const int MC_TEXT_MAPDETAIL = 53;

	public const int MC_DATA_RACINGMAP = 54;

	public const int MC_DATA_RANDOMBOX = 56;
	public const int MC_TEXT_RANDOMBOX = 57;
	public const int MC_DATA_EXPJEWELBOX = 59;
	public const int MC_TEXT_EXPJEWELBOX = 60;
	public const int MC_DATA_JEWELBOX = 61;
	public const int MC_TEXT_JEWELBOX = 62;

	public const int MC_TEXT_PACKAGE = 62;
	public const int MC_DATA_PACKAGE = 63;
	public const int MC_DATA_NORMALAQUARIUM = 64;
	public const int MC_DATA_PREMIUMAQUARIUM = 66;
	/// <summary>
	/// Besides naming a text table, this value 65 is the character base in
	/// ConvertDifficultValueToCharacter, where 65 is 'A'; changing it shifts the difficulty
	/// letters.
	/// </summary>
	public const int MC_TEXT_AQUARIUMNAME = 65;

	public const int MC_DATA_VIP = 76;
	public const int MC_DATA_VIPCASH = 78;

	public const int MC_DATA_OPTION = 80;
	public const int MC_TEXT_OPTIONDETAIL = 81;
	public const int MC_TEXT_OPTIONTITLE = 82;
	public const int MC_DATA_SKILLTYPE = 83;

	public const int MC_DATA_LEVELEXP = 96;
	public const int MC_DATA_LEVELREWARD = 97;
	public const int MC_DATA_GUILDLEVELEXP = 98;
	
	public const int MC_DATA_QUEST = 112;
	public const int MC_DATA_QUESTTALK = 113;
	public const int MC_TEXT_QUESTTITLE = 114;
	public const int MC_TEXT_QUESTDETAIL = 115;
	public const int MC_TEXT_QUESTOBJET = 116;
	public const int MC_TEXT_QUESTTALK = 117;
	public const int MC_DATA_QUESTOBJECT = 118;

	public const int MC_DATA_REPEAT_MISSION = 198;
	public const int MC_TEXT_REPEAT_MISSION = 199;

	public const int MC_DATA_REEF_TRANS = 123;
	public const int MC_DATA_TREASURE_OBJ_POSITION = 124;
	public const int MC_DATA_TREASURE_STAGE = 125;
	public const int MC_DATA_GRADEPATTERN = 126;

	public const int MC_DATA_TUTORIAL = 128;
	public const int MC_DATA_ACTPOSITION = 129;
	public const int MC_DATA_ACTSCREENS = 130;

	public const int MC_DATA_NPC = 144;
	public const int MC_TEXT_NPCNAME = 145;

	public const int MC_DATA_TENSION = 153;

	public const int MC_DATA_POSITION = 160;

	public const int MC_DATA_TREASUREMAP = 162;
	public const int MC_TEXT_TREASUREMAP = 163;

	public const int MC_DATA_RELIC_ENCHANT = 171;
	public const int MC_DATA_RELIC_RESTATE = 172;
	public const int MC_DATA_RELIC_RESTATE_GOLD = 173;

	public const int MC_DATA_LICENCE = 176;

	public const int MC_DATA_TICKET = 177;

	public const int MC_DATA_ACHIEVEMENT = 192;
	public const int MC_TEXT_ACHIEVEDETAIL = 193;
	public const int MC_TEXT_ACHIEVETITLE = 194;
	public const int MC_DATA_FISHBOOKBONUS = 195;
	public const int MC_TEXT_FISHBOOKDETAIL = 196;
	public const int MC_TEXT_FISHBOOKTITLE = 197;

	public const int MC_DATA_DUMMYCOSTUM = 212;
	public const int MC_DATA_DUMMYACTION = 213;
	public const int MC_DATA_CASHCHARGE = 224;
	public const int MC_TEXT_CASHCHARGE = 225;
	public const int MC_DATA_GOLDCHARGE = 226;
	public const int MC_TEXT_GOLDCHARGE = 227;
	public const int MC_DATA_NOMALLOTTO = 228;
	public const int MC_DATA_PREMIUMLOTTO = 229;
	public const int MC_TEXT_CASHSPEND = 230;
	public const int MC_DATA_CASHSHOPINDEX = 231;

	public const int MC_DATA_TODAYFISH = 234;
	public const int MC_DATA_CHECKREWARD = 235;

	public const int MC_DATA_RAID = 236;

	public const int MC_DATA_FISHTYPEZONEINDEX = 240;
	public const int MC_DATA_FISHTYPEZONE = 241;
	//wave
	public const int CM_KEEP_MOREGRADE = 0;

	public const int CM_ITEM = 2;
	public const int CM_ACTION = 3;
	public const int CM_MOVE = 4;
	
	public const int CM_SELLFISH = 8;
	public const int CM_FISHINGZONE = 9;

	public const int CM_AQUAIRUM = 10;
	public const int CM_LEVLE = 11;
	public const int CM_CHAMPIONSHIP = 12;

	public const int CM_FISHBOOK = 13;
	public const int CM_LOTTO = 14;
	public const int CM_GOLD = 15;

	public const int CM_KEEP_EQUALGRADE = 17;

	//file road code
	public const string RC_BAIT = "AJ";
	public const string RC_YACHT = "AI";
	public const string RC_AQUARIUM = "EA";
	public const char RC_MINIMAP = 'M';
	public const string RC_RACINGMAP = "DE";

	public const string RC_FISHINGSTAGE = "DA";
	public const string RC_FISH = "CA";

	public const string RC_RACING_FISH = "CC";
	public const string RC_RACING_OBJECT = "HJ";
	public const string RC_RACING_OBJYACHT = "HK";

	public const string RC_ROD_EFFECT = "RelicRodEffect";

	public const string RP_RODBODY = "F-Rod/Body";
	public const string RP_RODHANDLE = "F-Rod/Handle";
	public const string RP_REEL = "G-Reel";
	public const string RP_BAIT = "J-Bait";
	public const string RP_MINIMAP = "M-Minimap";

	//Bait root 
	public static readonly int[] BAIT_LIST = new int[21] { 900130, 900010, 900020, 900030, 900040, 900050, 900060, 900070, 900080, 900090, 900100, 900110, 900120, 900140, 900150, 900160, 900170, 900180, 900190, 900200, 900210 };
	/// <summary>
	/// Six rows of three item codes, read as TREASURE_USE_ITEM_LIST[row, column] with row 0–5 and
	/// column 0–2.
	/// </summary>
	public static readonly int[,] TREASURE_USE_ITEM_LIST = new int[,] { { 1000180, 1000190, 1000200 }, { 1000210, 1000220, 1000230 }, { 1000240, 1000250, 1000260 }, { 1000270, 1000280, 1000290 }, { 1000300, 1000310, 1000320 }, { 1000330, 1000340, 1000350 } };
	private static readonly int[] CANBUY_BAITLIST = new int[13] { 900010, 900020, 900030, 900040, 900050, 900060, 900070, 900080, 900090, 900100, 900110, 900120, 900130 };

	//ui speed 
	public const float UI_ANITIME = 0.5f;
	/// <summary>
	/// Besides popup timing, SYS_ENCHNATSUPER_MONEY reads this 0.1 as the base of its cost
	/// multiplier, so editing it also changes that price.
	/// </summary>
	public const float UI_POPUPANITIME = 0.1f;

	//MaxValue
	public const int MAXAQUARIUM = 10;
	public const int MAXFISHINAQUARIUM = 300;

	public const int SYS_AQU_FEEDINGCOOLTIMESECOND = 3600;
	public const int SYS_AQU_GOLDCOOLTIMESECOND = 300;

	/// <summary>
	/// The three aquarium feeding arrays are parallel with four entries each, one per feeding step.
	/// SYS_FISH_SELLRATE and SYS_AQU_REWARDPOINT_GRADE hold five entries each.
	/// </summary>
	public static readonly int[] SYS_AQU_FEEDINGCOUNT = new int[] { 6, 10, 16, 24 };
	public static readonly int[] SYS_AQU_FEEDINGPRICE_NORMAL = new int[] { 50, 100, 200, 400 };				//일반 먹이 비용
	public static readonly int[] SYS_AQU_FEEDINGPRICE_SPECIAL = new int[] { 2, 2, 2, 2 };						//캐쉬 먹이비용
	public static readonly float[] SYS_FISH_SELLRATE = new float[] { 0.5f, 0.6f, 0.8f, 1.2f, 2.0f };						//아쿠 어판매금
	public static readonly float[] SYS_AQU_REWARDPOINT_GRADE = new float[] { 1.0f, 1.1f, 1.3f, 1.6f, 2.0f };	//Legendary, Eppic, Rare, Uncommon, Common
	
	public const int SYS_LUCK_ADDGOLD = 425;					//행운 */10000 만큼 골드값 오름
	public const int SYS_LUCK_ADDFISHUP = 255;
	public const int EVENT_DRAGON_BOAT_FESTIVAL_BAIT_CODE = 900220;
	public const int SYS_LOTTO_MAXCOUNT_PRODUCT = 15;
	public const float LottoAniTime = 9f;

	public const int MaxLevel = 60;
	public const int MaxGuildLevel = 10;

	/// <summary>
	/// Also the base score in ScoreRelicItem, so changing the exchange rate changes relic scores as
	/// well.
	/// </summary>
	public const int cashToGoldRate = 3000;
	public const float SELLRATE = 0.05f;

	/// <summary>
	/// Clamp range used by GetLevelDifferent. GetAttackCompensationWithLevel has explicit factors
	/// only for 1 to 5, so a difference of 0 maps to 1.0.
	/// </summary>
	private const int MINLEVELDIFFERENT = 0;
	private const int MAXLEVELDIFFERENT = 5;


	public const int TIMEVSMODE = 600;
	public const int VSMODE_WINPOINT = 10;
	public const int VSMODE_LOSEPOINT = -5;
	public const int VSMODE_DRAWPOINT = 0;

	public const int MIN_ENTER_VSMODE_LEVEL = 15;

	public const int IC_MAIN_GUILDMARK = 19;
	public const int IC_CASH = 28;		//	예외처리
	public const int IC_GOLD = 27;		//	예외처리
	public const int IC_CLEAN = 213;		//	예외처리
	public const int IC_COUPON_PREMIUM = 2000020;		//	예외처리
	public const int IC_COUPON_NORMAL = 2000010;		//	예외처리

	public const int QUESTFISHRATECOUNT = 1;
	public const int TODAYFISHUPRATE = 2000;
	public const int TODAYBIGFISHUPRATE = 2000;
	public const int TYPEZONEBIGFISHUPRATE = 2000;

	public const int END_QUESTCODE = 11203030;

	/// <summary>
	/// STAMINABASIC is the level-1 maximum in MaxStaminaByLevel. VSMATCH_STAMINA and
	/// VSFRIEND_STAMINA are the costs returned by GetUsingStaminInVSMODE.
	/// </summary>
	private const int STAMINABASIC = 10;
	public const int PRICE_STMINAFULLCHARGE = 5;
	public const int DURATIONTIME_STAMINARECOVERY = 300;
	public const int MIN_DURATIONTIME_STAMINARECOVERY = 60;
	public const int CHARGEAMOUNT_STAMINA = 1;
	public const int CHARGE_STAMINA = 10;
	private const int VSMATCH_STAMINA = 6;
	private const int VSFRIEND_STAMINA = 4;

	public const int STAGEMAXCOUNT = 6;

	public const string OPTION_FILENAME = "000.data";

	//mail
	public const int REQUESTMAILCOUNT = 20;
	public const int SYS_MAIL_KEEPDURATION = 30;

	public const int ACC_ID_MINLENGTH = 4;
	public const int ACC_ID_MAXLENGTH = 30;
	public const int ACC_NICKNAME_MINLENGTH = 2;
	public const int ACC_NICKNAME_MAXLENGTH = 8;
	
	//	이벤트 코드.
	public const int EC_STAGE_RANKER = 1;
	public const int EC_CATCH_FISH_STAGE_CB = 2;
	public const int EC_LEVEL_UP = 3;
	public const int EC_FIRST_CASH_GOOGLE = 4;
	public const int EC_SALE_LOTTO = 5;
	public const int EC_GUILD_RANK = 6;
	public const int EC_GUILD_MEMBERRANK = 7;
	public const int EC_CATCH_FISH_STAGE_OB = 8;
	public const int EC_SALE_CLOTH = 9;
	public const int EC_DOUBLE_SELLFISH = 10;
	public const int EC_PUSH_MSG = 11;
	public const int EC_STACKED_CASH = 12;
	public const int EC_DOUBLE_CLEANPOINT = 13;
	public const int EC_DOUBLE_EXP = 14;
	public const int EC_CATCH_FISH_GRADE = 15;
	public const int EC_FIRST_CASH_GF = 16;
	public const int EC_FIRST_CASH_ITUNSE = 17;
	public const int EC_DRAGON_BOAT_FESTIVAL = 18;
	public const int EC_OPEN_SHOP = 19;
	
	public const int FISH_MAXGRADE = 5;

	public const int SYS_SHOP_LEVELUPITEM_RANGE = 5;
	public const int SYS_SHOP_LEVELUPITEM_SALERATE = 20;

	public const int SYS_STEPJUMP_PRICE = 5000;

	public const int MAXCOUNT_SKILL = 44;
	public const int MIN_ENTER_CHAMPION_SHIP_MODE_LEVEL = 15;
	
	public const int TOTALRATE = 10000;
	public const int FISHTASTRATE = 10000;
	/// <summary>
	/// Also used as a factor of 1000 by GetTickTime (seconds to ticks) and by
	/// CalculateWeightByLength, so its value matters beyond quest rates.
	/// </summary>
	public const int QUESTFISHADDRATE = 1000;
	public const int SPECIALQUESTFISHADDRATE = 10000;

	public const int RATE_BATTLE_RAID = 200;
	public const int RATE_BATTLE_BOSS = 200;
	public const int RATE_BATTLE_NORMAL = 2000;
	public const int RATE_MAX = 10000;

	public const int MaxCleanPointInStep = 6;
	public const int CleanPointGenerateWaitTime = 10;
	public const int CleanPointResponeTime = 300;

	public const int MIN_ENTER_RACING_LEVEL = 10;
	public const int BOSS_RECOMMEND_INDEX = 1;

	public const int DETECTORITEMCODE = 1000100;
	public const int PREMIUMDETECTORITEMCODE = 1000020;

	/// <summary>
	/// Exact reward codes, matched one by one in ConvertRewardCodeToEnum before it falls back to
	/// main-code checks.
	/// </summary>
	public const int GOLDCODE = 20400010;
	public const int CASHCODE = 20400020;
	public const int NOMALCOUPONECODE = 20400030;
	public const int PREMIUMCOUPONECODE = 20400040;
	public const int CLEANPOINT = 20400060;
	public const int EXPCODE = 20400050;
	public const int STAMINACODE = 20400070;

	public const int EXPMARBLECODE = 3000010;

	public const int SOSIAL_FACEBOOKFEEDCODE = 1500010;
	public const int SOSIAL_EMAIL = 1500020;
	public const int SOSIAL_MMS = 1500030;
	public const int SOSIAL_LINE = 1500040;
	public const int SOSIAL_FACEBOOKFISHFEEDCODE = 1500050;

	public const int COLOR_CASHBLUE = 5357278;
	public const int COLOR_GOLDYELLOW = 16106538;
	public const int MINUTE_GOLD = 5;
	public const int PARTS_COUNT = 8;
	public const int ITEMCODE_STAMINA = 1000170;
	public const int RACECLEANPOINTVALUE = 40;

	// 데이터를 따로 관리하기 보다는 코드에 직접 넣어 둔다
	
	public static readonly int[] FRD_GIFTBOXCODE = new int[4];

	public static float[] FISH_ADDHPRATE_GRADE = new float[5] { 0.0f, 0.25f, 0.50f, 0.75f, 1.0f };
	public static readonly int[] BIGFISHRATE_CASTING = new int[3] { 0, 500, 1000 };

	public const int FishCountInStep = 10;
	public const int StepCountInMap = 5;
	public const int FishCountInSetEffect = 5;
	public const int QuestCountInStep = 3;
	public const int MAXGRADE = 5;
	public const int MaxUseItemCount = 999;
	public const int MaxRewardCount = 3;

	public static int RAID_STAMIA = 10;
	public static int RAID_DEFAULTSTAGECODE = 4800070;
	public static int RAID_FISHCODE = 3299990;
	public static int RAID_BATTLETIME = 7200;
	public static int RAID_RANKTIME = 600;
	public static int RAID_REWARDTIME = 10200;
	public static int RAID_RESPAWNTIME = 86400;

	public const string Ani_UIAppear = "Appear";

	public const int MAXGOLD = 100000000;
	public const int MAXCASH = 1000000;

	public const string DefaltSpriteName = "";

	public const int FiSH_BASICSIZE = 20;
	public const int FISH_UPSIZE = 20;
	public const int NormalIconCount = 10;
	public const int FishMaxDist = 40;
	public const float FishScalePerLenth = 0.015f;

	public const int MaxCharacterLevel = 100;
	public const int MaxAquariumUpgradeGrade = 6;

	public const int MaxLicenceNo = 6;
	public const int MinTensionGradeAcceptLevel = 6;

	public const int PRICE_FACEBOOKFEED = 100;

	public static readonly int[] CASTING_USING_ITEMCODE = new int[8] {
		  1000110, 1000120, 1000130, 1000140, 1000150, 1000160, 1000020, 1000100 };
	public const int MAXATTACK = 99999999;
	public const int MAXLUCK = 99999999;
	public const int MAXVIPLEVEL = 10;

	public const int PRICE_FishingRetry = 10;

	public const int MAX_INVITECOUNT_FB = 10;
	public const int MAX_INVITECOUNT_EMAIL = 1;
	public const int MAX_INVITECOUNT_SMS = 1;
	public const int MAX_INVITECOUNT_LINE = 1;
	public const int MAX_CHEERCOUNT = 40;

	public const int TUTORIALSTARTCODE = 11200010;
	public const int TUTO_FIRSTNOTE_QUESTCODE = 11200020;
	public const int TUTO_SECONDNOTE_QUESTCODE = 11200110;
	public const int TUTORIALENDCODE = 11200060;
	public const int LEVEL_MIN_ONLYQUEST_FISH = 10;

	public static readonly int[] UseItemSubCode = new int[] { 1, 2, 3, 4, 5, 6 };

	public const int ALL_TAST = 5;	//	성격맛 종류개수.
	public const int FISH_SIZE = 60;	//	어항내의 editor size.
	public const int REVIEW_LEVEL = 5;

	#endregion

	#region UI_Color const value

	/// <summary>
	/// Color32 values are RGBA bytes from 0 to 255. Callers index these arrays directly, so valid
	/// indexes are 0–3 for TextColor and 0–2 for GradeColor.
	/// </summary>
	public static readonly UnityEngine.Color32[] TextColor = new UnityEngine.Color32[4]{
		new UnityEngine.Color32(254,199,18,255),
		new UnityEngine.Color32(56,160,250,255),
		new UnityEngine.Color32(255,255,255,255),
		new UnityEngine.Color32(56,228,4,255) };

	//	VipChart Text Color.. 
	public static readonly string[] VIPColorText = new string[14]{
		"ffffff",	//	1
		"fff000",	//	2
		"78e97d",	//	3
		"2b5634",	//	4
		"95c2c1",	//	5
		"c0ddf5",	//	6
		"18214e",	//	7
		"e49e4b",	//	8
		"f5210b",	//	9
		"cb74d1",	//	10
		"aa88c0",	//	11
		"9c04fc",	//	12
		"79787a",	//	13
		"e2ca47"	//	14
	};

	public static readonly UnityEngine.Color32[] GradeColor = new UnityEngine.Color32[3]{
		new UnityEngine.Color32(255,255,255,255),
		new UnityEngine.Color32(43,160,254,255),
		new UnityEngine.Color32(254,177,12,255)
	};
	
	#endregion

	#region Text String
	/// <summary>
	/// Read 1-based by GetLicenecText, so licence 1 returns index 0. Its six entries match
	/// MaxLicenceNo.
	/// </summary>
	private static readonly string[] licenceText = new string[]{
		"Nautral",		//	 1
		"Beginner",		//	 2
		"Amateur",		//	 3
		"Semi Pro",		//	 4
		"Professional",	//	 5
		"Master"		//	 6
	};

	public static readonly int[] MoneyTypeSprite = new int[2] { 78, 79 };
	public static readonly int[] CouponTypeSprite = new int[2] { 192, 193 };

	/// <summary>
	/// These static readonly initializers call SYSMgr_Localize.GetText once, when Define is first
	/// initialized. difficultText, MoneyText and CouponText therefore keep the text returned at
	/// that moment.
	/// </summary>
	private static readonly string[] difficultText = new string[]{
		SYSMgr_Localize.GetText(1289),
		SYSMgr_Localize.GetText(1244),
		SYSMgr_Localize.GetText(1320),
	};

	public static readonly uint[] AchievementGold = new uint[4]{
		10000,
		100000,
		1000000,
		10000000
	};

	public static readonly string[] MoneyText = new string[]{
		SYSMgr_Localize.GetText(1056),
		SYSMgr_Localize.GetText(1440)
	};

	public static readonly string[] CouponText = new string[]{
		SYSMgr_Localize.GetText(1139),
		SYSMgr_Localize.GetText(1473)
	};

	#endregion

	#region new

	#region SkillPointData
	/// <summary>
	/// Contribution thresholds paired with the skill points they grant. GetSkillPoint scans from
	/// the last entry down and stops at the first threshold met, so entries must stay in ascending
	/// contribution order.
	/// </summary>
	private static SkillPointData[] GIVESKILLPOINT = new SkillPointData[] {
		new SkillPointData(1000, 1 ),
		new SkillPointData(5000, 2 ),
		new SkillPointData(10000, 3 ),
		new SkillPointData(50000, 4 ),
		new SkillPointData(100000, 5 ),
	};
	#endregion

	#region 길드 시스템
	/// <summary>
	/// Gold for the next member-cap expansion: one 750000 step per two members above the initial
	/// 10, plus one. For 10 members, (10 - 10) / 2 + 1 = 1 gives 750000; for 13, 3 / 2 truncates to
	/// 1, plus 1 gives 1500000. Below 10, for example 9, -1 / 2 truncates to 0, so the price stays
	/// 750000.
	/// </summary>
	public static int SYS_GUILD_GETGOLD_GUILDMEMBERINCRESE(int currentMemberCount)
	{
		int count = (currentMemberCount - INIT_GUILDMEMBERCOUNT) / CONST_INCREASEMEMBERCOUNT + 1;
		return count * CONST_INCREASEMEMBERUPGOLD;
	}
	/// <summary>
	/// Levels 10 and above return -1 before the table is read. Levels 0–9 index
	/// CONST_INCRESESKILLUPGOLD directly, and a negative level throws IndexOutOfRangeException.
	/// </summary>
	public static int SYS_GUILD_GETGOLD_SKILLUP(int level)
	{
		if (level >= 10)
		{
			return -1;
		}

		return CONST_INCRESESKILLUPGOLD[level];
	}
	/// <summary>
	/// One skill point per upgrade below level 10 and none from level 10 on, matching the -1 cutoff
	/// in SYS_GUILD_GETGOLD_SKILLUP.
	/// </summary>
	public static int SYS_GUILD_GETPOINT_SKILLUP(int level)
	{
		if (level >= 10)
		{
			return 0;
		}

		return 1;
	}
	/// <summary>
	/// The value is the index's multiplier times the level, with rounding chosen per index: 1 and 3
	/// round up, 2 and 6 truncate, and the rest use Mathf.RoundToInt. At level 3, index 0 gives
	/// 150, index 1 gives 4.5 rounded up to 5, and index 2 gives 3.6 truncated to 3. Levels above
	/// 10 return 0. A skillIndex of 8 or more reaches the last branch and throws on the array.
	/// </summary>
	public static int SYS_GUILD_SKILLVALUE(int skillIndex, int skillLevel)
	{
		if (skillLevel > 10)
		{
			return 0;
		}

		if (skillIndex == 0)
		{
			return Mathf.RoundToInt(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
		else if (skillIndex == 1)
		{
			return Mathf.CeilToInt(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
		else if (skillIndex == 2)
		{
			return (int)(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
		else if (skillIndex == 3)
		{
			return Mathf.CeilToInt(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
		else if (skillIndex == 4)
		{
			return Mathf.RoundToInt(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
		else if (skillIndex == 5)
		{
			return Mathf.RoundToInt(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
		else if (skillIndex == 6)
		{
			return (int)(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
		else
		{
			return Mathf.RoundToInt(CONST_INCREASESKILLVALUE[skillIndex] * skillLevel);
		}
	}

	/// <summary>
	/// Guild skills by skillIndex. SYS_GUILD_SKILLCOUNT reports this length, so
	/// GUILDSKILL_VALUETYPE and CONST_INCREASESKILLVALUE need an entry for every index here.
	/// </summary>
	private static readonly eSkill[] GUILDSKILL = new eSkill[]{
		eSkill.ALL_PASSIVE_ATTACK_CONS,
		eSkill.ALL_PASSIVE_LUCK_CONS,
		eSkill.FISHING_PASSIVE_GETFISH_EXPUP_RATE,
		eSkill.GOLD_PASSIVE_FISHSELLUP_RATE,
		eSkill.CASTING_PASSIVE_BIGFISHUP_RATE,
		eSkill.STMINA_PASSIVE_MAXUP_CONST,
		eSkill.BAOT_PASSIVE_SPEEDUP_RATE,
		eSkill.GOLD_PASSIVE_BUYDIS_RATE,
	};
	private static readonly byte[] GUILDSKILL_VALUETYPE = new byte[]{
		0,
		0,
		1,
		1,
		1,
		0,
		1,
		1,
	};

	/// <summary>
	/// GuildSkillData is filled field by field without new, so every field must be assigned before
	/// it is returned; adding a field means assigning it here. For the skill code, the enum value
	/// is cast to byte, one is added, and the result is passed with MC_DATA_SKILLTYPE to
	/// Myutility.ConvertCodeToInt.
	/// </summary>
	public static GuildSkillData SYS_GUILD_SKILLDATA(int skillIndex)
	{
		GuildSkillData data;
		data.type = GUILDSKILL[skillIndex];
		data.valueType = GUILDSKILL_VALUETYPE[skillIndex];
		data.level = 0;
		data.skillCode = Myutility.ConvertCodeToInt(MC_DATA_SKILLTYPE, (byte)GUILDSKILL[skillIndex] + 1);
		return data;
	}
	public static int SYS_GUILD_SKILLCOUNT
	{
		get { return GUILDSKILL.Length; }
	}
	#endregion

	#region 길드 텍스트 취득
	/// <summary>
	/// Returns null for any position other than the three handled, so callers must check the result
	/// before using the text.
	/// </summary>
	public static string SYS_GUILD_GETTEXT_GUILDPOSITION(int position)
	{
		DefineEnum.SYS_GUILD_POSITION index = (DefineEnum.SYS_GUILD_POSITION)position;
		switch (index)
		{
			case DefineEnum.SYS_GUILD_POSITION.MASTER:
				return SYSMgr_Localize.GetText(1108);
			case DefineEnum.SYS_GUILD_POSITION.SUBMASTER:
				return SYSMgr_Localize.GetText(1246);
			case DefineEnum.SYS_GUILD_POSITION.NOMARL:
				return SYSMgr_Localize.GetText(1101);
		}
		return null;
	}

	/// <summary>
	/// Side effect: when the grade is below 1, it opens a popup before returning false. Calling it
	/// only to test the grade still shows the message.
	/// </summary>
	public static bool IS_GUILD_JOINPERMISSION(int _grade)	//	가입권한 체크.
	{
		bool isLeadership = (_grade >= 1) ? true : false;
		if (!isLeadership)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1062));
		}
		return isLeadership;	//	체크해서 값을 리턴.
	}
	/// <summary>
	/// Same as IS_GUILD_JOINPERMISSION but requires grade 2 or more, so grade 1 passes the join
	/// check yet fails this one.
	/// </summary>
	public static bool IS_GUILD_PERMISSION(int _grade)
	{
		bool isLeadership = (_grade >= 2) ? true : false;
		if (!isLeadership)
		{
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1062));	//	길드 권한이 없습니다.
		}
		return isLeadership;
	}
	#endregion

	#endregion

	/// <summary>
	/// Linear search of CANBUY_BAITLIST, so only those 13 codes count, not all of BAIT_LIST.
	/// </summary>
	public static bool IsBuyableBait(int code)
	{
		for (int i = 0, endI = CANBUY_BAITLIST.Length; i < endI; ++i)
		{
			if (CANBUY_BAITLIST[i] == code)
			{
				return true;
			}
		}
		return false;
	}

	#region Funciton

	/// <summary>
	/// (unlockCount + 1) / 20 is integer division, so the price rises by 5 every 20 unlocks.
	/// unlockCount 0–18 gives 10 * 1 + 0.5 = 10.5, cast to 10; 19 gives 10 * 1.5 + 0.5 = 15.5, cast
	/// to 15; 39 gives 20. The added 0.5 rounds the float to the nearest integer before the cast.
	/// </summary>
	public static int SYS_INVEN_UNLOCKPRICE(int unlockCount)
	{
		return (int)(10 * (1 + (0.5f * ((unlockCount + 1) / 20))) + 0.5f);	//	반올림 처리.
	}

	/// <summary>
	/// Lotto tables indexed by type, which must be 0 or 1; any other value throws in the three
	/// getters below.
	/// </summary>
	private static readonly int[] LottoPrice = new int[2] { 5000, 100 };
	private static readonly int[] LottoResetPrice = new int[2] { 5000, 10 };
	private static readonly int[] LottoCouponCount = new int[2] { 1, 1 };

	public static int GetLottoPrice(int type)
	{
		return LottoPrice[type];
	}

	public static int GetLottoResetPrice(int type)
	{
		return LottoResetPrice[type];
	}

	public static int GetLottoCouponCount(int type)
	{
		return LottoCouponCount[type];
	}

	/// <summary>
	/// Main code 9 is bait and 10 is a use item (MC_DATA_BAIT and MC_DATA_USE). Every other main
	/// code, including marbles and unknown codes, is reported as EQUIP.
	/// </summary>
	public static SYSMgr_Inventory.eItemType SeparateItemTypeByItemcode(int _itemcode)
	{
		int main = Myutility.GetMainCodeIndexByCode(_itemcode);	//	아이템의 main 코드 가져옴.

		if (main == 9 || main == 10)	//	베이트, 소모품은 EQUIP 이 아님.
		{
			return SYSMgr_Inventory.eItemType.USING;
		}

		return SYSMgr_Inventory.eItemType.EQUIP;
	}

	/// <summary>
	/// Returns a success percent, computed after the increment. The first enchant is 100; each
	/// further step i multiplies by 85 - (int)(i * 2.5) and rounds back to a 0–100 scale. Input 1
	/// runs i = 2: 100 * 80 = 8000, giving 80. Input 2 adds i = 3: 85 - 7 = 78, and 80 * 78 = 6240
	/// gives 62.
	/// </summary>
	public static int SYS_ENCHANTNORMAL_SUCESS(int enchantCount)
	{
		enchantCount++;
		if (enchantCount == 1)
		{
			return 100;
		}

		int per = 100;
		for (int i = 2, endCount = enchantCount; i <= endCount; ++i)
		{
			per *= 85 - (int)(i * 2.5f);
			per = Mathf.RoundToInt(per * 0.01f);
		}
		return per;
	}
	/// <summary>
	/// Linear after the increment: 102 - 2 * (n + 1) = 100 - 2n. Input 0 gives 100, input 10 gives
	/// 80, input 50 gives 0, and larger inputs go negative.
	/// </summary>
	public static int SYS_ENCHANTSUPER_SUCESS(int enchantCount)
	{
		enchantCount++;
		return 102 - 2 * enchantCount;
	}
	/// <summary>
	/// Gold prices are first scaled by 0.001, so 1000 gold counts as 1 cash. The multiplier is
	/// UI_POPUPANITIME (0.1) plus 0.03 per enchant step after the increment, and the cast
	/// truncates. A cash price of 100 at input 0 gives 100 * 0.13 = 13; a gold price of 50000 at
	/// input 2 gives 50 * 0.19 = 9.5, cast to 9.
	/// </summary>
	public static int SYS_ENCHNATSUPER_MONEY(int enchantCount, bool isCash, int price)
	{
		float convertPrice = isCash ? price : price * 0.001f;		//	1000짜리의 골드가격을 1캐시로 계산한다.
		enchantCount++;

		return (int)(convertPrice * (UI_POPUPANITIME + enchantCount * 0.03f));
	}

	public static int SYS_ENCHANTNORMAL_MINMONEY = 100;	//	번개아이콘
	public static int SYS_ENCHANTSUPER_MINMONEY = 1;	//	별모양아이콘

	/// <summary>
	/// Enchant bonus in ten-thousandths for enchant counts 1–12; count 3 reads 600, which is 6%.
	/// Counts above 12 throw in GetAddStatusByEnchant.
	/// </summary>
	private static readonly int[] ENCAHNT_CONSTANT = new int[12] { 100, 300, 600, 1000, 1500, 2100, 2800, 3600, 4500, 5500, 6600, 7800 };
	//		1		2	 3	  4		5		6	 7		  8		9		10	     11	    12단계

	public static int GetAddStatusByEnchant(int _value, int _enchantCount)
	{
		if (_enchantCount <= 0)
		{
			return 0;
		}

		// Computes value * constant * 0.0001, rounded up. Value 200 at count 3 gives 200 * 600 *
		// 0.0001 = 12; value 150 at count 1 gives 1.5, rounded up to 2. Counts of 0 or below have
		// already returned 0.
		return Mathf.CeilToInt(_value * ENCAHNT_CONSTANT[_enchantCount - 1] * 0.0001f);
	}

	/// <summary>
	/// Base value plus the enchant bonus; value 200 at count 3 gives 212.
	/// </summary>
	public static int GetTotalStatusByEnchant(int _value, int _enchantCount)
	{
		return _value + GetAddStatusByEnchant(_value, _enchantCount);
	}

	/// <summary>
	/// Positive only when the fish outranks the rod, clamped to 0–5. Against rod 10, fish 13 gives
	/// 3, fish 8 gives 0 and fish 20 gives 5.
	/// </summary>
	public static int GetLevelDifferent(int rodLevel, int fishLevel)
	{
		int different = fishLevel - rodLevel;
		return Mathf.Clamp(different, MINLEVELDIFFERENT, MAXLEVELDIFFERENT);
	}

	/// <summary>
	/// Multiplies the level factor by the grade factor: level difference 3 (0.7) with grade 5 (1.2)
	/// gives 0.84.
	/// </summary>
	public static float GetAttackCompensation(int levelDifferent, int grade)
	{
		return GetAttackCompensationWithLevel(levelDifferent) * GetAttackCompensationWithGrade(grade);
	}

	/// <summary>
	/// Grades 1–6 scale from 0.8 to 1.3 in 0.1 steps; any other grade, including 0, gets 0.7.
	/// </summary>
	public static float GetAttackCompensationWithGrade(int grade)
	{
		if (grade == 1)
		{
			return 0.8f;
		}
		else if (grade == 2)
		{
			return 0.9f;
		}
		else if (grade == 3)
		{
			return 1.0f;
		}
		else if (grade == 4)
		{
			return 1.1f;
		}
		else if (grade == 5)
		{
			return 1.2f;
		}
		else if (grade == 6)
		{
			return 1.3f;
		}
		else
		{
			return 0.7f;
		}
	}

	/// <summary>
	/// Each level of difference removes 0.1, from 0.9 at 1 down to 0.5 at 5. A difference of 0, or
	/// any value outside 1–5, returns 1.0.
	/// </summary>
	public static float GetAttackCompensationWithLevel(int levelDifferent)
	{
		if (levelDifferent == 1)
		{
			return 0.9f;
		}
		else if (levelDifferent == 2)
		{
			return 0.8f;
		}
		else if (levelDifferent == 3)
		{
			return 0.7f;
		}
		else if (levelDifferent == 4)
		{
			return 0.6f;
		}
		else if (levelDifferent == 5)
		{
			return 0.5f;
		}
		else
		{
			return 1.0f;
		}
	}

	/// <summary>
	/// Maps an item code to an equipment part index. Normal and relic gear both give 0–6, the yacht
	/// gives PARTS_COUNT - 1 (7), bait gives -2, use items -3 and marbles -4; anything else gives
	/// -1. GetTextParts accepts these same values.
	/// </summary>
	public static int GetPartsIndexByCode(int _code)
	{
		int main = Myutility.GetMainCodeIndexByCode(_code);
		switch (main)
		{
			case Define.MC_DATA_HEAD:
				return Define.MC_DATA_HEAD;
			case Define.MC_DATA_TOP:
				return Define.MC_DATA_TOP;
			case Define.MC_DATA_PANTS:
				return Define.MC_DATA_PANTS;
			case Define.MC_DATA_GLOVES:
				return Define.MC_DATA_GLOVES;
			case Define.MC_DATA_SHOES:
				return Define.MC_DATA_SHOES;
			case Define.MC_DATA_ROD:
				return Define.MC_DATA_ROD;
			case Define.MC_DATA_REEL:
				return Define.MC_DATA_REEL;
			case Define.MC_DATA_YACHT:
				return Define.PARTS_COUNT - 1;
			case Define.MC_DATA_BAIT:
				return -2;
			case Define.MC_DATA_USE:
				return -3;
			case Define.MC_DATA_MARBLE:
				return -4;

			default:
			case Define.MC_DATA_GAMEDATA:
				return -1;

			case Define.MC_DATA_RELICITEM_HEAD:
				return Define.MC_DATA_HEAD;
			case Define.MC_DATA_RELICITEM_TOP:
				return Define.MC_DATA_TOP;
			case Define.MC_DATA_RELICITEM_PANTS:
				return Define.MC_DATA_PANTS;
			case Define.MC_DATA_RELICITEM_GLOVES:
				return Define.MC_DATA_GLOVES;
			case Define.MC_DATA_RELICITEM_SHOES:
				return Define.MC_DATA_SHOES;
			case Define.MC_DATA_RELICITEM_ROD:
				return Define.MC_DATA_ROD;
			case Define.MC_DATA_RELICITEM_REEL:
				return Define.MC_DATA_REEL;
		}
	}
	/// <summary>
	/// Labels the values produced by GetPartsIndexByCode; -1 and any unlisted value fall to
	/// default. Case order does not matter in a C# switch, so placing default among the other cases
	/// changes nothing.
	/// </summary>
	public static string GetTextParts(int parts)
	{
		switch (parts)
		{
			case -4:
				return SYSMgr_Localize.GetText(1915);
			case -3:
				return SYSMgr_Localize.GetText(1274);
			case -2:
				return SYSMgr_Localize.GetText(1225);

			default:
				return SYSMgr_Localize.GetText(1328);

			case Define.MC_DATA_HEAD:
				return SYSMgr_Localize.GetText(1485);
			case Define.MC_DATA_TOP:
				return SYSMgr_Localize.GetText(1257);
			case Define.MC_DATA_PANTS:
				return SYSMgr_Localize.GetText(1477);
			case Define.MC_DATA_GLOVES:
				return SYSMgr_Localize.GetText(1370);
			case Define.MC_DATA_SHOES:
				return SYSMgr_Localize.GetText(1303);
			case Define.MC_DATA_ROD:
				return SYSMgr_Localize.GetText(1117);
			case Define.MC_DATA_REEL:
				return SYSMgr_Localize.GetText(1198);
			case Define.PARTS_COUNT - 1:
				return SYSMgr_Localize.GetText(1245);
			case Define.MC_DATA_YACHT:
				return SYSMgr_Localize.GetText(1225);
		}
	}
	
	/// <summary>
	/// Only VSMODE_MATCHING costs VSMATCH_STAMINA. Every other game mode, not only friend matches,
	/// returns VSFRIEND_STAMINA.
	/// </summary>
	public static int GetUsingStaminInVSMODE(DefineEnum.eGameMode gamemode)
	{
		if (gamemode == DefineEnum.eGameMode.VSMODE_MATCHING)
			return VSMATCH_STAMINA;
		return VSFRIEND_STAMINA;
	}

	/// <summary>
	/// One extra stamina per level above 1: level 1 gives 10 and level 60 gives 69.
	/// </summary>
	public static int MaxStaminaByLevel(int level)
	{
		int basic = STAMINABASIC;
		return basic + (level - 1);
	}

	#region Time

	/// <summary>
	/// Server-aligned now: the anchor, plus realtime elapsed since the anchor, plus the server
	/// offset. That equals the server time passed to SetSyncTime plus the elapsed realtime, so
	/// device clock changes after sync have no effect. Before SetSyncTime runs, the anchor is tick
	/// 0, so the result lies near year 1.
	/// </summary>
	public static DateTime GetCurrentTime()
	{
		return GetLocalUtcTime().AddSeconds(m_syncDiffTime);
	}
	/// <summary>
	/// Whole seconds since the Unix epoch, truncated by the cast.
	/// </summary>
	public static long GetCurrentTimeTotalSecondBy1970()
	{
		return (long)(GetCurrentTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
	/// <summary>
	/// Inverse of the previous method: converts Unix seconds to a UTC DateTime.
	/// </summary>
	public static DateTime GetTime(long sec)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(sec);
	}

	/// <summary>
	/// Sync state shared by the time helpers; these fields keep their zero values until SetSyncTime
	/// fills them.
	/// </summary>
	private static DateTime m_syncStartDate = new DateTime(0);

	/// <summary>
	/// Records the realtime and UTC anchors, then stores server time minus local UTC, in seconds.
	/// If the server is 30 s ahead, span is -30 and m_syncDiffTime becomes +30. This must run
	/// before any helper that calls GetCurrentTime.
	/// </summary>
	public static void SetSyncTime(long syncTime)
	{
		m_syncStartSceneRealTime = Time.realtimeSinceStartup;
		m_syncStartDate = DateTime.UtcNow;

		DateTime serverTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(syncTime);
		TimeSpan span = (m_syncStartDate - serverTime);
		m_syncDiffTime = span.TotalSeconds * -1.0;

		Myutility.NetLog(string.Format("ServerDiff:{0}", m_syncDiffTime.ToString()));
	}
	/// <summary>
	/// Advances the UTC anchor by the Time.realtimeSinceStartup elapsed since sync, a counter
	/// separate from the device's wall clock.
	/// </summary>
	private static DateTime GetLocalUtcTime()
	{
		return m_syncStartDate.AddSeconds(Time.realtimeSinceStartup - m_syncStartSceneRealTime);
	}

	private static double m_syncDiffTime = 0.0;
	private static double m_syncStartSceneRealTime = 0.0;

	/// <summary>
	/// Multiplies second by 10000 ticks per millisecond and by QUESTFISHADDRATE (1000), which gives
	/// TimeSpan's 10,000,000 ticks per second. The long factor keeps the product from overflowing
	/// int.
	/// </summary>
	public static long GetTickTime(int second)
	{
		return second * TimeSpan.TicksPerMillisecond * QUESTFISHADDRATE;
	}

	/// <summary>
	/// Builds a local DateTime from the parts (invalid parts throw ArgumentOutOfRangeException) and
	/// measures time elapsed up to the server-aligned local now. Under an hour uses text 1011;
	/// under a day shows hours, and beyond that days, both rounded by F0. For example, 10000 s is
	/// 2.78 hours, shown as 3.
	/// </summary>
	public static string SYS_TIME_SetLastAccessTime(short year, short month, short day, short hour)
	{
		DateTime checkTime = new DateTime(year, month, day, hour, 0, 0, DateTimeKind.Local);
		TimeSpan lastTime = (GetCurrentTime().ToLocalTime() - checkTime);
		double seconds = lastTime.TotalSeconds;

		if (seconds < 3600)
		{
			return string.Format(SYSMgr_Localize.GetText(1011));
		}
		else if (seconds < 86400)
		{
			return string.Format(SYSMgr_Localize.GetText(2027), (seconds / 3600).ToString("F0"));
		}
		else
		{
			return string.Format(SYSMgr_Localize.GetText(2036), (seconds / 86400).ToString("F0"));
		}
	}

	#endregion

	#region Fish

	//	mm 를 m,cm,mm 포멧으로 변경. = 변환된 string~
	public static string GetFishLengthText(int length)
	{
		// Input is in millimetres, and formatting follows the current culture. 7 gives "7mm", 250
		// gives "25.0cm" and 1234 gives "1.234m".
		if (length < 10)	//	mm
		{
			return string.Format("{0}mm", length.ToString());
		}
		else if (length < 1000)	//	cm
		{
			return string.Format("{0}cm", (length * 0.1f).ToString("F1"));
		}
		else		//	m
		{
			return string.Format("{0}m", (length * 0.001f).ToString("F3"));
		}
	}

	public static string GetFishWeightText(int weight)
	{
		// From 1000 up, weights switch to kilograms with three decimals: 2500 gives "2.500kg",
		// while 999 gives "999g".
		if (weight < 1000)	//	g
		{
			return string.Format("{0}g", weight.ToString());
		}
		return string.Format("{0}kg", (weight * 0.001).ToString("F3"));
	}



	#endregion

	#region ChamsShip + VS
	/// <summary>
	/// Rule types other than the three handled return an empty string.
	/// </summary>
	public static string ConvetRuleTypeToText(DefineEnum.ChamsShipRuleType ruletType)
	{
		switch (ruletType)
		{
			case DefineEnum.ChamsShipRuleType.BiGFISHI:
				return SYSMgr_Localize.GetText(1215);
			case DefineEnum.ChamsShipRuleType.SMALLFISH:
				return SYSMgr_Localize.GetText(1214);
			case DefineEnum.ChamsShipRuleType.MANYCATCH:
				return SYSMgr_Localize.GetText(1213);
		}
		return string.Empty;
	}

	public static string ConvetRuleTypeToText(DefineEnum.VSRuleType ruletType)
	{
		switch (ruletType)
		{
			case DefineEnum.VSRuleType.FAST_TARGET:
				return SYSMgr_Localize.GetText(1478);
			case DefineEnum.VSRuleType.FAST_TARGEGRADE:
				return SYSMgr_Localize.GetText(1479);
			case DefineEnum.VSRuleType.BIGFISH:
				return SYSMgr_Localize.GetText(1007);	//	가장 큰 물고기를 먼저 낚는 팀이 승리!
			case DefineEnum.VSRuleType.ONLYMANY:
				return SYSMgr_Localize.GetText(1006);	//	가장 많이 낚는 팀이 승리!
			case DefineEnum.VSRuleType.FAST_COUNTING:
				return SYSMgr_Localize.GetText(1008);	//	가장 짧은 시간에 낚은 1009물고기 수가 승패를 결정!
		}
		return string.Empty;
	}

	public static string ConvetRuleTypeToDetailText(DefineEnum.ChamsShipRuleType ruletType)
	{
		switch (ruletType)
		{
			case DefineEnum.ChamsShipRuleType.BiGFISHI:
				return SYSMgr_Localize.GetText(1211);
			case DefineEnum.ChamsShipRuleType.SMALLFISH:
				return SYSMgr_Localize.GetText(1212);
			case DefineEnum.ChamsShipRuleType.MANYCATCH:
				return SYSMgr_Localize.GetText(1210);
		}
		return string.Empty;
	}

	public static string ConvetRuleTypeToDetailText(DefineEnum.VSRuleType rultType)
	{
		return SYSMgr_Localize.GetText(1388);	
	}

	/// <summary>
	/// Both size rules record length; MANYCATCH and any unlisted rule record points.
	/// </summary>
	public static DefineEnum.eRecordType GetRecordTypeByRuleType(DefineEnum.ChamsShipRuleType ruletType)
	{
		switch (ruletType)
		{
			case DefineEnum.ChamsShipRuleType.BiGFISHI:
				return DefineEnum.eRecordType.LENGTH;
			case DefineEnum.ChamsShipRuleType.SMALLFISH:
				return DefineEnum.eRecordType.LENGTH;
			default:
			case DefineEnum.ChamsShipRuleType.MANYCATCH:
				return DefineEnum.eRecordType.POINT;
		}
	}

	/// <summary>
	/// Only BIGFISH is length-based; every other VS rule, listed or not, records points.
	/// </summary>
	public static DefineEnum.eRecordType GetRecordTypeByRuleType(DefineEnum.VSRuleType ruletType)
	{
		switch (ruletType)
		{
			case DefineEnum.VSRuleType.FAST_TARGET:
				return DefineEnum.eRecordType.POINT;
			case DefineEnum.VSRuleType.FAST_TARGEGRADE:
				return DefineEnum.eRecordType.POINT;
			case DefineEnum.VSRuleType.BIGFISH:
				return DefineEnum.eRecordType.LENGTH;
			case DefineEnum.VSRuleType.ONLYMANY:
				return DefineEnum.eRecordType.POINT;
			case DefineEnum.VSRuleType.FAST_COUNTING:
				return DefineEnum.eRecordType.POINT;
		}
		return DefineEnum.eRecordType.POINT;
	}


	/// <summary>
	/// TIME records are in milliseconds: 125345 gives minute 2, second 5 and remainder 345, shown
	/// as "02:05:345". POINT uses group separators, and LENGTH casts to int and reuses
	/// GetFishLengthText. Other types give an empty string.
	/// </summary>
	public static string ConvertRecordToTextByRecordType(DefineEnum.eRecordType recordType, long record)
	{
		switch (recordType)
		{
			case DefineEnum.eRecordType.LENGTH:
				return GetFishLengthText((int)record);
			case DefineEnum.eRecordType.POINT:
				return string.Format(SYSMgr_Localize.GetText(2039), record.ToString("#,0"));
			case DefineEnum.eRecordType.TIME:

				int minute = (int)(record / 60000L);
				int second = (int)((record - minute * 60000) / 1000L);
				int tickCount = (int)(record - (minute * 60000 + second * 1000));
				return string.Format("{0}:{1}:{2}", minute.ToString("D2"), second.ToString("D2"), tickCount.ToString("D3"));

			case DefineEnum.eRecordType.DISTANCE:
				return string.Format("{0}m", record.ToString("#,0"));
		}
		return string.Empty;
	}

	/// <summary>
	/// Any state other than WIN or LOSE gets the draw text (1247), just as GetWinPointByWinState
	/// returns VSMODE_DRAWPOINT for it.
	/// </summary>
	public static string ConvertWinStateToText(DefineEnum.eVSMODEWINSTATE state)
	{
		if (state == DefineEnum.eVSMODEWINSTATE.WIN)
		{
			return SYSMgr_Localize.GetText(1299);
		}
		else if (state == DefineEnum.eVSMODEWINSTATE.LOSE)
		{
			return SYSMgr_Localize.GetText(1463);
		}

		return SYSMgr_Localize.GetText(1247);
	}

	/// <summary>
	/// Win, lose and draw give 10, -5 and 0 points, taken from the VSMODE_* constants.
	/// </summary>
	public static int GetWinPointByWinState(DefineEnum.eVSMODEWINSTATE state)
	{
		if (state == DefineEnum.eVSMODEWINSTATE.WIN)
		{
			return VSMODE_WINPOINT;
		}
		else if (state == DefineEnum.eVSMODEWINSTATE.LOSE)
		{
			return VSMODE_LOSEPOINT;
		}

		return VSMODE_DRAWPOINT;
	}

	#endregion

	#region Charater

	/// <summary>
	/// 1-based: licence 1 returns licenceText[0]. Zero, negatives and values above the array length
	/// return an empty string.
	/// </summary>
	public static string GetLicenecText(int licence)
	{
		if (licence <= 0 || licence > licenceText.Length)
		{
			return string.Empty;
		}

		return licenceText[licence - 1];
	}






	#endregion

	#region game float to int

	/// <summary>
	/// Treats the int as fixed-point with three decimals, so 1500 becomes 1.5.
	/// </summary>
	public static float IntToFloat(int value)
	{
		return value * 0.001f;
	}
	public static char[] ConvertDifficultValueToCharacter(int value)
	{
		//	값이 2개 리턴.
		char[] result = new char[2];

		// Pairs of values share a level: 1–2 give level 0, 3–4 give level 1, and so on. The letter
		// is MC_TEXT_AQUARIUMNAME (65, 'A') plus 5 - level, so level 0 is 'F' and level 5 is 'A';
		// level 6 and up is 'S'. Odd values get a space and even values '+': 1 gives "F ", 2 gives
		// "F+", 11 gives "A " and 13 gives "S ".
		int level = (value - 1) >> 1;

		if (level < 6)
		{
			result[0] = (char)(MC_TEXT_AQUARIUMNAME + (5 - level));
		}
		else
		{
			result[0] = 'S';
		}

		if (((level << 1) + 1) == value)
		{
			result[1] = ' ';
		}
		else
		{
			result[1] = '+';
		}

		return result;
	}
	/// <summary>
	/// Indexes difficultText, which holds entries 0–2; other values throw.
	/// </summary>
	public static string ConvertDifficultValueToText(int value)
	{
		return difficultText[value];
	}
	#endregion

	/// <summary>
	/// Values 1, 2 and 3 map to type names; any other value returns an empty string.
	/// </summary>
	public static string GetCharacterType(int temp)
	{
		int tempIndex = temp;

		switch (tempIndex)
		{
			case 1:
				return "female";
			case 2:
				return "male";
			case 3:
				return "overmale";
		}

		return string.Empty;
	}

	#region Reward Type
	
	/// <summary>
	/// 아이템 코드로 어떤 종류의 보상인지 구분한다
	/// </summary>
	public static DefineEnum.eRewardItemType ConvertRewardCodeToEnum(int code)
	{
		// Relic items are tested first, then exact reward codes, then the main-code index, so an
		// exact code wins over its main-code category. The literals 30 and 20 equal MC_DATA_MARBLE
		// and MC_DATA_RELICPIECE. Anything unmatched is a plain ITEM.
		if (IsRelicItem(code))
		{
			return DefineEnum.eRewardItemType.RELICITEM;
		}
		switch (code)
		{
			case Define.GOLDCODE:
				return DefineEnum.eRewardItemType.GOLD;
			case Define.CASHCODE:
				return DefineEnum.eRewardItemType.CASH;
			case Define.NOMALCOUPONECODE:
				return DefineEnum.eRewardItemType.NOMARLCOUPON;
			case Define.PREMIUMCOUPONECODE:
				return DefineEnum.eRewardItemType.PREMIUMCOUPON;
			case Define.EXPCODE:
				return DefineEnum.eRewardItemType.EXP;
			case Define.CLEANPOINT:
				return DefineEnum.eRewardItemType.CLEANPOINT;
			case Define.STAMINACODE:
				return DefineEnum.eRewardItemType.STAMINA;
		}

		int index = Myutility.GetMainCodeIndexByCode(code);
		if (index == Define.MC_DATA_LICENCE)
		{
			return DefineEnum.eRewardItemType.LICENCE;
		}
		else if (index == Define.MC_DATA_PACKAGE)
		{
			return DefineEnum.eRewardItemType.PACKAGE;
		}
		else if (index == Define.MC_DATA_CASHCHARGE)
		{
			return DefineEnum.eRewardItemType.CASHCHARGE;
		}
		else if (index == Define.MC_DATA_GOLDCHARGE)
		{
			return DefineEnum.eRewardItemType.GOLDCHARGE;
		}
		else if (index == 30)
		{
			return DefineEnum.eRewardItemType.MARBLE;
		}
		else if (index == 20)
		{
			return DefineEnum.eRewardItemType.RELEICPIECE;
		}
		else if (index == Define.MC_DATA_TREASURE_ITEM_DATA)
		{
			return DefineEnum.eRewardItemType.TREASUREITEM;
		}
		else if (index == Define.MC_DATA_TREASURE_MAPPEACE)
		{
			return DefineEnum.eRewardItemType.TREASURE_MAP_PIECE;
		}
		else if (index == Define.MC_DATA_EXPJEWELBOX)
		{
			return DefineEnum.eRewardItemType.RandomCountItemBOX;
		}
		else if (index == Define.MC_DATA_JEWELBOX)
		{
			return DefineEnum.eRewardItemType.JEWELBOX;
		}
		else if (index == Define.MC_DATA_RANDOMBOX)
		{
			return DefineEnum.eRewardItemType.RandomItemBox;
		}
		else
		{
			return DefineEnum.eRewardItemType.ITEM;
		}
	}
	#endregion

	#region GetCustomText

	/// <summary>
	/// 마자막 접속 일자
	/// </summary>
	/// <param name="lastAccessTime"></param>
	/// <returns></returns>
	public static string ConvertLastAccessTimeToTextTime(int lastAccessTime)
	{
		// Input is in hours, and 0 is shown as 1 hour. From 24 hours up it shows whole days by
		// integer division, so 50 gives 2.
		if (lastAccessTime == 0)
		{
			lastAccessTime = 1;
		}

		if (lastAccessTime < 24)
		{
			return string.Format(SYSMgr_Localize.GetText(2026), lastAccessTime.ToString());
		}
		else
		{
			return string.Format(SYSMgr_Localize.GetText(2035), (lastAccessTime / 24).ToString());
		}
	}

	/// <summary>
	/// Adds the bonus of the highest contribution threshold reached to the guild level; below the
	/// lowest threshold the bonus stays 0. Depends on GIVESKILLPOINT being in ascending order.
	/// </summary>
	public static int GetSkillPoint(int guildLevel, int contibutionPoint)
	{
		int point = 0;
		int addPoint = 0;
		for (int i = GIVESKILLPOINT.Length - 1; i >= 0; --i)
		{
			if (contibutionPoint >= GIVESKILLPOINT[i].contribution)
			{
				addPoint = GIVESKILLPOINT[i].point;
				break;;
			}
		}
		point = guildLevel + addPoint;
		return point;
	}
	#endregion

	#region GetCodeByCustomName
	/// <summary>
	/// One contribution point per 10000 gold, truncated: 25000 gives 2 and 9999 gives 0.
	/// </summary>
	public static int GetContribution(int donationGold)
	{
		return donationGold / 10000;
	}

	/// <summary>
	/// Text code of the built-in skill name for each equipment slot. Top and pants share 1652, and
	/// unlisted main codes return 0.
	/// </summary>
	public static int GetTextCodeOriginalSkillNameByItemCode(int itemCode)
	{
		int main = Myutility.GetMainCodeIndexByCode(itemCode);
		switch (main)
		{
			case Define.MC_DATA_HEAD:
				return 1655;
			case Define.MC_DATA_TOP:
			case Define.MC_DATA_PANTS:
				return 1652;
			case Define.MC_DATA_GLOVES:
				return 1654;
			case Define.MC_DATA_SHOES:
				return 1651;
			case Define.MC_DATA_ROD:
				return 1649;
			case Define.MC_DATA_REEL:
				return 1650;
			case Define.MC_DATA_YACHT:
				return 1653;
			case Define.MC_DATA_BAIT:
				return 1656;
			default:
				return 0;
		}
	}
	/// <summary>
	/// Taste 5 has its own text code, 1712. Tastes 1–4 map to 1657–1660 in order, and
	/// GetTextCodeTheSpecies continues at 1661 for species 1.
	/// </summary>
	public static int GetTextCodeTheTaste(int tasteType)
	{
		if(tasteType == 5)
		{
			return 1712;
		}
		int temp = 1657;
		return temp + (tasteType - 1);
	}
	public static int GetTextCodeTheSpecies(int species)
	{
		int temp = 1661;
		return temp + (species - 1);
	}
	/// <summary>
	/// Built-in skill per slot, parallel to GetTextCodeOriginalSkillNameByItemCode. Top and pants
	/// share one skill, and bait and every unlisted code fall to the default skill.
	/// </summary>
	public static eSkill GetOriginalSkillByItemCode(int itemCode)
	{
		int main = Myutility.GetMainCodeIndexByCode(itemCode);
		switch (main)
		{
			case Define.MC_DATA_HEAD:
				return eSkill.FISHING_PASSIVE_GETFISHUP_SOMESPECIES_RATE;
			case Define.MC_DATA_TOP:
			case Define.MC_DATA_PANTS:
				return eSkill.FISHING_PASSIVE_GETFISH_EXPUP_RATE;
			case Define.MC_DATA_GLOVES:
				return eSkill.CASTING_PASSIVE_BIGFISHUP_RATE;
			case Define.MC_DATA_SHOES:
				return eSkill.FISHING_ACTIVE_DEADZONETIME_INCREASE_CONS;
			case Define.MC_DATA_ROD:
				return eSkill.FISHING_PASSIVE_SLIDE_DAMAGEUP_RATE;
			case Define.MC_DATA_REEL:
				return eSkill.FISHING_PASSIVE_HOLD_HOLDDAMAGEUP_RATE;
			case Define.MC_DATA_YACHT:
				return eSkill.FISHING_ACITVE_FEVER_DURATIONUP_RATE;
			default:
				return eSkill.FISHING_PASSIVE_GETFISHUP_SOMETASTE_RATE;
		}
	}
	#endregion
	
	/// <summary>
	/// Linear by grade: grade 1 returns initValue, and grade 3 with init 10 and step 5 returns 20.
	/// </summary>
	public static int CalculateValueByGrade(int grade, int initValue, int increaseValue)
	{
		int calcedValue = initValue + increaseValue * (grade - 1);
		return calcedValue;
	}

	/// <summary>
	/// Squares the length (mm converted to metres) and multiplies by a random factor. Random.Range
	/// with ints excludes its maximum, so the factor is 14 to 24, times QUESTFISHADDRATE (1000).
	/// 500 mm gives from 0.25 * 14000 = 3500 up to 0.25 * 24000 = 6000, and results vary per call.
	/// </summary>
	public static int CalculateWeightByLength(int length)
	{
		float meter = length * 0.001f;	//	mm 메터.
		return (int)(meter * meter * (UnityEngine.Random.Range(14,25) * Define.QUESTFISHADDRATE));	//	체적 계산 * 1.4~2.5; 
	}
	/// <summary>
	/// Integer divisions make the result step: sizes up to 600 give 20, 601–1200 give 40, and each
	/// further 600 adds 20.
	/// </summary>
	public static int GetFishObjectSizeWithLengthByAquarium(int size)
	{
		int addSize = 20;
		addSize += (((size - 1) / 10) / 60) * 20;
		return addSize;
	}
	/// <summary>
	/// Uses integer division throughout until the final multiply. 500 gives (49 / 60 + 1) * 0.7 =
	/// 0.7 and 700 gives (69 / 60 + 1) * 0.7 = 1.4, so the size grows in 0.7 steps.
	/// </summary>
	public static float GetFishObjectSizeWithLength(int length)
	{
		return (((length / 10 - 1) / (Define.FISH_SIZE)) + 1) * 0.7f;
	}
	/// <summary>
	/// Returns 0 before start, 2 after end, and 1 in between, with both ends inclusive. It compares
	/// against local time, and DateTime comparison ignores Kind, so startTime and endTime are
	/// expected in local time too.
	/// </summary>
	public static int TimeProgressType(DateTime startTime, DateTime endTime)
	{
		DateTime currentTime = GetCurrentTime().ToLocalTime();
		if (startTime > currentTime)
		{
			return 0;
		}
		if (endTime < currentTime)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Grows with n * (n - 1): counts 0 and 1 cost 1000, 2 costs 1200 and 3 costs 1600.
	/// </summary>
	public static int GetTeleportPrice(int goldTeleportCount)
	{
		return 1000 + 100 * goldTeleportCount * (goldTeleportCount - 1);
	}

	/// <summary>
	/// Same shape, starting from SYS_STEPJUMP_PRICE: counts 0 and 1 cost 5000, 2 costs 7000 and 3
	/// costs 11000.
	/// </summary>
	public static int GetKeyPrice(int goldKeyCount)
	{
		return SYS_STEPJUMP_PRICE + 1000 * goldKeyCount * (goldKeyCount - 1);
	}

	/// <summary>
	/// Normal and relic clothing map to CLOTH, and rods and reels of either kind to GEAR. The yacht
	/// maps to BOAT and 30 (MC_DATA_MARBLE) to MARBLE. Use items, bait and every unrecognised code
	/// fall to USING.
	/// </summary>
	public static eInvenCategory ConvertToInvenCategoryFromCode(int code)
	{
		int markCode = Myutility.GetMainCodeIndexByCode(code);
		if (markCode == Define.MC_DATA_HEAD || markCode == Define.MC_DATA_TOP || markCode == Define.MC_DATA_PANTS ||
			markCode == Define.MC_DATA_GLOVES || markCode == Define.MC_DATA_SHOES || markCode == Define.MC_DATA_RELICITEM_HEAD ||
			markCode == Define.MC_DATA_RELICITEM_TOP || markCode == Define.MC_DATA_RELICITEM_PANTS || markCode == Define.MC_DATA_RELICITEM_GLOVES ||
			markCode == Define.MC_DATA_RELICITEM_SHOES)
		{
			return eInvenCategory.CLOTH;
		}
		else if (markCode == 30)
		{
			return eInvenCategory.MARBLE;
		}
		else if (markCode == Define.MC_DATA_ROD || markCode == Define.MC_DATA_REEL ||
			markCode == Define.MC_DATA_RELICITEM_ROD || markCode == Define.MC_DATA_RELICITEM_REEL)
		{
			return eInvenCategory.GEAR;
		}
		else if (markCode == Define.MC_DATA_YACHT)
		{
			return eInvenCategory.BOAT;
		}
		else if (markCode == Define.MC_DATA_USE)
		{
			return eInvenCategory.USING;
		}
		else if (markCode == Define.MC_DATA_BAIT)
		{
			return eInvenCategory.USING;
		}
		else
		{
			return eInvenCategory.USING;
		}
	}

	/// <summary>
	/// True only for the seven relic main codes, 164–170.
	/// </summary>
	public static bool IsRelicItem(int itemCode)
	{
		int markCode = Myutility.GetMainCodeIndexByCode(itemCode);
		return (markCode == Define.MC_DATA_RELICITEM_HEAD
			|| markCode == Define.MC_DATA_RELICITEM_TOP
			|| markCode == Define.MC_DATA_RELICITEM_PANTS
			|| markCode == Define.MC_DATA_RELICITEM_GLOVES
			|| markCode == Define.MC_DATA_RELICITEM_SHOES
			|| markCode == Define.MC_DATA_RELICITEM_ROD
			|| markCode == Define.MC_DATA_RELICITEM_REEL);
	}

	public static int ScoreRelicItem(int reliclevel)
	{
		// 3000 plus 90 per squared step away from level 2. Level 2 gives 3000 and level 5 gives
		// 3810; level 0 scores 3360, above level 2, because the difference is squared.
		return Define.cashToGoldRate + (int)Mathf.Pow(reliclevel - 2, 2f) * 90;
	}

	public static bool IsBaitAndUsingItem(int itemCode)
	{
		// Same test as SeparateItemTypeByItemcode, but using the named constants instead of 9 and
		// 10.
		int mainIndex = Myutility.GetMainCodeIndexByCode(itemCode);
		return mainIndex == Define.MC_DATA_BAIT || mainIndex == Define.MC_DATA_USE;
	}
	#endregion



}
