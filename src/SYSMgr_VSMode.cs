/*
 * Carries one 1vs1 match from registration or invite to its result. Requests go to the battle
 * server through Send, which frames each message with CMsg and a fresh request id; the leaving
 * requests reset the game once the server answers OK. Alerts registered in Awake move the match
 * on. The match alert fills slot 1 and the room-master flag, and the rule alert overwrites the
 * rule. The ready and start alerts move m_playState from NONE to READY to START, and the end or
 * out-game alert sets the result and END. VSRecordUpdate scores only while the state is START.
 */
using System;
using System.Collections;
using UnityEngine;
using NetWorkProtocol;

// The 1vs1 VS mode: matching (random or a friend's invite), the rule the room master sets, both players'
// ready, the game's start, both scores as the rule counts them, and the result. The battle server's alerts
// move the state on; the views read it.
public class SYSMgr_VSMode : MonoBehaviour
{
    /// <summary>
    /// NONE until the ready alert, READY once it arrives, START from the start alert, END from the
    /// end alert or from the opponent leaving mid-game.
    /// </summary>
    public enum eVSMODPLAYSTATE
    {
        NONE,
        READY,
        START,
        END,
    }

    /// <summary>
    /// Always two entries. ResetGame refills slot 0 from the player's own data each time, and
    /// AlertCompleteMatch fills slot 1.
    /// </summary>
    private VSData[] m_vsData = new VSData[] { new VSData(), new VSData() };   // 0: the player, 1: the opponent
    private VsPlayer m_vsPlayer = new VsPlayer();
    private VSModeRuleInfo m_ruleInfo = new VSModeRuleInfo();
    /// <summary>
    /// Filled by AlertInvite and replaced with a new default by ResetInviteData; ResetGame leaves
    /// it as it is.
    /// </summary>
    private VSInviteStruct m_inviteData;
    private eVSMODPLAYSTATE m_playState = eVSMODPLAYSTATE.NONE;
    private DefineEnum.eVSMODEWINSTATE m_vsResult = DefineEnum.eVSMODEWINSTATE.NONE;
    /// <summary>
    /// Set only by AlertCompleteMatch, from the byte the server sends (1 means master).
    /// </summary>
    private bool m_roomMaster;
    private bool m_isSetVsPlayerInfo;
    /// <summary>
    /// Taken from Define.GetCurrentTime when the start alert arrives; ResetGame does not touch it.
    /// </summary>
    private DateTime m_startTime;

    public VsPlayer VsPlayer { get { return m_vsPlayer; } }
    public VSModeRuleInfo RuleInfo { get { return m_ruleInfo; } }
    public VSInviteStruct InviteData { get { return m_inviteData; } }
    public eVSMODPLAYSTATE PlayState { get { return m_playState; } }
    public DefineEnum.eVSMODEWINSTATE VSResult { get { return m_vsResult; } }
    public bool RoomMaster { get { return m_roomMaster; } }
    public bool IsSetVsPlayerInfo { get { return m_isSetVsPlayerInfo; } }
    public DateTime StartTime { get { return m_startTime; } }

