/*
 * Keeps the client's daily and weekly mission lists, fills them from the game server, counts
 * player actions into them and sends progress and reward claims back. Each list is built from two
 * requests. The list response gives codes, counts and states and links each mission to a complete
 * code from the database. The add-info response gives targets and rewards, plus a trailing entry
 * whose target is the number of filled missions. UpdateMissionRoutine counts an action locally,
 * cascading new completions into the aggregate missions, then sends each changed mission. Server
 * alerts trigger a refetch, and newly completed mission codes queue until a caller drains them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SYSMgr_OtherMission
{
    /// <summary>
    /// Converted once when the type loads; these integer forms are what OtherMyMissionData.Code is
    /// compared against.
    /// </summary>
    public static int MISSION_CODE_DAILY_FISHING = Myutility.ConvertStrCodeToIntCode("MG001");
    public static int MISSION_CODE_DAILY_RACING = Myutility.ConvertStrCodeToIntCode("MG002");
    public static int MISSION_CODE_DAILY_RAID = Myutility.ConvertStrCodeToIntCode("MG003");
    public static int MISSION_CODE_DAILY_JEWEL_ENCHANT = Myutility.ConvertStrCodeToIntCode("MG004");
    public static int MISSION_CODE_DAILY_TREASURE_ENTER = Myutility.ConvertStrCodeToIntCode("MG005");
    public static int MISSION_CODE_DAILY_VSMODE = Myutility.ConvertStrCodeToIntCode("MG006");
    public static int MISSION_CODE_DAILY_COMPLETE = Myutility.ConvertStrCodeToIntCode("MG007");
    public static int MISSION_CODE_WEEKLY_JEWEL_COMBINE = Myutility.ConvertStrCodeToIntCode("MG008");
    public static int MISSION_CODE_WEEKLY_CATCH_GRADE_5 = Myutility.ConvertStrCodeToIntCode("MG009");
    public static int MISSION_CODE_WEEKLY_FISHING = Myutility.ConvertStrCodeToIntCode("MG010");
    public static int MISSION_CODE_WEEKLY_DAILYMISSION_COMPLETE = Myutility.ConvertStrCodeToIntCode("MG011");
    public static int MISSION_CODE_WEEKLY_LOTTO_PREMIUM = Myutility.ConvertStrCodeToIntCode("MG012");
    public static int MISSION_CODE_WEEKLY_TREASURE_SALVAGE_TREASUREBOX = Myutility.ConvertStrCodeToIntCode("MG013");
    public static int MISSION_CODE_WEEKLY_COMPLETE = Myutility.ConvertStrCodeToIntCode("MG014");

    /// <summary>
    /// Selects the list that GetMissionCodeList and GetCountMission read; any value other than
    /// TYPE_DAILY reads the weekly list.
    /// </summary>
    private const int TYPE_DAILY = 0;
    private const int TYPE_WEEKLY = 1;

    private const int INIT_HOUR = 20;
    private const int INIT_MINUTE = 0;
    private const int INIT_SECOND = 0;

    /// <summary>
    /// Success value of the server's result byte; any other value is treated as failure by the
    /// routines.
    /// </summary>
    private const int RESULT_SUCCESS = 1;

    /// <summary>
    /// For each list the info request comes first, then the add-info request, because the second
    /// handler fills entries the first one created.
    /// </summary>
    private const int PROTOCOL_DAILY_QUEST_INFO = 2318;
    private const int PROTOCOL_DAILY_QUEST_ADD_INFO = 2320;
    private const int PROTOCOL_DAILY_QUEST_UPDATE = 2322;
    private const int PROTOCOL_WEEKLY_QUEST_INFO = 2324;
    private const int PROTOCOL_WEEKLY_QUEST_ADD_INFO = 2326;
    private const int PROTOCOL_WEEKLY_QUEST_UPDATE = 2328;
    /// <summary>
    /// Alerts pushed by the server; RegistAlert binds them to handlers that refetch the matching
    /// list.
    /// </summary>
    private const int ALERT_DAILY_QUEST_INIT = 2330;
    private const int ALERT_WEEKLY_QUEST_INIT = 2332;

    private const int ALERT_COUNT_OTHER_MISSION = 1;

    /// <summary>
    /// Values are matched against each mission's complete code from the database. Lotto_Premium is
    /// pinned to 10, so the last two members are 11 and 12.
    /// </summary>
    public enum eCompleteCode
    {
        Fishing = 0,
        Racing,
        Raid,
        JewelEnchant,
        TreasureEnter,
        RandomVsMode,
        TodayDailyQuestComplete,
        JewelCombine,
        Catch_Grade_five,
        Lotto_Premium = 10,
        Salvage_TreasureBox,
        WeeklyQuestComplete,
    }

	/// <summary>
	/// Alert handlers are registered only here, not in Init or Reset, so clearing state later keeps
	/// the server alerts bound.
	/// </summary>
	public SYSMgr_OtherMission()
	{
        Init();
        RegistAlert();
	}

    private DateTime _lastTimeDailyMissionRequest;
    private DateTime _lastTimeWeeklyMissionRequest;

    /// <summary>
    /// Both stay null until the first list responses arrive. The finders, code lists and update
    /// routines read Length directly, so they require both lists to have been fetched.
    /// </summary>
    private OtherMyMissionData[] _dailyMissionList;
    private OtherMyMissionData[] _weeklyMissionList;
    /// <summary>
    /// Codes of missions that became COMPLETE through local counting, held until the matching
    /// getter drains them.
    /// </summary>
    private List<int> _alertWeeklyList = new List<int>();
    private List<int> _alertDailyList = new List<int>();

    public void Init()
    {
        _dailyMissionList = null;
        _weeklyMissionList = null;
        _alertWeeklyList.Clear();
        _alertDailyList.Clear();
    }

    /// <summary>
    /// An array of the same size is kept together with its mission objects and their data. Any
    /// other size replaces it with fresh, empty missions; for example, with 7 entries in place, a
    /// call for 7 keeps them while a call for 6 or 8 rebuilds.
    /// </summary>
    private void CreateDailyMissionList(int count)
    {
        if (_dailyMissionList != null && _dailyMissionList.Length == count) return;

        _dailyMissionList = null;
        _dailyMissionList = new OtherMyMissionData[count];
        for (int i = 0; i < count; i++) { _dailyMissionList[i] = new OtherMyMissionData(); }
    }

    public void Reset()
    {
        _dailyMissionList = null;
        _weeklyMissionList = null;
        _alertWeeklyList.Clear();
        _alertDailyList.Clear();
    }

    private void RegistAlert()
    {
        NetworkManager.RegistAlertReqest(ALERT_DAILY_QUEST_INIT, AlertDailyInit);
        NetworkManager.RegistAlertReqest(ALERT_WEEKLY_QUEST_INIT, AlertWeeklyInit);
    }

    private void CreateWeeklyMissionList(int count)
    {
        if (_weeklyMissionList != null && _weeklyMissionList.Length == count) return;

        _weeklyMissionList = null;
        _weeklyMissionList = new OtherMyMissionData[count];
        for (int i = 0; i < count; i++) { _weeklyMissionList[i] = new OtherMyMissionData(); }
    }

    /// <summary>
    /// Returns and clears in one step, so each completed code is handed out once.
    /// </summary>
    public int[] GetAlertDailyMissionCodeList()
    {
        int[] returnList = _alertDailyList.ToArray();
        _alertDailyList.Clear();
        return returnList;
    }

    public int[] GetAlertWeeklyMissionCodeList()
    {
        int[] returnList = _alertWeeklyList.ToArray();
        _alertWeeklyList.Clear();
        return returnList;
    }

    /// <summary>
    /// Linear search returning the first mission with that code, or null when none matches; the
    /// reward routines then fail early through the verify check.
    /// </summary>
    public OtherMyMissionData FindDailyMyMission(int missionCode)
    {
        for (int i = 0, iMax = _dailyMissionList.Length; i < iMax; i++)
        {
            OtherMyMissionData mission = _dailyMissionList[i];
            if (!mission.IsEqualMission(missionCode)) continue;
            return mission;
        }

        return null;
    }

    public OtherMyMissionData FindWeeklyMyMission(int missionCode)
    {
        for (int i = 0, iMax = _weeklyMissionList.Length; i < iMax; i++)
        {
            OtherMyMissionData mission = _weeklyMissionList[i];
            if (!mission.IsEqualMission(missionCode)) continue;
            return mission;
        }

        return null;
    }

    public int[] GetDailyMissionCodeList()
    {
        return GetMissionCodeList(TYPE_DAILY);
    }

    public int[] GetWeeklyMissionCodeList()
    {
        return GetMissionCodeList(TYPE_WEEKLY);
    }

    /// <summary>
    /// Counting happens locally before any network traffic, so the lists already show the new
    /// progress while the updates are in flight.
    /// </summary>
    public IEnumerator UpdateMissionRoutine(eCompleteCode completeCode, int count = 1)
    {
        UpdateMission(completeCode, count);
        yield return StaticCoroutine.StartRoutine(RequestUpdateRoutine());
    }

    /// <summary>
    /// Passes only a filled mission (nonzero target) whose count has reached its target and whose
    /// reward is not yet claimed. A mission that is still DONE but has reached its count also
    /// passes.
    /// </summary>
    private bool IsVertifyMissionComplete(OtherMyMissionData info)
    {
        if (info == null || info.MaxCount == (short)0)
        {
            return false;
        }

        if (info.CurrentCount < info.MaxCount)
        {
            return false;
        }

        if (info.State == OtherMyMissionData.MissonComplete.REWARD)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The mission is marked REWARD before the server answers, so a repeated call for the same code
    /// fails the verify check instead of sending twice.
    /// </summary>
    public IEnumerator SendDailyRewardRoutine(int code, Action successAction, Action failAction)
    {
        OtherMyMissionData info = FindDailyMyMission(code);
        if (!IsVertifyMissionComplete(info))
        {
            if (failAction != null) { failAction(); }
            yield break;
        }

        // Captured before SendRewardComplete overwrites the state; only a mission that was
        // COMPLETE gets its reward mailed.
        bool rewardMail = info.State == OtherMyMissionData.MissonComplete.COMPLETE;
        info.SendRewardComplete();

        using (RequestAsync reqAsync = RequestDailyQuestUpdate(info))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == RESULT_SUCCESS)
            {
                if (rewardMail)
                {
                    // Mail registration is started without being awaited, so successAction runs
                    // while it may still be in progress.
                    StaticCoroutine.StartRoutine(GameMgr.Instance.Mail.RegistItemMail(
                                                        DefineEnum.eRegistItemType.DAILYMISSION,
                                                        info.RewardCode, info.RewardCount));
                }
            }
            else
            {
                // The local state already says REWARD, so on failure the whole daily list is
                // fetched again to restore the server's view before failAction runs.
                yield return StaticCoroutine.StartRoutine(RequestDailyMissionInfoRoutine());
                if (failAction != null) { failAction(); }
                yield break;
            }
        }
        if (successAction != null) { successAction(); }

    }

    public IEnumerator SendWeeklyRewardRoutine(int code, Action successAction, Action failAction)
    {
        OtherMyMissionData info = FindWeeklyMyMission(code);
        if (!IsVertifyMissionComplete(info))
        {
            if (failAction != null) { failAction(); }
            yield break;
        }

        bool rewardMail = info.State == OtherMyMissionData.MissonComplete.COMPLETE;
        info.SendRewardComplete();

        using (RequestAsync reqAsync = RequestWeeklyQuestUpdate(info))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == RESULT_SUCCESS)
            {
                if (rewardMail)
                {
                    StaticCoroutine.StartRoutine(GameMgr.Instance.Mail.RegistItemMail(
                                                        DefineEnum.eRegistItemType.WEEKLYMISSION, 
                                                        info.RewardCode, info.RewardCount));
                }
            }
            else
            {
                yield return StaticCoroutine.StartRoutine(RequestWeeklyMissionInfoRoutine());
                if (failAction != null) { failAction(); }
                yield break;
            }
        }

        if (successAction != null) { successAction(); }
    }

    /// <summary>
    /// Sends one request per flagged mission, daily first and then weekly, waiting for each reply
    /// before the next. A failed request leaves IsUpdate set, so the next run sends that mission
    /// again.
    /// </summary>
    private IEnumerator RequestUpdateRoutine()
    {
        for (int i = 0, imax = _dailyMissionList.Length; i < imax; i++)
        {
            OtherMyMissionData info = _dailyMissionList[i];
            if (info.IsUpdate)
            {
                using (RequestAsync reqAsync = RequestDailyQuestUpdate(info))
                {
                    yield return NetworkManager.WaitRequest(reqAsync);
                    int reqResult = reqAsync.GetResult();
                    if (reqResult == RESULT_SUCCESS)
                    {
                        info.UpdateComplete();
                    }
                }
            }
        }

        for (int i = 0, imax = _weeklyMissionList.Length; i < imax; i++)
        {
            OtherMyMissionData info = _weeklyMissionList[i];
            if (info.IsUpdate)
            {
                using (RequestAsync reqAsync = RequestWeeklyQuestUpdate(info))
                {
                    yield return NetworkManager.WaitRequest(reqAsync);
                    int reqResult = reqAsync.GetResult();
                    if (reqResult == RESULT_SUCCESS)
                    {
                        info.UpdateComplete();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The add-info request must follow the list request, because its handler sizes the list to
    /// count + 1 and fills targets and rewards in. Each handler fills the list or shows an error
    /// popup itself, so the results are only read here.
    /// </summary>
    public IEnumerator RequestDailyMissionInfoRoutine()
    {
        using (RequestAsync reqAsync = RequestDailyQuestList())
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            if (reqResult == RESULT_SUCCESS)
            {
            }
        }
        using (RequestAsync reqAsync = RequestDailyQuestAddInfo())
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == RESULT_SUCCESS)
            {
            }
        }

    }

    public IEnumerator RequestWeeklyMissionInfoRoutine()
    {
        using (RequestAsync reqAsync = RequestWeeklyQuestList())
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            if (reqResult == RESULT_SUCCESS)
            {
            }
        }

        using (RequestAsync reqAsync = RequestWeeklyQuestAddInfoList())
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == RESULT_SUCCESS)
            {
            }
        }
    }

    /// <summary>
    /// The daily pass runs first, so the aggregate progress it generates also reaches the weekly
    /// list.
    /// </summary>
    private void UpdateMission(eCompleteCode completeCode, int count)
    {
        UpdateDailyMission(completeCode, count);
        UpdateWeeklyMission(completeCode, count);
    }

    private void UpdateDailyMission(eCompleteCode completeCode, int count)
    {
        int completeCount = 0;
        for (int i = 0, imax = _dailyMissionList.Length; i < imax; i++)
        {
            OtherMyMissionData mission = _dailyMissionList[i];
            // Only DONE missions are counted, so a mission adds to completeCount once; after it
            // becomes COMPLETE it is skipped.
            if (mission.State != OtherMyMissionData.MissonComplete.DONE) continue;
            if (!mission.UpdateMissionData((int)completeCode, (short)count)) continue;
            if (mission.State != OtherMyMissionData.MissonComplete.COMPLETE) continue;
            completeCount++;
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.OTHER_MISSION, ALERT_COUNT_OTHER_MISSION);
            Debug.Log("Complete" + Myutility.ConvetIntCodeToStrCode(mission.Code));
            _alertDailyList.Add(mission.Code);
        }

        if (completeCount > 0)
        {
            // Feeds the number just completed back through both lists as TodayDailyQuestComplete.
            // Example: finishing 2 daily missions in one call adds 2 to each DONE mission, daily
            // or weekly, with that complete code. Any mission that completes starts another round
            // with its own count, and the rounds stop once nothing new completes.
            UpdateMission(eCompleteCode.TodayDailyQuestComplete, completeCount);
        }
    }
    private void UpdateWeeklyMission(eCompleteCode completeCode, int count)
    {
        int completeCount = 0;
        for (int i = 0, imax = _weeklyMissionList.Length; i < imax; i++)
        {
            OtherMyMissionData mission = _weeklyMissionList[i];
            if (mission.State != OtherMyMissionData.MissonComplete.DONE) continue;
            if (!mission.UpdateMissionData((int)completeCode, (short)count)) continue;
            if (mission.State != OtherMyMissionData.MissonComplete.COMPLETE) continue;
            completeCount++;
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.OTHER_MISSION, ALERT_COUNT_OTHER_MISSION);
            Debug.Log("Complete" + Myutility.ConvetIntCodeToStrCode(mission.Code));
            _alertWeeklyList.Add(mission.Code);
        }

        if(completeCount > 0)
        {
            // Weekly completions cascade only within the weekly list, as WeeklyQuestComplete.
            UpdateWeeklyMission(eCompleteCode.WeeklyQuestComplete, completeCount);
        }
    }

    /// <summary>
    /// Skips slots still lacking a code or target, so callers see only filled missions.
    /// </summary>
    private int[] GetMissionCodeList(int type)
    {
        OtherMyMissionData[] missionList = (type == TYPE_DAILY) ? _dailyMissionList : _weeklyMissionList;
        List<int> missionCodeList = new List<int>();
        
        for(int i=0,iMax = missionList.Length ; i < iMax; i++)
        {
            OtherMyMissionData mission = missionList[i];
            if (mission.Code == 0 || mission.MaxCount == 0) { continue; }
            missionCodeList.Add(mission.Code);
        }

        int[] returnList = missionCodeList.ToArray();
        missionCodeList.Clear();
        missionCodeList = null;
        return returnList;
    }

    /// <summary>
    /// Counts the same filled entries that GetMissionCodeList returns; the add-info handlers use
    /// this count as the aggregate mission's target.
    /// </summary>
    private int GetCountMission(int type)
    {
        OtherMyMissionData[] missionList = (type == TYPE_DAILY) ? _dailyMissionList : _weeklyMissionList;
        int count = 0;
        for (int i = 0, iMax = missionList.Length; i < iMax; i++)
        {
            OtherMyMissionData mission = missionList[i];

            if (mission.Code == 0 || mission.MaxCount == 0)
            {
                continue;
            }

            count++;
        }

        return count;
    }

    private int GetCompleteCode(int missionCode)
    {
        LoadAllDataScript dbs = GameMgr.Instance.Database;
        OtherMissionBaseData missionInfo = dbs.FindData<OtherMissionBaseData>(missionCode);
        // -1 equals no eCompleteCode value, so a mission missing from the database never advances.
        if (missionInfo == null) { return -1; }
        return missionInfo.GetAttribute(OtherMissionBaseData.eInt.CompleteCode);
    }

    /// <summary>
    /// Runs one TreasureEnter update through the given MonoBehaviour, with log lines around it.
    /// </summary>
    public IEnumerator NetTest(MonoBehaviour mono)
    {
        Debug.Log("--------NetTestStart----------");
        yield return mono.StartCoroutine(UpdateMissionRoutine(eCompleteCode.TreasureEnter, 1));
        Debug.Log("--------NetTestEnd----------");
    }

    /// <summary>
    /// The request carries only the header; ResponseDailyQuestList parses the reply when it
    /// arrives.
    /// </summary>
    public RequestAsync RequestDailyQuestList()
    {
        int protocol = PROTOCOL_DAILY_QUEST_INFO;
        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocol, reqID, CMsg.GetMsg(), ResponseDailyQuestList);
    }

    /// <summary>
    /// Reads the result byte, then on success a short count followed by that many code, count and
    /// state records. On failure it shows a system error popup with the protocol number in hex.
    /// </summary>
    private int ResponseDailyQuestList()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        if (result == RESULT_SUCCESS)
        {
            short count = CMsg.ReadShort();
            CreateDailyMissionList(count);
            for (int i = 0; i < count; i++)
            {
                _dailyMissionList[i].MissionDataUnPack();
                // The complete code comes from the database rather than the message, and it must
                // be set before UpdateMissionData can match this mission.
                _dailyMissionList[i].SetCompleteCode(GetCompleteCode(_dailyMissionList[i].Code));
            }
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup(string.Format("Code:0x{0:X}\nresult:{1}", PROTOCOL_DAILY_QUEST_INFO, result));
        }

        return result;
    }

    public RequestAsync RequestDailyQuestAddInfo()
    {
        int protocol = PROTOCOL_DAILY_QUEST_ADD_INFO;
        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocol, reqID, CMsg.GetMsg(), ResponseDailyQuestAddInfo);
    }

    private int ResponseDailyQuestAddInfo()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        if (result == RESULT_SUCCESS)
        {
            short count = CMsg.ReadShort();

            // Makes one slot beyond count. The first count entries read a target and a reward, and
            // the last entry reads only a reward while its target is computed locally.
            CreateDailyMissionList(count + 1);

            for (int i = 0; i < count; i++)
            {
                _dailyMissionList[i].NormalMissionExDataUnPack();
            }
            // The count runs before this entry's own target is assigned. Example: 6 filled
            // missions and a freshly built trailing slot with target 0 give a target of 6.
            _dailyMissionList[count].CompleteMissionExDataUnPack(GetCountMission(TYPE_DAILY));
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup(string.Format("Code:0x{0:X}\nresult:{1}", PROTOCOL_DAILY_QUEST_ADD_INFO, result));
        }
        return result;
    }

    public RequestAsync RequestDailyQuestUpdate(OtherMyMissionData mission)
    {
        int protocol = PROTOCOL_DAILY_QUEST_UPDATE;
        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, reqID);

        // Written between PushStart and PushStop so the mission's code, count and state form the
        // request body.
        mission.MissionDataPack();
        
        CMsg.PushStop();
        return RequestAsync.SendAsync(SeverType.GAME, protocol, reqID, CMsg.GetMsg(), ResponseDailyQuestUpdate);
    }

    /// <summary>
    /// Every result, success or not, is returned unchanged for the calling routine to compare.
    /// </summary>
    private int ResponseDailyQuestUpdate()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        switch (result)
        {
            case RESULT_SUCCESS:
            default:
                break;
        }

        return result;
    }

    public RequestAsync RequestWeeklyQuestList()
    {
        int protocol = PROTOCOL_WEEKLY_QUEST_INFO;
        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocol, reqID, CMsg.GetMsg(), ResponseWeeklyQuestList);
    }

    /// <summary>
    /// Same layout as the daily list response, filling the weekly list instead.
    /// </summary>
    private int ResponseWeeklyQuestList()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        if (result == RESULT_SUCCESS)
        {
            short count = CMsg.ReadShort();
            CreateWeeklyMissionList(count);
            for (int i = 0; i < count; i++)
            {
                _weeklyMissionList[i].MissionDataUnPack();
                _weeklyMissionList[i].SetCompleteCode(GetCompleteCode(_weeklyMissionList[i].Code));
            }
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup(string.Format("Code:0x{0:X}\nresult:{1}", PROTOCOL_WEEKLY_QUEST_INFO, result));
        }
        return result;
    }

    public RequestAsync RequestWeeklyQuestAddInfoList()
    {
        int protocol = PROTOCOL_WEEKLY_QUEST_ADD_INFO;
        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocol, reqID, CMsg.GetMsg(), ResponseWeeklyQuestAddInfoList);
    }

    private int ResponseWeeklyQuestAddInfoList()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        if (result == RESULT_SUCCESS)
        {
            short count = CMsg.ReadShort();

            // Same count + 1 layout as the daily add-info response; the trailing weekly entry's
            // target is the number of filled weekly entries.
            CreateWeeklyMissionList(count + 1);

            for (int i = 0; i < count; i++)
            {
                _weeklyMissionList[i].NormalMissionExDataUnPack();
            }
            _weeklyMissionList[count].CompleteMissionExDataUnPack(GetCountMission(TYPE_WEEKLY));
        }
        else
        {
            GameMgr.Instance.AlertSystemErrorPopup(string.Format("Code:0x{0:X}\nresult:{1}", PROTOCOL_WEEKLY_QUEST_ADD_INFO, result));
        }
        return result;
    }

    public RequestAsync RequestWeeklyQuestUpdate(OtherMyMissionData mission)
    {
        int protocol = PROTOCOL_WEEKLY_QUEST_UPDATE;
        int reqID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, reqID);

        mission.MissionDataPack();

        CMsg.PushStop();
        return RequestAsync.SendAsync(SeverType.GAME, protocol, reqID, CMsg.GetMsg(), ResponseWeeklyQuestUpdate);
    }

    private int ResponseWeeklyQuestUpdate()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();

        switch (result)
        {
            case RESULT_SUCCESS:
            default:
                break;
        }

        return result;
    }

    /******************************
     알림 처리
    *******************************/
    private int AlertDailyInit()
    {
        // Starts the refetch without waiting and reports success at once, so the alert is
        // acknowledged before the new list arrives.
        UnityEngine.Debug.Log("AlertDailyInit");
        StaticCoroutine.StartRoutine(RequestDailyMissionInfoRoutine());
        return RESULT_SUCCESS;
    }

    private int AlertWeeklyInit()
    {
        UnityEngine.Debug.Log("AlertWeeklyInit");
        StaticCoroutine.StartRoutine(RequestWeeklyMissionInfoRoutine());
        return RESULT_SUCCESS;
    }
}
