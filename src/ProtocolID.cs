using NetWorkProtocol;

// The game server commands of the quests and achievements (SYSMgr_Mission), named as it names them.
public static class ProtocolID
{
    public enum Game
    {
        GAME_QUEST_LIST_SELECT_REQ = CommandCode.GS_MISSION_QUEST_LIST_REQ,
        GAME_QUEST_UPDATE_REQ = CommandCode.GS_MISSION_QUEST_UPDATE_REQ,
        GAME_ARCHIEVE_LIST_SELECT_REQ = CommandCode.GS_MISSION_ACHIEVE_LIST_REQ,
        GAME_ARCHIEVE_UPDATE_REQ = CommandCode.GS_MISSION_ACHIEVE_UPDATE_REQ,
        GAME_ARCHIEVE_ADD_REQ = CommandCode.GS_MISSION_ACHIEVE_ADD_REQ,
    }
}
