/*
 * Gives the fish book's requests enum names whose values are the shared CommandCode numbers, so a
 * Protocol value casts straight to the command code it sends.
 */
using NetWorkProtocol;

// The game server commands of the fish book (SYSMgr_FishBook).
public enum Protocol
{
    ReqFishBookList = CommandCode.GS_FISHBOOK_RECORD_LIST_REQ,
    ReqFishBookUpdate = CommandCode.GS_FISHBOOK_RECORD_UPDATE_REQ,
    ReqFishBookAdd = CommandCode.GS_FISHBOOK_RECORD_ADD_REQ,
    ReqFishBookBonusList = CommandCode.GS_FISHBOOK_BONUS_LIST_REQ,
    ReqFishBookBonusUpdate = CommandCode.GS_FISHBOOK_BONUS_UPDATE_REQ,
    ReqFishBookBonusAdd = CommandCode.GS_FISHBOOK_BONUS_ADD_REQ,
    ReqWorldRecord = CommandCode.GS_FISHBOOK_WORLDRECORD_REQ,
    ReqWorldRecordUpdate = CommandCode.GS_FISHBOOK_WORLDRECORD_UPDATE_REQ,
    /// <summary>
    /// These two take their values from GS_FISHHOOK_ codes, unlike the GS_FISHBOOK_ codes above.
    /// </summary>
    ReqWorldRecordList = CommandCode.GS_FISHHOOK_WORLDRECORDLIST_REQ,
    ReqFriendRecordList = CommandCode.GS_FISHHOOK_FRIENDRECORDLIST_REQ,
}
