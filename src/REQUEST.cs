/*
 * Keeps the friend commands as int constants equal to CommandCode members, so they can be compared
 * with or switched on as plain ints. The three result values are what an answer's result byte is
 * checked against.
 */
using NetWorkProtocol;

// The game server commands of the friends (SYSMgr_Friend) and the result bytes of their answers.
public static class REQUEST
{
    /// <summary>
    /// Only 0, 1 and 3 are named; a result byte of 2 matches none of them.
    /// </summary>
    public const int RESULT_ERR = 0;
    public const int RESULT_OK = 1;
    public const int RESULT_DBERR = 3;

    /// <summary>
    /// Unlike the other constants, this one takes a response code (_RES), not a request code.
    /// </summary>
    public const int CHECK_NEW_FRIENDREQ = CommandCode.GS_FRIEND_ALERT_PROPOSE_RES;
    public const int GET_INVITE_INFO = CommandCode.GS_FRIEND_INVITE_INFO_REQ;
    public const int REQ_INVITE_INCREASE_COUNT = CommandCode.GS_FRIEND_INVITE_INVITECOUNT_INC_REQ;
    public const int REQ_FRIEND_PROPOSELIST = CommandCode.GS_FRIEND_PROPOSEFRIEND_LIST_REQ;
    public const int REQ_FRIEND_PROPOSEADD = CommandCode.GS_FRIEND_PROPOSEFRIEND_ADDFRIEND_REQ;
    public const int REQ_FRIEND_SERCHBYTEXT = CommandCode.GS_FRIEND_SEARCHFRIEND_INFO_REQ;
    public const int REQ_FRIEND_ALLOWWAITINGLIST = CommandCode.GS_FRIEND_ALLOWWAITFRIEND_LIST_REQ;
    public const int REQ_FRIEND_ADDALLOW = CommandCode.GS_FRIEND_ALLOWWAITFRIEND_ALLOW_REQ;
    public const int REQ_FRIEND_ADDREJECT = CommandCode.GS_FRIEND_ALLOWWAITFRIEND_REJECT_REQ;
    public const int REQ_FRIEND_LIST = CommandCode.GS_FRIEND_LIST_REQ;
    public const int REQ_FRIEND_REMOVE = CommandCode.GS_FRIEND_REMOVE_REQ;
    public const int REQ_CHEER_INFO_LIST = CommandCode.GS_FRIEND_CHEERLIST_REQ;
    public const int REQ_CHEER = CommandCode.GS_FRIEND_CHEER_REQ;
}
