// The result byte of a raid answer: 0 and 1 as every answer has them (RESULT), 3 the server's DB error
// (as the login answers have it), then the raid's own refusals.
public enum NetErr
{
    ERR_SYSTEM = RESULT.FAIL,
    ERR_NONE = RESULT.SUCCESS,
    NETWORK_DB_ERROR = 3,
    NOT_EXIST_RAID = 10,
    ERR_MANY_PERSON = 11,
    NOT_ENOUGH_ATTACK_COUNT = 12,
    RAID_NOT_SAME_GUILD = 13,
    NOT_OVER_RAID = 14,
    NOT_WIN_RAID = 15,
    ALREADY_GET_REWARD_RAID = 16,
}
