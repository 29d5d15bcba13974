/*
 * Gives the event system's commands enum names whose values are the CommandCode values they stand
 * for, so casting a member to int yields the code to send.
 */
using NetWorkProtocol;

namespace DefineEnum
{
    // Game server commands of the event system.
    public enum eCommand
    {
        et_eventList = CommandCode.GS_EVENT_EVENT_LIST_REQ,
        et_fishcatch = CommandCode.GS_EVENT_EVENT_FISHCATCH_REQ,
        et_levelup = CommandCode.GS_EVENT_EVENT_LEVELUP_REQ,
        et_gameeventinfo = CommandCode.GS_EVENT_EVENT_PROGRESS_REQ,
        et_eventcomplete = CommandCode.GS_EVENT_EVENT_COMPLETE_ALERT,
        et_event_shopitemlist = CommandCode.GS_EVENT_EVENT_SHOP_ITEM_LIST_REQ,
    }
}