    /// <summary>
    /// Cancel and reject share AlertInviteClosed, since both end the invite the same way.
    /// </summary>
    void Awake()
    {
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_MATCHING_COMPLETEMATCH_RES, AlertCompleteMatch);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_GAME_RULESET_ALERT, AlertRuleSet);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_MATCHING_COMPLETEREADY_ALERT, AlertCompleteReady);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_GAME_START_ALERT, AlertGameStart);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_GAME_POINTGET_ALERT, AlertPointGet);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_GAME_END_ALERT, AlertGameEnd);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_GAME_OUTGAME_ALERT, AlertOutGame);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_MATCHING_ALERTINVITE_RES, AlertInvite);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_MATCHING_ALERTCANCLEINVITE_RES, AlertInviteClosed);
        NetworkManager.RegistAlertReqest(CommandCode.BS_VSMODE_MATCHING_ALERTREJECTINVITE_RES, AlertInviteClosed);
    }

    public VSData GetVSDataByPlayer(int index)
    {
        // Only 0 and 1 are valid; any other index throws.
        return m_vsData[index];
    }

    public void ResetInviteData()
    {
        m_inviteData = new VSInviteStruct();
    }

    // A new game: nobody matched, no rule, no score.
    private void ResetGame()
    {
        // The invite data is kept here, so a pending invite outlives a reset.
        m_vsPlayer.Clear();
        m_ruleInfo.Clear();
        m_vsData[0].Clear();
        m_vsData[1].Clear();
        m_vsData[0].AccID = GameMgr.Instance.Player.AccID;
        m_vsData[0].Nickname = GameMgr.Instance.Player.GetNickName();
        m_vsData[0].WinPoint = GameMgr.Instance.Player.GetWinPoint();
        m_playState = eVSMODPLAYSTATE.NONE;
        m_vsResult = DefineEnum.eVSMODEWINSTATE.NONE;
        m_roomMaster = false;
        m_isSetVsPlayerInfo = false;
    }

    // The room master draws the rule: a rule type, a stage that both players' licences open, and for the
    // target rules a target fish (with a grade for FAST_TARGEGRADE).
    public VSModeRuleInfo SetRuleInfo(int licence)
    {
        m_ruleInfo.Clear();
        // Random.Range on ints excludes its upper bound, so any type from FAST_TARGET up to the
        // one before END can be drawn.
        m_ruleInfo.m_ruleType = UnityEngine.Random.Range((int)DefineEnum.VSRuleType.FAST_TARGET, (int)DefineEnum.VSRuleType.END);
        // The licence caps the stage index: a licence of 3 with 10 stages draws index 0, 1 or 2; a
        // licence of 0 or less still gets the first stage.
        int stageCount = Mathf.Clamp(licence, 1, GameMgr.Instance.Stage.GetCountFishingStage());
        m_ruleInfo.m_mapCode = GameMgr.Instance.Stage.GetFishingStageCode(UnityEngine.Random.Range(0, stageCount));

        DefineEnum.VSRuleType ruleType = (DefineEnum.VSRuleType)m_ruleInfo.m_ruleType;
        if (ruleType == DefineEnum.VSRuleType.FAST_TARGET || ruleType == DefineEnum.VSRuleType.FAST_TARGEGRADE)
        {
            int[] fishCodes = GameMgr.Instance.Database.GetCodeArray(Define.MC_DATA_FISH);
            // With an empty fish table the target stays as Clear left it.
            if (fishCodes.Length > 0)
            {
                m_ruleInfo.m_fishCode[0] = fishCodes[UnityEngine.Random.Range(0, fishCodes.Length)];
                if (ruleType == DefineEnum.VSRuleType.FAST_TARGEGRADE)
                    m_ruleInfo.m_fishGrade[0] = UnityEngine.Random.Range(1, 4);
            }
        }
        return m_ruleInfo;
    }

    // A caught fish counts for the player as the rule says; the new score goes to the server.
    public IEnumerator VSRecordUpdate(FishData fish)
    {
        // Fish caught before the start alert or after the end are ignored.
        if (m_playState != eVSMODPLAYSTATE.START)
            yield break;

        VSData me = m_vsData[0];
        int score = me.Score;
        switch ((DefineEnum.VSRuleType)m_ruleInfo.m_ruleType)
        {
            case DefineEnum.VSRuleType.FAST_TARGET:
                if (fish.fishBasecode == m_ruleInfo.m_fishCode[0])
                    score++;
                break;
            case DefineEnum.VSRuleType.FAST_TARGEGRADE:
                if (fish.fishBasecode == m_ruleInfo.m_fishCode[0] && fish.grade >= m_ruleInfo.m_fishGrade[0])
                    score++;
                break;
            case DefineEnum.VSRuleType.BIGFISH:
                // The score is the longest fish so far: a score of 40 stays 40 after a 35-long
                // catch and becomes 52 after a 52-long one.
                score = Mathf.Max(score, fish.length);
                break;
            default:
                // Rule types without a case count every fish.
                score++;
                break;
        }
        // An unchanged score, such as a non-target fish or a shorter big fish, sends nothing.
        if (score == me.Score)
            yield break;

        // The local score is stored before the request and kept whatever the server answers.
        me.Score = score;
        using (RequestAsync reqAsync = RequestPointGet(score))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            reqAsync.GetResult();
        }
    }

    #region Requests
    private RequestAsync Send(int code, Action pack, Func<int> response)
    {
        // Each request takes a new id so its reply can be matched to it.
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(code, reqID);
        // pack writes the body between PushStart and PushStop. A null response means the reply is
        // not parsed.
        if (pack != null)
            pack();
        CMsg.PushStop();
        return RequestAsync.SendAsync(SeverType.BATTLE, code, reqID, CMsg.GetMsg(), response, false);
    }

    private static int ReadResult()
    {
        // The first byte of a reply is its result code.
        CMsg.PopStart();
        return CMsg.ReadByte();
    }

    public RequestAsync RequestRegisterMath()
    {
        // Resets before registering so nothing of the previous match lingers; the body is the
        // player's licence.
        ResetGame();
        return Send(CommandCode.BS_VSMODE_MATCHING_REGISTER_REQ, () => CMsg.Write(GameMgr.Instance.Player.GetLicence()), null);
    }

    public RequestAsync RequestCancleResgisterMath()
    {
        return Send(CommandCode.BS_VSMODE_MATCHING_CANCLEREGISTER_REQ, null, ResponseLeave);
    }

    public RequestAsync RequestInvintFriend(int accID)
    {
        ResetGame();
        return Send(CommandCode.BS_VSMODE_MATCHING_FREINDINVITE_REQ, () => CMsg.Write(accID), () =>
        {
            int result = ReadResult();
            // The game mode turns to the friend mode only when the server accepts the invite.
            if (result == RequestAsync.RES_OK)
                GameMgr.Instance.GameMode = DefineEnum.eGameMode.VSMODE_FRIEND;
            return result;
        });
    }

    public RequestAsync RequestCancleInvite()
    {
        return Send(CommandCode.BS_VSMODE_MATCHING_CANCLEINVITE_REQ, null, ResponseLeave);
    }

    public RequestAsync RequestAcceptInvite(long roomNo, int accID)
    {
        ResetGame();
        // Writes the room number and then the account id; the server reads them in this order.
        return Send(CommandCode.BS_VSMODE_MATCHING_ACCEPTINVITE_REQ, () => { CMsg.Write(roomNo); CMsg.Write(accID); }, () =>
        {
            int result = ReadResult();
            if (result == RequestAsync.RES_OK)
                GameMgr.Instance.GameMode = DefineEnum.eGameMode.VSMODE_FRIEND;
            return result;
        });
    }

    public RequestAsync RequestRejectInvite(long roomNo, int accID)
    {
        return Send(CommandCode.BS_VSMODE_MATCHING_REJECTINVITE_REQ, () => { CMsg.Write(roomNo); CMsg.Write(accID); }, null);
    }

    public RequestAsync RequestSettingRule(VSModeRuleInfo ruleInfo)
    {
        return Send(CommandCode.BS_VSMODE_RULESET_REQ, ruleInfo.Pack, null);
    }

    public RequestAsync RequestReady()
    {
        return Send(CommandCode.BS_VSMODE_MATCHING_READY_REQ, null, null);
    }

    public RequestAsync RequestMapLoadingComplete()
    {
        return Send(CommandCode.BS_VSMODE_GAME_MAPLOADINGCOMPLETE_REQ, null, null);
    }

    public RequestAsync RequestPointGet(int score)
    {
        return Send(CommandCode.BS_VSMODE_GAME_POINTGET_REQ, () => CMsg.Write(score), null);
    }

    public RequestAsync RequestVSModeOutGame()
    {
        return Send(CommandCode.BS_VSMODE_OUTGAME_REQ, null, ResponseLeave);
    }

    /// <summary>
    /// Shared by cancelling registration, cancelling an invite and leaving the game. The state
    /// resets only on RES_OK, so a refused leave keeps the match.
    /// </summary>
    private int ResponseLeave()
    {
        int result = ReadResult();
        if (result == RequestAsync.RES_OK)
            ResetGame();
        return result;
    }
    #endregion

    #region Alerts
    // The opponent is found: who they are and whether the player sets the rule.
    private int AlertCompleteMatch()
    {
        CMsg.PopStart();
        // The opponent's data is read first and the room-master byte after it, following the
        // message's layout.
        m_vsPlayer.UnPack();
        m_roomMaster = CMsg.ReadByte() == 1;
        m_vsData[1].AccID = m_vsPlayer.AccID;
        m_vsData[1].Nickname = m_vsPlayer.NickName;
        m_vsData[1].WinPoint = m_vsPlayer.WinPoint;
        // The opponent starts at 0, as slot 1 may still hold the previous match's score.
        m_vsData[1].Score = 0;
        m_isSetVsPlayerInfo = true;
        return RequestAsync.RES_OK;
    }

    private int AlertRuleSet()
    {
        CMsg.PopStart();
        // Replaces the whole rule with the server's, so both players play the rule the room master
        // sent.
        m_ruleInfo.UnPack();
        return RequestAsync.RES_OK;
    }

    private int AlertCompleteReady()
    {
        // Carries no body, so nothing is popped.
        m_playState = eVSMODPLAYSTATE.READY;
        return RequestAsync.RES_OK;
    }

    private int AlertGameStart()
    {
        m_startTime = Define.GetCurrentTime();
        m_playState = eVSMODPLAYSTATE.START;
        return RequestAsync.RES_OK;
    }

    private int AlertPointGet()
    {
        CMsg.PopStart();
        // The opponent's score arrives whole, as they counted it, and replaces the last one.
        m_vsData[1].Score = CMsg.ReadInt();
        return RequestAsync.RES_OK;
    }

    // The game is over: the player's own result (eVSMODEWINSTATE).
    private int AlertGameEnd()
    {
        CMsg.PopStart();
        // The byte is cast to the result enum as it stands.
        m_vsResult = (DefineEnum.eVSMODEWINSTATE)CMsg.ReadByte();
        m_playState = eVSMODPLAYSTATE.END;
        return RequestAsync.RES_OK;
    }

    // The opponent left: the game is won when it was on, else the match is gone.
    private int AlertOutGame()
    {
        // If the state is already END, the result is kept. If the opponent leaves before the
        // start, the match is dropped.
        if (m_playState == eVSMODPLAYSTATE.START)
        {
            m_vsResult = DefineEnum.eVSMODEWINSTATE.WIN;
            m_playState = eVSMODPLAYSTATE.END;
        }
        else if (m_playState != eVSMODPLAYSTATE.END)
            ResetGame();
        // Cleared in every case, but slot 1 keeps the opponent's name and score for the result
        // screen.
        m_vsPlayer.Clear();
        return RequestAsync.RES_OK;
    }

    private int AlertInvite()
    {
        CMsg.PopStart();
        // Reads the room id, the inviter's account id and their nickname, in the message's order.
        m_inviteData.roomID = CMsg.ReadLong();
        m_inviteData.accID = CMsg.ReadInt();
        m_inviteData.nickName = CMsg.ReadString();
        NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.FRMATCHINVEITE, 1);   // the lounge's invite alert shows
        return RequestAsync.RES_OK;
    }

    // The friend cancelled or turned the invite down.
    private int AlertInviteClosed()
    {
        ResetInviteData();
        // The lounge's invite alert goes away, and the friend mode set by an invite is dropped.
        NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.FRMATCHINVEITE);
        GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;
        return RequestAsync.RES_OK;
    }
    #endregion
}
