/*
 * Gives the player-state requests names of their own by binding each to a CommandCode value. Being
 * const, each CommandCode member must itself be a compile-time constant, and its value is copied
 * into every place that uses it. Most read-and-write pairs sit side by side: REQ_X fetches a value
 * and REQ_X_UPDATE sends the new one, as with coupons, VIP, contribution points, teleport and race
 * counts, clean points and inventory unlock.
 */
using NetWorkProtocol;

// The game server commands that the player's state sends (PlayerMgrScript), named as it names them.
public static class CMD_GAME
{
    public const int REQ_USERINFO = CommandCode.GS_INIT_REQ;
    public const int REQ_UPDATE_USERINFO = CommandCode.GS_USER_INFO_UPDATE_REQ;
    public const int REQ_DETAILINFO = CommandCode.GS_USER_DETAILINFO_REQ;
    public const int REQ_DETAILINFO_UPDATE = CommandCode.GS_USER_DETAILINFO_UPDATE_REQ;
    public const int REQ_TIME = CommandCode.GS_USER_TIME_REQ;
    public const int REQ_PHOTO = CommandCode.GS_USER_PHOTO_REQ;
    public const int REQ_OTHER_USERINFO = CommandCode.GS_USER_OTHERUSERINFO_REQ;
    public const int REQ_COUPON_COUNT = CommandCode.GS_USER_COUPON_REQ;
    public const int REQ_UPDATE_COUPON_COUNT = CommandCode.GS_USER_COUPON_UPDATE_REQ;
    /// <summary>
    /// The names here do not always follow the protocol's: this one sends the rank reward check
    /// request.
    /// </summary>
    public const int REQ_RANKREWARD_POPUP = CommandCode.GS_USER_RANK_REWARD_CHEK_REQ;
    public const int REQ_VIP_GET = CommandCode.GS_USER_VIP_REQ;
    public const int REQ_VIP_UPDATE = CommandCode.GS_USER_VIP_UPDATE_REQ;
    public const int REQ_GUILDSKILL = CommandCode.GS_USER_GUILD_SKILL_INFO_REQ;
    public const int REQ_GUILDSKILL_UP = CommandCode.GS_USER_GUILD_SKILL_UPGRADE_REQ;
    public const int REQ_CONTRIBUTION_POINT = CommandCode.GS_USER_GUILD_CP_REQ;
    public const int REQ_CONTRIBUTION_POINT_UPDATE = CommandCode.GS_USER_GUILD_CP_UPDATE_REQ;
    /// <summary>
    /// These two init codes belong to the CS_ and BS_ groups of CommandCode rather than GS_, as
    /// REQ_LAST_RAID_TIME does.
    /// </summary>
    public const int REQ_CHAT_SERVER_INIT = CommandCode.CS_INIT_REQ;
    public const int REQ_BATTLE_SERVER_INIT = CommandCode.BS_INIT_REQ;
    public const int REQ_LAST_RAID_TIME = CommandCode.BS_USER_LASTRAIDTIME_REQ;
    public const int REQ_SEND_GCM_REGIST_ID = CommandCode.GS_USER_REGSTID_SENDER_REQ;
    /// <summary>
    /// This is a separate code from REQ_CONTRIBUTION_POINT_UPDATE: it sends the ADD request, not
    /// the UPDATE one.
    /// </summary>
    public const int REQ_ADD_CONTRIBUTION_POINT = CommandCode.GS_USER_GUILD_CP_ADD_REQ;
    public const int REQ_IS_REVIEW = CommandCode.GS_USER_REVIEW_REQ;
    public const int REQ_SET_REVIEW = CommandCode.GS_USER_SET_REVIEW_REQ;
    public const int REQ_TELEPORT_COUNT = CommandCode.GS_USER_TELEPORT_COUNT_REQ;
    public const int REQ_TELEPORT_COUNT_UPDATE = CommandCode.GS_USER_TELEPORT_COUNT_UPDATE_REQ;
    public const int REQ_RACE_COUNT = CommandCode.GS_USER_RACE_COUNT_REQ;
    public const int REQ_RACE_COUNT_UPDATE = CommandCode.GS_USER_RACE_COUNT_UPDATE_REQ;
    public const int REQ_CLEANPOINT = CommandCode.GS_USER_CLEANPOINT_REQ;
    public const int REQ_CLEANPOINT_UPDATE = CommandCode.GS_USER_CLEANPOINT_UPDATE_REQ;
    /// <summary>
    /// Named for guild admission, it sends the request that asks whether the guild data has changed
    /// (ISCHANGE_GUILDDATA).
    /// </summary>
    public const int REQ_GUILD_ADMISSION_STATUS = CommandCode.GS_USER_ISCHANGE_GUILDDATA_REQ;
    public const int REQ_INVEN_UNLOCK = CommandCode.GS_USER_UNLOCKINVEN_REQ;
    public const int REQ_INVEN_UNLOCK_UPDATE = CommandCode.GS_USER_UNLOCKINVEN_UPDATE_REQ;
    public const int REQ_ACCID_TO_GFID = CommandCode.GS_USER_LIST_ACCID_TO_GFID_REQ;
    /// <summary>
    /// From here on the codes are the COMMONLOG requests, one for each kind of log: level-up, money
    /// spent, money gained, item moves, play time and treasure results.
    /// </summary>
    public const int REQ_LEVELUP_LOG = CommandCode.GS_COMMONLOG_LEVELUP_REQ;
    public const int REQ_COMMON_LOG_SPEND_MONEY = CommandCode.GS_COMMONLOG_SPENDMONEY_REQ;
    public const int REQ_COMMON_LOG_GET_MONEY = CommandCode.GS_COMMONLOG_GETMONEY_REQ;
    public const int REQ_COMMON_LOG_ITEM_MOVE = CommandCode.GS_COMMONLOG_ITEM_REQ;
    public const int REQ_COMMON_LOG_PLAY_TIME = CommandCode.GS_COMMONLOG_PLAY_TIME_REQ;
    public const int REQ_COMMON_LOG_TREASURE_RESULT = CommandCode.GS_COMMONLOG_TREASURE_RESULT_REQ;
}
