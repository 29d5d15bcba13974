/*
 * Sends score requests to the game server and keeps the player's score in step: one request
 * fetches the score into UserBasicInfo.m_score, and the other uploads its current value. Init and
 * Reset do nothing.
 */
using UnityEngine;

public class SYSMgr_Leaderboard : MonoBehaviour
{
    public void Init()
    {

    }

    public void Reset()
    {

    }


        
    public RequestAsync RequestScore()
    {
        int networkHeader = (int)PACKETID.NETWORK_LEADERBOARD_SCORE;
        int REQID = RequestAsync.GetREQID();
        
        CMsg.PushStart(networkHeader, REQID);
        // The score fetch carries no payload after the header.
        CMsg.PushStop();
        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, CMsg.GetMsg(), ResponseScore);
    }

    private int ResponseScore()
    {
        CMsg.PopStart();
        
        byte value = CMsg.ReadByte();
        if (value == (byte)RESULT.SUCCESS)
        {
            int score = CMsg.ReadInt();
            // Overwrites the local score with the server value, converted to DInt by a cast.
            GameMgr.Instance.Player.UserBasicInfo.m_score = (DInt)score;
        }
        else
        {
        }
        return (int)value;
    }

    public RequestAsync RequestScoreUpdate()
    {
        int networkHeader = (int)PACKETID.NETWORK_LEADERBOARD_SCORE_UPDATE;
        int REQID = RequestAsync.GetREQID();
        
        CMsg.PushStart(networkHeader, REQID);
        CMsg.Write(GameMgr.Instance.Player.UserBasicInfo.m_score.ToInt());
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, networkHeader, REQID, 
             CMsg.GetMsg(), ResponseScoreUpdate);
    }

    private int ResponseScoreUpdate()
    {
        CMsg.PopStart();
        
        byte value = CMsg.ReadByte();
        // Only the status byte is read; success changes no local state.
        if (value == (byte)RESULT.SUCCESS)
        {
        }
        else
        {
        }
        return (int)value;
    }

}
