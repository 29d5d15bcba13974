/*
 * Drives the main quest chain and the achievement list for the fishing scene: it loads both from
 * the game server, marks each quest's target (an NPC, a spawned object or a fishing step) on the
 * map, and plays the quest dialogue views. Play starts at DoQuest, which picks a step from
 * currentQuestState. TALK plays the intro lines, and a popup whose accept button calls AcceptQuest
 * moves the quest to DOING. Gameplay reports come through ReciveMissionCompleteCode and raise
 * completion counts, which leads to QuestComplete, then the reward routine, then DoNextQuest.
 * Every change to the quest or an achievement is packed and sent back to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SYSMgr_Mission : MonoBehaviour
{
    private const char token_page = '/';

    /// <summary>
    /// Compared with the finished quest code in SendCompesationRoutine to decide whether
    /// IAnalyze.CompleteMission is reported.
    /// </summary>
    private readonly int FREEMYCARD_MISSIONCODE = Myutility.ConvertStrCodeToIntCode("HA003");

    // 퀘스트 상태
    public enum QuestState
    {
        TALK = 0,
        DOING,
        COMPLETE,
        END,
    }

    // 대화 상태
    public enum TALKSTATE
    {
        QUEST = 0,
        ACCEPT,
        NONE,
        COMPLETE,
    }

    private enum eMISSIONTYPE
    {
        QUEST = 0,
        ARCHIEVE,
    }
    public TALKSTATE m_currentTalkState
    {
        get; private set;
    }

    public QuestState currentQuestState
    {
        get; private set;
    }

    /// <summary>
    /// The one active main quest. ResponseQuestList and DoNextQuest replace or re-target it, and
    /// RequestQuestUpdate serializes it.
    /// </summary>
    [SerializeField] private MyMissionData m_mainQuest = new MyMissionData();
    /// <summary>
    /// Achievements sorted by ascending code after a list load. AddAchievement inserts a follow-up
    /// right after its predecessor instead of sorting again.
    /// </summary>
    private List<MyMissionData> m_achieveData = new List<MyMissionData>();

    // 퀘스트 대화
    private int m_currentQ;
    /// <summary>
    /// Talk codes of the current quest's intro dialogue, built by LoadQuestTalkData. m_currentQ
    /// indexes into it.
    /// </summary>
    private List<int> m_questTalk = new List<int>();

    /// <summary>
    /// Reused buffer for GetListIndexHaveAchievement, so each call clears it before filling it.
    /// </summary>
    private List<int> result = new List<int>();

    /// <summary>
    /// Fish sub code the player must catch, set while a fishing-point target is marked and reset to
    /// 0 when it is released.
    /// </summary>
    private int m_questFishcode;

    // 퀘스트 생성 오브젝트
    private Dictionary<int/* Subcode */, MissionObjectScript> m_missionObjects = new Dictionary<int, MissionObjectScript>();

    [SerializeField] private UI2_QuestCompleteViewController m_questCompleteController;
    [SerializeField] private UI2_AchievementCompleteViewController m_achivementCompleteController;
    [SerializeField] private UI2_QuestTalkViewController m_questTalkController;

    public int QuestFishCode
    {
        get
        {
            return m_questFishcode;
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine. This one only calls Init and then ends.
    /// </summary>
    public IEnumerator Start()
    {
        Init();

        yield break;
    }

    /// <summary>
    /// The views are initialized before Reset so the manager starts with closed views and empty
    /// quest data.
    /// </summary>
    public void Init()
    {
        m_questCompleteController.Init();
        m_achivementCompleteController.Init();
        m_questTalkController.Init();

        Reset();
    }

    /// <summary>
    /// Leaves the quest in END and the talk state in NONE. Server data must be loaded again through
    /// RequestQuestList and RequestAchieveList before these fields mean anything.
    /// </summary>
    public void Reset()
    {
        m_achieveData.Clear();

        // 퀘스트 대화 번호
        m_currentQ = 0;
        // 퀘스트 진행 상태
        currentQuestState = QuestState.END;
        m_currentTalkState = TALKSTATE.NONE;
        m_mainQuest.Reset();
        m_missionObjects.Clear();
        m_questFishcode = 0;

        m_questTalk.Clear();
        result.Clear();
    }

    /// <summary>
    /// Reports whether any of the three quest-related views is open, checking the complete view,
    /// then the achievement view, then the talk view.
    /// </summary>
    public bool IsShow()
    {
        if (m_questCompleteController.IsShow() == true)
        {
            return true;
        }
        if (m_achivementCompleteController.IsShow() == true)
        {
            return true;
        }
        if (m_questTalkController.IsShow() == true)
        {
            return true;
        }
        return false;
    }

    public int GetCurrentQuestProcess()
    {
        return m_mainQuest.CurrentCompleteCount;
    }

    public int GetCurrentMainQuestCode()
    {
        return m_mainQuest.GetCode();
    }

    /// <summary>
    /// Needs a loaded talk list. m_currentQ is kept within range by LoadQuestTalkData and
    /// NextQuestTalk.
    /// </summary>
    public int GetCurrentTalkCode()
    {
        return m_questTalk[m_currentQ];
    }

    public int GetCurrentRecommendTaste()
    {
        return m_mainQuest.RecommendTaste;
    }

    public int GetCurrentRecommendUseItemCode()
    {
        return m_mainQuest.RecommendUseItemCode;
    }

    /// <summary>
    /// Returns the positions 0 to Count-1 and not the codes. For example, three achievements give
    /// [0, 1, 2], which callers pass to GetMyAchieveDataByIndex.
    /// </summary>
    public int[] GetListIndexHaveAchievement()
    {
        // 업적 개수만 알려줌
        result.Clear();

        int achieveCount = m_achieveData.Count;
        for (int i = 0; i < achieveCount; i++)
        {
            result.Add(i);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Counts the entries whose Complete value is anything other than DONE.
    /// </summary>
    public int GetCountCompleteAchievement()
    {
        int result = 0;

        int achieveCount = m_achieveData.Count;
        for (int i = 0; i < achieveCount; i++)
        {
            if (m_achieveData[i].Complete != MyMissionData.MissonComplete.DONE)
            {
                result += 1;
            }
        }

        return result;
    }

    public MyMissionData GetMyAchieveDataByIndex(int index)
    {
        return m_achieveData[index];
    }


    // 의뢰를 정상 제출시.
    public void SetQuest(int questCode)
    {
        m_mainQuest.SetMission(questCode);
        currentQuestState = QuestState.TALK;
    }

    // 퀘스트 NPC 말걸때
    public void StartQuest(int questCode)
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        QuestSettingByCompleteMainCode(questCode, false);

        LoadQuestTalkData(questCode);
        m_currentTalkState = TALKSTATE.QUEST;

        m_questTalkController.ShowView(gameObject, GetCurrentTalkCode());
    }

    // 업적 추가
    private IEnumerator AddAchievement(int achieveCode, int index)
    {
        MyMissionData temp = new MyMissionData().Init(achieveCode, 0, MyMissionData.MissonComplete.DONE);
        m_achieveData.Insert(index + 1, temp);


        using (RequestAsync reqAsync = RequestAchieveAdd(m_achieveData[index + 1]))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult != (int)NetworkManager.eResult.SUCCESS)
            {

            }

        }
    }

    /// <summary>
    /// Builds the talk codes from start to end inclusive, stepping by the sub code gap. For
    /// example, start 100, end 300 and gap 100 give [100, 200, 300]. If start is greater than end
    /// the list stays empty.
    /// </summary>
    public void LoadQuestTalkData(int questCode)
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);

        // 대화 시작
        int talkStart = missionData.GetAttribute(MissionData.eInt.QuestTalkStartCode);
        // 대화 끝
        int talkEnd = missionData.GetAttribute(MissionData.eInt.QuestTalkEndCode);
        // 서브코드 다음 간격
        int gap = Myutility.NextSubCode();


        m_questTalk.Clear();
        for (int i = talkStart; i <= talkEnd; i += gap)
        {
            // 리스트 추가            
            m_questTalk.Add(i);
        }

        m_currentQ = 0;
    }

    /// <summary>
    /// Acts on the talk state that is current when a line finishes. In QUEST it moves to the next
    /// line, and after the last line it closes the view and shows the objective popup. In ACCEPT it
    /// closes the view and returns to NONE. In COMPLETE it closes the view and opens the quest
    /// complete view.
    /// </summary>
    private void TalkComplete()
    {
        if (m_currentTalkState == TALKSTATE.QUEST)
        {
            // NextQuestTalk moves to the next line, or wraps to 0 and returns false once every
            // line has been shown.
            bool result = NextQuestTalk();
            if (result == false)
            {
                m_questTalkController.Hide();
                EndTalk();
                ShowQuestAlertPopup(GetCurrentMainQuestCode());
            }
            else
            {
                m_questTalkController.ShowView(gameObject, GetCurrentTalkCode());
            }
        }
        if (m_currentTalkState == TALKSTATE.ACCEPT)
        {
            m_questTalkController.Hide();
            m_currentTalkState = TALKSTATE.NONE;
            EndTalk();
        }
        if (m_currentTalkState == TALKSTATE.COMPLETE)
        {
            m_questTalkController.Hide();
            EndTalk();
            m_questCompleteController.ShowView(gameObject, GetCurrentMainQuestCode());
        }
    }

    /// <summary>
    /// Pays out the current main quest's reward in a coroutine. That routine ends by moving on to
    /// the next quest.
    /// </summary>
    private void Done()
    {
        StartCoroutine(SendCompesationRoutine(GetCurrentMainQuestCode()));
    }

    private void EndLicenceEvent()
    {

    }


    // 일정 퀘스트 종료 퀘스트 진행 확인 팝업 출력.
    public void ShowQuestAlertPopup(int questCode)
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        int titleTextCode = missionData.GetAttribute(MissionData.eInt.TitleTextCode); // 달성 조건
        TextData titleTextData = GameMgr.Instance.Database.FindData<TextData>(titleTextCode);

        
        // 목표
        int objectTextCode = missionData.GetAttribute(MissionData.eInt.ObjectTextCode);
        TextData objTxtData = GameMgr.Instance.Database.FindData<TextData>(objectTextCode);//미션 목표 텍스트

        string popupContext = string.Format("{0}\n\n{1}",
                                titleTextData.GetAttribute(TextData.eStr.Text1),
                                objTxtData.GetAttribute(TextData.eStr.Text1));
        // The fourth CreatePopup argument is true only for quest codes up to and including
        // 11200060.
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)DefineEnum.eLocalTextCode.QUEST_OBJECTIVE_TITLE), popupContext, AcceptQuest, questCode <= 11200060 ? true : false, 0);
    }

    /// <summary>
    /// Example with three lines: m_currentQ goes from 2 to 3, which equals Count, so it is set back
    /// to 0 and the method returns false.
    /// </summary>
    public bool NextQuestTalk()
    {
        m_currentQ++;
        if (m_currentQ == m_questTalk.Count)
        {
            m_currentQ = 0;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only quests whose completion code has main index 3 or 4, main index 2 with sub index 5, or
    /// main index 9 with sub index 0 play a success dialogue. All others hand off to the fishing
    /// scene's quest event.
    /// </summary>
    private void QuestComplete(int questCode)
    {
        currentQuestState = QuestState.COMPLETE;

        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        int completeMainCode = missionData.GetAttribute(MissionData.eInt.CompleteMainCode);
        int maincode = Myutility.GetMainCodeIndexByCode(completeMainCode);
        int subcode = Myutility.GetSubCodeIndexByCode(completeMainCode);

        // 완료시 대화가 필요한 조건
        if (maincode == 3 || maincode == 4)
        {
            SucessTalk();
        }
        else if(maincode == 2 && subcode == 5)
        {
            SucessTalk();
        }
        else if(maincode == 9 && subcode == 0)
        {
            SucessTalk();
        }
        else
        {
            FishingSceneController.Instance.RegistQuestEvent();
        }
    }

    /// <summary>
    /// Releases the quest's map targets and plays the success line in COMPLETE talk state. The
    /// following TalkComplete opens the reward view.
    /// </summary>
    public void SucessTalk()
    {
        int questCode = GetCurrentMainQuestCode();

        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        int questSuccessTalk = missionData.GetAttribute(MissionData.eInt.QuestSuccessTalk);

        QuestSettingByCompleteMainCode(questCode, true);

        m_currentTalkState = TALKSTATE.COMPLETE;
        m_questTalkController.ShowView(gameObject, questSuccessTalk);
    }

    /// <summary>
    /// A NextQuestCode of 0 ends the chain and leaves the finished quest in place. Otherwise the
    /// next quest is stored in TALK state and sent to the server, and it starts at once only while
    /// the user is in the FISHING state.
    /// </summary>
    public void DoNextQuest()
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(m_mainQuest.GetCode());
        int nextQuestCode = missionData.GetAttribute(MissionData.eInt.NextQuestCode);

        if(nextQuestCode == 0) return;

        m_mainQuest.SetMission(nextQuestCode);
        currentQuestState = QuestState.TALK;

        GameMgr.Instance.RequestWait(null, RequestQuestUpdate());

        if(GameMgr.Instance.state != DefineEnum.eUserState.FISHING)
            return;

        DoQuest(FishingSceneController.Instance.StageCode);
    }


    // 업적 보상 후에 다음 업적 여부 확인
    private int NextAchievement(int achieveIndex)
    {
        var achievementData = GameMgr.Instance.Database.FindData<AchievementData>(m_achieveData[achieveIndex].GetCode());
        int result = achievementData.GetAttribute(AchievementData.eInt.NextCode);

        return result;
    }

    public void EndTalk()
    {
        FishingSceneController.Instance.ChangeCameraTargetPlayerFromQuestNpc();
    }

    /// <summary>
    /// Resets the talk state, then acts only when the given map matches the quest's stage, so a
    /// quest never starts on the wrong map. Quest 11203030 always returns before any lookup.
    /// </summary>
    public void DoQuest(int p_mapCode)
    {
        int questCode = GetCurrentMainQuestCode();
        m_currentTalkState = TALKSTATE.NONE;
        
        if (questCode == 11203030) return;
        
        MissionData data = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        if(p_mapCode != data.GetAttribute(MissionData.eInt.StageCode))
            return;

        switch (currentQuestState)
        {
            // TALK starts the intro dialogue. DOING restores the map targets, for example after
            // the stage reloads.
            case QuestState.TALK:
                //  로딩 맵코드 포함하도록 함. 로딩충돌방지.
                StartQuest(questCode);
                break;
            case QuestState.DOING:
                QuestSettingByCompleteMainCode(questCode, false);
                break;
            // COMPLETE restores the targets first because QuestComplete may release them again
            // through SucessTalk.
            case QuestState.COMPLETE:
                QuestSettingByCompleteMainCode(questCode, false);
                QuestComplete(questCode);
                break;
            // END means the previous reward was paid, so the chain moves on. DoNextQuest sets TALK
            // and calls this method again when the player is fishing.
            case QuestState.END:
                DoNextQuest();
                break;
        }
    }

    /// <summary>
    /// Chooses the target kind from the main index of the completion code. 3 is an NPC, 4 is a
    /// spawned object, 0 and 17 are a fishing step, and 2 and any other value add no marker.
    /// isRelease removes the target instead of placing it.
    /// </summary>
    public void QuestSettingByCompleteMainCode(int questCode, bool isRelease)
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        int completeMainCode = missionData.GetAttribute(MissionData.eInt.CompleteMainCode);
        int maincode = Myutility.GetMainCodeIndexByCode(completeMainCode);

        switch (maincode)
        {
            case 3:
                // Npc 대화
                SetMissionNpc(questCode, isRelease);
                break;
            case 4:
                // 특정오브젝트 서치
                SetMissionObject(questCode, isRelease);
                break;
            case 0:
            case 17:
                SetMissionFishingPoint(questCode, isRelease);
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// The NPC is looked up by the complete sub code. Placing a target gives it a yellow question
    /// mark and a map marker keyed by the mission's Code attribute, and releasing it removes the
    /// marker keyed by questCode.
    /// </summary>
    private void SetMissionNpc(int questCode, bool isRelease)
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        int completeSubCode = missionData.GetAttribute(MissionData.eInt.CompleteSubCode);
        NpcScript npc = NpcScript.GetNpcScript(completeSubCode);

        if (isRelease == false)
        {
            Vector3 targetPos = npc.GetPosition();
            GameMgr.Instance.MapIndicate.AddIndicate(missionData.GetAttribute(MissionData.eInt.Code), MapIndicate.type.QUEST, targetPos);
            npc.Init(NpcScript.eQuestMark.QUESTION_YELLOW);
        }
        else
        {
            GameMgr.Instance.MapIndicate.RemoveIndicate(questCode, MapIndicate.type.QUEST);
            npc.Release();
        }
    }

    /// <summary>
    /// The object's stored coordinates are scaled by 0.01 and y is fixed at 0. For example, X =
    /// 1250 and Z = -300 place it at (12.5, 0, -3).
    /// </summary>
    private void SetMissionObject(int questCode, bool isRelease)
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);
        int completeSubCode = missionData.GetAttribute(MissionData.eInt.CompleteSubCode);
        ObjectPositionData objPosData = GameMgr.Instance.Database.FindData<ObjectPositionData>(completeSubCode);

        if (isRelease == false)
        {
            Vector3 vecPos = new Vector3();
            vecPos.x = (float)(objPosData.GetAttribute(ObjectPositionData.eInt.X) * 0.01f);
            vecPos.y = 0;
            vecPos.z = (float)(objPosData.GetAttribute(ObjectPositionData.eInt.Z) * 0.01f);

            int objCode = objPosData.GetAttribute(ObjectPositionData.eInt.QuestObjectCode);
            ObjectResourceData objResData = GameMgr.Instance.Database.FindData<ObjectResourceData>(objCode);
            // The prefab path pads the first resource number to three digits. For example, first 7
            // and second 2 load "HG-QuestObject/HG-007_2".
            GameObject clone = UnityEngine.Object.Instantiate(Resources.Load(string.Format("HG-QuestObject/HG-{0}_{1}",
                                                                                objResData.GetAttribute(ObjectResourceData.eShort.Obj_First).ToString("D3"),
                                                                                        objResData.GetAttribute(ObjectResourceData.eShort.Obj_Second).ToString()))
                            as GameObject, vecPos, Quaternion.identity) as GameObject;

            MissionObjectScript missionObject = Myutility.SafeAddComponent<MissionObjectScript>(clone);
            // Dictionary.Add throws on a key that is already present, so one sub code can be
            // spawned again only after it has been released.
            m_missionObjects.Add(completeSubCode, missionObject);

            missionObject.Init(completeSubCode, vecPos);
            GameMgr.Instance.MapIndicate.AddIndicate(missionData.GetAttribute(MissionData.eInt.Code), MapIndicate.type.QUEST, vecPos);
        }
        else
        {
            // A release without a prior spawn still clears the map marker, because only the object
            // removal is guarded.
            if (m_missionObjects.ContainsKey(completeSubCode))
            {
                m_missionObjects[completeSubCode].Release();
                m_missionObjects.Remove(completeSubCode);
            }

            GameMgr.Instance.MapIndicate.RemoveIndicate(missionData.GetAttribute(MissionData.eInt.Code), MapIndicate.type.QUEST);
        }
    }

    /// <summary>
    /// Releases every spawned quest object before clearing the dictionary, so none are left behind
    /// without a key.
    /// </summary>
    private void ClearMissionObject()
    {
        foreach (KeyValuePair<int, MissionObjectScript> pair in m_missionObjects)
        {
            pair.Value.Release();
        }

        m_missionObjects.Clear();
    }

    /// <summary>
    /// Searches the current stage's five steps, ten fish slots each, for the step that holds the
    /// target fish, and takes its Parts value as the step index. If no slot matches, stepIndex
    /// stays 0 and the marker goes on step 0.
    /// </summary>
    private void SetMissionFishingPoint(int questCode, bool isRelease)
    {
        LoadAllDataScript database = GameMgr.Instance.Database;
        MissionData missionData = database.FindData<MissionData>(questCode);

        int cocpmpleteSubCode = missionData.GetAttribute(MissionData.eInt.CompleteSubCode);

        MapData mapData = database.FindData<MapData>(GameMgr.Instance.StageCode);

        bool boolReturn = false;
        int stepIndex = 0;
        for (int i = 0; i < 5; i++)
        {
            StepData stepData = database.FindData<StepData>(mapData.GetAttribute((MapData.eInt)((int)MapData.eInt.Step1 + i)));

            for (int j = 0; j < 10; j++)
            {
                int subcode = stepData.GetAttribute((StepData.eInt)((int)StepData.eInt.Fish1 + j));
                if (subcode == cocpmpleteSubCode)
                {
                    boolReturn = true;
                    break;
                }
            }
            if (boolReturn)
            {
                stepIndex = stepData.GetAttribute(StepData.eShort.Parts);
                break;
            }
        }

        if (isRelease == false)
        {
            Vector3 lineTargetPos = FishingSceneController.Instance.GetStepPosition(stepIndex);

            GameMgr.Instance.MapIndicate.AddIndicate(stepIndex, MapIndicate.type.FISHPOS, lineTargetPos);

            m_questFishcode = cocpmpleteSubCode;
        }
        else
        {
            GameMgr.Instance.MapIndicate.RemoveIndicate(stepIndex, MapIndicate.type.FISHPOS);

            m_questFishcode = 0;
        }
    }

    // 퀘수수수수락
    public void AcceptQuest()
    {
        currentQuestState = QuestState.DOING;

        MissionData missionData =GameMgr.Instance.Database.FindData<MissionData>(GetCurrentMainQuestCode());
        int acceptTalk = missionData.GetAttribute(MissionData.eInt.QuestAcceptTalk);

        m_currentTalkState = TALKSTATE.ACCEPT;
        m_questTalkController.ShowView(gameObject, acceptTalk);

        GameMgr.Instance.RequestWait(null, RequestQuestUpdate());
    }

    public void RejectQuest()
    {

    }

    // 일반 유효확인
    public IEnumerator ReciveMissionCompleteCode(int maincode, int subcode = 0)
    {
        if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.SINGLE)
        {
            yield return StartCoroutine(MissionCheckRoutine(maincode, subcode));

        }

        if (GameMgr.Instance.Tutorial.IsTutorial)
        {
            yield break;
        }

        yield return StartCoroutine(AchievementCheckRoutine(maincode, subcode, m_achieveData));
    }

    /// <summary>
    /// Goes on only when the quest's Complete value is 0 and both codes match. Each match raises
    /// the count and saves it, and QuestComplete runs once PlusCompleteCount returns true.
    /// </summary>
    private IEnumerator MissionCheckRoutine(int mainCode, int subCode)
    {

        MyMissionData mission = m_mainQuest;

        // 퀘스트가 완성되지 않은 상태일 경우
        if (mission.Complete != 0)
        {
            yield break;
        }

        // 완료 퀘스트 확인 - 메인 코드
        int completeMainCode = mission.CompleteMainCode;
        if (!ReciveCompleteMainCodeCheckRoutine(completeMainCode, mainCode))
        {
            yield break;
        }

        // 완료 퀘스트 확인 - 서브 코드
        int completeSubCode = mission.CompleteSubCode;
        if (!ReciveCompleteSubCodeCheckRoutin(completeSubCode, subCode))
        {
            yield break;
        }

        bool result = mission.PlusCompleteCount();

        // The raised count is sent before QuestComplete, so the server holds the progress even if
        // completion then changes the state.
        using (RequestAsync reqAsync = RequestQuestUpdate())
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult != (int)NetworkManager.eResult.SUCCESS)
            {

            }

        }
        if (result == true)
        {
            // 퀘스트 완료.
            QuestComplete(mission.GetCode());

        }
    }

    /// <summary>
    /// Walks the list from the end so an achievement inserted at i + 1 lands among entries already
    /// visited. poolCount is read before the loop, so a newly added follow-up is not checked in the
    /// same pass.
    /// </summary>
    private IEnumerator AchievementCheckRoutine(int mainCode, int subCode, List<MyMissionData> missionList)
    {

        int poolCount = missionList.Count;
        for (int i = poolCount - 1; i >= 0; i--)
        {
            MyMissionData mission = missionList[i];

            // 완료된 업적일 경우
            if (mission.Complete != 0)
            {
                continue;
            }
            int completeMainCode = mission.CompleteMainCode;
            if (ReciveCompleteMainCodeCheckRoutine(completeMainCode, mainCode) == false)
            {
                continue;
            }

            int completeSubCode = mission.CompleteSubCode;
            if (ReciveCompleteSubCodeCheckRoutin(completeSubCode, subCode) == false)
            {
                continue;
            }

            //완료 조건이 맞으면 정보 갱신.
            bool result = mission.PlusCompleteCount();

            using (RequestAsync reqAsync = RequestAchieveUpdate(mission))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult != (int)NetworkManager.eResult.SUCCESS)
                {

                }

            }

            if (result == true)
            {
                // Indexes m_achieveData rather than missionList. The only call shown passes
                // m_achieveData itself, so both name the same entry.
                m_achivementCompleteController.ShowView(m_achieveData[i].GetCode());

                // The reward is paid and saved before the follow-up is looked up and inserted, so
                // the index i still refers to the finished achievement.
                yield return StartCoroutine(TakeAhievementReward(i));

                // 완료된 업적이 후 업적이 있다면 후 업적 생성
                int nextCode = NextAchievement(i);
                if (nextCode != 0)
                {
                    yield return StartCoroutine(AddAchievement(nextCode, i));
                }
            }
        }
    }

    /// <summary>
    /// A mission code of -1 never matches, and the main indices must be equal. For main indices 2,
    /// 3, 4, 8, 9, 10, 14 and 17 the sub indices must also be equal. For any other main index the
    /// reported sub index only has to reach the required one, so a required 2 accepts a report of 3
    /// but not 1.
    /// </summary>
    private bool ReciveCompleteMainCodeCheckRoutine(int missionMaincode, int recivemaincode)
    {
        // 완료 퀘스트 확인 - 메인 코드
        if (missionMaincode == -1)
        {
            return false;
        }

        bool result = false;
        int missionMainIndex = Myutility.GetMainCodeIndexByCode(missionMaincode);
        int receiveMainIndex = Myutility.GetMainCodeIndexByCode(recivemaincode);
        if (missionMainIndex == receiveMainIndex)
        {
            int missionSubIndex = Myutility.GetSubCodeIndexByCode(missionMaincode);
            int receiveSubIndex = Myutility.GetSubCodeIndexByCode(recivemaincode);
            if (missionMainIndex == 2 || missionMainIndex == 3 || missionMainIndex == 4 ||
                missionMainIndex == 8 || missionMainIndex == 9 || missionMainIndex == 10 ||
                missionMainIndex == 14 || missionMainIndex == 17)
            {
                // 실행 조건은 같아야함.
                if (missionSubIndex == receiveSubIndex)
                {
                    result = true;
                }
            }
            else
            {
                // 실행 조건이 이하로 같으면됨.
                // 기본 값은 0
                if (missionSubIndex <= receiveSubIndex)
                {
                    result = true;
                }
            }
        }

        return result;

    }

    /// <summary>
    /// A required sub code of 0 accepts any reported sub code. Any other value must match exactly.
    /// </summary>
    private bool ReciveCompleteSubCodeCheckRoutin(int missionSubcode, int recivesubcode)
    {
        // 0일경우 소환된 데이터를 따.로 파악하지 않음.
        if (missionSubcode != 0)
        {
            // 목표와 매치되지 않을 경우
            if (missionSubcode != recivesubcode)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Runs the quest payout in this order: item or licence reward, experience if the player may
    /// gain it, reward-taken flag, server save, then END state. It then waits for an open level-up
    /// view, a licence-up event and any game event results before DoNextQuest, so the next quest's
    /// dialogue does not open over them.
    /// </summary>
    private IEnumerator SendCompesationRoutine(int questCode)
    {
        MissionData missionData = GameMgr.Instance.Database.FindData<MissionData>(questCode);

        if (missionData == null)
        {
            DebugMsg.ErrorLog("보상 에러");
            yield break;
        }

        yield return StartCoroutine(SendCompesation(missionData.GetAttribute(MissionData.eInt.RewardCode),
                                                    missionData.GetAttribute(MissionData.eInt.RewardValue),
                                                        eMISSIONTYPE.QUEST));

        int exp = missionData.GetAttribute(MissionData.eInt.CompleteExp);
        if (GameMgr.Instance.Player.IsCheckAddExp(exp) == true)
        {
            yield return StartCoroutine(GameMgr.Instance.Player.AddExp(exp));
        }

        m_mainQuest.SetTakeReward();

        using (RequestAsync reqAsync = RequestQuestUpdate())
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult != (int)NetworkManager.eResult.SUCCESS)
            {

            }

        }

        if (questCode == FREEMYCARD_MISSIONCODE)
        {
            GameMgr.Instance.IAnalyze.CompleteMission();
        }

        currentQuestState = QuestState.END;

        // The level-up view is waited on only when a LEVELUP event is registered.
        if(GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LEVELUP))
        {
            while(GameMgr.Instance.LevelUpViewController.IsActive)
            {
                yield return null;
            }
        }

        if( GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LICENCEUP) == true)
        {
            GameEventHandler eventHendler = GameEventHandler.GetEventHandler(GameEventHandler.eEvent.LICENCEUP);
            GameMgr.Instance.LicenceUpViewController.ShowView(gameObject);
            // The licence view is shown once, and the loop then yields each frame until the
            // LICENCEUP event is no longer registered.
            while (GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LICENCEUP) == true)
            {
                yield return null;
            }

        }

        while (SYSMgr_GameEvent.ExistEventResult() || GameMgr.Instance.doShowGameEventResult)
        {
            yield return null;
        }

        DoNextQuest();
        yield break;
    }

    /// <summary>
    /// Pays the achievement's reward by mail, marks it as taken, and saves that entry. The index
    /// must still point at the same achievement, which AchievementCheckRoutine's downward walk
    /// preserves.
    /// </summary>
    private IEnumerator TakeAhievementReward(int achieveIndex)
    {
        AchievementData data = GameMgr.Instance.Database.FindData<AchievementData>(m_achieveData[achieveIndex].GetCode());
        yield return StartCoroutine(SendCompesation(data.GetAttribute(AchievementData.eInt.RewardCode),
                                                    data.GetAttribute(AchievementData.eInt.RewardValue),
                                                     eMISSIONTYPE.ARCHIEVE));

        m_achieveData[achieveIndex].SetTakeReward();

        using (RequestAsync reqAsync = RequestAchieveUpdate(m_achieveData[achieveIndex]))
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult != (int)NetworkManager.eResult.SUCCESS)
            {

            }

        }
    }

    /// <summary>
    /// A code whose main index is the licence content type, or a code of 0, is treated as a licence
    /// upgrade. Every other reward is mailed with the achievement or quest item type, depending on
    /// the mission kind.
    /// </summary>
    private IEnumerator SendCompesation(int code, int value, eMISSIONTYPE mission)
    {
        int itemMaincode = Myutility.GetMainCodeIndexByCode(code);
        if (itemMaincode == (int)DefineEnum.eContentType.LICENCE
            || code == 0)
        {
            yield return StartCoroutine(EventGetLincence(code));
        }
        else if (mission == eMISSIONTYPE.ARCHIEVE)
        {
            yield return StartCoroutine(
               GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.ARCHIVEMENT, code, value, true));
        }
        else
        {
            yield return StartCoroutine(
               GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.QUEST, code, value, true));
        }
    }

    /// <summary>
    /// The sub index of the licence code is the licence level to upgrade to. The user info is saved
    /// before aquarium slots unlock, and the unlock uses the player's licence after the upgrade.
    /// </summary>
    private IEnumerator EventGetLincence(int licenceCode)
    {
        int licenceIndex = Myutility.GetSubCodeIndexByCode(licenceCode);

        GameMgr.Instance.Player.UpgradeLicence(licenceIndex);

        using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
        {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult != (int)NetworkManager.eResult.SUCCESS)
            {
            }
        }

        yield return StartCoroutine(GameMgr.Instance.Aquarium.UnLock_SlotByLicence(GameMgr.Instance.Player.GetLicence()));
    }

    /// <summary>
    /// Removes spawned quest objects and closes the talk and complete views. Map markers and quest
    /// data are left untouched.
    /// </summary>
    public void ClearQuest()
    {
        ClearMissionObject();

        m_questTalkController.Hide();
        m_questCompleteController.Hide();
    }

    // 미션 조회
    public RequestAsync RequestQuestList()
    {
        int protocolID = (int)ProtocolID.Game.GAME_QUEST_LIST_SELECT_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(protocolID, reqID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocolID, reqID, CMsg.GetMsg(), ResponseQuestList, false);
    }

    /// <summary>
    /// A result byte of 1 means success and the quest data follows. The byte is returned so the
    /// caller can see the outcome.
    /// </summary>
    private int ResponseQuestList()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();
        if (result == 1)
        {
            m_mainQuest = MyMissionData.UnPack();

            // A code of 0 means no quest has been stored yet, so the first quest 11200010 is
            // created in TALK state.
            if (m_mainQuest.GetCode() == 0)
            {
                // 계정 생성 상태. 기본 메인 퀘스트
                m_mainQuest = new MyMissionData().Init(11200010, 0, MyMissionData.MissonComplete.DONE);
                currentQuestState = QuestState.TALK;
            }
            else if(m_mainQuest.GetCode() == 11200010 )
            {
                if (m_mainQuest.Complete == MyMissionData.MissonComplete.DONE)
                {
                    currentQuestState = QuestState.TALK;
                }
                else if (m_mainQuest.Complete == MyMissionData.MissonComplete.COMPLETE)
                {
                    currentQuestState = QuestState.COMPLETE;
                }
                else
                {
                    currentQuestState = QuestState.END;
                }
            }
            else
            {
                // For other quests a DONE entry is checked against its counts. For example, a
                // required 5 with 5 done gives COMPLETE, and 3 done gives DOING. Any Complete
                // value other than DONE or COMPLETE becomes END.
                if (m_mainQuest.Complete == MyMissionData.MissonComplete.DONE)
                {
                    if (m_mainQuest.CompleteCount <= m_mainQuest.CurrentCompleteCount)
                    {
                        currentQuestState = QuestState.COMPLETE;
                    }
                    else
                    {
                        currentQuestState = QuestState.DOING;
                    }
                }
                else if (m_mainQuest.Complete == MyMissionData.MissonComplete.COMPLETE)
                {
                    currentQuestState = QuestState.COMPLETE;
                }
                else
                {
                    currentQuestState = QuestState.END;
                }
            }
        }
        else
        {
            // request error
        }


        return result;
    }

    // 업데이트
    public RequestAsync RequestQuestUpdate()
    {
        int p_Pro = (int)ProtocolID.Game.GAME_QUEST_UPDATE_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(p_Pro, reqID);

        MyMissionData.Pack(m_mainQuest);

        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, p_Pro, reqID, CMsg.GetMsg(), null, false);
    }

    // 업적 조회
    public RequestAsync RequestAchieveList()
    {
        int p_Pro = (int)ProtocolID.Game.GAME_ARCHIEVE_LIST_SELECT_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(p_Pro, reqID);

        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, p_Pro, reqID, CMsg.GetMsg(), ResponseAchieveList, false);
    }

    /// <summary>
    /// Reads a short count followed by that many packed entries, replacing the list and skipping
    /// any entry that unpacks to null. The list is then sorted by code, which AddAchievement relies
    /// on for its placement.
    /// </summary>
    private int ResponseAchieveList()
    {
        CMsg.PopStart();

        byte result = CMsg.ReadByte();
        if (result == 1)
        {
            short size = CMsg.ReadShort();
            m_achieveData.Clear();
            for (int i = 0; i < size; i++)
            {
                MyMissionData missionData = MyMissionData.UnPack();

                if (missionData == null)
                {
                    continue;
                }

                m_achieveData.Add(missionData);
            }

            // 코드 오름차순으로 업적을 정렬
            m_achieveData.Sort((MyMissionData x, MyMissionData y) => x.GetCode().CompareTo(y.GetCode()));
        }
        else
        {
            // mission list select request error
        }

        return result;
    }

    // 업적 업데이트
    public RequestAsync RequestAchieveUpdate(MyMissionData _achieveData)
    {
        int p_Pro = (int)ProtocolID.Game.GAME_ARCHIEVE_UPDATE_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(p_Pro, reqID);

        MyMissionData.Pack(_achieveData);

        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, p_Pro, reqID, CMsg.GetMsg(), null, false);
    }

    /// <summary>
    /// Registers on the server every achievement with no prerequisite (PreCompleteCode 0) as a new
    /// entry with count 0 and DONE state. m_achieveData is not changed here, so a later
    /// RequestAchieveList is needed to see them.
    /// </summary>
    public IEnumerator RegistAchivement()
    {
        int[] codeList = GameMgr.Instance.Database.GetCodeArray<AchievementData>((int)DefineEnum.eContentType.ARCHIEVE, (AchievementData temp) =>
        {
            if (temp.GetAttribute(AchievementData.eInt.PreCompleteCode) == 0)
            {
                return true;
            }
            return false;
        });


        for (int index = 0; index < codeList.Length; index++)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Mission.RequestAchieveAdd(new MyMissionData().Init(codeList[index], 0, MyMissionData.MissonComplete.DONE)))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult != (int)NetworkManager.eResult.SUCCESS)
                {
                }
            }
        }
    }
    // 업적 추가
    public RequestAsync RequestAchieveAdd(MyMissionData _achieveData)
    {
        int p_Pro = (int)ProtocolID.Game.GAME_ARCHIEVE_ADD_REQ;
        int reqID = RequestAsync.GetREQID();
        CMsg.PushStart(p_Pro, reqID);

        MyMissionData.Pack(_achieveData);

        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, p_Pro, reqID, CMsg.GetMsg(), null, false);
    }

}
