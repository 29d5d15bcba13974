/*
 * Runs a scripted fishing tutorial as a state machine driven by coroutines. Steps live in a fixed
 * table keyed by code; StartTutorial accepts a step whose per-account PlayerPrefs flag is unset,
 * and UpdateRoutine then runs the State_ coroutine named after the current state until that state
 * changes. A step goes from START to WAIT for some codes until ProgressTutorial sees its start
 * condition, then to TALK, where a text panel may show and time may freeze, then to DOING until
 * CompleteCheck or SetFailCheck moves it to SUCESS or FAIL. Those states follow sucessNextCode or
 * failNextCode to another step or back to NONE. Init must run first, since it builds the table and
 * block list and starts the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYSMgr_Tutorial : MonoBehaviour
{
    public const int MAX_REPLAY = 2;

    [SerializeField]
    UI2_QuestTalkViewController m_questTalkViewController;
    [SerializeField]
    UI2_QuestCompleteViewController m_questCompleteViewController;

    [SerializeField]
    GameObject m_tutorialBlock;

    GameObject m_currentTutoObject;

    /// <summary>
    /// A value of 0 means no tutorial is running; IsTutorial reads it.
    /// </summary>
    int m_currentTutorialCode;
    /// <summary>
    /// Counts matches of the step's success condition during DOING and is set back to 0 each time
    /// START loads a step.
    /// </summary>
    int m_currentCompleteCount;

    /// <summary>
    /// The table row for the current code, loaded in START and cleared when a chain ends on next
    /// code 0.
    /// </summary>
    CustomTutoData m_cachTutorialData;

    /// <summary>
    /// Tutorial block objects keyed by their child name read as an int.
    /// </summary>
    Dictionary<int, GameObject> m_blockList;

    GameObject m_currentBlock;

    Dictionary<int, CustomTutoData> customTutorialDic = new Dictionary<int, CustomTutoData>();

    int m_currentTutoListIndex = 0;

    /// <summary>
    /// Serialized so the current state can be seen in the Unity inspector.
    /// </summary>
    [SerializeField]
    eTutorialState m_state = eTutorialState.NONE;
    public eTutorialState State { get { return m_state; } }
    /// <summary>
    /// True from StartTutorial until a chain ends or Reset runs, including while waiting in WAIT.
    /// </summary>
    public bool IsTutorial
    {
        get
        {
            if (this.m_currentTutorialCode == 0)
                return false;
            return true;
        }
    }

    /// <summary>
    /// Failures since the last success; IsFailReplay uses it to allow a single replay for some
    /// codes.
    /// </summary>
    int failCount = 0;

    #region Init and Reset Logic
    public void Init()
    {
        this.m_questTalkViewController.Init();
        this.m_questCompleteViewController.Init();
        InitBlockList();

        Myutility.SafeActive(this.m_tutorialBlock, false);
        this.m_currentTutoListIndex = 0;

        // Uses Dictionary.Add, which throws ArgumentException on a key already present, so Init
        // can run only once per component.
        SetTutorialData();
        m_state = eTutorialState.NONE;

        // The outer loop is hosted on GameMgr.Instance, while each State_ coroutine it starts by
        // name runs on this component.
        GameMgr.Instance.StartCoroutine(UpdateRoutine());
    }

    /// <summary>
    /// Arguments follow the CustomTutoData constructor: code, start condition, start condition
    /// code, text code, block index, success condition, success count, next code on success, next
    /// code on failure, time stop. Row 4, for example, waits for condition 3 with code 10090, needs
    /// condition 7 four times, moves to 5 on success and restarts itself on failure.
    /// </summary>
    private void SetTutorialData()
    {
        customTutorialDic.Add(1, new CustomTutoData(1, 1, 1000, 1625, 1, 1, 1, 2, 0, false));
        customTutorialDic.Add(2, new CustomTutoData(2, 0, 0, 1626, 2, 2, 1, 0, 0, false));
        customTutorialDic.Add(3, new CustomTutoData(3, 3, 10010, -1, 5, 6, 1, 13, 3, true));
        customTutorialDic.Add(4, new CustomTutoData(4, 3, 10090, -1, 6, 7, 4, 5, 4, true));
        customTutorialDic.Add(5, new CustomTutoData(5, 3, 10040, -1, 7, 7, 2, 8, 5, true));
        customTutorialDic.Add(6, new CustomTutoData(6, 3, 10050, -1, 8, 7, 2, 7, 6, true));
        customTutorialDic.Add(7, new CustomTutoData(7, 3, 10060, -1, 9, 7, 2, 18, 7, true));
        customTutorialDic.Add(8, new CustomTutoData(8, 3, 10070, -1, 10, 0, 0, 14, 8, true));
        customTutorialDic.Add(9, new CustomTutoData(9, 3, 10080, -1, 11, 8, 1, 0, 9, true));
        customTutorialDic.Add(13, new CustomTutoData(13, 0, 0, 0, 0, 10030, 1, 4, 0, true));
        customTutorialDic.Add(14, new CustomTutoData(14, 0, 0, -1, 15, 7, 1, 9, 8, true));
        customTutorialDic.Add(15, new CustomTutoData(15, 0, 0, 0, 0, 10030, 1, 17, 0, true));
        customTutorialDic.Add(16, new CustomTutoData(16, 0, 0, 0, 0, 0, 0, 0, 0, true));

        customTutorialDic.Add(17, new CustomTutoData(17, 0, 0, 1795, 1, 0, 0, 6, 0, true));
        customTutorialDic.Add(18, new CustomTutoData(18, 0, 0, 1796, 1, 0, 0, 16, 0, true));


        customTutorialDic.Add(19, new CustomTutoData(19, 0, 0, 5109, 18, 12, 1, 0, 0, false));
        customTutorialDic.Add(20, new CustomTutoData(20, 0, 0, 5110, 16, 12, 1, 0, 0, false));
        customTutorialDic.Add(21, new CustomTutoData(21, 0, 0, 5111, 17, 12, 1, 0, 0, false));
    }

    public void Reset()
    {
        // TALK is the only state that sets the time scale to 0, so it is put back only when a
        // freezing step is stopped there.
        if (this.m_state == eTutorialState.TALK && m_cachTutorialData != null && m_cachTutorialData.isTimeStop)
            Time.timeScale = 1;

        m_cachTutorialData = null;
        m_currentBlock = null;
        m_currentCompleteCount = 0;
        m_currentTutoListIndex = 0;

        if (m_currentTutoObject)
        {
            Destroy(m_currentTutoObject);
            this.m_currentTutoObject = null;
        }

        this.m_questTalkViewController.Hide();
        this.m_questCompleteViewController.Hide();
        Myutility.SafeActive(this.m_tutorialBlock, false);

        // With the code at 0 and the state at NONE, the running State_ coroutine ends its wait
        // loop and UpdateRoutine drops into State_NONE.
        this.m_currentTutorialCode = 0;
        this.m_state = eTutorialState.NONE;
    }
    #endregion


    #region OpenTutorial and Progress
    /// <summary>
    /// Refuses codes missing from the table and codes this account has already marked done. It does
    /// not check whether another step is running, so the current one is replaced; the row is loaded
    /// by State_START on a later frame.
    /// </summary>
    public bool StartTutorial(int tutoCode)
    {
        if (customTutorialDic.ContainsKey(tutoCode) == false)
            return false;

        if (this.IsDoFirstTutorial(tutoCode) == false)
            return false;

        this.m_currentTutorialCode = tutoCode;

        m_state = eTutorialState.START;


        return true;
    }

    /// <summary>
    /// A missing key reads as 0, which counts as not yet done.
    /// </summary>
    private bool IsDoFirstTutorial(int tutoCode)
    {
        int value = 0;
        value = PlayerPrefs.GetInt(this.GetPlayerPrefasKey(tutoCode), 0);

        if (value == 0)
            return true;

        return false;
    }

    /// <summary>
    /// StartTutorial never sets this flag, so callers must call this to keep a step from starting
    /// again.
    /// </summary>
    public void SaveFirstTutorial(int tutoCode)
    {
        PlayerPrefs.SetInt(this.GetPlayerPrefasKey(tutoCode), 1);
    }

    private string GetPlayerPrefasKey(int tutoCode)
    {
        // For AccID 7 and code 3 the key is "7_tuto_3", so flags are kept per account.
        return string.Format("{0}_tuto_{1}", GameMgr.Instance.Player.AccID, tutoCode);
    }


    /// <summary>
    /// Only acts in WAIT, where the cached row is already loaded; both the condition value and its
    /// code must match the row's start fields to move on to TALK.
    /// </summary>
    public bool ProgressTutorial(eCondition condition, int code)
    {
        if (this.m_state != eTutorialState.WAIT)
            return false;

        int tutoCondition = this.m_cachTutorialData.startCondition;
        int tutoCode = this.m_cachTutorialData.startConditionCode;

        if ((int)condition == tutoCondition
            && code == tutoCode)
        {
            this.m_state = eTutorialState.TALK;
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Each child's name must parse as an int, or Convert.ToInt32 throws FormatException; with
    /// duplicate names only the first child is kept, but every child is hidden.
    /// </summary>
    void InitBlockList()
    {
        Transform parent = m_tutorialBlock.transform;
        m_blockList = new Dictionary<int, GameObject>(parent.childCount);

        for (int i = 0, max = parent.childCount; i < max; ++i)
        {
            Transform child = parent.GetChild(i);
            int childName = System.Convert.ToInt32(child.name);
            if (m_blockList.ContainsKey(childName) == false)
            {
                m_blockList.Add(childName, child.gameObject);
            }
            Myutility.SafeActive(m_blockList[childName], false);
        }
    }

    /// <summary>
    /// Starts at 0, so the first SelectBlock hides block 0 if one exists.
    /// </summary>
    int currendblockIndex = 0;
    /// <summary>
    /// Hides the previous block and shows the new one; when the index has no child, m_currentBlock
    /// stays as it was. The selection is then cleared.
    /// </summary>
    void SelectBlock(int index)
    {
        Myutility.SafeActive(this.m_tutorialBlock, true);

        if (m_blockList.ContainsKey(currendblockIndex))
        {
            m_blockList[currendblockIndex].SetActive(false);
        }

        if (m_blockList.ContainsKey(index))
        {
            m_blockList[index].SetActive(true);
            m_currentBlock = m_blockList[index];
        }

        currendblockIndex = index;

        SetBlockType(m_currentBlock, eBlockType.NONE);
    }

    /// <summary>
    /// Talk, DO and COMPLETE are passed to UIObjectSelect as 0, 1 and 2; NONE clears the selection
    /// instead.
    /// </summary>
    enum eBlockType
    {
        Talk,
        DO,
        COMPLETE,
        NONE,
    }

    /// <summary>
    /// Does nothing when the block is null or has no UIObjectSelect component.
    /// </summary>
    private void SetBlockType(GameObject g, eBlockType type)
    {
        if (g == null)
            return;

        UIObjectSelect uiObjectSelect = g.GetComponent<UIObjectSelect>();
        if (uiObjectSelect != null)
        {
            if (type == eBlockType.NONE)
            {
                uiObjectSelect.NoneSelect();
            }
            else
            {
                uiObjectSelect.SetSelect((int)type);
            }
        }
    }

    /// <summary>
    /// These values are compared as ints with a step's startCondition in ProgressTutorial.
    /// </summary>
    public enum eCondition
    {
        None = 0,
        UIView = 1,
        QuestComplete = 2,
        WAIT = 3,
        FISH_HOOK = 6,
        FISH_HIT = 7,
        FISH_CATCH = 8,
        FISH_PROGRESS_END = 11
    }

    /// <summary>
    /// Trace for row 4: each condition 7 raises the count to at most 4 and returns without
    /// deciding. When condition 11 comes, a count of 4 is a success; otherwise the first failure
    /// goes to FAIL, which restarts step 4 with the count back at 0, and a second failure is turned
    /// into a success.
    /// </summary>
    public void CompleteCheck(int condition)
    {
        if (this.State != eTutorialState.DOING)
            return;

        if (this.m_cachTutorialData == null)
            return;

        if (this.m_cachTutorialData.sucessCondition == condition)
        {
            this.m_currentCompleteCount++;
        }

        // Condition 7 only counts and never ends the step.
        if (condition == 7)
            return;

        // Condition 11 always decides the step, as success or failure.
        if (condition == 11)
        {
            if (this.m_cachTutorialData.sucessCount == this.m_currentCompleteCount)
            {
                m_state = eTutorialState.SUCESS;
                this.failCount = 0;
            }
            else
            {
                if (IsFailReplay() == false)
                {
                    this.failCount = 0;
                    m_state = eTutorialState.SUCESS;
                    return;
                }

                this.failCount++;
                m_state = eTutorialState.FAIL;
            }
            return;
        }

        // Any other condition can only end the step in success, once the count reaches the target.
        if (this.m_cachTutorialData.sucessCount == this.m_currentCompleteCount)
        {
            m_state = eTutorialState.SUCESS;
            this.failCount = 0;
        }
    }


    /// <summary>
    /// Same failure path as condition 11 in CompleteCheck, without checking the count.
    /// </summary>
    public void SetFailCheck()
    {
        if (this.State != eTutorialState.DOING)
            return;

        if (this.m_cachTutorialData == null)
            return;

        if (IsFailReplay() == false)
        {
            this.failCount = 0;
            m_state = eTutorialState.SUCESS;
            return;
        }

        this.failCount++;
        m_state = eTutorialState.FAIL;
    }




    /// <summary>
    /// Codes 4, 5, 6, 7 and 14 allow one replay and then pass; every other code returns true, so
    /// each of its failures goes to FAIL.
    /// </summary>
    public bool IsFailReplay()
    {
        if (m_currentTutorialCode == 4
            || this.m_currentTutorialCode == 5
            || this.m_currentTutorialCode == 6
            || this.m_currentTutorialCode == 7
            || this.m_currentTutorialCode == 14)
            return this.failCount < 1;

        return true;
    }


    /// <summary>
    /// Runs in START before any wait or talk, setting the fish's HP and the note manager's tutorial
    /// state for the step; code 8, for example, sets HP 0.4 and tutorial state 5.
    /// </summary>
    private void PreSetObject(int tutorialCode)
    {
        switch (tutorialCode)
        {
            case 13:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.9f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(7);
                    break;
                }
            case 4:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.8f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(1);
                    break;
                }
            case 5:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.7f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(2);
                    break;
                }
            case 6:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.8f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(3);
                    break;
                }
            case 7:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.7f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(4);
                    break;
                }
            case 15:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.8f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(7);
                    break;
                }
            case 16:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.8f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(8);
                    break;
                }
            case 8:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.4f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(5);
                    break;
                }
            case 9:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.2f);
                    FishingSceneController.Instance.Cs_NoteMgr.SetTutoState(6);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Runs in TALK only when the step's text code is not 0; code 3 moves the fish to the bait and
    /// starts the hook, and code 9 sets HP 0.2, distance 200 and reel power 20.
    /// </summary>
    private void SetObject(int tutorialCode)
    {
        switch (tutorialCode)
        {
            case 3:
                {
                    FishingSceneController.Instance.fish.transform.position = FishingSceneController.Instance.fish.GetComponent<CsRunFishMovements>().m_bait.transform.position;
                    FishingSceneController.Instance.bait.GetComponent<Bait>().ReVisuable();
                    FishingSceneController.Instance.Cs_NoteMgr.StartHook();
                    break;
                }
            case 9:
                {
                    FishingSceneController.Instance.fish.GetComponent<FishScript>().SetCurrentHP(0.2f);
                    FishingSceneController.Instance.Cs_NoteMgr.CurrDistance = 200;
                    FishingSceneController.Instance.Cs_NoteMgr.CurrPowerReel = 20.0f;
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Called when DOING ends, whatever state follows.
    /// </summary>
    private void DestroyedObject()
    {
        if (this.m_currentTutoObject != null)
        {
            Destroy(this.m_currentTutoObject);
            this.m_currentTutoObject = null;
        }
    }

    /// <summary>
    /// These codes wait in WAIT for ProgressTutorial; any other code goes straight from START to
    /// TALK. Code 10 has no table row, so StartTutorial refuses it.
    /// </summary>
    private bool IsWaitTutorial(int tutorialCode)
    {
        switch (tutorialCode)
        {
            case 4:
                return true;
            case 5:
                return true;
            case 6:
                return true;
            case 7:
                return true;
            case 8:
                return true;
            case 9:
                return true;
            case 10:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Ends when the state leaves DOING or when the time runs out; it counts scaled deltaTime, so
    /// frames with the time scale at 0 add nothing.
    /// </summary>
    private IEnumerator TimeFailCheck(float time)
    {
        float doTime = 0;
        while (this.m_state == eTutorialState.DOING)
        {
            if (doTime >= time)
            {
                m_state = eTutorialState.FAIL;
                break;
            }
            doTime += Time.deltaTime;
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Real time since startup, which keeps running while the time scale is 0.
    /// </summary>
    float TalkStartTime = 0.0f;
    public void TalkComplete()
    {
        // Step 8 must stay in its talk for at least 10 real seconds; earlier calls are ignored.
        if (m_cachTutorialData.code == 8)
        {
            if (Time.realtimeSinceStartup - TalkStartTime < 10.0f)
            {
                return;
            }
        }
        this.m_state = eTutorialState.DOING;
    }

    private void Done()
    {

    }


    public enum eTutorialState
    {
        NONE,
        START,
        WAIT,
        TALK,
        DOING,
        SUCESS,
        FAIL
    }


    #region State Logic
    /// <summary>
    /// Coroutines are started by name, so each eTutorialState name must match a State_ method
    /// exactly. Each state coroutine returns once the state changes, then the loop starts the next
    /// one, forever.
    /// </summary>
    private IEnumerator UpdateRoutine()
    {
        while (true)
        {
            yield return StartCoroutine("State_" + this.m_state.ToString());
        }
    }

    IEnumerator State_NONE()
    {
        while (m_state == eTutorialState.NONE)
            yield return null;

        yield break;
    }

    IEnumerator State_START()
    {
        // The dictionary indexer throws KeyNotFoundException if a next code points at a missing
        // row.
        m_cachTutorialData = customTutorialDic[this.m_currentTutorialCode];
        this.m_currentCompleteCount = 0;

        int blockIndex = m_cachTutorialData.blockIndex;

        SelectBlock(blockIndex);

        PreSetObject(this.m_currentTutorialCode);
        if (IsWaitTutorial(this.m_currentTutorialCode))
        {
            this.m_state = eTutorialState.WAIT;
        }
        else
        {
            this.m_state = eTutorialState.TALK;
        }

        // Both branches above already changed the state, so this loop exits at once.
        while (m_state == eTutorialState.START)
            yield return null;
    }
    IEnumerator State_WAIT()
    {
        while (m_state == eTutorialState.WAIT)
            yield return null;
    }

    /// <summary>
    /// A text code of 0 skips straight to DOING; -1 still prepares objects and the Talk highlight
    /// but shows no panel; a positive code shows its localized text. The state leaves TALK only
    /// when something else changes it, such as TalkComplete or Reset.
    /// </summary>
    IEnumerator State_TALK()
    {
        if (m_cachTutorialData.isTimeStop)
            Time.timeScale = 0;

        TalkStartTime = Time.realtimeSinceStartup;
        int tutorialTalkCode = m_cachTutorialData.textCode;
        if (tutorialTalkCode != 0)
        {
            SetObject(this.m_currentTutorialCode);

            // 혼란방지를 위해서 블락은 미리 보여준다.
            SetBlockType(m_currentBlock, eBlockType.Talk);
            if (tutorialTalkCode > 0)
            {
                m_questTalkViewController.ShowTutorialView(this.gameObject, SYSMgr_Localize.GetText(tutorialTalkCode));
            }
        }
        else
        {
            this.m_state = eTutorialState.DOING;
        }

        while (m_state == eTutorialState.TALK)
            yield return null;
    }


    IEnumerator State_DOING()
    {
        // 시간을 멈추었으면 여기서 시작시킨다.
        Time.timeScale = 1;

        this.m_questTalkViewController.Hide();

        // A text code of -1 leaves the block without a highlight.
        if (this.m_cachTutorialData.textCode != -1)
            SetBlockType(m_currentBlock, eBlockType.DO);
        else
            SetBlockType(m_currentBlock, eBlockType.NONE);

        // Steps with success condition 0, such as 2, 8 and 16, finish as soon as DOING starts.
        if (this.m_cachTutorialData.sucessCondition == 0)
            m_state = eTutorialState.SUCESS;

        if (m_cachTutorialData.sucessCondition == 0)
            m_state = eTutorialState.SUCESS;

        while (m_state == eTutorialState.DOING)
            yield return null;

        // Runs after the state has left DOING.
        DestroyedObject();
    }

    IEnumerator State_SUCESS()
    {
        SetBlockType(m_currentBlock, eBlockType.COMPLETE);

        // Row 1 goes on to 2, and row 2, with next code 0, ends the chain and clears the code.
        int nextTutoCode = m_cachTutorialData.sucessNextCode;

        if (nextTutoCode == 0)
        {
            this.m_currentTutorialCode = 0;
            this.m_cachTutorialData = null;
            this.m_state = eTutorialState.NONE;
        }
        else
        {
            this.m_currentTutorialCode = nextTutoCode;
            m_state = eTutorialState.START;
        }

        while (m_state == eTutorialState.SUCESS)
            yield return null;
    }

    IEnumerator State_FAIL()
    {
        SetBlockType(m_currentBlock, eBlockType.COMPLETE);

        // Rows that name themselves here, such as 3 and 4, restart the same step from START.
        int nextTutoCode = m_cachTutorialData.failNextCode;

        if (nextTutoCode == 0)
        {
            this.m_currentTutorialCode = 0;
            this.m_cachTutorialData = null;
            this.m_state = eTutorialState.NONE;
        }
        else
        {
            this.m_currentTutorialCode = nextTutoCode;
            m_state = eTutorialState.START;
        }

        while (m_state == eTutorialState.FAIL)
            yield return null;
    }
    #endregion
}

/// <summary>
/// One tutorial step: how it starts, what text and block it shows, what counts as success and which
/// step follows each outcome.
/// </summary>
public class CustomTutoData
{
    public int code;
    public int startCondition;
    public int startConditionCode;
    public int textCode;
    public int blockIndex;
    public int sucessCondition;
    public int sucessCount;
    public int sucessNextCode;
    public int failNextCode;
    public bool isTimeStop;


    /// <summary>
    /// isTimeStop defaults to true, though every row in the table passes it explicitly.
    /// </summary>
    public CustomTutoData(int code, int startContdition, int startConditionCode, int textcode, int blockIndex, int sucessCondition, int sucessCount, int sucessNextCode, int failNextCode
        , bool isTimeStop = true)
    {
        this.code = code;
        this.startCondition = startContdition;
        this.startConditionCode = startConditionCode;
        this.textCode = textcode;

        this.blockIndex = blockIndex;
        this.sucessCondition = sucessCondition;
        this.sucessCount = sucessCount;
        this.sucessNextCode = sucessNextCode;
        this.failNextCode = failNextCode;
        this.isTimeStop = isTimeStop;
    }
}

/// <summary>
/// A tutorial code with its progress, read and written as an int followed by a short in the same
/// order.
/// </summary>
public class TutorialStruct
{
    public int tutorialCode; //튜토리얼 코드
    public short State; //튜토리얼 진행 상황 
    public TutorialStruct UnPack()
    {
        this.tutorialCode = CMsg.ReadInt();
        this.State = CMsg.ReadShort();

        return this;
    }
    public void Pack()
    {
        CMsg.Write(this.tutorialCode);
        CMsg.Write(this.State);
    }
}
