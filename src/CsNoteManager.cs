/*
 * Runs the note-based fishing fight. It keeps pools of note, effect and UI objects under m_NoteUI,
 * runs a coroutine that picks and shows the next note on each tick, and turns the judges that note
 * objects report back into fish damage, distance, combo, fever and skill procs. Control flows from
 * StartHook or StartRaid through a bite wait into StartNote or StartRaidNote, which start
 * ProcGeneratorNote; on each tick ProcNote tries a chain of state handlers before asking
 * NoteSectionController for a scripted note. Init must run first, and RetryNote resets per-battle
 * values before notes start. The nested FishingSkill class rolls chance-based skill procs and
 * holds the bonus sums that the damage and distance formulas read.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Random = UnityEngine.Random;

#region Enum

/// <summary>
/// Values are sent to note objects through "SetNoteType" and are the keys of the mListNote pool.
/// JudgeNoteType_NormalState sends every value of 10 (E_TRAP_FISH_POISON_L_1) or more down the trap
/// path, so the numeric order matters.
/// </summary>
public enum NoteType
{
    E_LADING_NOTE = -4,
    E_LADING = -1,
    E_NORMAL = 1,
    E_TWIN = 2,
    E_HOLD_RIGHT = 3,
    E_SLIDE_LEFT_UP_DOWN = 4,
    E_SLIDE_RIGHT_UP_DOWN = 5,
    E_SLIDE_LEFT_DOWN_UP = 6,
    E_SLIDE_RIGHT_DOWN_UP = 7,
    E_HOLD_LEFT = 9,
    E_TRAP_FISH_POISON_L_1 = 10,
    E_TRAP_FISH_STON_L_1 = 11,
    E_TRAP_FISH_SMOG_L_1 = 12,
    E_TRAP_FISH_TOOTH_L_1 = 13,
    E_TRAP_FISH_POISON_R_2 = 14,
    E_TRAP_FISH_STON_R_2 = 15,
    E_TRAP_FISH_SMOG_R_2 = 16,
    E_TRAP_FISH_TOOTH_R_2 = 17,
    HOOK = 18,
    E_FEVER_FISH_NOTE = 20,
    E_TENSION_NOTE = 30,
    E_JUMP_NOTE_1 = 31,
    E_REEL_NOTE = 34,
    E_JUMP_NOTE_2 = 35,
    E_JUMP_NOTE_3 = 36,
    E_JUMP_NOTE_4 = 37,
    E_SWYUY_LEFT = 38,
    E_SWIKG_RIGHT = 39,
    E_BATTLE_TEXT = 40,
}

/// <summary>
/// Keys of the mListEffect pool. JudgeNote and JudgeNoteType_Normal pass the raw judge number to
/// GenerateEffect, so a judge value picks the effect with the same number (0 MISS, 1 GOOD, 2
/// PERFECT).
/// </summary>
public enum NoteEffectType
{
    MISS = 0,
    GOOD = 1,
    PERFECT = 2,
    NOTE_EFFECT = 3,
    COIN = 4,
    BAD = 6,
    HOOK = 7,
    LANDING = 10,
    DAMAGE = 12,
    DAMAGE_CRITICAL = 13,
    HOLD = 14,
    HOOK_PERFECT = 15,
    HOOK_GOOD = 16,
    HOOK_BAD = 17,
    FEVER_TIME = 19,
    FOCUS_LINE = 20,
    BIG_DISTANCE = 21,
    TREASURE_1 = 24,
    TREASURE_2 = 25,
    TREASURE_3 = 26,
    TREASURE_4 = 27,
    TREASURE_5 = 28,
    FEVER_FISH = 30,
    SWING_BAD = 35,
    SWING_GOOD = 36,
    SWING_GREAT = 37,
    SWING_PERFECT = 38,
    SWING_MISS = 39,
    COMBO = 40,
    JEWEL_ACTIVE = 41,
}

/// <summary>
/// Keys of mListUI. LoadObjectUI registers one scene object per type, so GenerateUI can show a UI
/// type only while its single object is inactive.
/// </summary>
public enum NoteUIType
{
    BATTLE_REEL = 0,
    HP = 1,
    SKILL = 2,
    TENSION = 3,
    DISTANCE = 4,
    DISTANCE_BIG = 5,
    SKILL_STATE = 7,
    STOP = 8,
    AUTO = 9,
    HOOKING = 10,
    TARGET = 12,
}

/// <summary>
/// Selects the pool that GetObjectList returns; any value other than EFFECT or UI falls back to the
/// note pool.
/// </summary>
public enum NoteListType
{
    EFFECT = 0,
    NOTE = 1,
    UI = 2,
}

#endregion

/// <summary>
/// Holds all battle state on one MonoBehaviour. The ILog members expose _logsb and _logLine to
/// whatever reads this component as a log source.
/// </summary>
public class CsNoteManager : MonoBehaviour, ILog
{


    /// <summary>
    /// Sizes arr_autoJudge and is the starting value of _currentJudgeNoteCount in RetryNote and in
    /// most tutorial setup steps.
    /// </summary>
    const int MAX_NOTECOUNT = 32;

    const int TENSION_GRADE = 5;
    const int MAX_ARRAY = 8;
    /// <summary>
    /// Count of pooled fever fish notes. The same constant goes to LoadObject2D and to
    /// _feverController.Setup, so both use one size.
    /// </summary>
    const int MAX_FEVERPOOLCOUNT = 24;

    /// <summary>
    /// SetSwingGuid turns the swing guide on only for user levels below this value.
    /// </summary>
    const int GUIDLEVEL = 5;

    /// <summary>
    /// Berserk rounds after this count still show their message but no longer raise speed or the
    /// distance multipliers (see PlusBerserkMode).
    /// </summary>
    const int MAX_BERSERK_SET = 8;

    #region Public Values
    /// <summary>
    /// Root of the battle UI. LoadObject2D and LoadObjectUI look up templates under it by path, and
    /// its "Clone" child becomes the parent of pooled copies.
    /// </summary>
    public GameObject m_NoteUI;
    /// <summary>
    /// Gets the fever fish prefab and the JudgeFever, End_Fever and GetFeverNote callbacks in
    /// StartNote and StartRaidNote.
    /// </summary>
    public CsRunFever _feverController;
    #endregion

    #region Private Values
    private GameObject m_TutorialObj;
    private CsRunFishMovements Cs_FishMovements;
    private FishScript Cs_FishScript;
    private PlayerAvataController Cs_Player;
    private YachtControlScript Cs_Yaot;

    /// <summary>
    /// Object pools. SetNote fills them; during play their objects are only switched on and off,
    /// and an inactive object counts as free for Search_Object.
    /// </summary>
    private List<NoteInfo> mListNote;
    private List<NoteInfo> mListEffect;
    private List<NoteInfo> mListMsg;
    private List<NoteInfo> mListUI;
    private List<NoteInfo> mListSlide;
    /// <summary>
    /// Pending twin pairs. GenerateNote_Twins adds one entry per pair, and Check_Twin matches the
    /// two halves' signals against it.
    /// </summary>
    List<TwinNote> m_lstTwinNote;
    /// <summary>
    /// Rising id that both halves of a twin pair share, so Judge_Twin and Check_Twin can tell pairs
    /// apart.
    /// </summary>
    private int m_nTwinNumber;

    /// <summary>
    /// Fever gauge, kept within 0..1000 by Add_Fever. Check_FeverFull starts fever at 1000 and sets
    /// it back to 0.
    /// </summary>
    [SerializeField]
    private float m_fFever;

    /// <summary>
    /// Seconds the generator waits after the current tick. Each ProcNote handler sets it for the
    /// note it chose.
    /// </summary>
    private float m_fDelayTime;

    private int m_nComBo;
    private int m_lastSwingCombo;
    /// <summary>
    /// Judge tallies indexed by judge value; EndNote reads them with ePressRank indexes. Any judge
    /// passed to JudgeNoteType_Normal must be below 7.
    /// </summary>
    private int[] m_judgeCount = new int[7];
    private int m_MaxCombo;
    private int m_gold;

    /// <summary>
    /// Reeling power. Calculate_ReelingDmg divides it by 10 to choose a _dmgTensionRate grade.
    /// </summary>
    [SerializeField]
    private float m_fPowerReel;

    /// <summary>
    /// Current line distance, kept between 50 and _distMax by CurrDistance and ADD_Distance;
    /// RetryNote sets it straight from the DIST_START passive.
    /// </summary>
    [SerializeField]
    private int m_nDistance;

    private int m_nJumpCount;

    private int m_nGood;

    /// <summary>
    /// Flips on every twin judge, so only the second report of a pair reaches the scoring code.
    /// RetryNote starts it at true.
    /// </summary>
    private bool m_isTwinNoteJudge;

    private bool isLoad;
    public bool mCheat;

    private CsRunTarget _targetUI;


    private int[] arr_under = new int[MAX_ARRAY] { 0, 16, 16, 16, 16, 0, -3, 0 };

    int[] arr_under_pos = new int[12] { 0, 4, 5, 2, 8, 13, 15, 14, 18, 0, 0, 0 };

    int[] arr_under_twn = new int[12];

    private int[] arr_turn = new int[4] { 0, 0, -4, 0 };

    private int[] arr_turnpos = new int[4];

    private int[] arr_arrowUp = new int[2] { 0, 23 };
    private int[] arr_arrowLeft = new int[2] { 0, 21 };
    private int[] arr_arrowRight = new int[2] { 0, 22 };

    /// <summary>
    /// Shuffled auto-play judge sequence (2, 1 or 0) that SetAutoJudgeNote fills and GetAutoJudge
    /// reads in a loop.
    /// </summary>
    private int[] arr_autoJudge = new int[MAX_NOTECOUNT];

    private int currentAutoJudgeIndex;
    private int count_auto_Judge_Perfacte;
    private int count_auto_Judge_Good;
    private int count_auto_Judge_Miss;

    /// <summary>
    /// X coordinates for note positions 1..19; GetNotePos subtracts one before indexing. Entries
    /// 0..8 form a 3x3 grid on the left, entry 9 is the centre (0, 0) and entries 10..18 a 3x3 grid
    /// on the right; for example position 5 gives (-300, 0) and position 14 gives (170, 0).
    /// </summary>
    int[] nx = new int[19]{
        -430,	-300,	-170,
			-430,	-300,	-170,
			-430,	-300,	-170,
            0,		170,	300,	430,
            170,	300,	430,
            170,	300,	430,
    };

    int[] ny = new int[19]{
        -130, -130, -130,
	        0,   0, 0,
		   130, 130, 130,
        0, -130, -130, -130,
          0,   0,   0,
        130, 130, 130,
    };

    /// <summary>
    /// Read position in mFixedEventIndex for the next swing direction. SetFixedEvent sets it back
    /// to 0 and reshuffles once it reaches 2.
    /// </summary>
    int currentFixedEventCount;

    /// <summary>
    /// Tension warning threshold. StartReelingPhase lowers it from 0.9 toward the grade limit, and
    /// WarningIndicateRate exposes it.
    /// </summary>
    float warningIndicateRate = 0.9f;

    #region Battle System Value

    private int m_swingSetIndex;
    private bool m_bGroupMiss;
    /// <summary>
    /// Step counter shared by the undersea, jump and swing sequences. Each Start method and
    /// SetFixedEvent set it to 0 before its sequence begins.
    /// </summary>
    private int m_nunderIndex;
    /// <summary>
    /// Note type chosen for this tick. 0 means no note: no pooled object has type 0, so
    /// Search_Object finds nothing and nothing spawns.
    /// </summary>
    private int mCurrNote;
    /// <summary>
    /// Grid position 1..19 of the current note (0 is the centre); mNotetwn is the position of the
    /// second half of a twin pair.
    /// </summary>
    private int mNotePos;
    private int mNotetwn;
    /// <summary>
    /// Current battle state, one of the CsRunNote.STATE_* constants. GenerateNote sends it to each
    /// note, and the note passes it back to JudgeNote as nState.
    /// </summary>
    private int mState;
    /// <summary>
    /// State saved by StartFever and put back by End_Fever.
    /// </summary>
    private int mPreviusState;
    /// <summary>
    /// While false, the generator loop keeps waiting but does not choose or spawn notes.
    /// </summary>
    private bool bFIshing;
    private int m_nTurnDir;
    private int m_TenSion;
    /// <summary>
    /// Speed sent to each spawned note. NEXTNOTE sets it as table speed times 0.01 times
    /// _globalSpeed.
    /// </summary>
    private float m_fNoteSpeed;
    /// <summary>
    /// Subtracted from m_fDelayTime when the generator computes its wait; a negative result is
    /// treated as 0.
    /// </summary>
    private float m_fWaitingTime;
    /// <summary>
    /// Positions for jump notes: 5 maps to (-300, 0) and 14 to (170, 0) through GetNotePos.
    /// </summary>
    int[] nSwingPos = new int[2] { 5, 14 };
    /// <summary>
    /// Jump note types that ProcJump picks from at random.
    /// </summary>
    int[] nSwingNote = new int[4] { (int)NoteType.E_JUMP_NOTE_4, (int)NoteType.E_JUMP_NOTE_1, (int)NoteType.E_JUMP_NOTE_2, (int)NoteType.E_JUMP_NOTE_3 };


    /// <summary>
    /// Counts reeling phases; ReelingCheck allows a phase only while this is 0, so one per battle
    /// after RetryNote.
    /// </summary>
    private int m_PowerModeCount;
    /// <summary>
    /// True between Generate_FeverEffect and End_Fever. While set, most paths leave the player's
    /// fight animation alone and hits add no fever gauge.
    /// </summary>
    private bool m_bFeverMode;
    private int m_feverNoteCount;

    private int _fishRank;
    private string _fishName;
    /// <summary>
    /// Final multiplier on every damage formula. It is 1 unless an equipped relic names this fish
    /// code, in which case it is the relic's killerRate per mille.
    /// </summary>
    private float _killerFishRate;

    private SYSMgr_Audio SoundMgr;

    private eBattleType m_battleType;

    /// <summary>
    /// Sum of all damage dealt this battle, exposed as StackDmg.
    /// </summary>
    private int m_stackDmg;

    /// <summary>
    /// Luck bonuses from SetupLuckStateOption; addFeverGold is added to every fever fish gold roll
    /// in JudgeFever.
    /// </summary>
    private int addFeverGold;
    private int addDeadZoneLimitTime;
    private int addDeadZoneLimitValue;
    private float addFeverGage;

	/// <summary>
	/// Fish grade from SelectNoteType. StartReelingPhase uses it to choose the TensionData row.
	/// </summary>
	private int m_fishGrad;
	private int m_rodGrad;
	private int m_levelDifferent;

    #region Progress Value

    private int _currentJudgeNoteCount;
    /// <summary>
    /// Number of completed judge sections after which SetFixedEvent switches to berserk mode;
    /// SelectNoteType sets it to 4.
    /// </summary>
    private int m_setMax;

    #endregion

    #region Skill

    /// <summary>
    /// Critical chance per mille, checked against Random.Range(0, 1000), which gives 0..999; 100
    /// means 10 percent.
    /// </summary>
    private int _criticalActiveRate;
    /// <summary>
    /// Extra critical damage as a fraction: critical damage = damage * (1 + rate).
    /// </summary>
    private float _criticalDmgRate;

    /// <summary>
    /// Berserk speed factor. It divides note delays and multiplies note speed, starting at 1 in
    /// RetryNote.
    /// </summary>
    private float _globalSpeed;
    private float _globalWaitTime;

    /// <summary>
    /// Distance multipliers: JudgeDistance applies _globalIncreaseDist to misses and
    /// _globalDecreaseDist to every other judge.
    /// </summary>
    private float _globalIncreaseDist;
    private float _globalDecreaseDist;

    /// <summary>
    /// Berserk step values. Each goes through Define.IntToFloat before PlusBerserkMode adds it to
    /// speed or multiplies it into a distance multiplier.
    /// </summary>
    private int _berserkIncreaseSpeed;
    private int _berserkIncereaseDist;
    private int _berserkDecereaseDist;

    private int _berserkModeCount;

    public CsNoteManager.FishingSkill FishingSkillController { get { return m_fishingSkillController; } } 
    private CsNoteManager.FishingSkill m_fishingSkillController;

    /// <summary>
    /// Once SetFixedEvent sets this, every later fixed event is a berserk round instead of a swing
    /// sequence, until RetryNote clears it.
    /// </summary>
    private bool _isBerserkMode;

    //판정 (Critical)
    //판정( 미스,Bad,Good,Great,Perfact)

    private int[] _dmgJudgeRate;
    /// <summary>
    /// Per-judge rate tables, indexed by judge value and read per mille (the formulas multiply by
    /// 0.001); RetryNote fills them.
    /// </summary>
    private int[] _distJudgeRate;
    private int[] _dmgHookRate;
    private int[] _feverJudgeRate;

    /// <summary>
    /// Base distance added on a judge. Calulate_Dist adds the per-call bonus to it before scaling
    /// by the judge rate.
    /// </summary>
    private int _basicAddDist;

    /// <summary>
    /// Ten tension grade multipliers per mille. Calculate_ReelingDmg halves them, so grade 0 (500)
    /// gives 0.25 times the tension attack and grade 4 (1000) gives 0.5.
    /// </summary>
    private int[] _dmgTensionRate;

    public int _addSwingDeadTime;
    public int _addTentionDeadTime;
    /// <summary>
    /// Upper bound for distance. It is 0 after Init until RetryNote reads DIST_MAX.
    /// </summary>
    public int _distMax;

    [SerializeField]
    public int _noteAttack;
    [SerializeField]
    public int _swingAttack;
    [SerializeField]
    public int _tentionAttack;
    [SerializeField]
    public int _hookAttack;

    /// <summary>
    /// Active jewel skills procced since the last GetActiveJewelInfo call. SendDmg shows the jewel
    /// effect while the list is not empty.
    /// </summary>
    private List<JewelSimpleInfo> _marbleActiveSkillList;
    public ISkillSystem marbleSkillMgr;

    #endregion

    #endregion

    #endregion

    #region Operating Values

    /// <summary>
    /// Tutorial script number: 0 means off, 1 to 6 are note lessons, 7 resets values on every tick
    /// and 8 resets once and ends the tutorial.
    /// </summary>
    int m_tutoState;
    /// <summary>
    /// Step within the current tutorial script; -1 is the setup step, then it counts through the
    /// script table.
    /// </summary>
    int m_currentIndex;
    /// <summary>
    /// Flips on every undersea note so the notes alternate between the two grids.
    /// </summary>
    bool isLeft = false;
    int mDir = 1;
    /// <summary>
    /// Time of the last battle message, used by Co_SetBattleMsg to space messages at least 0.2 s
    /// apart.
    /// </summary>
    private float m_fMsgTime;

    int m_nTutorial;
    #endregion

    #region NoteProduction Values

    private NoteSectionController m_NoteController;

    /// <summary>
    /// Shuffled list of 0 and 1; ProcSwing makes a left swing for 0 and a right swing for any other
    /// value.
    /// </summary>
    List<int> mFixedEventIndex;

    NotePostion[] m_swingNotePosition;
    NoteSection[] m_swingNoteList;

    #region Tutorial

    /// <summary>
    /// Tutorial tables: positions for single notes; twin rows as {position, twin position}; hold
    /// and slide rows as {note type, position}, e.g. {9, 3} spawns E_HOLD_LEFT at position 3 and
    /// {7, 15} spawns E_SLIDE_RIGHT_DOWN_UP at position 15.
    /// </summary>
    int[] tuto_normalPos = { 5, 9, 17, 15 };
    int[,] tuto_twinPos = { { 8, 18 }, { 5, 15 } };

    int[,] tuto_hold = { { 9, 3 }, { 3, 15 } };
    int[,] tuto_slide = { { 4, 5 }, { 7, 15 } };

    #endregion

    #endregion


    #region Debug
    private int mNoteSetIndex;
    private int mNoteCodeIndex;
    private readonly int[,] autoJudge = new int[,]
    {
        {30,55,3 },
        {35,50,3 },
        {40,45,3 },
        {45,41,2 },
        {50,37,1 },
    };
    private readonly int[] autoJudgeRate = new int[] { 50, 40, 30, 20, 10 };
    #endregion


    #region ILog
    /// <summary>
    /// Log buffer exposed through ILog. Init replaces it and SetupPlayerState empties it and bumps
    /// _logLine.
    /// </summary>
    StringBuilder _logsb = new StringBuilder();
    int _logLine;

    int ILog.LogCount
    {
        get { return _logLine; }
    }

    StringBuilder ILog.LogStringBuilder
    {
        get { return _logsb; }
    }
    #endregion

    public int Gold { get { return m_gold; } }
    public int FishRank { get { return _fishRank; } }
    public string FishName { get { return _fishName; } }

    public bool IsSwingGuid { get { return _isSwingGuid; } }

    public int CurrentJudgeNoteCount { get { return _currentJudgeNoteCount; } }

    public int StackDmg { get { return m_stackDmg; } }

    public int CurrState
    {
        get { return this.mState; }
        set { this.mState = value; }
    }
    public float CurrPowerReel
    {
        get { return this.m_fPowerReel; }
        set { this.m_fPowerReel = value; }
    }
    public int CurrJumpCount
    {
        get { return this.m_nJumpCount; }
        set { this.m_nJumpCount = value; }
    }
    /// <summary>
    /// Clamps on assignment, checking the top first: with _distMax 1000, 1200 becomes 1000 and 30
    /// becomes 50. While _distMax is 0 (its value after Init), any non-negative value becomes 0.
    /// </summary>
    public int CurrDistance
    {
        get
        {
            return this.m_nDistance;
        }
        set
        {
            this.m_nDistance = value;
            if (this.m_nDistance >= _distMax)
            {
                this.m_nDistance = _distMax;
            }
            else if (this.m_nDistance <= 50)
            {
                this.m_nDistance = 50;
            }
        }
    }

    public float CurrFever { get { return m_fFever; } }

	public float WarningIndicateRate { get { return warningIndicateRate; } }

    #region Func
    /// <summary>
    /// A time scale of 0 also stalls WaitForSeconds, so the note generator stops too.
    /// </summary>
    void PauseGame()
    {
        Time.timeScale = 0.0f;
    }

    void ResumeGame()
    {
        Time.timeScale = 1.0f;
    }

	void Log(string text)
	{
            _logsb.AppendLine(text);
	}

    /// <summary>
    /// Must run before any Start or Retry call: it resolves the scene components, creates the
    /// pools, FishingSkill and NoteSectionController, loads note data and builds the pooled
    /// objects. Values set here are defaults that RetryNote later replaces from the skill manager.
    /// </summary>
    public void Init()
    {
        _logsb = new StringBuilder();
        marbleSkillMgr = GameMgr.Instance.Player;
        SoundMgr = SYSMgr_Audio.Instance;
        Cs_FishMovements = FishingSceneController.Instance.fish.GetComponent<CsRunFishMovements>();
        Cs_FishScript = FishingSceneController.Instance.fish.GetComponent<FishScript>();
        Cs_Player = FishingSceneController.Instance.Player.GetComponent<PlayerAvataController>();
        Cs_Yaot = FishingSceneController.Instance.yacht.GetComponent<YachtControlScript>();
        m_fishingSkillController = new CsNoteManager.FishingSkill(this);
        mListNote = new List<NoteInfo>();
        mListEffect = new List<NoteInfo>();
        mListMsg = new List<NoteInfo>();
        mListUI = new List<NoteInfo>();
        mListSlide = new List<NoteInfo>();
        m_lstTwinNote = new List<TwinNote>();

        m_bLoad = false;

        mCheat = false;

        // The controller must exist before InitSetNoteData writes its ListNoteSection.
        m_NoteController = new NoteSectionController(this);

        InitSetNoteData();

        LoadTuto();

        // m_bLoad was cleared just above, so every Init call runs SetNote and clones a fresh set
        // of pooled objects into the new lists.
        SetNote();

        _isBerserkMode = false;

        // 100 per mille is a 10 percent critical chance; RetryNote replaces both values with
        // marble passives.
        _criticalActiveRate = 100;
        _criticalDmgRate = 1000f;

        _dmgJudgeRate = new int[7];
        _dmgHookRate = new int[7];
        _distJudgeRate = new int[7];
        _feverJudgeRate = new int[7];

        _basicAddDist = 50;

        // Ten grades indexed by CurrPowerReel / 10, clamped to 0..9.
        _dmgTensionRate = new int[10] { 500, 650, 800, 950, 1000, 1250, 1250, 1400, 1550, 1700 };

        _noteAttack = 0;
        _swingAttack = 0;
        _tentionAttack = 0;

        _berserkIncreaseSpeed = 200;
        _berserkIncereaseDist = 2000;
        _berserkDecereaseDist = 500;

        _globalSpeed = 1;
        _globalIncreaseDist = 1;
        _globalDecreaseDist = 1;

        _distMax = 0;

        _marbleActiveSkillList = new List<JewelSimpleInfo>();
    }

    /// <summary>
    /// Hands the queued active jewel skills to the caller and empties the queue; each name first
    /// goes to SetActiveSkill, which has an empty body.
    /// </summary>
    public JewelSimpleInfo[] GetActiveJewelInfo()
    {
        var array = _marbleActiveSkillList.ToArray();

        for (int i = 0, size = array.Length; i < size; i++)
        {
            this.SetActiveSkill(array[i]._name);
        }

        _marbleActiveSkillList.Clear();

        return array;
    }

    /// <summary>
    /// Luck bonuses are set here. _noteAttack is also set, but RetryNote recomputes it from the ATK
    /// passive, so this value holds only if no RetryNote follows.
    /// </summary>
    public void SetupPlayerState(int attack, int luck)
    {
        SetupLuckStateOption(luck);

        SetupAttack(attack);

        _logsb.Length = 0;
        _logLine++;
    }

    void SetupLuckStateOption(int luck)
    {
        // Integer steps: luck 1000 gives 1000 / 2 / 50 = 10 gold, and luck 99 gives 0. The fever
        // bonus for luck 1000 is 100 * 0.05 = 5, clamped to 4.25.
        addFeverGold = Mathf.Clamp(luck / 2 / 50, 0, 425);
        addDeadZoneLimitTime = 0;
        addFeverGage = Mathf.Clamp((luck / 10) * 0.05f, 0f, 4.25f);
        addDeadZoneLimitValue = 0;
    }

    void SetupAttack(int attack)
    {
        _noteAttack = attack;
    }

    /// <summary>
    /// Drops the note data references taken by InitSetNoteData.
    /// </summary>
    public void Release()
    {
        ReleaseNoteData();
    }

    void InitSetNoteData()
    {
        LoadAllDataScript loadDB = GameMgr.Instance.Database;

        m_swingNotePosition = loadDB.SwingNotePosition;
        m_swingNoteList = loadDB.SwingNoteList;
        m_NoteController.ListNoteSection = loadDB.ListNoteSection;
    }

    void ReleaseNoteData()
    {
        m_swingNotePosition = null;
        m_swingNoteList = null;
        m_NoteController.ListNoteSection = null;
    }

    /// <summary>
    /// Stores the fish's name and level, works out the killer-fish damage multiplier from equipped
    /// relics, then picks the note section group through SelectNoteType. It needs Init first
    /// because SelectNoteType uses m_NoteController.
    /// </summary>
    public void SetFishInfo(int code, int grade,eBattleType battleType)
    {
        FishBaseData fishData = GameMgr.Instance.Database.FindData<FishBaseData>(code);

        _fishName = fishData.GetTextData();
        _fishRank = fishData.GetAttribute(FishBaseData.eInt.Level);
        _killerFishRate = 1;

        //킬러어종 장착 유무 확인
        SYSMgr_Inventory inventory = GameMgr.Instance.Inventory;
        // Checks the eight parts slots; slots that do not hold a relic are skipped.
        for (int index = 0; index < 8; ++index)
        {
            InventoryItemData itemData = inventory.FindPartsItemByparsIndex(index);
            if (!Define.IsRelicItem(itemData.item_code))
                continue;

            RelicItemData relicData = GameMgr.Instance.Database.FindData<RelicItemData>(itemData.item_code);
            if (relicData == null
                || code != relicData.GetAttribute(RelicItemData.eInt.KillerFishCode))
                continue;

            RelicItemInfo info = GameMgr.Instance.SysRelic.FindRelicItemInfo(itemData.itemID, false);
            // killerRate is per mille, so a relic value of 1500 makes every damage result 1.5
            // times larger.
            _killerFishRate *= (float)info.killerRate / 1000f;
            // Only the first matching relic counts.
            break;
        }

        this.SelectNoteType(code, grade,battleType);
    }

    private bool _isSwingGuid;

    public void SetSwingGuid(int userLevel)
    {
        if (userLevel >= GUIDLEVEL)
        {
            _isSwingGuid = false;
        }
        else
        {
            _isSwingGuid = true;
        }
    }

	/// <summary>
	/// Feeds Calculate_BasicDmg and the column of the swing damage table. RetryNote computes the
	/// attacks from these values, so it must be called first.
	/// </summary>
	public void SetRodGrad(int rodGrade, int levelDiffent)
	{
		m_rodGrad = rodGrade;
		m_levelDifferent = levelDiffent;
	}

    public void StartHook()
    {
        StartCoroutine(HookRoutine());
    }

    /// <summary>
    /// Clears every pooled object, resets battle values and enters the hook state. It then waits
    /// frame by frame until fish movement leaves BITE before showing the hook UI; the hook note is
    /// judged in JudgeNoteTpye_HookState.
    /// </summary>
    IEnumerator HookRoutine()
    {
        NoteAllReset();
        this.RetryNote();

        this.CurrState = CsRunNote.STATE_HOOK;
        Cs_FishMovements.StartMove();
        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.BITE;

        while (Cs_FishMovements.EState == CsRunFishMovements.eFishMoveState.BITE)
        {
            yield return null;
        }

        SetHookUI();
    }

    public void SetHookUI()
    {
        m_NoteUI.SetActive(true);
        GenerateEffect((int)NoteEffectType.HOOK, Vector3.zero);
    }

    /// <summary>
    /// Judge 2 shows the perfect hook effect, 1 the good one and any other value the bad one. Half
    /// a second later the fish moves to JUMP1 and the player's fight starts.
    /// </summary>
    IEnumerator Hook_effect(int nJudge)
    {
        if (nJudge == 2)
        {
            //perfact
            GenerateEffect((int)NoteEffectType.HOOK_PERFECT, Vector3.zero);
        }
        else if (nJudge == 1)
        {
            //idle
            GenerateEffect((int)NoteEffectType.HOOK_GOOD, Vector3.zero);
        }
      
        else
        {
            //miss
            GenerateEffect((int)NoteEffectType.HOOK_BAD, Vector3.zero);
        }
        SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.HOOKING), this.gameObject.GetInstanceID());

        yield return new WaitForSeconds(0.5f);

        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.JUMP1;

        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.UpSwing;
        }

        Cs_Player.StartFight();
    }

    /// <summary>
    /// NoteAllReset runs before StartFishUI because it hides every UI object that StartFishUI then
    /// turns on. Section state and passive skills are reset before the generator starts.
    /// StartCoroutine runs the generator up to its first yield right away, while bFIshing is still
    /// false from RetryNote, so that first pass spawns nothing and only waits.
    /// </summary>
    public void StartNote()
    {
        UICamera.SetCameraMutiTouch(true);
        UICamera.SetCameraSticky(false);

        NoteAllReset();

        StartFishUI();

        int feverFishCode = FishingSceneController.Instance.m_feverFishCode;
        FishBaseData fishData = GameMgr.Instance.Database.FindData<FishBaseData>(feverFishCode);
        string path = Myutility.GetResourceName("CA", fishData.GetAttribute(FishBaseData.eShort.Obj_Firtst), (int)fishData.GetAttribute(FishBaseData.eShort.Obj_Second));
        GameObject playerFeverFish = AssetBundleMgr.LoadResource(path) as GameObject;
        playerFeverFish.transform.localScale *= 2;

        // The fever controller gets the pool size and three callbacks: JudgeFever pays gold per
        // fever fish, End_Fever leaves fever, and GetFeverNote hands out a free fever fish note.
        this._feverController.Setup(playerFeverFish, feverFishCode, MAX_FEVERPOOLCOUNT, JudgeFever, End_Fever, GetFeverNote);

        m_NoteController.Init();
        this.FishingSkillController.SetPassiveOptions();

        if (m_NoteUI.activeSelf == false)
        {
            m_NoteUI.SetActive(true);
        }

        GameMgr.Instance.Tutorial.CompleteCheck(10030);

        

        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.NoteReeling;
        }

        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.FREE;

        Cs_Yaot.RunFish_AutoDriving();

        StartCoroutine(ProcGeneratorNote());

        bFIshing = true;

        SYSMgr_Audio.Instance.PlayBGMSound(AudioConstants.GetSelectBattleBGM(), this.gameObject.GetInstanceID());
    }

    public void StartRaid()
    {
        StartCoroutine(RaidBiteRoutine());
    }

    /// <summary>
    /// Raid version of HookRoutine: it resets, starts the fish in RAIDBITE and waits for that state
    /// to end before starting raid notes.
    /// </summary>
    IEnumerator RaidBiteRoutine()
    {
        NoteAllReset();

        this.RetryNote();
        Cs_FishMovements.StartMove();
        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.RAIDBITE;

        while (Cs_FishMovements.EState == CsRunFishMovements.eFishMoveState.RAIDBITE)
        {
            yield return null;
        }

        StartRaidNote();
    }

    /// <summary>
    /// Same setup as StartNote except that StartFishUI runs after the fever setup, the player's
    /// fight starts here, the tutorial is moved on instead of completion-checked, and the fish is
    /// set to FREE last.
    /// </summary>
    public void StartRaidNote()
    {
		UICamera.SetCameraMutiTouch(true);
		UICamera.SetCameraSticky(false);

        NoteAllReset();

        int feverFishCode = FishingSceneController.Instance.m_feverFishCode;
        FishBaseData fishData = GameMgr.Instance.Database.FindData<FishBaseData>(feverFishCode);
        string path = Myutility.GetResourceName("CA", fishData.GetAttribute(FishBaseData.eShort.Obj_Firtst), (int)fishData.GetAttribute(FishBaseData.eShort.Obj_Second));
        GameObject playerFeverFish = AssetBundleMgr.LoadResource(path) as GameObject;
        playerFeverFish.transform.localScale *= 2;

        this._feverController.Setup(playerFeverFish, feverFishCode, MAX_FEVERPOOLCOUNT, JudgeFever, End_Fever, GetFeverNote);

        StartFishUI();

		m_NoteController.Init();
		this.FishingSkillController.SetPassiveOptions();

        if (m_NoteUI.activeSelf == false)
        {
            m_NoteUI.SetActive(true);
        }

        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.NoteReeling;
        }

        Cs_Player.StartFight();
        Cs_Yaot.RunFish_AutoDriving();

        StartCoroutine(ProcGeneratorNote());

		GameMgr.Instance.Tutorial.ProgressTutorial(SYSMgr_Tutorial.eCondition.WAIT, 10030);

        bFIshing = true;

		SYSMgr_Audio.Instance.PlayBGMSound(AudioConstants.GetSelectBattleBGM(), this.gameObject.GetInstanceID());

        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.FREE;
    }

    /// <summary>
    /// Pauses through GameMgr and shows the hooking UI; EndHookAnalysis resumes.
    /// </summary>
    public void StartHookAnalysis()
    {
        GameMgr.Instance.PauseGame();
        this.GenerateUI((int)NoteUIType.HOOKING, 0);
    }

    public void EndHookAnalysis()
    {
        GameMgr.Instance.ResumeGame();
    }

    /// <summary>
    /// Enters the undersea state; ProcUnderSea then sends eight notes before surfacing.
    /// </summary>
    public void StartUnderSea()
    {
            this.CurrState = CsRunNote.STATE_UNDERSEA;
            m_nunderIndex = 0;
        
        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.Wait;
        }

        Cs_Yaot.StopDriving();
    }

    /// <summary>
    /// Raid jump: ProcJump sends four jump notes and then the landing note; the 3 s delay holds off
    /// the next tick.
    /// </summary>
    void StartRaidJump()
    {
        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.UpSwing;
        }

        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.RAIDJUMP;
        this.CurrState = CsRunNote.STATE_JUMP;
        m_nunderIndex = 0;
        m_fDelayTime = 3.0f;
    }

    /// <summary>
    /// Same as StartRaidJump but with fish state JUMP2.
    /// </summary>
    void StartJump()
    {
        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.UpSwing;
        }

        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.JUMP2;
        this.CurrState = CsRunNote.STATE_JUMP;
        m_nunderIndex = 0;
        m_fDelayTime = 3.0f;
    }

    public void StartRaidSuface()
    {
        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.NoteReeling;
        }
        
        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.FREE;

        Cs_Yaot.RunFish_AutoDriving();
    }

    public void StartSuface()
    {
        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.NoteReeling;
        }
        Cs_FishMovements.EState = CsRunFishMovements.eFishMoveState.FREE;

        Cs_Yaot.RunFish_AutoDriving();
    }

    /// <summary>
    /// StopAllCoroutines also ends the generator, the reeling phase and the FishingSkill
    /// damage-over-time routines, which are started on this component.
    /// </summary>
    public void FinishNote()
    {
        bFIshing = false;

        StopAllCoroutines();

        NoteAllReset();
    }

    /// <summary>
    /// ntxt is cast to eFishingFail; only TENTIONOVER adds a sound. EndNote records the score and
    /// stops the coroutines before the scene controller is told about the failure.
    /// </summary>
    public void FishGameOver(int ntxt)
    {
        SYSMgr_Audio.Instance.StopBgm();
        EndUI();
        EndNote();
        Cs_Player.StopFight();
        Cs_Yaot.RunFish_PathDrivingEnd();

        FishingSceneController.eFishingFail failType = (FishingSceneController.eFishingFail)ntxt;
        switch (failType)
        {
            case FishingSceneController.eFishingFail.HOOK:
                break;
            case FishingSceneController.eFishingFail.LONGDIST:
                break;
            case FishingSceneController.eFishingFail.TENTIONOVER:
                SoundMgr.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.BROKEN_LINE), this.gameObject.GetInstanceID());
                break;
            case FishingSceneController.eFishingFail.TIMEOVER:
                break;
            default:
                break;
        }
        FishingSceneController.Instance.RunFish_FishFailed((FishingSceneController.eFishingFail)ntxt);
    }

    /// <summary>
    /// Stops the fight, records the score and hands the win to the scene controller through
    /// FishingState.
    /// </summary>
    public void FishWin()
    {
        SYSMgr_Audio.Instance.StopBgm();
        EndUI();
        EndNote();

        Cs_Player.StopFight();
        Cs_Yaot.RunFish_PathDrivingEnd();
        Cs_FishMovements.EndMove();

        GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_CATCH);
        SoundMgr.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.FISH_CATCH), this.gameObject.GetInstanceID());
        FishingSceneController.Instance.FishingState = eFishingState.Win;
    }

    /// <summary>
    /// The score is taken from m_judgeCount before FinishNote; the multi-touch and sticky camera
    /// settings set at note start are reversed here.
    /// </summary>
    private void EndNote()
    {
        FishingSceneController.Instance.m_score.SetPlayScore(m_judgeCount[(int)ePressRank.SRANK],
                                                                    m_judgeCount[(int)ePressRank.ARANK],
                                                                    m_judgeCount[(int)ePressRank.NORMAL],
                                                                    m_MaxCombo);

        FinishNote();
        m_NoteUI.SetActive(false);
		UICamera.SetCameraMutiTouch(false);
		UICamera.SetCameraSticky(true);
    }

    /// <summary>
    /// Hides only the first active TARGET and DISTANCE objects.
    /// </summary>
    private void EndUI()
    {
        Object_Disabled((int)NoteListType.UI, (int)NoteUIType.TARGET);
        Object_Disabled((int)NoteListType.UI, (int)NoteUIType.DISTANCE);
    }

    /// <summary>
    /// Clones the template at path sNote nCount times under the "Clone" child and adds each clone
    /// to lst with type nType. If the path is not found, nothing is added. The two up-down slide
    /// types get 0.9 scale. The template itself is hidden and never enters the pool.
    /// </summary>
    private void LoadObject2D(string sNote, int nType, int nCount, List<NoteInfo> lst)
    {
        var trans = Myutility.FindChildrenByPath<Transform>(m_NoteUI, sNote);
        if (trans == null)
        {
            return;
        }

        GameObject original = trans.gameObject;
        Transform parent = Myutility.FindChildrenByPath<Transform>(m_NoteUI, "Clone");

        for (int i = 0; i < nCount; i++)
        {
            GameObject note = Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject;
            note.transform.parent = parent;
            if (nType == (int)NoteType.E_SLIDE_LEFT_UP_DOWN || nType == (int)NoteType.E_SLIDE_RIGHT_UP_DOWN)
            {
                note.transform.localScale = new Vector3(.9f, .9f, .9f);
            }
            else
            {
                note.transform.localScale = Vector3.one;
            }

            note.transform.localPosition = Vector3.zero;
            NoteInfo info = new NoteInfo(note, nType);
            lst.Add(info);
        }

        original.SetActive(false);
    }

    /// <summary>
    /// UI entries use the scene object itself, without cloning, so each UI type has exactly one
    /// instance.
    /// </summary>
    private void LoadObjectUI(string sNote, int nType, List<NoteInfo> lst)
    {
        var trans = Myutility.FindChildrenByPath<Transform>(m_NoteUI, sNote);
        if (trans == null)
        {
            return;
        }
        GameObject original = trans.gameObject;

        NoteInfo info = new NoteInfo(original, nType);
        lst.Add(info);
    }

    bool m_bLoad = false;

    /// <summary>
    /// Pool sizes limit how many notes of a type can be on screen at once: when all are active,
    /// Search_Object returns null and the spawn is skipped. For example, 8 twin objects at two per
    /// pair allow 4 pairs. Both swing types clone the same template into separate entries.
    /// </summary>
    private void SetNote()
    {
        if (m_bLoad)
        {
            return;
        }

        LoadObject2D("Note/note_nor", (int)NoteType.E_NORMAL, 4, mListNote);
        LoadObject2D("Note/note_twin", (int)NoteType.E_TWIN, 8, mListNote);
        LoadObject2D("Warnning/Tension_4", (int)NoteType.E_TENSION_NOTE, 1, mListNote);
        LoadObject2D("Note/note_hold_left", (int)NoteType.E_HOLD_LEFT, 4, mListNote);
        LoadObject2D("Note/note_hold_right", (int)NoteType.E_HOLD_RIGHT, 4, mListNote);
        LoadObject2D("Landing/note_reel", (int)NoteType.E_REEL_NOTE, 1, mListNote);
        LoadObject2D("Note/slide_short_left_up_down", (int)NoteType.E_SLIDE_LEFT_UP_DOWN, 8, mListNote);
        LoadObject2D("Note/slide_short_right_up_down", (int)NoteType.E_SLIDE_RIGHT_UP_DOWN, 8, mListNote);
        LoadObject2D("Note/slide_short_left_down_up", (int)NoteType.E_SLIDE_LEFT_DOWN_UP, 8, mListNote);
        LoadObject2D("Note/slide_short_right_down_up", (int)NoteType.E_SLIDE_RIGHT_DOWN_UP, 8, mListNote);
        LoadObject2D("Note/trap_1", (int)NoteType.E_TRAP_FISH_POISON_L_1, 4, mListNote);
        LoadObject2D("Note/trap_2", (int)NoteType.E_TRAP_FISH_STON_L_1, 4, mListNote);
        LoadObject2D("Note/trap_3", (int)NoteType.E_TRAP_FISH_SMOG_L_1, 4, mListNote);
        LoadObject2D("Note/trap_4", (int)NoteType.E_TRAP_FISH_TOOTH_L_1, 4, mListNote);
        LoadObject2D("Note/trap_5", (int)NoteType.E_TRAP_FISH_POISON_R_2, 4, mListNote);
        LoadObject2D("Note/trap_6", (int)NoteType.E_TRAP_FISH_STON_R_2, 4, mListNote);
        LoadObject2D("Note/trap_7", (int)NoteType.E_TRAP_FISH_SMOG_R_2, 4, mListNote);
        LoadObject2D("Note/trap_8", (int)NoteType.E_TRAP_FISH_TOOTH_R_2, 4, mListNote);
        LoadObject2D("Note/fever_fish_note", (int)NoteType.E_FEVER_FISH_NOTE, MAX_FEVERPOOLCOUNT, mListNote);
        LoadObject2D("Warnning/SWING", (int)NoteType.E_SWYUY_LEFT, 1, mListNote);
        LoadObject2D("Warnning/SWING", (int)NoteType.E_SWIKG_RIGHT, 1, mListNote);
		LoadObject2D("Note/BATTLE_TEXT", (int)NoteType.E_BATTLE_TEXT, 8, mListNote);

        LoadObject2D("Note/T_Perfect", (int)NoteEffectType.PERFECT, 8, mListEffect);
        LoadObject2D("Note/T_Good", (int)NoteEffectType.GOOD, 8, mListEffect);
        LoadObject2D("Note/T_Miss", (int)NoteEffectType.MISS, 8, mListEffect);
        LoadObject2D("Note/T_Bad", (int)NoteEffectType.BAD, 8, mListEffect);
        LoadObject2D("Note/damage", (int)NoteEffectType.DAMAGE, 8, mListEffect);
        LoadObject2D("Note/damage_cri", (int)NoteEffectType.DAMAGE_CRITICAL, 8, mListEffect);
        LoadObject2D("Note/note_effect", (int)NoteEffectType.NOTE_EFFECT, 8, mListEffect);
        LoadObject2D("Note/coin_effect", (int)NoteEffectType.COIN, 8, mListEffect);
        LoadObject2D("Note/note_effect_hold", (int)NoteEffectType.HOLD, 8, mListEffect);
        LoadObject2D("Note/Combo", (int)NoteEffectType.COMBO, 8, mListEffect);
        LoadObject2D("Note/JEWEL_ACTIVE", (int)NoteEffectType.JEWEL_ACTIVE, 8, mListEffect);
        LoadObject2D("Hooking/hook", (int)NoteEffectType.HOOK, 1, mListEffect);
        LoadObject2D("Fever/fevertime", (int)NoteEffectType.FEVER_TIME, 1, mListEffect);
        LoadObject2D("Fever/focus_line", (int)NoteEffectType.FOCUS_LINE, 1, mListEffect);
        LoadObject2D("Hooking/Hooking_perfect", (int)NoteEffectType.HOOK_PERFECT, 1, mListEffect);
        LoadObject2D("Hooking/Hooking_good", (int)NoteEffectType.HOOK_GOOD, 1, mListEffect);
        LoadObject2D("Hooking/Hooking_bad", (int)NoteEffectType.HOOK_BAD, 1, mListEffect);
        LoadObject2D("UI/distance_big", (int)NoteEffectType.BIG_DISTANCE, 1, mListEffect);

        LoadObject2D("Warnning/SWING_BAD", (int)NoteEffectType.SWING_BAD, 1, mListEffect);
        LoadObject2D("Warnning/SWING_GOOD", (int)NoteEffectType.SWING_GOOD, 1, mListEffect);
        LoadObject2D("Warnning/SWING_GREAT", (int)NoteEffectType.SWING_GREAT, 1, mListEffect);
        LoadObject2D("Warnning/SWING_PERFECT", (int)NoteEffectType.SWING_PERFECT, 1, mListEffect);
        LoadObject2D("Warnning/SWING_MISS", (int)NoteEffectType.SWING_MISS, 1, mListEffect);

        LoadObject2D("Note/fever_fish_effect", (int)NoteEffectType.FEVER_FISH, 12, mListEffect);
        LoadObject2D("Note/trap_1_effect", (int)NoteEffectType.TREASURE_1, 4, mListEffect);
        LoadObject2D("Note/trap_2_effect", (int)NoteEffectType.TREASURE_2, 4, mListEffect);
        LoadObject2D("Note/trap_3_effect", (int)NoteEffectType.TREASURE_3, 4, mListEffect);
        LoadObject2D("Note/trap_4_effect", (int)NoteEffectType.TREASURE_4, 4, mListEffect);
        LoadObject2D("Note/trap_7_effect", (int)NoteEffectType.TREASURE_5, 4, mListEffect);

        LoadObjectUI("UI/Battle_Reel", (int)NoteUIType.BATTLE_REEL, mListUI);
        LoadObjectUI("UI/hp", (int)NoteUIType.HP, mListUI);
        LoadObjectUI("UI/skill", (int)NoteUIType.SKILL, mListUI);
        LoadObjectUI("UI/Tension", (int)NoteUIType.TENSION, mListUI);
        LoadObjectUI("UI/distance", (int)NoteUIType.DISTANCE, mListUI);
        LoadObjectUI("UI/distance_big", (int)NoteUIType.DISTANCE_BIG, mListUI);
        LoadObjectUI("UI/SkillState", (int)NoteUIType.SKILL_STATE, mListUI);
        LoadObjectUI("UI/Stop", (int)NoteUIType.STOP, mListUI);
        LoadObjectUI("UI/AUTO", (int)NoteUIType.AUTO, mListUI);
		LoadObjectUI("UI/HOOKING_NEW", (int)NoteUIType.HOOKING, mListUI);
        LoadObjectUI("UI/Target", (int)NoteUIType.TARGET, mListUI);
        m_bLoad = true;
    }

    private void Note_Destroy(List<NoteInfo> lst)
    {
        for (int i = 0; i < lst.Count; i++)
        {
            NoteInfo info = lst[i];

            Destroy(info.mObject);
            lst.Remove(info);
        }
    }

    /// <summary>
    /// Hides only note objects; effects and UI stay.
    /// </summary>
    private void NoteReset()
    {
        for (int i = 0; i < mListNote.Count; i++)
        {
            mListNote[i].mObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every object in all five pools.
    /// </summary>
    private void NoteAllReset()
    {
        NoteReset();

        for (int i = 0; i < mListEffect.Count; i++)
        {
            mListEffect[i].mObject.SetActive(false);
        }
        for (int i = 0; i < mListMsg.Count; i++)
        {
            mListMsg[i].mObject.SetActive(false);
        }

        for (int i = 0; i < mListUI.Count; i++)
        {
            mListUI[i].mObject.SetActive(false);
        }

        for (int i = 0; i < mListSlide.Count; i++)
        {
            mListSlide[i].mObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the fight UI. DISTANCE starts with value 20. TARGET must be loaded and inactive here,
    /// because GetComponent is called on GenerateUI's result directly.
    /// </summary>
    void StartFishUI()
    {
        GenerateUI((int)NoteUIType.HP, 0);
        GenerateUI((int)NoteUIType.BATTLE_REEL, 0);
        GenerateUI((int)NoteUIType.SKILL, 0);
        GenerateUI((int)NoteUIType.DISTANCE, 20);
        GenerateUI((int)NoteUIType.SKILL_STATE, 0);
        GenerateUI((int)NoteUIType.STOP, 0);
        GenerateUI((int)NoteUIType.AUTO, 0);

        _targetUI = GenerateUI((int)NoteUIType.TARGET, 0).GetComponent<CsRunTarget>();
    }

    /// <summary>
    /// Resets per-battle values and reloads every option from the marble skill manager's passives.
    /// The attack values go through Calculate_BasicDmg, so SetRodGrad must run before this.
    /// </summary>
    public void RetryNote()
    {
        ScoreReset();

        #region Option Setting

        this._criticalActiveRate = marbleSkillMgr.GetPassiveValue(eNewState.CRI_CHANCE);
        this._criticalDmgRate = Myutility.ConvertToFloat(marbleSkillMgr.GetPassiveValue(eNewState.CRI_ATK_INCRATE));

        #endregion

        m_gold = 0;
        m_nComBo = 0;
        m_lastSwingCombo = 0;

        mCurrNote = 0;
        mNotePos = 0;
        m_nTwinNumber = 0;
        m_TenSion = 0;
        m_fNoteSpeed = 0.0f;
        m_fWaitingTime = 0.0f;
        m_nunderIndex = 0;
        m_fPowerReel = 0.0f;
        this.CurrJumpCount = 0;
        m_bGroupMiss = false;
        m_PowerModeCount = 0;
        m_bFeverMode = false;
        currentFixedEventCount = 0;
        this.m_stackDmg = 0;


        bFIshing = false;
        m_isTwinNoteJudge = true;
        m_nDistance = marbleSkillMgr.GetPassiveValue(eNewState.DIST_START);
        this.CurrState = CsRunNote.STATE_FREE;
        // Builds a new shuffled auto-play judge sequence.
        this.SetAutoJudgeNote();

        // Two entries, 0 and 1, shuffled, so each pair of swing events has one left and one right
        // swing.
        this.ShuffleFixedEvent(2);


        _currentJudgeNoteCount = MAX_NOTECOUNT;

        _berserkModeCount = 0;

        _isBerserkMode = false;

        _globalSpeed = 1;
        _globalIncreaseDist = 1;
        _globalDecreaseDist = 1;

        this._basicAddDist = marbleSkillMgr.GetPassiveValue(eNewState.DIST_ADD);
        // Note attack goes from the ATK passive, to player skill bonuses, to level and rod
        // compensation.
        this._noteAttack = Calculate_BasicDmg(Calculate_BasicNoteDmg(marbleSkillMgr.GetPassiveValue(eNewState.ATK)));
        this._swingAttack = Calculate_BasicDmg(marbleSkillMgr.GetPassiveValue(eNewState.SWING_ATK));
        this._tentionAttack = Calculate_BasicDmg(marbleSkillMgr.GetPassiveValue(eNewState.TENTION_ATK));
        this._hookAttack = Calculate_BasicDmg(marbleSkillMgr.GetPassiveValue(eNewState.HOOK_ATK));

        this._dmgJudgeRate[(int)NoteNonExposionType.BAD] = marbleSkillMgr.GetPassiveValue(eNewState.NOTE_BAD_ATK_INCRATE);
        this._dmgJudgeRate[(int)NoteNonExposionType.NOMAL] = marbleSkillMgr.GetPassiveValue(eNewState.NOTE_GOOD_ATK_INCRATE);
        this._dmgJudgeRate[(int)NoteNonExposionType.PERFECT] = marbleSkillMgr.GetPassiveValue(eNewState.NOTE_PERFACT_ATK_INCRATE);

        this._dmgHookRate[(int)NoteNonExposionType.BAD] = marbleSkillMgr.GetPassiveValue(eNewState.HOOK_BAD_ATK_INCRATE);
        this._dmgHookRate[(int)NoteNonExposionType.NOMAL] = marbleSkillMgr.GetPassiveValue(eNewState.HOOK_GOOD_ATK_INCRATE);
        this._dmgHookRate[(int)NoteNonExposionType.PERFECT] = marbleSkillMgr.GetPassiveValue(eNewState.HOOK_PERFACT_ATK_INCRATE);

        // Fever gauge multipliers per judge; Calculate_FeverGage multiplies them by the FEVER_ADD
        // passive.
        this._feverJudgeRate[(int)NoteNonExposionType.BAD] = 1;
        this._feverJudgeRate[(int)NoteNonExposionType.NOMAL] = 2;
        this._feverJudgeRate[(int)NoteNonExposionType.PERFECT] = 4;

        // Distance rates per mille. With _basicAddDist 50 and no bonus, a miss adds 50 * 2 = 100,
        // a perfect adds 50 * -1.5 = -75 and a good adds 0.
        this._distJudgeRate[(int)NoteNonExposionType.MISS] = 2000;
        this._distJudgeRate[(int)NoteNonExposionType.BAD] = 1000;
        this._distJudgeRate[(int)NoteNonExposionType.NOMAL] = 0;
        this._distJudgeRate[(int)NoteNonExposionType.GREAT] = -1200;
        this._distJudgeRate[(int)NoteNonExposionType.PERFECT] = -1500;

        this._distMax = marbleSkillMgr.GetPassiveValue(eNewState.DIST_MAX);

        this._addSwingDeadTime = marbleSkillMgr.GetPassiveValue(eNewState.SWING_DEAD_TIME);
        this._addTentionDeadTime = marbleSkillMgr.GetPassiveValue(eNewState.TENTION_DEAD_TIME);

        marbleSkillMgr.ActiveClear();
        marbleSkillMgr.StackActiveClear();
    }



    /// <summary>
    /// Wraps back to the start after MAX_NOTECOUNT reads, so the sequence repeats.
    /// </summary>
    public int GetAutoJudge()
    {
        if (currentAutoJudgeIndex >= arr_autoJudge.Length)
        {
            currentAutoJudgeIndex = 0;
        }

        return arr_autoJudge[currentAutoJudgeIndex++];
    }

    /// <summary>
    /// Fills 3 perfects (2), 32 - 9 = 23 goods (1) and 6 misses (0), then shuffles them in place.
    /// </summary>
    public void SetAutoJudgeNote()
    {
        currentAutoJudgeIndex = 0;
        count_auto_Judge_Perfacte = 3;
        count_auto_Judge_Miss = 6;
        count_auto_Judge_Good = MAX_NOTECOUNT - (count_auto_Judge_Perfacte + count_auto_Judge_Miss);

        int i = 0;
        int max = i + count_auto_Judge_Perfacte;

        for (; i < max; i++) { arr_autoJudge[i] = 2; }

        i = max;
        max = i + count_auto_Judge_Good;

        for (; i < max; i++) { arr_autoJudge[i] = 1; }

        i = max;
        max = i + count_auto_Judge_Miss;

        for (; i < max; i++) { arr_autoJudge[i] = 0; }

        Myutility.IndexShuffle(ref arr_autoJudge);
    }


    /// <summary>
    /// While a tutorial is on, it replaces all other note picking for the tick.
    /// </summary>
    private bool Proc_Tuto()
    {
        if (m_tutoState == 0)
        {
            return false;
        }

        this.SetTutoNote();

        return true;
    }

    /// <summary>
    /// Index -1 makes the next tick run the setup step of the new script.
    /// </summary>
    public void SetTutoState(int state)
    {
        m_tutoState = state;
        m_currentIndex = -1;
    }

    public int GetTutoState()
    {
        return m_tutoState;
    }

    /// <summary>
    /// Sets up the next tutorial note. Scripts 1 to 4 run setup at index -1, then one table row per
    /// tick, then empty ticks; completion is reported once, when the index reaches table length +
    /// 1. For example, script 1 spawns notes at 5, 9, 17 and 15 on indexes 0..3, is empty at index
    /// 4 and reports at index 5.
    /// </summary>
    private void SetTutoNote()
    {
        // Script 7 keeps its state, so these values are reset again on every tick until the state
        // changes.
        if (m_tutoState == 7)
        {
            mCurrNote = 0;
            mNotePos = 0;
            mNotetwn = 0;
            m_fDelayTime = 1.0f;

            _currentJudgeNoteCount = MAX_NOTECOUNT;
            this.CurrDistance = _distMax / 2;
            m_fFever = 0;

            return;
        }
        // Script 8 resets once and ends the tutorial by setting the state to 0.
        if (m_tutoState == 8)
        {
            mCurrNote = 0;
            mNotePos = 0;
            mNotetwn = 0;
            m_fDelayTime = 1.0f;

            _currentJudgeNoteCount = MAX_NOTECOUNT;
            this.CurrDistance = _distMax / 2;
            m_fFever = 0;
            m_tutoState = 0;

            return;
        }
        if (m_tutoState == 1)
        {
            if (m_currentIndex == tuto_normalPos.Length + 1)
            {
                GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_PROGRESS_END);
            }

            if (m_currentIndex >= tuto_normalPos.Length)
            {
                mCurrNote = 0;
                m_fDelayTime = 1.0f;

                m_currentIndex++;
            }
            else if (m_currentIndex == -1)
            {
                _currentJudgeNoteCount = MAX_NOTECOUNT;
                this.CurrDistance = _distMax / 2;
                m_fFever = 0;

                GameMgr.Instance.Tutorial.ProgressTutorial(SYSMgr_Tutorial.eCondition.WAIT, 10090);
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 0;
                m_currentIndex++;
            }
            else
            {
                mCurrNote = 1;
                mNotePos = tuto_normalPos[m_currentIndex];
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 0;
                m_currentIndex++;
            }
        }
        else if (m_tutoState == 2)
        {
            if (m_currentIndex == tuto_twinPos.GetLength(0) + 1)
            {
                GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_PROGRESS_END);
            }

            if (m_currentIndex >= tuto_twinPos.GetLength(0))
            {
                mCurrNote = 0;
                m_fDelayTime = 1.0f;

                m_currentIndex++;
            }
            else if (m_currentIndex == -1)
            {
                // Twin lesson setup starts from preset values: 28 judges left, distance half minus
                // 100 and fever 10.
                _currentJudgeNoteCount = 28;
                this.CurrDistance = _distMax / 2 - 100;
                m_fFever = 10;

                GameMgr.Instance.Tutorial.ProgressTutorial(SYSMgr_Tutorial.eCondition.WAIT, 10040);
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 0;
                m_currentIndex++;
            }
            else
            {
                mCurrNote = 2;
                mNotePos = tuto_twinPos[m_currentIndex, 0];
                mNotetwn = tuto_twinPos[m_currentIndex, 1];
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 0;
                m_currentIndex++;
            }
        }
        else if (m_tutoState == 3)
        {
            if (m_currentIndex == tuto_hold.GetLength(0) + 1)
            {
                GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_PROGRESS_END);
            }

            if (m_currentIndex >= tuto_hold.GetLength(0))
            {
                mCurrNote = 0;
                m_fDelayTime = 1.0f;

                m_currentIndex++;
            }
            else if (m_currentIndex == -1)
            {
                _currentJudgeNoteCount = MAX_NOTECOUNT;
                this.CurrDistance = _distMax / 2;
                m_fFever = 0;

                GameMgr.Instance.Tutorial.ProgressTutorial(SYSMgr_Tutorial.eCondition.WAIT, 10050);
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 0;
                m_currentIndex++;
            }
            else
            {
                // Hold rows give both the note type and the position; hold and slide lessons wait
                // 2 s per note.
                mCurrNote = tuto_hold[m_currentIndex, 0];
                mNotePos = tuto_hold[m_currentIndex, 1];
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 2.0f;
                mState = 0;
                m_currentIndex++;
            }
        }
        else if (m_tutoState == 4)
        {
            if (m_currentIndex == tuto_slide.GetLength(0) + 1)
            {
                GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_PROGRESS_END);
            }

            if (m_currentIndex >= tuto_slide.GetLength(0))
            {
                mCurrNote = 0;
                m_fDelayTime = 1.0f;

                m_currentIndex++;
            }
            else if (m_currentIndex == -1)
            {
                // Slide lesson setup starts with 30 judges left, distance half minus 50 and fever
                // 5.
                _currentJudgeNoteCount = 30;
                this.CurrDistance = (_distMax / 2) - 50;
                m_fFever = 5;

                GameMgr.Instance.Tutorial.ProgressTutorial(SYSMgr_Tutorial.eCondition.WAIT, 10060);
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 0;
                m_currentIndex++;
            }
            else
            {
                mCurrNote = tuto_slide[m_currentIndex, 0];
                mNotePos = tuto_slide[m_currentIndex, 1];
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 2.0f;
                mState = 0;
                m_currentIndex++;
            }
        }
        else if (m_tutoState == 5)
        {
            // Swing lesson: setup sets state 8; index 0 spawns a right swing; index 1 waits with
            // zero delay until a judge sets the state to 0, then waits 1 s and moves on; index 2
            // reports completion on every tick after that.
            if (m_currentIndex == -1)
            {
                this.CurrDistance = _distMax / 2 - 300;

                GameMgr.Instance.Tutorial.ProgressTutorial(SYSMgr_Tutorial.eCondition.WAIT, 10070);
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 8;
                m_currentIndex++;
            }
            else if (m_currentIndex == 2)
            {
                GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_PROGRESS_END);
            }
            else if (m_currentIndex == 1)
            {
                mCurrNote = 0;
                m_fDelayTime = 0.0f;

                if (mState == 0)
                {
                    m_fDelayTime = 1.0f;
                    m_currentIndex++;
                }
            }
            else
            {
                mCurrNote = (int)NoteType.E_SWIKG_RIGHT;
                mState = 8;
                m_currentIndex++;
            }
        }
        else if (m_tutoState == 6)
        {
            // Reel lesson: after setup and one reel note, every tick is empty with zero delay;
            // PowerReel_End clears script 6.
            if (m_currentIndex >= 1)
            {
                mCurrNote = 0;
                m_fDelayTime = 0.0f;
                return;
            }
            if (m_currentIndex == -1)
            {
                this.CurrDistance = 200;
                this.CurrPowerReel = 20.0f;
                m_fFever = 0;

                GameMgr.Instance.Tutorial.ProgressTutorial(SYSMgr_Tutorial.eCondition.WAIT, 10080);
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 1.0f;
                mState = 0;

                m_currentIndex++;
            }
            else
            {
                this.CurrState = CsRunNote.STATE_REEL;

                mCurrNote = (int)NoteType.E_REEL_NOTE;
                mNotePos = 0;
                mNotetwn = 0;

                Cs_Player.FightState = PlayerAvataController.eFightState.Reeling;
                GenerateUI((int)NoteUIType.TENSION, 0);

                m_currentIndex++;
            }
        }
    }

    /// <summary>
    /// Fever, landing, reel and power states produce no notes. The zero delay makes the generator
    /// check again every frame.
    /// </summary>
    private bool SkipState()
    {
        if (this.CurrState == CsRunNote.STATE_FEVER
            || this.CurrState == CsRunNote.STATE_LANDING
            || this.CurrState == CsRunNote.STATE_REEL
            || this.CurrState == CsRunNote.STATE_POWER)
        {
            m_fDelayTime = 0.0f;
            mCurrNote = 0;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts fever if the gauge is full, then gives fever ticks no note, a 0.5 s delay and speed
    /// 1.5.
    /// </summary>
    private bool ProcFever()
    {
        this.Check_FeverFull();

        if (this.CurrState == CsRunNote.STATE_FEVER)
        {
            mCurrNote = 0;
            mNotePos = 0;
            mNotetwn = 0;
            m_fDelayTime = 0.5f;
            m_fNoteSpeed = 1.5f;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Sends one swing note per fixed event, its direction taken from the shuffled list, then empty
    /// ticks every 0.5 s until the swing judge moves the state on.
    /// </summary>
    private bool ProcSwing()
    {
        if (this.CurrState == CsRunNote.STATE_SWINGSWAY)
        {
            if (m_nunderIndex < 1)
            {
                // The index stays within 0..1 because SetFixedEvent reshuffles and resets it at 2
                // before entering this state.
                mCurrNote = (int)(mFixedEventIndex[currentFixedEventCount++] == 0 ? NoteType.E_SWYUY_LEFT : NoteType.E_SWIKG_RIGHT);
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 0.5f;

                m_nunderIndex++;
            }
            else
            {
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 0.5f;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Sends four random jump notes 0.8 s apart. The fifth tick sets the landing marker (-4), and
    /// the tick after that, seeing the marker, returns to the free state.
    /// </summary>
    private bool ProcJump()
    {
        if (this.CurrState == CsRunNote.STATE_JUMP)
        {
            if (m_nunderIndex < 4)
            {
                mCurrNote = nSwingNote[Random.Range(0, nSwingNote.Length)];
                mNotePos = nSwingPos[Random.Range(0, nSwingPos.Length)];
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fDelayTime = 0.8f;
                m_nunderIndex++;
            }
            else
            {
                if (mCurrNote == (int)NoteType.E_LADING_NOTE)
                {
                    this.CurrState = CsRunNote.STATE_FREE;
                    m_fDelayTime = 0.0f;
                }
                else
                {
                    mCurrNote = (int)NoteType.E_LADING_NOTE;
                    mNotePos = 0;
                    mNotetwn = 0;
                    m_fNoteSpeed = 1.0f;
                    m_fDelayTime = 0.5f;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Sends eight normal notes 0.5 s apart, the last followed by 3.5 s. Random.Range(1, 10) gives
    /// 1..9, and every other note adds 10 for 11..19; right after a reset isLeft is false, so the
    /// first note goes to the right grid. Afterwards the fish surfaces and the swing damage bonus
    /// is released.
    /// </summary>
    private bool ProcUnderSea()
    {
        if (this.CurrState == CsRunNote.STATE_UNDERSEA)
        {
            if (m_nunderIndex < 8)
            {
                mCurrNote = (int)NoteType.E_NORMAL;
                int pos = Random.Range(1, 10);
                if (isLeft)
                {
                    isLeft = false;
                }
                else
                {
                    isLeft = true;
                    pos += 10;
                }

                mNotePos = pos;
                mNotetwn = 0;
                if (m_nunderIndex == 7)
                {
                    m_fDelayTime = 3.5f;
                }
                else
                {
                    m_fDelayTime = 0.5f;
                }
                m_fNoteSpeed = 1.5f;

                m_nunderIndex++;
            }
            else
            {
                mCurrNote = 0;
                m_fDelayTime = 0.0f;

                if (m_battleType == eBattleType.RAID)
                {
                    StartRaidSuface();
                }
                else
                {
                    StartSuface();
                }

                FishingSkillController.ReleaseSwingBomb();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// After a swing hit the state is TURN: one 2 s tick with the landing marker, then the state
    /// returns to free on the next tick.
    /// </summary>
    private bool ProcTurn()
    {
        if (this.CurrState == CsRunNote.STATE_TURN)
        {
            if (mCurrNote == (int)NoteType.E_LADING_NOTE)
            {
                this.CurrState = CsRunNote.STATE_FREE;
                m_fDelayTime = 0.0f;
            }
            else
            {
                mCurrNote = (int)NoteType.E_LADING_NOTE;
                mNotePos = 0;
                mNotetwn = 0;
                m_fDelayTime = 2.0f;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// When the fish's HP reaches 0 it ends fever and reeling, surfaces if needed and wins;
    /// returning true keeps this tick from spawning a note.
    /// </summary>
    private bool ProcLanding()
    {
        if (Cs_FishScript.currentHP <= 0)
        {
            this.End_Fever();
            this.PowerReel_End();

            if (this.CurrState == CsRunNote.STATE_UNDERSEA)
            {
                StartSuface();
            }

            FishWin();

            return true;
        }

        return false;
    }

    /// <summary>
    /// ReelingCheck may switch to reel; on that tick the reel note and tension UI are shown, and
    /// above player level 6 the tension warning phase starts. On later ticks SkipState catches
    /// STATE_REEL, so this runs once per entry.
    /// </summary>
    private bool ProcReeling()
    {
        ReelingCheck();

        if (this.CurrState == CsRunNote.STATE_REEL)
        {
            mCurrNote = (int)NoteType.E_REEL_NOTE;
            mNotePos = 0;
            mNotetwn = 0;

            Cs_Player.FightState = PlayerAvataController.eFightState.Reeling;
            GenerateUI((int)NoteUIType.TENSION, 0);

            if (GameMgr.Instance.Player.Level > 6)
            {
                StartCoroutine(StartReelingPhase());
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Needs: not in fever, fish below 20 percent HP, no reel yet this battle, free state and not a
    /// raid. With MaxHP 1000, HP 199 qualifies and HP 200 does not.
    /// </summary>
    private void ReelingCheck()
    {
        if (!m_bFeverMode && Cs_FishScript.currentHP < (float)Cs_FishScript.MaxHP * 0.2f && m_PowerModeCount < 1 && this.CurrState == CsRunNote.STATE_FREE && m_battleType != eBattleType.RAID)
        {
            this.CurrState = CsRunNote.STATE_REEL;
            m_PowerModeCount++;
        }
    }

    /// <summary>
    /// The first handler that returns true decides the tick, so the order of the checks is the
    /// priority order.
    /// </summary>
    private void ProcNote()
    {
        if (this.Proc_Tuto())
        {
            return;
        }

        if (this.SkipState())
        {
            return;
        }

        if (this.ProcUnderSea())
        {
            return;
        }

        if (this.ProcJump())
        {
            return;
        }

        if (this.ProcTurn())
        {
            return;
        }

        if (this.ProcSwing())
        {
            return;
        }

        if (this.ProcLanding())
        {
            return;
        }

        if (this.ProcReeling())
        {
            return;
        }

        // Only reached in the free state with no handler claiming the tick; the section controller
        // decides whether to wait, start a fixed event or give the next scripted note.
        var result = m_NoteController.IsNextNote();

        switch (result)
        {
            case NoteSectionController.RESULT_NEXT.WAITFIXEDEVENT:
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fWaitingTime = 0;
                m_fDelayTime = GetGroupDelay();
                m_bGroupMiss = false;
                break;
            case NoteSectionController.RESULT_NEXT.CALLFIXEDEVENT:
                mCurrNote = 0;
                mNotePos = 0;
                mNotetwn = 0;
                m_fNoteSpeed = 1.0f;
                m_fWaitingTime = 0;
                m_fDelayTime = 2.0f;
                m_bGroupMiss = false;
                // Runs after the note values above so a swing or berserk round can change the
                // state for the next tick.
                SetFixedEvent();
                break;
            case NoteSectionController.RESULT_NEXT.NEXTNOTE:
                var mNoteSectionData = m_NoteController.GetNote();

                mCurrNote = mNoteSectionData.mNote;

                // An empty table slot takes no delay and is reported with judge -1, so it does not
                // lower _currentJudgeNoteCount.
                if (mCurrNote == 0)
                {
                    m_fDelayTime = 0.0f;
                    this.SetJudgeRagularNote(-1);
                }
                else
                {
                    // Table delay is in milliseconds: 800 at _globalSpeed 1.25 gives 0.8 / 1.25 =
                    // 0.64 s.
                    m_fDelayTime = ((float)mNoteSectionData.mDelay * 0.001f) / _globalSpeed;
                }

                mNotePos = mNoteSectionData.mNorPos;
                mNotetwn = mNoteSectionData.mTwnPos;
                m_fNoteSpeed = ((float)mNoteSectionData.mSpeed * 0.01f) * _globalSpeed;
                break;
        }
    }

    /// <summary>
    /// Returns 4..7, the four slide note types.
    /// </summary>
    private int GetRandomSlide()
    {
        return Random.Range(0, 4) + 4;
    }

    /// <summary>
    /// Positions are 1-based: 0 or less gives the centre, and 5 gives nx[4], ny[4] = (-300, 0).
    /// Positions above 19 fall outside nx and ny.
    /// </summary>
    private Vector3 GetNotePos(int index)
    {
        index--;

        if (index < 0)
            return Vector3.zero;

        Vector3 pos = new Vector3(nx[index], ny[index]);

        return pos;

    }

    /// <summary>
    /// Endless loop: on each tick while fishing, ProcNote picks a note and it is spawned by type.
    /// The wait is m_fDelayTime - m_fWaitingTime, floored at 0; a 0 wait still yields one frame.
    /// </summary>
    IEnumerator ProcGeneratorNote()
    {
        while (true)
        {
            if (bFIshing)
            {
                this.ProcNote();
                Vector3 pos = this.GetNotePos(mNotePos);

                switch (mCurrNote)
                {
                    case (int)NoteType.E_TWIN:
                        GenerateNote_Twins(pos, mCurrNote);
                        break;
                    case (int)NoteType.E_HOLD_LEFT:
                        this.GenerateNote_Hold_Left();
                        break;
                    case (int)NoteType.E_HOLD_RIGHT:
                        this.GenerateNote_Hold_Right();
                        break;
                    case (int)NoteType.E_LADING:
                        // Started by name, so it can also be stopped by name.
                        StartCoroutine("GenerateNote_Landing");
                        break;
                    default:
                        this.GenerateNote(pos, mCurrNote);
                        break;
                }
            }

            float t = m_fDelayTime - m_fWaitingTime;
            if (t < 0)
                t = 0;
            yield return new WaitForSeconds(t);
        }
    }

    /// <summary>
    /// Starts the fixed event. Once the completed section count reaches m_setMax, the count is
    /// reset and berserk mode starts; from then on each fixed event is a berserk round. Otherwise
    /// the swing order is reshuffled every two events and the swing sequence starts.
    /// </summary>
    void SetFixedEvent()
    {
        m_NoteController.IsFixedEvent = false;

        if (m_NoteController.CompleteJudgeSectionCount == m_setMax)
        {
            ResetNoteSection();

            if (!_isBerserkMode)
            {
                _isBerserkMode = true;
            }
        }

        if (_isBerserkMode)
        {
            PlusBerserkMode();
            return;
        }

        if (currentFixedEventCount == 2)
        {
            currentFixedEventCount = 0;

            ShuffleFixedEvent(2);
        }

        if (!_isBerserkMode)
        {
            this.CurrState = CsRunNote.STATE_SWINGSWAY;
        }

        m_nunderIndex = 0;
    }

    void ResetNoteSection()
    {
        m_NoteController.ResetJedgeSectionCount();
    }

    /// <summary>
    /// Rounds 1 to 8 add the speed step and multiply in the distance steps. The message uses text
    /// 1964, 1965 and 1966 for rounds 1 to 3 and 1967 for every later round.
    /// </summary>
    void PlusBerserkMode()
    {
        _berserkModeCount++;

        if (_berserkModeCount <= MAX_BERSERK_SET)
        {
            _globalSpeed += Define.IntToFloat(_berserkIncreaseSpeed);
            _globalIncreaseDist *= Define.IntToFloat(_berserkIncereaseDist);
            _globalDecreaseDist *= Define.IntToFloat(_berserkDecereaseDist);
        }

        string _berserkMessage;

        if (_berserkModeCount == 1)
        {
            _berserkMessage = SYSMgr_Localize.GetText(1964);
        }
        else if (_berserkModeCount == 2)
        {
            _berserkMessage = SYSMgr_Localize.GetText(1965);
        }
        else if (_berserkModeCount == 3)
        {
            _berserkMessage = SYSMgr_Localize.GetText(1966);
        }
        else
        {
            _berserkMessage = SYSMgr_Localize.GetText(1967);
        }

        GenerateBattleLog(_berserkMessage, 1);

        SetBerserkLog(_berserkModeCount);
    }

    void FishGameOverByTime()
    {
        this.FishGameOver(3);
    }

    private int SelectSwingSet()
    {
        return Random.Range(0, m_swingNoteList.Length);
    }

    public void SwingJump(bool isLeft)
    {
        Cs_FishMovements.JumpStart_Hight(isLeft);
    }

    public void FreeMoveJump()
    {
        Cs_FishMovements.JumpStart_Low();
    }

    /// <summary>
    /// Clamps the gauge to 0..1000: 950 + 80 gives 1000 and 20 - 50 gives 0.
    /// </summary>
    public void Add_Fever(float addFever)
    {
        float fever = addFever + m_fFever;
        if (fever < 0)
        {
            fever = 0;
        }

        if (fever > 1000)
        {
            fever = 1000;
        }

        SetFeverLog((int)(addFever * 10), (int)(fever * 10));
        m_fFever = fever;
    }

    /// <summary>
    /// The previous state is saved before it is overwritten, so End_Fever can restore it. Every
    /// active note is then told to explode.
    /// </summary>
    public void StartFever(int nNote)
    {
        Generate_FeverEffect(1);
        int soundID = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.FEVER_01), AudioConstants.GetSoundID(AudioConstants.eVoice.FEVER_04) + 1);
        this.SoundMgr.PlaySound(soundID, this.gameObject.GetInstanceID());
        mPreviusState = this.CurrState;
        this.CurrState = CsRunNote.STATE_FEVER;

        AllNoteExposion();
    }

    /// <summary>
    /// Sends NoteExplosion to every active note and slide object.
    /// </summary>
    private void AllNoteExposion()
    {
        int num = mListNote.Count;
        {
            NoteInfo ni;
            for (int i = 0; i < num; i++)
            {
                ni = mListNote[i];
                if (!ni.mObject.activeSelf) continue;
                ni.mObject.SendMessage("NoteExplosion");
            }
        }

        num = mListSlide.Count;
        {
            NoteInfo ni;
            for (int i = 0; i < num; i++)
            {
                ni = mListSlide[i];
                if (!ni.mObject.activeSelf) continue;
                ni.mObject.SendMessage("NoteExplosion");
            }
        }
    }

    /// <summary>
    /// Skips the check while the current note is E_SLIDE_RIGHT_UP_DOWN or while landing or reeling.
    /// A full gauge resets to 0, rolls the fever duration skill, then starts fever, so the bonus
    /// time is in place before StartFever reads it.
    /// </summary>
    void Check_FeverFull()
    {
        if (mCurrNote == (int)NoteType.E_SLIDE_RIGHT_UP_DOWN
            || this.CurrState == CsRunNote.STATE_LANDING
            || this.CurrState == CsRunNote.STATE_REEL)
        {
            return;
        }

        if (m_fFever >= 1000)
        {
            m_fFever = 0.0f;
            m_feverNoteCount = 0;

            this.FishingSkillController.ActiveFever();

            this.StartFever(0);
        }
    }

    /// <summary>
    /// Leaves the reel state only if in it, and ends reel tutorial 6.
    /// </summary>
    public void PowerReel_End()
    {
        if (this.CurrState != CsRunNote.STATE_REEL)
        {
            return;
        }

        if (this.m_tutoState == 6)
        {
            this.m_tutoState = 0;
        }
        this.CurrState = CsRunNote.STATE_FREE;
    }

    private List<NoteInfo> GetObjectList(int Type, int obj)
    {
        List<NoteInfo> lst = null;
        if (Type == (int)NoteListType.EFFECT)
        {
            lst = mListEffect;
        }
        else if (Type == (int)NoteListType.UI)
        {
            lst = mListUI;
        }
        else
        {
            lst = mListNote;
        }

        return lst;
    }

    /// <summary>
    /// Returns the first inactive object of the type, or null when every one is in use. The caller
    /// claims it by activating it.
    /// </summary>
    public GameObject Search_Object(int Type, int SearchObj)
    {
        List<NoteInfo> lst = GetObjectList(Type, SearchObj);
        for (int i = 0; i < lst.Count; i++)
        {
            NoteInfo ni = lst[i];

            if (ni.mType == SearchObj && ni.mObject.activeSelf == false)
            {
                GameObject o = ni.mObject;
                return o;
            }
        }

        return null;
    }

    /// <summary>
    /// Hides only the first active object of the type.
    /// </summary>
    public void Object_Disabled(int Type, int DisabledObj)
    {
        List<NoteInfo> lst = GetObjectList(Type, DisabledObj);
        for (int i = 0; i < lst.Count; i++)
        {
            NoteInfo ni = lst[i];

            if (ni.mType == DisabledObj && ni.mObject.activeSelf == true)
            {
                ni.mObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Destroys and removes the first object of the type, whether it is active or not.
    /// </summary>
    public void Object_Destroy(int Type, int DestoryObj)
    {
        List<NoteInfo> lst = GetObjectList(Type, DestoryObj);
        for (int i = 0; i < lst.Count; i++)
        {
            NoteInfo ni = lst[i];

            if (ni.mType == DestoryObj)
            {
                Destroy(ni.mObject);
                lst.Remove(ni);
                break;
            }
        }
    }

    /// <summary>
    /// Takes a free reel note, waits 1 s, then draws it at the centre with the current note speed.
    /// </summary>
    IEnumerator GenerateNote_PowerReel()
    {
        GameObject o = Search_Object((int)NoteListType.NOTE, (int)NoteType.E_REEL_NOTE);
        if (o != null)
        {
            yield return new WaitForSeconds(1f);
            o.SetActive(true);
            o.SendMessage("SetNoteType", (int)NoteType.E_REEL_NOTE, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("SetNoteSpeed", m_fNoteSpeed, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("StartNoteDraw", Vector3.zero, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Returns null when the UI object of that type is already showing, since each UI type has only
    /// one instance.
    /// </summary>
    public GameObject GenerateUI(int nUI, int value)
    {
        GameObject o = Search_Object((int)NoteListType.UI, nUI);
        if (o != null)
        {
            o.SetActive(true);
            o.SendMessage("SetValue", value, SendMessageOptions.DontRequireReceiver);
        }

        return o;
    }

	public GameObject GenerateBattleLog(string text, float time)
	{
		GameObject o = Search_Object((int)NoteListType.NOTE, (int)NoteType.E_BATTLE_TEXT);
		if (o != null) {
			o.SetActive(true);
			o.GetComponent<CsRunBattleLog>().SetText(text, time);
		}

		return o;
	}

    private void GenerateNote_Hold_Left()
    {
        GenerateNote(GetNotePos(mNotePos), (int)NoteType.E_HOLD_LEFT);
    }

    private void GenerateNote_Hold_Right()
    {
        GenerateNote(GetNotePos(mNotePos), (int)NoteType.E_HOLD_RIGHT);
    }

    /// <summary>
    /// Message order: type, battle state, speed, draw position, then position index. The state sent
    /// here comes back from the note as nState in JudgeNote.
    /// </summary>
    public void GenerateNote(Vector3 pos, int note)
    {
        GameObject o = Search_Object((int)NoteListType.NOTE, note);
        if (o != null)
        {
            o.SetActive(true);
            o.SendMessage("SetNoteType", note, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("SetCurrentState", this.CurrState, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("SetNoteSpeed", m_fNoteSpeed, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("StartNoteDraw", pos, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("SetNotePos", mNotePos, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Adds one TwinNote per pair; half 0 is drawn at mNotePos and half 1 at mNotetwn, both tagged
    /// with the same pair number and their order.
    /// </summary>
    private void GenerateNote_Twins(Vector3 pos, int nType)
    {
        m_nTwinNumber++;
        TwinNote tn = new TwinNote(m_nTwinNumber);
        m_lstTwinNote.Add(tn);

        {
            for (int i = 0; i < 2; i++)
            {
                GameObject o;
                if (i == 1)
                {
                    pos = GetNotePos(mNotetwn);
                }

                o = Search_Object((int)NoteListType.NOTE, nType);
                if (o != null)
                {
                    o.SetActive(true);
                    o.SendMessage("SetNoteType", nType, SendMessageOptions.DontRequireReceiver);
                    o.SendMessage("SetNoteSpeed", m_fNoteSpeed, SendMessageOptions.DontRequireReceiver);
                    o.SendMessage("SetTwinNo", m_nTwinNumber, SendMessageOptions.DontRequireReceiver);
                    o.SendMessage("SetTwinOrder", i, SendMessageOptions.DontRequireReceiver);
                    o.SendMessage("StartNoteDraw", pos, SendMessageOptions.DontRequireReceiver);
                    o.SendMessage("SetNotePos", i == 1 ? mNotetwn : mNotePos, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public void GenerateEffect(int nType, Vector3 pos)
    {
        GameObject o = Search_Object((int)NoteListType.EFFECT, nType);
        if (o != null)
        {
            o.SetActive(true);
            o.SendMessage("SetNoteType", nType, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("StartNoteDraw", pos, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Variant that also sends a count; the damage, combo and big distance effects use it to show
    /// their number.
    /// </summary>
    public void GenerateEffect(int nType, Vector3 pos, int nCount)
    {
        GameObject o = Search_Object((int)NoteListType.EFFECT, nType);
        if (o != null)
        {
            o.SetActive(true);
            o.SendMessage("SetNoteType", nType, SendMessageOptions.DontRequireReceiver);
			o.SendMessage("SetCount", nCount, SendMessageOptions.DontRequireReceiver);
            o.SendMessage("StartNoteDraw", pos, SendMessageOptions.DontRequireReceiver);
        }
    }

	/// <summary>
	/// Takes a free landing effect, waits 1 s, hides all notes, enters the landing state and shows
	/// the effect.
	/// </summary>
	IEnumerator GenerateNote_Landing()
	{

        GameObject o = Search_Object((int)NoteListType.EFFECT, (int)NoteEffectType.LANDING);
        if (o != null)
        {
            yield return new WaitForSeconds(1f);
            this.NoteReset();
            this.CurrState = CsRunNote.STATE_LANDING;
            o.SetActive(true);
            o.SendMessage("StartNoteDraw", 0, SendMessageOptions.DontRequireReceiver);
        }
	}


    void DeleteNote_Landing()
    {
        Object_Disabled((int)NoteListType.EFFECT, (int)NoteEffectType.LANDING);
    }

    /// <summary>
    /// Every judge, including -1 for slots that need no input, goes to the section controller; only
    /// real judges lower the remaining note count.
    /// </summary>
    private void SetJudgeRagularNote(int nJudge)
    {
        m_NoteController.SetJudgeScore(nJudge);

        if (nJudge == -1)
        {
            return;
        }

        _currentJudgeNoteCount--;
    }
    /// <summary>
    /// Entry point for note objects. Hits get a touch effect, moved 100 down for up-down slides and
    /// 100 up for down-up slides. The first report of a twin pair only shows its judge effect and
    /// returns; the second is scored. Scoring follows the state the note was spawned in.
    /// Afterwards, at or below half HP, the poison skill is rolled, and while fishing the fever
    /// gauge is checked.
    /// </summary>
    public void JudgeNote(int nJudge, int nPos, bool bShow, int nNote, int nState)
    {
        Vector3 pos = GetNotePos(nPos);

        if (nJudge > 0)
        {
            if (nNote == (int)NoteType.E_SLIDE_LEFT_UP_DOWN || nNote == (int)NoteType.E_SLIDE_RIGHT_UP_DOWN)
            {
                pos.y -= 100;
            }
            else if (nNote == (int)NoteType.E_SLIDE_LEFT_DOWN_UP || nNote == (int)NoteType.E_SLIDE_RIGHT_DOWN_UP)
            {
                pos.y += 100;
            }

            Judge_Effect(bShow, nNote, pos);
        }
        if (nNote == (int)NoteType.E_TWIN)
        {
            // Starts true after RetryNote, so the first report flips it to false and returns, and
            // the second flips it back to true and goes on.
            m_isTwinNoteJudge = !m_isTwinNoteJudge;
            if (m_isTwinNoteJudge == false)
            {
                GenerateEffect(nJudge, pos);
                return;
            }
        }

        this.SetNoteLogStart(nNote);
        this.SetJudgeLog(nJudge);

        switch (nState)
        {
            case CsRunNote.STATE_FREE:
                this.JudgeNoteType_NormalState(nNote, nJudge, nPos);
                break;
            case CsRunNote.STATE_FEVER:
                this.JudgeNoteType_FeverState(nNote, nJudge);
                break;
            case CsRunNote.STATE_SWINGSWAY:
                this.JudgeNoteType_SwingState(nNote, nJudge);
                break;
            case CsRunNote.STATE_HOOK:
                this.JudgeNoteTpye_HookState(nJudge);
                break;
        }
        this.SetNoteLogEnd();

        if (Cs_FishScript.currentHP <= (float)Cs_FishScript.MaxHP * 0.5f)
        {
            FishingSkillController.ActivePosing();
        }

        if (bFIshing)
        {
            Check_FeverFull();
        }
    }

    /// <summary>
    /// Damage for one reel input: tension attack, scaled by the grade picked from CurrPowerReel,
    /// plus active tension damage.
    /// </summary>
    public void JudgeReeling()
    {
        int addDmg = 0;
        int addDmgRate = 0;
        int activeDmg = marbleSkillMgr.GetActiveValue(eNewState.TENTION_ATK);

        this.JudgeReelingDmg(addDmgRate, addDmg, activeDmg);
    }

    /// <summary>
    /// Traps (type 10 and above) count as -1, so they do not use up the remaining note count.
    /// </summary>
    private void JudgeNoteType_NormalState(int nNoteType, int nJudge, int nPos)
    {
        //check ragular note
        if (nNoteType >= (int)NoteType.E_TRAP_FISH_POISON_L_1)
        {
            this.SetJudgeRagularNote(-1);
            this.JudgeNoteType_Trap(nNoteType, nJudge, nPos);
        }
        else
        {
            this.SetJudgeRagularNote(nJudge);
            this.JudgeNoteType_Normal(nNoteType, nJudge, nPos);
        }
    }

    /// <summary>
    /// Scores a regular note; negative judges are ignored. A miss breaks the combo, rolls the
    /// resist skill and pushes the fish away. A hit adds combo, rolls skills for the note type,
    /// deals damage, adds fever gauge and, unless the judge is GOOD, pulls the fish in.
    /// </summary>
    void JudgeNoteType_Normal(int nNoteType, int nJudge, int nPos)
    {
        if (nJudge < 0)
        {
            return;
        }

        Vector3 pos = GetNotePos(nPos);

        if (nNoteType == (int)NoteType.E_SLIDE_LEFT_UP_DOWN || nNoteType == (int)NoteType.E_SLIDE_RIGHT_UP_DOWN)
        {
            pos.y -= 100;
        }
        else if (nNoteType == (int)NoteType.E_SLIDE_LEFT_DOWN_UP || nNoteType == (int)NoteType.E_SLIDE_RIGHT_DOWN_UP)
        {
            pos.y += 100;
        }

        GenerateEffect(nJudge, pos);

        m_judgeCount[nJudge]++;

        if (nJudge == (int)NoteNonExposionType.MISS)
        {
            ResetCombo();
            int addDist = _basicAddDist;

            FishingSkillController.ActiveResist();

            if (this.CurrDistance >= 750)
            {
                FishingSkillController.ActiveAllPower();
                // The miss bonus is a percentage of _basicAddDist, rounded up: 50 at AddMissDist
                // 40 gives 20, so JudgeDistance then adds (50 + 20) * 2 = 140 before the berserk
                // multiplier.
                addDist = Mathf.CeilToInt(addDist * (0.01f * (FishingSkillController.AddMissDist + FishingSkillController.AddMissDist_75Dist)));
            }
            else
            {
                addDist = Mathf.CeilToInt(addDist * (0.01f * FishingSkillController.AddMissDist));
            }

            if (!mCheat)
            {
                JudgeDistance(nJudge, addDist, false);
            }

            NoteVib(200);


            if (!m_bFeverMode)
            {
                Cs_Player.FightState = PlayerAvataController.eFightState.Miss;
            }

            // Each miss removes the 75-distance bonus if it is active.
            FishingSkillController.ReleaseAllPower();
        }
        else
        {
            AddCombo();
            EffectCombo(pos);

            #region Option Setting

            int addAllNoteDamageRate = 0;
            // At 750 or more the 75-distance skill is rolled and its damage bonus added.
            if (this.CurrDistance >= 750)
            {
                FishingSkillController.ActiveAllPower();
                addAllNoteDamageRate += FishingSkillController.AddallNoteDamageRate_75Dist;
            }

            marbleSkillMgr.ActiveClear();

            #endregion

            int addNoteDmg = 0;
            int activeDmg = 0;

            // Each note type rolls its own jewel skills for the judge and the combo bracket, and
            // reads its own flat passive and active damage; hold and slide also add their
            // percentage bonuses.
            switch (nNoteType)
            {
                case ((int)NoteType.E_NORMAL): //도
                    {
                        if (nJudge == 2)
                        {
                            FishingSkillController.ActiveFury();
                        }
                        FishingSkillController.ActiveContamination();
                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.SINGLE, this.ConvertJudgeToActionCode(nJudge)));
                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.SINGLE, this.ConvertComboToActionCode(m_nComBo)));

                        addNoteDmg = marbleSkillMgr.GetPassiveValue(eNewState.SINGLE_ATK);
                        activeDmg = marbleSkillMgr.GetActiveValue(eNewState.SINGLE_ATK);

                        break;
                    }
                case ((int)NoteType.E_TWIN):  //도
                    {
                        FishingSkillController.ActiveContamination();
                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.TWIN, this.ConvertJudgeToActionCode(nJudge)));
                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.TWIN, this.ConvertComboToActionCode(m_nComBo)));
                        addNoteDmg = marbleSkillMgr.GetPassiveValue(eNewState.DOUBLE_ATK);
                        activeDmg = marbleSkillMgr.GetActiveValue(eNewState.DOUBLE_ATK);


                        break;
                    }
                case ((int)NoteType.E_HOLD_RIGHT):  //롱도
                case ((int)NoteType.E_HOLD_LEFT):  //롱도
                    {
                        addAllNoteDamageRate += FishingSkillController.AddHoldNoteDamageRate;
                        addAllNoteDamageRate += marbleSkillMgr.GetPassiveValue(eNewState.HOLD_ATK_INCRATE);

                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.HOLD, this.ConvertJudgeToActionCode(nJudge)));
                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.HOLD, this.ConvertComboToActionCode(m_nComBo)));

                        addNoteDmg = marbleSkillMgr.GetPassiveValue(eNewState.HOLD_ATK);
                        activeDmg = marbleSkillMgr.GetActiveValue(eNewState.HOLD_ATK);

                        break;
                    }
                case ((int)NoteType.E_SLIDE_LEFT_DOWN_UP): //좌슬라이드
                case ((int)NoteType.E_SLIDE_LEFT_UP_DOWN): //좌슬라이드
                case ((int)NoteType.E_SLIDE_RIGHT_DOWN_UP): //우슬라이드
                case ((int)NoteType.E_SLIDE_RIGHT_UP_DOWN):
                    {
                        FishingSkillController.ActiveSlideBomb();
                        addAllNoteDamageRate += FishingSkillController.AddSlideNoteDamageRate;
                        addAllNoteDamageRate += marbleSkillMgr.GetPassiveValue(eNewState.SLIDE_ATK_INCRATE);

                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.SLIDE, this.ConvertJudgeToActionCode(nJudge)));
                        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.SLIDE, this.ConvertComboToActionCode(m_nComBo)));

                        addNoteDmg = marbleSkillMgr.GetPassiveValue(eNewState.SLIDE_ATK);
                        activeDmg = marbleSkillMgr.GetActiveValue(eNewState.SLIDE_ATK);

                        break;
                    }
            }

            // Skills for every note type are rolled on top of the type-specific ones.
            _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.ALLNOTE, this.ConvertJudgeToActionCode(nJudge)));
            _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.ALLNOTE, this.ConvertComboToActionCode(m_nComBo)));
            activeDmg += marbleSkillMgr.GetActiveValue(eNewState.ATK);


            if (this.CurrState == CsRunNote.STATE_FEVER)
            {
                activeDmg += marbleSkillMgr.GetPassiveValue(eNewState.FEVER_ACTIVE_ATK) + marbleSkillMgr.GetActiveValue(eNewState.FEVER_ACTIVE_ATK);
            }

            GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_HIT);
            // Adds the FishingSkill all-note bonus and the active bonus for this judge's damage
            // rate.
            addAllNoteDamageRate += FishingSkillController.AddAllNoteDamageRate + marbleSkillMgr.GetActiveValue(this.ConvertJudgeToSkillState(nJudge));

            if (m_battleType == eBattleType.RAID)
            {
                JudgeNoteDmg(nJudge, nNoteType, addAllNoteDamageRate, addNoteDmg, activeDmg);
            }
            else
            {
                JudgeNoteDmg(nJudge, nNoteType, addAllNoteDamageRate, addNoteDmg, activeDmg);
            }

            // Fever gauge grows only outside fever mode.
            if (!m_bFeverMode)
            {
                Add_Fever(Calculate_FeverGage(nJudge));
            }

            // GOOD's distance rate is 0, so it is skipped; the other hits pull the fish in by the
            // negative per-judge rate.
            if (nJudge != (int)NoteNonExposionType.NOMAL)
            {
                int addDist = marbleSkillMgr.GetActiveValue(eNewState.DIST_ADD);
                JudgeDistance(nJudge, addDist, false);
            }
        }
    }

    /// <summary>
    /// rate is per mille against 0..999: 250 voids the trap 25 percent of the time.
    /// </summary>
    private bool IsTrapVoid(int rate)
    {
        return Random.Range(0, 1000) < rate;
    }

    /// <summary>
    /// A trap fires only when it is hit (judge above miss) and not voided. It breaks the combo and
    /// applies its effect: poison heals the fish by 20 or 40 percent of MaxHP, stone pushes
    /// distance out by 10 or 20, tooth cuts fever by 50 or 100 percent, and smog only plays its
    /// effect. A tension warning note, the miss animation and a vibration follow.
    /// </summary>
    void JudgeNoteType_Trap(int nNoteType, int nJudge, int nPos)
    {
        if (nJudge < 0)
        {
            return;
        }

        if (nJudge == (int)NoteNonExposionType.MISS)
        {
            return;
        }

        int trapRate = marbleSkillMgr.GetActiveValue(eNewState.TRAPVOID_CHANCE);
        if (IsTrapVoid(trapRate))
        {
            return;
        }

        this.ResetCombo();
        Vector3 pos = GetNotePos(nPos);

        switch (nNoteType)
        {
            case ((int)NoteType.E_TRAP_FISH_POISON_L_1):
                {
                    this.TrapEffect_HealthRecovery(20);
                    this.GenerateEffect((int)NoteEffectType.TREASURE_1, pos);
                    break;
                }
            case ((int)NoteType.E_TRAP_FISH_STON_L_1):
                {
                    this.TrapEffect_IncreasingDistance(10);
                    this.GenerateEffect((int)NoteEffectType.TREASURE_2, pos);
                    break;
                }
            case ((int)NoteType.E_TRAP_FISH_SMOG_L_1):
                {
                    this.GenerateEffect((int)NoteEffectType.TREASURE_3, pos);
                    break;
                }
            case ((int)NoteType.E_TRAP_FISH_TOOTH_L_1):
                {
                    this.TrapEffect_DecreaseingFevergage(50);
                    this.GenerateEffect((int)NoteEffectType.TREASURE_4, pos);
                    break;
                }
            //x2
            case ((int)NoteType.E_TRAP_FISH_POISON_R_2):
                {
                    this.TrapEffect_HealthRecovery(40);
                    this.GenerateEffect((int)NoteEffectType.TREASURE_1, pos);
                    break;
                }
            case ((int)NoteType.E_TRAP_FISH_STON_R_2):
                {
                    this.TrapEffect_IncreasingDistance(20);
                    this.GenerateEffect((int)NoteEffectType.TREASURE_2, pos);
                    break;
                }
            case ((int)NoteType.E_TRAP_FISH_SMOG_R_2):
                {
                    this.GenerateEffect((int)NoteEffectType.TREASURE_5, pos);
                    break;
                }
            case ((int)NoteType.E_TRAP_FISH_TOOTH_R_2):
                {
                    this.TrapEffect_DecreaseingFevergage(100);
                    this.GenerateEffect((int)NoteEffectType.TREASURE_4, pos);
                    break;
                }
        }

        this.GenerateNote(Vector3.zero, (int)NoteType.E_TENSION_NOTE);

        if (!m_bFeverMode)
        {
            Cs_Player.FightState = PlayerAvataController.eFightState.Miss;
        }

        NoteVib(200);
    }

    /// <summary>
    /// A missed hook ends the fight as a hook failure; any other judge deals hook damage in the
    /// centre and plays the hook effect. Either way the state returns to free.
    /// </summary>
    void JudgeNoteTpye_HookState(int nJudge)
    {
        if (nJudge == (int)NoteNonExposionType.MISS)
        {
            FishingSceneController.Instance.RunFish_FishFailed(FishingSceneController.eFishingFail.HOOK);
        }
        else
        {
            GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_HOOK);
            _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.HOOK, this.ConvertJudgeToActionCode(nJudge)));

            int addvalueRate = 0;
            int addDmg = 0;
            int activeDmg = marbleSkillMgr.GetActiveValue(eNewState.HOOK_ATK);
            this.JudgeNoteHookDmg(nJudge, addDmg, addvalueRate, activeDmg);
            StartCoroutine(Hook_effect(nJudge));
            if (FishingSceneController.Instance.GetTutoNumber() == 2 && m_battleType == eBattleType.NORMAL)
            {
                GameMgr.Instance.Tutorial.StartTutorial(15);
                GameMgr.Instance.Tutorial.SaveFirstTutorial(15);
            }

        }
        this.CurrState = CsRunNote.STATE_FREE;
    }

    private void JudgeNoteType_FeverState(int nNoteType, int nJudge)
    {
    }

    /// <summary>
    /// Judge 0 returns to the free state with the miss effect and no damage. Other judges show
    /// their effect, roll the swing damage skill and deal swing damage, then enter TURN so ProcTurn
    /// waits, and start the fish jump toward the swing side.
    /// </summary>
    private void JudgeNoteType_SwingState(int nNote, int nJudge)
    {
        if (nJudge == 0)
        {
            this.CurrState = CsRunNote.STATE_FREE;

            GenerateEffect((int)NoteEffectType.SWING_MISS, Vector3.zero);

            if (m_tutoState == 4)
            {
                StartCoroutine(EndSlideTuto());
            }

            return;
        }

        if (nJudge == (int)NoteNonExposionType.BAD)
        {
            GenerateEffect((int)NoteEffectType.SWING_BAD, Vector3.zero);
        }
        else if (nJudge == (int)NoteNonExposionType.NOMAL)
        {
            GenerateEffect((int)NoteEffectType.SWING_GOOD, Vector3.zero);
        }
        else if (nJudge == (int)NoteNonExposionType.GREAT)
        {
            GenerateEffect((int)NoteEffectType.SWING_GREAT, Vector3.zero);
        }
        else
        {
            GenerateEffect((int)NoteEffectType.SWING_PERFECT, Vector3.zero);
        }

        this.SoundMgr.PlaySound(AudioConstants.GetSoundID(AudioConstants.eNote.LEFT_SWING), this.gameObject.GetInstanceID());
        
        _marbleActiveSkillList.AddRange(marbleSkillMgr.ActiveSkill(ActiveCondition_1.SWING, this.ConvertJudgeToActionCode(nJudge)));

        this.FishingSkillController.ActiveSwingBomb();

        // The swing skill percentage becomes a factor (30 gives 1.3), and ConvertRateToAddRate
        // turns it back into a whole percent, truncating, which is added to the passive and active
        // swing rate.
        float rateValue = 1 + 0.01f * FishingSkillController.AddSwingNoteDamageRate;
        int addDmg = marbleSkillMgr.GetPassiveValue(eNewState.SWING_ATK_INCRATE) + marbleSkillMgr.GetActiveValue(eNewState.SWING_ATK_INCRATE);
        int addDmgRate = 0;
        int activeDmg = marbleSkillMgr.GetActiveValue(eNewState.SWING_ATK);

        this.JudgeSwingDmg(nJudge, this.ConvertRateToAddRate(rateValue) + addDmg, addDmgRate, activeDmg);

        this.CurrState = CsRunNote.STATE_TURN;

        if (nNote == (int)NoteType.E_SWYUY_LEFT)
        {
            if (!m_bFeverMode)
            {
                Cs_Player.FightState = PlayerAvataController.eFightState.LeftSwing;
            }
            this.SwingJump(true);
        }
        else
        {
            if (!m_bFeverMode)
            {
                Cs_Player.FightState = PlayerAvataController.eFightState.RightSwing;
            }
            this.SwingJump(false);
        }

        NoteVib(200);

        if (m_tutoState == 5)
        {
            GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_HIT);
            StartCoroutine(EndSlideTuto());
        }
    }

    /// <summary>
    /// Reports tutorial completion 2 s after the swing or slide lesson's last judge.
    /// </summary>
    IEnumerator EndSlideTuto()
    {
        yield return new WaitForSeconds(2.0f);
        GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.FISH_PROGRESS_END);
    }

    private GameObject GetFeverNote()
    {
        return Search_Object((int)NoteListType.NOTE, (int)NoteType.E_FEVER_FISH_NOTE);
    }


    /// <summary>
    /// Gold per fever fish: a roll of 1..5, plus the luck bonus, plus the roll times AddGoldRate
    /// percent rounded up. A roll of 3 with bonus 10 and rate 50 gives 3 + 10 + 2 = 15.
    /// </summary>
    private void JudgeFever(int a,int b,Vector2 pos)
    {
        int gold = UnityEngine.Random.Range(1, 6);
        gold = gold + addFeverGold + Mathf.CeilToInt(gold * (0.01f * FishingSkillController.AddGoldRate));
        this.AddGold(gold);

        SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.GET_COIN), -1);

        GenerateEffect((int)NoteEffectType.FEVER_FISH, pos);
    }

    void AddGold(int gold)
    {
        m_gold += gold;
    }

    void Judge_Effect(bool bShow, int nNote, Vector3 pos)
    {
        if (bShow == false)
        {
            return;
        }
        GenerateEffect((int)NoteEffectType.NOTE_EFFECT, pos);
    }
    
    /// <summary>
    /// Maps perfect to row 0, great to 1, good to 2, bad to 3 and any other judge to 5; rodGrade
    /// picks the column of the swing damage table.
    /// </summary>
    int GetSwingDmgRate(int judge, int rodGrade)
    {
        int key;

        if (judge == (int)NoteNonExposionType.BAD)
            key = 3;
        else if (judge == (int)NoteNonExposionType.NOMAL)
            key = 2;
        else if (judge == (int)NoteNonExposionType.GREAT)
            key = 1;
        else if (judge == (int)NoteNonExposionType.PERFECT)
            key = 0;
        else
            key = 5;

        int rate = NoteConstant.NoteConstants.DMG_CONTSTANT_SWING_PERCENTGE[key, rodGrade];

        return rate;
    }

    /// <summary>
    /// Deals rate percent of MaxHP, truncated: MaxHP 5000 at rate 20 gives 1000, and a negative
    /// rate gives negative damage, which the trap heal uses.
    /// </summary>
    public void HPRateDmg(int rate)
    {
        int maxhp = Cs_FishScript.MaxHP;
        float dmg2 = maxhp * (rate * 0.01f);
        int realdmg = (int)dmg2;
        Cs_FishScript.HitDamage(realdmg);
        StartCoroutine(EffectDmgInCenter(realdmg));
    }

    /// <summary>
    /// Judge multiplier times the FEVER_ADD passive, plus the skill bonus times 0.01, plus the
    /// active value. A perfect (4) with passive 5 gives 20 before bonuses.
    /// </summary>
    float Calculate_FeverGage(int nJudge)
    {
        return _feverJudgeRate[nJudge] * marbleSkillMgr.GetPassiveValue(eNewState.FEVER_ADD) + FishingSkillController.AddFeverGage * 0.01f + marbleSkillMgr.GetActiveValue(eNewState.FEVER_ADD);
    }

    /// <summary>
    /// Adds two flat player skill values, then raises the sum by the ALL_PASSIVE_ATTACK_CONS
    /// percent, truncating.
    /// </summary>
    int Calculate_BasicNoteDmg(int dmg)
    {
        int newDmg = dmg;

        newDmg += GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.ALL_PASSIVE_ATTACK_CONS, eSkillValueType.Constant_02);
        newDmg += GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.USING_PASSIVE_ATTACK2_CONS);
        newDmg += (int)((float)newDmg * (GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.ALL_PASSIVE_ATTACK_CONS) * 0.01f));

        return newDmg;
    }

    int Calculate_BasicDmg(int dmg)
    {
		int newDmg = (int)(dmg * Define.GetAttackCompensation(m_levelDifferent, m_rodGrad));

        return newDmg;
    }

    /// <summary>
    /// (base + bonus) times the judge rate per mille; a miss with base 50 and bonus 20 gives 70 * 2
    /// = 140.
    /// </summary>
    float Calulate_Dist(int nJudge, int addDist)
    {
        return (_basicAddDist + addDist) * (_distJudgeRate[nJudge] * 0.001f);
    }


    /// <summary>
    /// Flat attack times a random 0.9..1.1, times (judge rate + bonus) per mille, plus active
    /// damage, times the killer rate. Attack 100, roll 1.0, judge rate 1000 and bonus 200 give 120.
    /// </summary>
    int Calculate_NoteDmg(int nJudge, int addvalueRate, int addDmg, int addActiveDmg)
    {
        float dmg = ((_noteAttack + addDmg) * (Random.Range(0.9f, 1.1f)));
        float newRate = (_dmgJudgeRate[nJudge] + addvalueRate) * 0.001f;

        return (int)(((dmg * newRate) + addActiveDmg) * _killerFishRate);
    }

    /// <summary>
    /// Like the note formula but with no random spread.
    /// </summary>
    int Calculate_HookDmg(int nJudge, int addvalueRate, int addDmg, int addActiveDmg)
    {
        float dmg = _hookAttack + addDmg;
        float newRate = (_dmgHookRate[nJudge] + addvalueRate) * 0.001f;

        return (int)(((dmg * newRate) + addActiveDmg) * _killerFishRate);
    }

    int Calculate_SwingDmg(int nJudge, int addvalueRate, int addDmg, int addActiveDmg)
    {
        float dmg = _swingAttack + addDmg;
        float newRate = (GetSwingDmgRate(nJudge, m_rodGrad) + addvalueRate) * 0.001f;

        return (int)(((dmg * newRate) + addActiveDmg) * _killerFishRate);
    }

    int Calculate_ReelingDmg(int nJudge, int addvalueRate, int addDmg, int addActiveDmg)
    {
        float dmg = _tentionAttack + addDmg;

        // Power 45 gives grade 4, so rate 1000 / 2 * 0.001 = 0.5; power 200 is clamped to grade 9.
        int gradeDmgIndex = Mathf.Clamp((int)CurrPowerReel / 10, 0, _dmgTensionRate.Length - 1);

        float newRate = (_dmgTensionRate[gradeDmgIndex] / 2f) * 0.001f;

        return (int)(((dmg * newRate) + addActiveDmg) * _killerFishRate);
    }

    /// <summary>
    /// Rolls a critical after the base damage is computed and applies it to the whole amount,
    /// including active damage and the killer multiplier.
    /// </summary>
    public void JudgeNoteDmg(int nJudge, int mNote, int addvalueRate, int addNoteDmg, int addActiveDmg)
    {
        int dmg = Calculate_NoteDmg(nJudge, addvalueRate, addNoteDmg, addActiveDmg);
        bool isCritical = IsCritical();
        if (isCritical)
        {
            dmg = CalculateAddCriticalDmg(dmg);
        }

        SetDmgLog(isCritical, dmg);

        m_stackDmg += dmg;

        SendDmg(dmg, false, isCritical);
    }


    void JudgeNoteHookDmg(int nJudge, int addvalueRate, int addDmg, int activeDmg)
    {
        int dmg = Calculate_HookDmg(nJudge, addvalueRate, addDmg, activeDmg);

        SetDmgLog(false, dmg);

        m_stackDmg += dmg;

        SendDmg(dmg, true, false);
    }

    void JudgeSwingDmg(int nJudge, int addvalueRate, int addDmg, int activeDmg)
    {
        int dmg = Calculate_SwingDmg(nJudge, addvalueRate, addDmg, activeDmg);

        SetDmgLog(false, dmg);
        m_stackDmg += dmg;

        SendDmg(dmg, false, false);
    }

    void JudgeReelingDmg(int addvaluRate, int addDmg, int activeDmg)
    {
        int dmg = Calculate_ReelingDmg(-1, addvaluRate, addDmg, activeDmg);
        SetDmgLog(false, dmg);

        m_stackDmg += dmg;
        SendDmg(dmg, false, false);
    }

    private bool IsCritical()
    {
        int value = Random.Range(0, 1000);

        if (value < _criticalActiveRate + marbleSkillMgr.GetActiveValue(eNewState.CRI_CHANCE))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Damage 120 at rate 0.5 gives 180.
    /// </summary>
    private int CalculateAddCriticalDmg(int dmg)
    {
        return (int)(dmg * (1 + _criticalDmgRate));
    }

    /// <summary>
    /// 1.25 gives 25; fractions of a percent are truncated.
    /// </summary>
    public int ConvertRateToAddRate(float rate)
    {
        return (int)((rate - 1) * 100f);
    }

    /// <summary>
    /// HP is lowered at once; the damage number and jewel effects appear one frame later through
    /// coroutines.
    /// </summary>
    void SendDmg(int dmg, bool isCenter, bool isCritical)
    {
        Cs_FishScript.HitDamage(dmg);

        if (isCenter)
        {
            StartCoroutine(EffectDmgInCenter(dmg));
        }
        else
        {
            StartCoroutine(EffectDmg(dmg, isCritical));
        }

        if (_marbleActiveSkillList.Count != 0)
        {
            StartCoroutine(EffectJewelActive(isCenter));
        }
    }

    /// <summary>
    /// Sends the pair number and judge to every active twin note; each note checks the number
    /// itself.
    /// </summary>
    public void Judge_Twin(int nJudge, int TwinNo)
    {
        for (int i = 0; i < mListNote.Count; i++)
        {
            NoteInfo ni = mListNote[i];

            if (ni.mType == (int)NoteType.E_TWIN)
            {
                if (ni.mObject.activeSelf == true)
                {
                    GameObject o = ni.mObject;
                    o.SendMessage("Check_TwinNo", TwinNo, SendMessageOptions.DontRequireReceiver);
                    o.SendMessage("Judge", nJudge, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Pairs the two halves' signals. Scanning from newest, a repeated signal is ignored, and if
    /// the stored signal is 0 the first signal and its time are recorded. A different second signal
    /// within 0.2 s judges both halves and removes this pair and every older one; for example
    /// signals at 10.00 and 10.15 are judged, but at 10.00 and 10.25 they are not and the entry
    /// stays.
    /// </summary>
    public void Check_Twin(int nTwinNo, int nSig, int nJudge)
    {
        int findTwinNo = -1;
        for (int i = m_lstTwinNote.Count - 1; i >= 0; i--)
        {
            TwinNote tn = m_lstTwinNote[i];
            if (tn.m_nNoteNo == nTwinNo)
            {
                if (tn.m_nSig == nSig)
                {
                    break;
                }
                else
                {
                    if (tn.m_nSig == 0)
                    {
                        TwinNote tn1;
                        tn1.m_nNoteNo = nTwinNo;
                        tn1.m_nSig = nSig;
                        tn1.m_time = Time.time;
                        m_lstTwinNote[i] = tn1;
                    }
                    else
                    {
                        float fDif = Time.time - tn.m_time;
                        if (fDif <= 0.2f)
                        {
                            Judge_Twin(nJudge, nTwinNo);

                            findTwinNo = nTwinNo;
                        }
                    }

                    break;
                }
            }
        }

        if (findTwinNo > -1)
        {
            for (int i = m_lstTwinNote.Count - 1; i >= 0; i--)
            {
                TwinNote tn = m_lstTwinNote[i];
                if (tn.m_nNoteNo <= findTwinNo)
                {
                    m_lstTwinNote.Remove(tn);
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then shows the jewel effect in the centre for centre damage, or 80 above
    /// the target marker when the target UI is enabled.
    /// </summary>
    IEnumerator EffectJewelActive(bool isCenter)
    {
        yield return null;

        if (isCenter)
        {
            var pos = new Vector3(0, 100, -10);
            GenerateEffect((int)NoteEffectType.JEWEL_ACTIVE, pos, 0);
        }
        else if (_targetUI != null && _targetUI.IsEnable)
        {
            var pos = new Vector3(0, 00, -10);
            pos.x = _targetUI.Position.x;
            pos.y = _targetUI.Position.y + 80;

            GenerateEffect((int)NoteEffectType.JEWEL_ACTIVE, pos, 0);
        }

    }

    IEnumerator EffectDmgInCenter(int dmg)
    {
        yield return null;
        var pos = new Vector3(0, 00, -10);

        GenerateEffect((int)NoteEffectType.DAMAGE, pos, Mathf.Abs(dmg));
    }

    /// <summary>
    /// Damage numbers float 80 above the target marker and are skipped when the target UI is
    /// missing or disabled.
    /// </summary>
    IEnumerator EffectDmg(int dmg, bool isCri)
    {
        yield return null;

        if (_targetUI != null && _targetUI.IsEnable)
        {
            var pos = new Vector3(0, 00, -10);

            pos.x = _targetUI.Position.x;
            pos.y = _targetUI.Position.y + 80;

            if (isCri)
            {
                GenerateEffect((int)NoteEffectType.DAMAGE_CRITICAL, pos, Mathf.Abs(dmg));
            }
            else
            {
                GenerateEffect((int)NoteEffectType.DAMAGE, pos, Mathf.Abs(dmg));
            }
        }

    }

    IEnumerator EffectComboRoutine(Vector3 pos,int combo)
    {
        yield return null;

        GenerateEffect((int)NoteEffectType.COMBO, pos, combo);
    }

    void EffectCombo(Vector3 pos)
    {
        StartCoroutine(EffectComboRoutine(pos,m_nComBo));
    }

    void AddCombo()
    {
        ++m_nComBo;
    }

    void ResetCombo()
    {
        m_nComBo = 0;
    }

    /// <summary>
    /// Misses are scaled by the increase multiplier and other judges by the decrease multiplier,
    /// truncating.
    /// </summary>
    void JudgeDistance(int nJudge, int addDist, bool bShow)
    {
        int nDist = (int)Calulate_Dist(nJudge, addDist);

        if (nJudge == (int)NoteNonExposionType.MISS)
        {
            nDist = (int)(nDist * _globalIncreaseDist);
        }
        else
        {
            nDist = (int)(nDist * _globalDecreaseDist);
        }

        ADD_Distance(nDist, bShow);
    }

    /// <summary>
    /// A dead fish cannot be pushed further away. The result is clamped to 50.._distMax here and
    /// again by CurrDistance.
    /// </summary>
    public void ADD_Distance(int nAdd, bool bShow)
    {
        if (Cs_FishScript.currentHP <= 0 && nAdd > 0)
        {
            return;
        }
        int nCurDist = this.CurrDistance + nAdd;
        if (nCurDist > _distMax)
        {
            nCurDist = _distMax;
        }
        else if (nCurDist <= 50)
        {
            nCurDist = 50;
        }

        if (bShow == true)
        {
            GenerateEffect((int)NoteEffectType.BIG_DISTANCE, Vector3.zero, nCurDist);
        }

        SetDistLog(nAdd, nCurDist);

        this.CurrDistance = nCurDist;
    }

    /// <summary>
    /// Fever lasts 5 s plus the duration skill bonus. The player animation is set even though
    /// m_bFeverMode has just turned on.
    /// </summary>
    void Generate_FeverEffect(int nLv)
    {
        m_bFeverMode = true;

        NoteVib(200);

        Cs_Player.FightState = PlayerAvataController.eFightState.FeverReeling;

        _feverController.StartFever(5 + FishingSkillController.AddFeverTime);
    }

    /// <summary>
    /// Ignored outside the fever state; puts back the state saved by StartFever and removes the
    /// fever duration bonus.
    /// </summary>
    public void End_Fever()
    {
        if(this.CurrState != CsRunNote.STATE_FEVER)
        {
            return;
        }

        m_bFeverMode = false;

        Cs_Player.FightState = PlayerAvataController.eFightState.NoteReeling;
        this.CurrState = mPreviusState;

        FishingSkillController.ReleaseFever();
    }

    void TrapEffect_HealthRecovery(int value)
    {
        this.HPRateDmg(-value);
    }

    void TrapEffect_IncreasingDistance(int value)
    {
        this.ADD_Distance(value, true);
    }

    void TrapEffect_ScreenSmog(int value)
    {

    }

    /// <summary>
    /// Fever 600 at 50 percent loses 300.
    /// </summary>
    void TrapEffect_DecreaseingFevergage(int value)
    {
        float ratioDec = CurrFever * (value * 0.01f);
        Add_Fever(-ratioDec);
    }

    public void HookVib()
    {
        long s = 10;
        long v = 500;
        long[] g = { s, v, s, v };
        PlatformUtil.Vibration(0);
    }

    public void HoldVib()
    {
        long[] g = { 10, 50000 };
        PlatformUtil.Vibration(0);
    }

    public void NoteVib(int nVib)
    {
        PlatformUtil.Vibration(nVib);
    }

    public void Fx_PlayLanding()
    {
        PlatformUtil.Vibration(0);
    }

    public void SetBattleMsg(string str)
    {
        if (str != null)
        {
            StartCoroutine("Co_SetBattleMsg", str);
        }
    }

    /// <summary>
    /// Keeps messages at least 0.2 s apart, then fills the first free message slot; slot i sits at
    /// y 200 - 40 * i.
    /// </summary>
    IEnumerator Co_SetBattleMsg(string str)
    {
        float d = Time.time - (m_fMsgTime);
        if (d < 0.2f)
        {
            yield return new WaitForSeconds(0.2f - d);
        }

        for (int i = 0; i < mListMsg.Count; i++)
        {
            GameObject msg = mListMsg[i].mObject;

            if (msg.activeSelf == false)
            {
                GameObject o = Myutility.FindChildrenByPath(msg, "UI_Status_Red");
                o.GetComponent<SetTextLabel>().SetText(str);
                msg.transform.localPosition = new Vector3(0, 200 - i * 40);
                msg.SetActive(true);

                m_fMsgTime = Time.time;
                break;
            }
        }
    }

    #region 릴링

    /// <summary>
    /// Reads tension timings for the fish grade in milliseconds. It waits the start time plus
    /// skill, passive and active dead-time bonuses, then lowers warningIndicateRate from 0.9 by
    /// DecreaseSpeed per second until it reaches the limit. Speed 100 and limit 500 give 0.1 per
    /// second, so about 4 s to reach 0.5.
    /// </summary>
    IEnumerator StartReelingPhase()
    {
        TensionData tensionGradeData = GameMgr.Instance.Database.FindData<TensionData>(Myutility.ConvertCodeToInt(153, m_fishGrad));

        float doTimePhase_01 = tensionGradeData.GetAttribute(TensionData.eInt.StartTime) * 0.001f;
        float doSeepdTimePhase_02 = tensionGradeData.GetAttribute(TensionData.eInt.DecreaseSpeed) * 0.001f;
        float limitValue = tensionGradeData.GetAttribute(TensionData.eInt.LimiteValue) * 0.001f;

        limitValue += addDeadZoneLimitValue * 0.001f;
        warningIndicateRate = 0.9f;

        doTimePhase_01 += (((float)GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.FISHING_ACTIVE_DEADZONETIME_INCREASE_CONS)) + (float)_addTentionDeadTime + marbleSkillMgr.GetActiveValue(eNewState.TENTION_DEAD_TIME)) * 0.001f;
        doTimePhase_01 += (float)addDeadZoneLimitTime * 0.001f;
        yield return new WaitForSeconds(doTimePhase_01);

        while (warningIndicateRate > limitValue)
        {
            warningIndicateRate -= doSeepdTimePhase_02 * Time.deltaTime;

            if (warningIndicateRate < limitValue)
            {
                warningIndicateRate = limitValue;
            }

            yield return null;
        }
    }
    #endregion

    public bool GetTutotial()
    {
        return m_TutorialObj.activeSelf;
    }

    /// <summary>
    /// Writes m_nTutorial to savedata/sfish.dat under the persistent data path, creating the folder
    /// first.
    /// </summary>
    private void SaveTuto()
    {
        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(Application.persistentDataPath + "/savedata");
        if (info.Exists == false)
        {
            info.Create();
        }

        string filePath = String.Format("{0}/savedata/sfish.dat", Application.persistentDataPath);
        System.IO.FileStream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        System.IO.BinaryWriter w = new System.IO.BinaryWriter(stream);
        Myutility.WriteAttribute(m_nTutorial, ref w);
        w.Close();
        stream.Close();
    }

    public bool LoadTuto()
    {
        string filePath = String.Format("{0}/savedata/sfish.dat", Application.persistentDataPath);
        System.IO.FileInfo file = new System.IO.FileInfo(filePath);
        if (file.Exists)
        {
            System.IO.FileStream inputStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(inputStream);
            Myutility.ReadAttribute(out m_nTutorial, ref reader);
            reader.Close();
            inputStream.Close();
        }

        m_nTutorial = 0;
        return true;
    }

    /// <summary>
    /// Fills 0..max-1 and shuffles the list in place.
    /// </summary>
    void ShuffleFixedEvent(int max)
    {
        if (mFixedEventIndex == null)
        {
            mFixedEventIndex = new List<int>(max);
        }

        if (mFixedEventIndex.Count != 0)
        {
            mFixedEventIndex.Clear();
        }

        for (int i = 0; i < max; i++)
        {
            mFixedEventIndex.Add(i);
        }

        Myutility.IndexShuffle(ref mFixedEventIndex);
    }

    /// <summary>
    /// Raids pick section group 1..5 at random; other battles use the fish grade. The group is
    /// passed zero-based, and every battle type finishes its section set after 4 sections.
    /// </summary>
    private void SelectNoteType(int fishCode, int grade,eBattleType battleType)
    {
        m_battleType = battleType;

        int groupNumber = 0;

        if (m_battleType == eBattleType.RAID)
        {
            m_setMax = 4;
            groupNumber = UnityEngine.Random.Range(0, 5) + 1;
        }
        else if (m_battleType == eBattleType.BOSS)
        {
            m_setMax = 4;
            groupNumber = grade;
        }
        else
        {
            m_setMax = 4;
            groupNumber = grade;
        }

        m_fishGrad = grade;
        m_NoteController.SelectSectionInGrade(groupNumber - 1, fishCode);
    }

    private float GetGroupDelay()
    {
        return 0;
    }

    /// <summary>
    /// True on every fourth set index, including 0.
    /// </summary>
    private bool EndOfGroup()
    {
        if (mNoteSetIndex % 4 == 0)
        {
            return true;
        }

        return false;
    }

    void ScoreReset()
    {
        for (int i = 0, size = m_judgeCount.Length; i < size; i++)
        {
            m_judgeCount[i] = 0;
        }
    }

    ActiveCondition_1 ConvertNoteTypeToActionCode(int note)
    {
        if (note == (int)NoteType.E_NORMAL)
            return ActiveCondition_1.SINGLE;
        else if (note == (int)NoteType.E_TWIN)
            return ActiveCondition_1.TWIN;
        else if (note == (int)NoteType.E_HOLD_LEFT || note == (int)NoteType.E_HOLD_RIGHT)
            return ActiveCondition_1.HOLD;
        else if (note == (int)NoteType.E_SWYUY_LEFT || note == (int)NoteType.E_SWIKG_RIGHT)
            return ActiveCondition_1.SWING;
        else if (note == (int)NoteType.HOOK)
            return ActiveCondition_1.HOOK;
        else if (note == (int)NoteType.E_SLIDE_LEFT_DOWN_UP || note == (int)NoteType.E_SLIDE_LEFT_UP_DOWN || note == (int)NoteType.E_SLIDE_RIGHT_DOWN_UP || note == (int)NoteType.E_SLIDE_RIGHT_UP_DOWN)
            return ActiveCondition_1.SLIDE;
        else
            return ActiveCondition_1.NONE;
    }

    ActiveCondition_2 ConvertJudgeToActionCode(int judge)
    {
        if (judge == (int)NoteNonExposionType.MISS)
            return ActiveCondition_2.MISS;
        else if (judge == (int)NoteNonExposionType.BAD)
            return ActiveCondition_2.BAD;
        else if (judge == (int)NoteNonExposionType.NOMAL)
            return ActiveCondition_2.GOOD;
        else if (judge == (int)NoteNonExposionType.GREAT)
            return ActiveCondition_2.GREATE;
        else if (judge == (int)NoteNonExposionType.PERFECT)
            return ActiveCondition_2.PERFACT;
        else
            return ActiveCondition_2.NONE;
    }

    /// <summary>
    /// Combo 12 falls in the 10 bracket, and anything below 5 has no bracket.
    /// </summary>
    ActiveCondition_2 ConvertComboToActionCode(int combo)
    {
        if (combo >= 20)
            return ActiveCondition_2.COMBO_20;
        else if (combo >= 15)
            return ActiveCondition_2.COMBO_15;
        else if (combo >= 10)
            return ActiveCondition_2.COMBO_10;
        else if (combo >= 5)
            return ActiveCondition_2.COMBO_5;
        else
            return ActiveCondition_2.NONE;
    }

    eNewState ConvertJudgeToSkillState(int judge)
    {
        if (judge == (int)NoteNonExposionType.BAD)
            return eNewState.NOTE_BAD_ATK_INCRATE;
        else if (judge == (int)NoteNonExposionType.NOMAL)
            return eNewState.NOTE_GOOD_ATK_INCRATE;
        else if (judge == (int)NoteNonExposionType.PERFECT)
            return eNewState.NOTE_PERFACT_ATK_INCRATE;
        else
            return eNewState.NONE;
    }

    string ToNoteName(int noteType)
    {
        if (noteType == (int)NoteType.E_NORMAL)
            return "NORMAL Note";
        else if (noteType == (int)NoteType.E_TWIN)
            return "TWIN Note";
        else if (noteType == (int)NoteType.E_HOLD_LEFT)
            return "HOLD Note";
        else if (noteType == (int)NoteType.E_HOLD_RIGHT)
            return "HOLD Note";
        else if (noteType == (int)NoteType.E_SLIDE_LEFT_DOWN_UP)
            return "SLIDE Note";
        else if (noteType == (int)NoteType.E_SLIDE_LEFT_UP_DOWN)
            return "SLIDE Note";
        else if (noteType == (int)NoteType.E_SLIDE_RIGHT_DOWN_UP)
            return "SLIDE Note";
        else if (noteType == (int)NoteType.E_SLIDE_RIGHT_UP_DOWN)
            return "SLIDE Note";
        else if (noteType == (int)NoteType.E_SWYUY_LEFT)
            return "SWING Note";
        else if (noteType == (int)NoteType.E_SWIKG_RIGHT)
            return "SWING Note";
        else if (noteType == (int)NoteType.HOOK)
            return "HOOK Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_POISON_L_1)
            return "POISON_1 Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_POISON_R_2)
            return "POISON_2 Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_SMOG_L_1)
            return "SMOG_1 Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_SMOG_R_2)
            return "SMOG_2 Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_STON_L_1)
            return "STON_1 Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_STON_R_2)
            return "STON_2 Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_TOOTH_L_1)
            return "TOOTH_1 Note";
        else if (noteType == (int)NoteType.E_TRAP_FISH_TOOTH_R_2)
            return "TOOTH_2 Note";


        return "NONE";
    }

    string ToJudge(int judge)
    {
        if (judge == (int)NoteNonExposionType.MISS)
            return "MISS";
        else if (judge == (int)NoteNonExposionType.BAD)
            return "BAD";
        else if (judge == (int)NoteNonExposionType.NOMAL)
            return "GOOD";
        else if (judge == (int)NoteNonExposionType.GREAT)
            return "GREAT";
        else if (judge == (int)NoteNonExposionType.PERFECT)
            return "PERFECT";
        else
            return "NONE";
    }

    private void SetDmgLog(bool isCri, int dmg)
    {
    }

    private void SetActiveSkill(string skillName)
    {
    }

    private void SetJudgeLog(int judge)
    {
    }

    private void SetFeverLog(int addFever, int fever)
    {
    }

    private void SetBerserkLog(int count)
    {
    }

    private void SetDistLog(int addDist, int totalDist)
    {
    }

    private void SetNoteLogStart(int noteType)
    {
    }

    private void SetNoteLogEnd()
    {
    }

    private void SetLog(string text)
    {
    }
    #endregion

    /// <summary>
    /// Chance-based fishing skills. Each option is NONE (not owned), ISABLE (owned and ready) or
    /// BEABLE (active). ActiveOption rolls the skill's chance, adds its values to a bonus sum and
    /// marks it BEABLE so it cannot stack; ReleaseOption takes the values back off and marks it
    /// ready again.
    /// </summary>
    [System.Serializable]
    public class FishingSkill
    {
        private enum OPTIONACTIVE : int
        {
            NONE = 0,
            ISABLE = 1,
            BEABLE = 2
        };

        private class DetailOptionValue
        {
            public OPTIONACTIVE m_isActiveAble;
            public eSkill m_skillType;
            public SkillData m_skillData;

            public DetailOptionValue()
            {

            }

            public void Reset()
            {
                m_isActiveAble = OPTIONACTIVE.NONE;
                m_skillData = null;
            }

            /// <summary>
            /// Marks the skill as owned and ready and caches its data, whose m_value holds chance,
            /// amount and extra values.
            /// </summary>
            public void Setup(eSkill skillType)
            {
                m_skillType = skillType;

                m_isActiveAble = OPTIONACTIVE.ISABLE;
                m_skillData = GameMgr.Instance.Player.MySkillMgr.GetSkillData(skillType);
            }
        }

        private const int MAXACTIVESKILL = 10;

        /// <summary>
        /// Ids of skills that are active now; m_isUpdate turns true on every change so a reader can
        /// refresh.
        /// </summary>
        private List<int> m_activeSkillTypes;
        private bool m_isUpdate;
        private CsNoteManager m_instance;

        #region 계산기

        private DetailOptionValue m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_HALFHP_DOT_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_MISS_DISTHALF_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE;
        private DetailOptionValue m_HOOKING_ACTIVE_PERFACT_DAMAGEUP_RATE;
        private DetailOptionValue m_FISHING_ACITVE_FEVER_DURATIONUP_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_START_SPEEDDOWN_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_START_SPEEDUP_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_START_DISHP_RATE;
        private DetailOptionValue m_HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE;
        private DetailOptionValue m_FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE;
        #endregion

        /// <summary>
        /// Bonus sums read by the battle formulas, mostly percentages; Reset sets them to 0.
        /// </summary>
        private int m_addAllNoteDamageRate;
        private int m_addFeverGage;
        private int m_addFeverTime;
        private int m_addNoteDelay;
        private int m_addGoldRate;
        private int m_addMissDist;
        private int m_addSlideNoteDamageRate;
        private int m_addHoldNoteDamageRate;
        private int m_addSwingNoteDamageRate;
        private int m_addallNoteDamageRate_75Dist;
        private int m_addMissDist_75Dist;
        private int m_contamination_dotCount;
        private int m_poising_dotCount;
        public List<int> ActiveSkillTypes { get { return m_activeSkillTypes; } }
        public int AddAllNoteDamageRate { get { return m_addAllNoteDamageRate; } }
        public int AddFeverGage { get { return m_addFeverGage; } }
        public int AddFeverTime { get { return m_addFeverTime; } }
        public int AddNoteDelay { get { return m_addNoteDelay; } }
        public int AddGoldRate { get { return m_addGoldRate; } }
        public int AddMissDist { get { return m_addMissDist; } }
        public int AddSlideNoteDamageRate { get { return m_addSlideNoteDamageRate; } }
        public int AddSwingNoteDamageRate { get { return m_addSwingNoteDamageRate; } }
        public int AddallNoteDamageRate_75Dist { get { return m_addallNoteDamageRate_75Dist; } }
        public int AddMissDist_75Dist { get { return m_addMissDist_75Dist; } }
        public int AddHoldNoteDamageRate { get { return m_addHoldNoteDamageRate; } }
        public bool IsUpdate { get { return m_isUpdate; } set { m_isUpdate = value; } }

        public FishingSkill()
        {

        }

        public FishingSkill(CsNoteManager instance)
        {
            m_instance = instance;
            this.Init();
        }

        /// <summary>
        /// Reset runs first so repeated battles do not add up. Passive skills change the sums
        /// directly, and active skills are only marked ready for later rolls.
        /// </summary>
        public void SetPassiveOptions()
        {
            this.Reset();

            var skillMgr = GameMgr.Instance.Player.MySkillMgr;

            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_FEVER_GAGEDOWN_CONS))
            {
                m_addFeverGage -= skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_FEVER_GAGEDOWN_CONS);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_FEVER_GAGEUP_CONS))
            {
                m_addFeverGage += skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_FEVER_GAGEUP_CONS);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_GOLDNOTE_GOLDUP_RATE))
            {
                m_addGoldRate += skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GOLDNOTE_GOLDUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_MISS_DISTDOWN_RATE))
            {
                m_addMissDist -= skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_MISS_DISTDOWN_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_MISS_DISTUP_RATE))
            {
                m_addMissDist += skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_MISS_DISTUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_SLIDE_DAMAGEUP_RATE))
            {
                m_addSlideNoteDamageRate += skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_SLIDE_DAMAGEUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_SWING_DAMAGEUP_RATE))
            {
                m_addSwingNoteDamageRate += skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_SWING_DAMAGEUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_DIST75_NOTEDAMAGEUP_DiSTUPHALF_RATE))
            {
                SkillData skillData = skillMgr.GetSkillData(eSkill.FISHING_PASSIVE_DIST75_NOTEDAMAGEUP_DiSTUPHALF_RATE);
                // This passive gives two values: m_value[1] for damage at 75 distance and
                // m_value[2] for miss distance.
                m_addallNoteDamageRate_75Dist += skillData.m_value[1];
                m_addMissDist_75Dist += skillData.m_value[2];
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_HOLD_HOLDDAMAGEUP_RATE))
            {
                m_addHoldNoteDamageRate += skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_HOLD_HOLDDAMAGEUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_DOUBLENOTE_DOT_RATE))
            {
                m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE.Setup(eSkill.FISHING_ACTIVE_DOUBLENOTE_DOT_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_HALFHP_DOT_RATE))
            {
                m_FISHING_ACTIVE_HALFHP_DOT_RATE.Setup(eSkill.FISHING_ACTIVE_HALFHP_DOT_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_MISS_DISTHALF_RATE))
            {
                m_FISHING_ACTIVE_MISS_DISTHALF_RATE.Setup(eSkill.FISHING_ACTIVE_MISS_DISTHALF_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE))
            {
                m_FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE.Setup(eSkill.FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.HOOKING_ACTIVE_PERFACT_DAMAGEUP_RATE))
            {
                m_HOOKING_ACTIVE_PERFACT_DAMAGEUP_RATE.Setup(eSkill.HOOKING_ACTIVE_PERFACT_DAMAGEUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACITVE_FEVER_DURATIONUP_RATE))
            {
                m_FISHING_ACITVE_FEVER_DURATIONUP_RATE.Setup(eSkill.FISHING_ACITVE_FEVER_DURATIONUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_START_SPEEDDOWN_RATE))
            {
                m_FISHING_ACTIVE_START_SPEEDDOWN_RATE.Setup(eSkill.FISHING_ACTIVE_START_SPEEDDOWN_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_START_SPEEDUP_RATE))
            {
                m_FISHING_ACTIVE_START_SPEEDUP_RATE.Setup(eSkill.FISHING_ACTIVE_START_SPEEDUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE))
            {
                m_FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE.Setup(eSkill.FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_SWING_DAMAGEUP_RATE))
            {
                m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE.Setup(eSkill.FISHING_ACTIVE_SWING_DAMAGEUP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_START_DISHP_RATE))
            {
                m_FISHING_ACTIVE_START_DISHP_RATE.Setup(eSkill.FISHING_ACTIVE_START_DISHP_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE))
            {
                m_HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE.Setup(eSkill.HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE);
            }
            if (skillMgr.IsSkillApply(eSkill.FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE))
            {
                m_FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE.Setup(eSkill.FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE);
            }
        }

        /// <summary>
        /// Damage over time: m_value[3] ticks, m_value[2] seconds apart, each dealing m_value[1]
        /// percent of MaxHP. With 3 ticks, damage lands at once, after one interval and after two,
        /// then the skill is taken off the active list.
        /// </summary>
        public void ActiveContamination()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE))
            {
                return;
            }

            this.AddAcitveSkillList(m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE);

            m_contamination_dotCount = m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE.m_skillData.m_value[3];
            int time = m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE.m_skillData.m_value[2];
            m_instance.StartCoroutine(Routine_Contamination(time));
        }

        IEnumerator Routine_Contamination(float time)
        {
            m_contamination_dotCount--;
            m_instance.HPRateDmg(m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE.m_skillData.m_value[1]);

            if (m_contamination_dotCount == 0)
            {
                this.ReleaseContamination();
                yield break;
            }

            yield return new WaitForSeconds(time);

            m_instance.StartCoroutine(Routine_Contamination(time));
        }

        /// <summary>
        /// Invoke-based version of the same tick: it calls itself by name on the owning component
        /// until the count reaches 0.
        /// </summary>
        public void InvokeContamination()
        {
            m_contamination_dotCount--;
            m_instance.HPRateDmg(m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE.m_skillData.m_value[1]);
            int time = m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE.m_skillData.m_value[2];

            if (m_contamination_dotCount == 0)
            {
                this.ReleaseContamination();
                return;
            }

            m_instance.Invoke("InvokeContamination", time);
        }

        public void ReleaseContamination()
        {
            this.RemoveActiveSkillList(m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE);
        }

        /// <summary>
        /// If an Invoke-driven poison is pending, it is cancelled instead of listing the skill
        /// again; the count is refilled and a new coroutine runs the ticks.
        /// </summary>
        public void ActivePosing()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_HALFHP_DOT_RATE))
            {
                return;
            }

            if (m_instance.IsInvoking("InvokePosing"))
            {
                m_instance.CancelInvoke("InvokePosing");
            }
            else
            {
                this.AddAcitveSkillList(m_FISHING_ACTIVE_HALFHP_DOT_RATE);
            }

            m_poising_dotCount = m_FISHING_ACTIVE_HALFHP_DOT_RATE.m_skillData.m_value[3];
            int time = m_FISHING_ACTIVE_HALFHP_DOT_RATE.m_skillData.m_value[2];
            m_instance.StartCoroutine(Routine_Posing(time));
        }

        IEnumerator Routine_Posing(float time)
        {
            m_poising_dotCount--;
            m_instance.HPRateDmg(m_FISHING_ACTIVE_HALFHP_DOT_RATE.m_skillData.m_value[1]);

            if (m_poising_dotCount == 0)
            {
                this.ReleasePosing();
                yield break;
            }

            yield return new WaitForSeconds(time);

            m_instance.StartCoroutine(Routine_Posing(time));
        }

        public void InvokePosing()
        {
            m_poising_dotCount--;
            m_instance.HPRateDmg(m_FISHING_ACTIVE_HALFHP_DOT_RATE.m_skillData.m_value[1]);
            int time = m_FISHING_ACTIVE_HALFHP_DOT_RATE.m_skillData.m_value[2];

            if (m_poising_dotCount == 0)
            {
                this.ReleasePosing();
                return;
            }

            m_instance.Invoke("InvokePosing", time);
        }

        public void ReleasePosing()
        {
            this.RemoveActiveSkillList(m_FISHING_ACTIVE_HALFHP_DOT_RATE);
        }

        /// <summary>
        /// A proc lowers the miss distance percentage by the skill amount.
        /// </summary>
        public void ActiveResist()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_MISS_DISTHALF_RATE, ref m_addMissDist, true))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_FISHING_ACTIVE_MISS_DISTHALF_RATE);
        }

        /// <summary>
        /// A proc raises the all-note damage percentage; it is rolled on perfect normal notes.
        /// </summary>
        public void ActiveFury()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE, ref m_addAllNoteDamageRate, false))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE);
        }

        public void ActiveImpact()
        {
            if (!this.ActiveOption(m_HOOKING_ACTIVE_PERFACT_DAMAGEUP_RATE, ref m_addAllNoteDamageRate, false))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_HOOKING_ACTIVE_PERFACT_DAMAGEUP_RATE);
        }

        /// <summary>
        /// A proc adds bonus fever seconds; ReleaseFever takes them back off when fever ends.
        /// </summary>
        public void ActiveFever()
        {
            if (!ActiveOption(m_FISHING_ACITVE_FEVER_DURATIONUP_RATE, ref m_addFeverTime, false))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_FISHING_ACITVE_FEVER_DURATIONUP_RATE);
        }

        public void ReleaseFever()
        {
            if (!this.ReleaseOption(m_FISHING_ACITVE_FEVER_DURATIONUP_RATE, ref m_addFeverTime, true))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            RemoveActiveSkillList(m_FISHING_ACITVE_FEVER_DURATIONUP_RATE);
        }

        public void ActiveSlowNote()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_START_SPEEDDOWN_RATE, ref m_addNoteDelay, false))
            {
                return;
            }
            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_FISHING_ACTIVE_START_SPEEDDOWN_RATE);
        }

        public void ActiveFastNote()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_START_SPEEDUP_RATE, ref m_addNoteDelay, true))
            {
                return;
            }
            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_FISHING_ACTIVE_START_SPEEDUP_RATE);
        }

        public void ActiveSlideBomb()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE, ref m_addSlideNoteDamageRate, false))
            {
                return;
            }
            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE);
        }

        public void ActiveSwingBomb()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE, ref m_addSwingNoteDamageRate,false))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE);
        }

        public void ReleaseSwingBomb()
        {
            if (!this.ReleaseOption(m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE, ref m_addSwingNoteDamageRate, true))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.RemoveActiveSkillList(m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE);
        }

        public void ActiveScare()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_START_DISHP_RATE))
            {
                return;
            }
            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            m_instance.HPRateDmg(m_FISHING_ACTIVE_START_DISHP_RATE.m_skillData.m_value[1]);
        }

        public void ActiveDoubleEdgeSword()
        {
            if (!this.ActiveOption(m_HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE, ref m_addAllNoteDamageRate, false, ref m_addMissDist, false))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());

            this.AddAcitveSkillList(m_HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE);
        }

        /// <summary>
        /// A proc adds m_value[1] to the 75-distance damage bonus and m_value[2] to the 75-distance
        /// miss bonus; ReleaseAllPower subtracts both.
        /// </summary>
        public void ActiveAllPower()
        {
            if (!this.ActiveOption(m_FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE, ref m_addallNoteDamageRate_75Dist, false, ref m_addMissDist_75Dist, false))
            {
                return;
            }

            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());
        }

        public void ReleaseAllPower()
        {
            if (!this.ReleaseOption(m_FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE, ref m_addallNoteDamageRate_75Dist, true, ref m_addMissDist_75Dist, true))
            {
                return;
            }
            int soundId = UnityEngine.Random.Range(AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_01), AudioConstants.GetSoundID(AudioConstants.eVoice.SKILL_06) + 1);
            SYSMgr_Audio.Instance.PlaySound(soundId,
                                    m_instance.gameObject.GetInstanceID());
        }

        /// <summary>
        /// Releases only an active option, putting it back to ready.
        /// </summary>
        private bool ReleaseOption(DetailOptionValue option)
        {
            if (option.m_isActiveAble != OPTIONACTIVE.BEABLE)
            {
                return false;
            }

            option.m_isActiveAble = OPTIONACTIVE.ISABLE;

            return true;
        }

        private bool ReleaseOption(DetailOptionValue option, ref int value01, bool minuse01)
        {
            if (option.m_isActiveAble != OPTIONACTIVE.BEABLE)
            {
                return false;
            }

            int itemPercentage = option.m_skillData.m_value[1];

            value01 = minuse01 ? value01 - itemPercentage : value01 + itemPercentage;
            option.m_isActiveAble = OPTIONACTIVE.ISABLE;

            return true;
        }

        private bool ReleaseOption(DetailOptionValue option, ref int value01, bool minuse01, ref int value02, bool minuse02)
        {
            if (option.m_isActiveAble != OPTIONACTIVE.BEABLE)
            {
                return false;
            }

            int itemPercentage = option.m_skillData.m_value[1];
            int itemDamage = option.m_skillData.m_value[2];

            value01 = minuse01 ? value01 - itemPercentage : value01 + itemPercentage;
            value02 = minuse02 ? value02 - itemDamage : value02 + itemDamage;
            option.m_isActiveAble = OPTIONACTIVE.ISABLE;

            return true;
        }

        /// <summary>
        /// Rolls Random.Range(0, 100), 0..99, against m_value[0]: 30 procs 30 percent of the time,
        /// 0 never and 100 always. Only a ready option can proc, so an active one cannot stack.
        /// </summary>
        private bool ActiveOption(DetailOptionValue option)
        {
            if (option.m_isActiveAble != OPTIONACTIVE.ISABLE)
            {
                return false;
            }

            int percentage = option.m_skillData.m_value[0];
            int sortie = UnityEngine.Random.Range(0, 100);

            if (sortie >= percentage)
            {
                return false;
            }

            option.m_isActiveAble = OPTIONACTIVE.BEABLE;

            return true;
        }

        private bool ActiveOption(DetailOptionValue option, ref int value01, bool minuse01)
        {
            if (option.m_isActiveAble != OPTIONACTIVE.ISABLE)
            {
                return false;
            }

            int percentage = option.m_skillData.m_value[0];
            int rand = UnityEngine.Random.Range(0, 100);

            if (rand >= percentage)
            {
                return false;
            }

            int itemPercentage = option.m_skillData.m_value[1];

            value01 = minuse01 ? value01 - itemPercentage : value01 + itemPercentage;

            option.m_isActiveAble = OPTIONACTIVE.BEABLE;

            return true;
        }

        private bool ActiveOption(DetailOptionValue option, ref int value01, bool minuse01, ref int value02, bool minuse02)
        {
            if (option.m_isActiveAble != OPTIONACTIVE.ISABLE)
            {
                return false;
            }

            int percentage = option.m_skillData.m_value[0];
            int rand = UnityEngine.Random.Range(0, 100);

            if (rand >= percentage)
            {
                return false;
            }

            int itemPercentage = option.m_skillData.m_value[1];
            int itemDamage = option.m_skillData.m_value[2];

            value01 = minuse01 ? value01 - itemPercentage : value01 + itemPercentage;
            value02 = minuse02 ? value02 - itemDamage : value02 + itemDamage;

            option.m_isActiveAble = OPTIONACTIVE.BEABLE;

            return true;
        }

        /// <summary>
        /// Records the skill id and shows a popup built from text 1039 and the skill's own text
        /// entry (skill number + 1).
        /// </summary>
        private void AddAcitveSkillList(DetailOptionValue option)
        {
            m_activeSkillTypes.Add((byte)option.m_skillType);

            this.m_isUpdate = true;
            TextData textData = GameMgr.Instance.Database.FindData<TextData>(Myutility.ConvertCodeToInt((byte)eDataType.Text, (byte)option.m_skillType + 1));

            UI_PopupMgr.ChangeManual(true, string.Format(SYSMgr_Localize.GetText(1039), textData.GetAttribute(TextData.eStr.Text1)));
        }

        /// <summary>
        /// Removes only the first matching id and shows the matching off-popup from text 1040.
        /// </summary>
        private void RemoveActiveSkillList(DetailOptionValue option)
        {
            for (int i = 0, max = m_activeSkillTypes.Count; i < max; i++)
            {
                if (m_activeSkillTypes[i] == (byte)option.m_skillType)
                {
                    m_activeSkillTypes.RemoveAt(i);
                    break;
                }
            }

            TextData textData = GameMgr.Instance.Database.FindData<TextData>(Myutility.ConvertCodeToInt((byte)eDataType.Text, (byte)option.m_skillType + 1));

            UI_PopupMgr.ChangeManual(true, string.Format(SYSMgr_Localize.GetText(1040), textData.GetAttribute(TextData.eStr.Text1)));

            this.m_isUpdate = true;
        }

        /// <summary>
        /// Sets the bonus sums to 0 and the listed options back to not owned, and clears the active
        /// list.
        /// </summary>
        private void Reset()
        {
            m_addAllNoteDamageRate = 0;
            m_addFeverGage = 0;
            m_addFeverTime = 0;
            m_addNoteDelay = 0;
            m_addGoldRate = 0;
            m_addMissDist = 0;
            m_addSlideNoteDamageRate = 0;
            m_addSwingNoteDamageRate = 0;
            m_addHoldNoteDamageRate = 0;
            m_addallNoteDamageRate_75Dist = 0;
            m_addMissDist_75Dist = 0;

            m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE.Reset();
            m_FISHING_ACTIVE_HALFHP_DOT_RATE.Reset();
            m_FISHING_ACTIVE_MISS_DISTHALF_RATE.Reset();
            m_FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE.Reset();
            m_FISHING_ACITVE_FEVER_DURATIONUP_RATE.Reset();
            m_FISHING_ACTIVE_START_SPEEDDOWN_RATE.Reset();
            m_FISHING_ACTIVE_START_SPEEDUP_RATE.Reset();
            m_FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE.Reset();
            m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE.Reset();
            m_FISHING_ACTIVE_START_DISHP_RATE.Reset();
            m_HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE.Reset();
            m_FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE.Reset();

            m_activeSkillTypes.Clear();
            m_isUpdate = true;
        }

        /// <summary>
        /// Creates the option holders and the active list; the constructor that takes the manager
        /// calls it, and SetPassiveOptions needs it to have run.
        /// </summary>
        private void Init()
        {
            m_FISHING_ACTIVE_DOUBLENOTE_DOT_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_HALFHP_DOT_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_MISS_DISTHALF_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_NORMALNOTEPERFACT_ALLDAMAGEUP_RATE = new DetailOptionValue();
            m_HOOKING_ACTIVE_PERFACT_DAMAGEUP_RATE = new DetailOptionValue();
            m_FISHING_ACITVE_FEVER_DURATIONUP_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_START_SPEEDDOWN_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_START_SPEEDUP_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_SLIDENOTE_SLIDEDAMAGEUP_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_SWING_SWINGDAMAGEUP_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_START_DISHP_RATE = new DetailOptionValue();
            m_HOOKING_ACTIVE_PERFACT_NOTEDAMAGEUP_DISTUPHALF_RATE = new DetailOptionValue();
            m_FISHING_ACTIVE_DIST75_NOTEDAMAGEUP_DISTUPONE_RATE = new DetailOptionValue();

            m_activeSkillTypes = new List<int>(MAXACTIVESKILL);
        }
    }
}
