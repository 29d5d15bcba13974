/*
 * Ties each raid message name to its CommandCode, so casting a NetCmd to int gives that command's
 * code.
 */
using NetWorkProtocol;

// The battle server commands of the raid (SYSMgr_Raid), named as it names them.
public enum NetCmd
{
    REQ_RAID_BATTLE_LIST = CommandCode.BS_RAID_BATTLELIST_REQ,
    REQ_RAID_END_LIST = CommandCode.BS_RAID_ENDLIST_REQ,
    REQ_RAID_BATTLE_RANK_LIST = CommandCode.BS_RAID_BATTLERANKLIST_REQ,
    REQ_RAID_GET_REWARD = CommandCode.BS_RAID_REWARD_REQ,
    REQ_RAID_FIND = CommandCode.BS_RAID_FIND_REQ,
    REQ_RAID_JOIN = CommandCode.BS_RAID_JOIN_REQ,
    REQ_RAID_BATTLE_COUNT = CommandCode.BS_RAID_BATTLECOUNT_DISCOUNT_REQ,
    REQ_RAID_OUT = CommandCode.BS_RAID_OUT_REQ,
    REQ_RAID_SEND_DAMAGE = CommandCode.BS_RAID_DAMAGE_SEND_REQ,
    /// <summary>
    /// The RES_ members take the server's ALERT codes, not _REQ codes like the members above.
    /// </summary>
    RES_RAID_FIND = CommandCode.BS_RAID_FIND_ALERT,
    RES_RAID_END = CommandCode.BS_RAID_END_ALERT,
}
