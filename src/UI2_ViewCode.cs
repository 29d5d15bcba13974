/// <summary>
/// Numeric codes for screens and popups, grouped by range: lobby views from 100, mode and battle
/// views from 200, lobby popups from 300, battle and mode popups from 1001, system views at 1049
/// and 1050, and more codes from 1051 to 1055. Every code is pinned explicitly. The gaps at
/// 101–102, 302–307 and 1032 name no view, so casting one of those numbers gives an unnamed value.
/// NONE is 0 and is also the default. A new code needs an unused number, because reusing one makes
/// two names share a value.
/// </summary>
public enum  UI2_ViewCode
{
    NONE = 0 ,
    #region LOBBY MODE
    MainLoungeView      = 100 ,


    CharacterSelectView = 103 ,    
    LoginView           = 104 ,
    Inventory			= 105,
    Shop_Gear			= 106,
    FishBook			= 107,
    Guild				= 108,
    Lotto				= 109,
    Aquarium			= 110,
    #endregion

    #region OCN / MODE

    SingleMode          = 200 ,
    VSMode				= 201,
    ChampionShipMode	= 202,
    BattleBoat			= 203,
    BattleCasting		= 204,
    BattleResult		= 205,
    RacingMode			= 206,
    #endregion

    #region POPUP LOBBY

    Profile             = 300 ,
    Friend				= 301,
    RaceResult			= 308,
    RaidList			= 309,
    RaidResult			= 310,
    RacingPlay			= 311,
    Shop_Lounge			= 312,
    Shop_Cloth			= 313,
    Shop_MarbleEdit		= 314,
    TM_BoatMode			= 315,
    TM_Salvage			= 316,
    TM_Result			= 317,
    TM_MapSelect		= 318,
    Shop_Relics			= 319,

    #endregion

    #region POP UP Battle / mode

    AQUARIUMLIST        = 1001,
    MINIMAP = 1002,
    RANK_FISH = 1003,
    BATTLE_MENU = 1004,
    ACHIEVEMENT = 1005,
    QUEST = 1006,
    ITEMENCHANT = 1007,
    OPTION = 1008,
    RANK_STAGE = 1009,
    JACKPOT = 1010,
    VSMODE_RULE = 1011,
    VSMODEResult = 1012,
    VIP = 1013,
    MailBox = 1014,
    CHATTING = 1015,
    FISHCARD = 1016,
    FISHBOOKBONUSE_FISHLIST = 1017,
    GUILD_JOINLIST = 1018,
    GUILD_MARKLIST = 1019,
    GUILD_SKILLLIST = 1020,
    FISHLIST = 1021,
    CHAMP_INFO = 1022,
    CHAMP_RESULT = 1023,
    CHAMP_SCHEDULE = 1024,
    CHAPM_RANK = 1025,
    VSMODE_FRIENDLIST = 1026,
    DUAL_SELECT = 1027,
    LOUNGE_MENU = 1028,
    RANK_VSMODE = 1029,
    DAILYCHECK = 1030,
    RANK_RACING = 1031,
    CreateAccountView = 1033,
    ITEMINFO = 1034,
    CLEANSHOP = 1035,
    RaidInfo = 1036,
    Notice = 1037,
    EventMission = 1038,
    EventComplete = 1039,
    ShareList = 1040,
    RankList = 1041,
    Rank_Raid = 1042,
	CAST_BUY = 1043,
    BATTLE_RESULT_ITEM = 1044,
    TREASUREMODE_MAPSESLECT = 1045,
    ACCOUNT_BIND = 1046,
    TM_MINIMAP = 1047,
    LOUNGE_MENU_VELROVO = 1048,
    #endregion


    #region SYSTEM VIEW

    AGREEMENT = 1049,
    LANGUAGE_SELECT = 1050,
    #endregion

    PROFILE_POPUP   = 1051,
    EVENT_SHOP          = 1052,
    JEWELBOX_EFFECT = 1053,
    CHATTING_2 = 1054,
    OTHER_MISSION = 1055,

}
