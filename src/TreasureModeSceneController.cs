/*
 * Runs one treasure-mode round in a Unity scene. Start loads the player, stage and kraken, waits
 * until all three report generated, then builds and wires the UI, plays an intro camera and starts
 * a coroutine state machine that moves between boat mode, salvage mode and result. Round progress
 * lives in the GDTreasureMode object held by GameMgr, which self-rescheduling Timer callbacks
 * update: the game clock, kraken distance and step checks, buff countdowns, salvage progress and
 * repair. Ending the round grants rewards and shows the result view. Scene release later tears
 * down data, UI and event subscriptions in a fixed order.
 */
using System.Collections;
using UnityEngine;

public class TreasureModeSceneController : MonoBehaviour, IF_SceneRelease
{
    /// <summary>
    /// Reached through the interface once WaitReady has registered this controller with
    /// SetCurrentSceneRelease; it forwards straight to ReleaseScene.
    /// </summary>
    void IF_SceneRelease.SceneRelease()
    {
        ReleaseScene();
    }

    /// <summary>
    /// Exclusive upper bound for the integer Random.Range in Init, so the random index falls in
    /// 0..3.
    /// </summary>
    public const int MAX_START_POINT_TYPE = 4;
    private static TreasureModeSceneController instance;

    /// <summary>
    /// Lazy lookup: the first access searches the scene for an existing controller and creates a
    /// new GameObject carrying one only if none is found; later accesses return the cached field.
    /// </summary>
    public static TreasureModeSceneController Instance
    {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(TreasureModeSceneController)) as TreasureModeSceneController;
                if (instance == null) {
                    instance = new GameObject().AddComponent<TreasureModeSceneController>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Clearing the static lets the next Instance access search the new scene instead of returning
    /// this destroyed component.
    /// </summary>
    public void OnDestroy()
    {
        instance = null;
    }

    #region cache
    /// <summary>
    /// Start disables this camera and IntroCameraRoutine enables it, so nothing renders until
    /// loading and setup finish.
    /// </summary>
    public GameObject cameraObject;
    
    /// <summary>
    /// The three inspector objects must carry TM_Stage, TM_Player and TM_kraken; Init fetches and
    /// initialises those components before anything else uses them.
    /// </summary>
    public GameObject objStage;
    private TM_Stage tmStage;
    public TM_Stage TmStage
    {
        get { return tmStage; }
    }
    public GameObject objPlayer;
    private TM_Player tmPlayer;
    public TM_Player TmPlayer
    {
        get { return tmPlayer; }
    }

    public GameObject objKraken;
    private TM_kraken tmKraken;
    public TM_kraken TmKraken
    {
        get { return tmKraken; }
    }

    #endregion

    /// <summary>
    /// NextState builds coroutine names from these member names, so each member needs a matching
    /// State_&lt;NAME&gt; method; renaming one without the other makes the StartCoroutine lookup
    /// fail.
    /// </summary>
    private enum eState
    {
        NONE = 0,
        BOATMODE,
        SALVAGEMODE,
        RESULT,
    }

    /// <summary>
    /// ChangeState writes _currState; the running state coroutine notices the change on its next
    /// frame and starts the next one, recording itself in _prevState so the new state can hide the
    /// previous state's UI.
    /// </summary>
    private eState _currState;
    private eState _prevState;

    public bool testMode = false;

    private GDTreasureMode gameInfo;
    public GDTreasureMode GameInfo
    {
        get { return gameInfo; }
    }

    private int stageCode;

    private SYSMgr_MapIndicate _sysIndicate;

    private TreasureResult _resultData;

    /// <summary>
    /// Gate read through IsPlay: while false, the clock and buff countdowns re-poll every 100 ms
    /// instead of counting down.
    /// </summary>
    private bool isPlay = false;

    /// <summary>
    /// Chosen in Init and only readable from outside.
    /// </summary>
    private int startPointTypeIndex = 0;
    public int StartPointTypeIndex
    {
        get { return startPointTypeIndex; }
    }
    // Audio Sound
    private int _sound_do_repair = 0;
    /// <summary>
    /// Sound IDs stay 0 until SoundInit resolves them during Init.
    /// </summary>
    private int _sound_cmp_repair = 0;
    private int _sound_do_salvage = 0;
    private int _sound_cmp_salvage = 0;

    private int _sound_bgm_normal = 0;
    private int _sound_bgm_tracking = 0;
    private int _sound_buff_detecting = 0;

    /// <summary>
    /// Success flag values sent with the result log.
    /// </summary>
    private const int RESULT_SUCCESS = 1;
    private const int RESULT_FAIL = 0;

    /// <summary>
    /// Salvage loop sound; StartSalvage creates and plays it, and SalvageComplete or EndSalvage
    /// stops it.
    /// </summary>
    private UnityEngine.AudioSource _loopSound;

    /// <summary>
    /// Each entry pairs a probability weight with a drop count.
    /// </summary>
    private readonly DropProbability[] dropProbability = new DropProbability[]
    {
        new DropProbability(700, 1),
        new DropProbability(300, 2),
        new DropProbability(0, 3),
        new DropProbability(0, 4),
        new DropProbability(0, 5),
        new DropProbability(0, 6),
    };
    
    /// <summary>
    /// Runs as a coroutine. Init must come first because it assigns tmStage, tmPlayer and tmKraken,
    /// which LoadResource and WaitReady use. Setup runs only after WaitReady confirms generation,
    /// and the kraken is set up last because it needs the player's transform. The first clock tick
    /// is queued one second out. Setting BOATMODE and then calling NextState(NONE) launches
    /// State_BOATMODE with NONE as its previous state, so no earlier UI is hidden. DistCallback and
    /// CheckStep start their own repeating loops.
    /// </summary>
    private IEnumerator Start()
    {
        cameraObject.camera.enabled = false;
        stageCode = GameMgr.Instance.StageCode;
        Init();

        // Yielding on StartCoroutine suspends Start until the inner coroutine finishes, which
        // keeps loading, readiness and intro strictly sequential.
        yield return StartCoroutine(LoadResource());
        yield return StartCoroutine(WaitReady());

        tmStage.Setup();
        tmPlayer.Setup();
        tmKraken.Setup(tmPlayer.playerTrans);

        Timer.SetTimer(1000, false, TimerCallback);
        _currState = eState.BOATMODE;
        NextState(eState.NONE);

        UICamera.SetCameraMutiTouch(true);

        DistCallback();
        CheckStep();

        yield break;
    }

    private UI2_TMBoatModeViewController uiBoatModeViewController;
    private UI2_TMSalvageModeViewController uiSalvageModeViewController;
    private UI2_TMResultViewController uiResultViewController;
    private UI2_BattleMiniMapViewController uiMapViewController;

    /// <summary>
    /// Subscribes to the global back event (EventRelease does not remove it; ReleaseScene does),
    /// then initialises the three scene components with this controller. Play sets isPlay so the
    /// first clock ticks count down, and InitData creates the round's shared data.
    /// </summary>
    private void Init()
    {
        _prevState = eState.NONE;
        _currState = eState.BOATMODE;
        _isBackAct = false;
        GameMgr.eventBack += this.GameMgr_eventBack;

        tmStage = objStage.GetComponent<TM_Stage>();
        tmStage.Init(this);

        tmPlayer = objPlayer.GetComponent<TM_Player>();
        tmPlayer.Init(this);

        tmKraken = objKraken.GetComponent<TM_kraken>();
        tmKraken.Init(this);

        _resultData = new TreasureResult();

        Play();

        startPointTypeIndex = UnityEngine.Random.Range(0, MAX_START_POINT_TYPE);
        startPointTypeIndex = (int)eStartPointType.START_POINT4;
        
        _sysIndicate = GameMgr.Instance.MapIndicate;
        SoundInit();
        InitData();
    }

    /// <summary>
    /// Asks GameMgr to create fresh round data, then sizes the boat's maximum HP from the equipped
    /// yacht's item level through TMConst. The kraken's maximum HP is a fixed constant.
    /// </summary>
    private void InitData()
    {
        GameMgr.Instance.CreateTreasureData();
        gameInfo = GameMgr.Instance.GameDataTreasureMode;

        byte charType = GameMgr.Instance.Player.SelectCharacter;
        int[] partsCode = GameMgr.Instance.Inventory.GetListPartsCodes(charType);
        // Slot 7 of the parts list holds the yacht item code; LoadResource reads the same slot, so
        // the two must stay in step.
        int yachtcode = partsCode[7];
        int yachtLevel = GameMgr.Instance.Database.FindData<ItemData>(yachtcode).GetAttribute(ItemData.eShort.Level);
        int maxBoatHP = TMConst.GetMaxHP(yachtLevel);
        int maxKrakenHP = 300000;
        gameInfo.Setup(maxBoatHP, maxKrakenHP);
    }

    /// <summary>
    /// Dropping the reference makes TimerCallback stop at its null check; the other timed callbacks
    /// reach their null check only after their kraken-animation and pause checks.
    /// </summary>
    private void ReleaseData()
    {
        gameInfo = null;
        GameMgr.Instance.ReleaseTreasureData();
    }

    /// <summary>
    /// Resolves every sound ID once so later calls pass plain integers.
    /// </summary>
    private void SoundInit()
    {
        _sound_do_repair = AudioConstants.GetSoundID(AudioConstants.eEffect.DO_REPAIR_BOAT);
        _sound_cmp_repair = AudioConstants.GetSoundID(AudioConstants.eEffect.COMPLETE_REPAIR_BOAT);
        _sound_do_salvage = AudioConstants.GetSoundID(AudioConstants.eEffect.DO_SALVAGE);
        _sound_cmp_salvage = AudioConstants.GetSoundID(AudioConstants.eEffect.COMPLETE_SALVAGE);
        _sound_bgm_normal = AudioConstants.GetSoundID(AudioConstants.eEffect.SEA_SEAGULL);
        _sound_bgm_tracking = AudioConstants.GetSoundID(AudioConstants.eBGM.KRAKEN_TRACKING);
        _sound_buff_detecting = AudioConstants.GetSoundID(AudioConstants.eEffect.RAIDER_KRAKEN_APPEAR);
    }

    /// <summary>
    /// Both BGM calls tag the sound with this object's instance ID, the same key ReleaseLoopBgm
    /// uses to stop effect sounds.
    /// </summary>
    public void PlayBgmNormal()
    {
        SYSMgr_Audio.Instance.PlayBGMSound(_sound_bgm_normal, gameObject.GetInstanceID());
    }

    public void PlayBgmTracking()
    {
        SYSMgr_Audio.Instance.PlayBGMSound(_sound_bgm_tracking, gameObject.GetInstanceID());
    }

    /// <summary>
    /// Must run after UILoad has fetched the controllers. EventRelease removes exactly these
    /// handlers, so any handler added here needs a matching removal there, or it stays attached to
    /// the view controllers after the scene ends.
    /// </summary>
    private void EventSetup()
    {
        uiBoatModeViewController.evt_ActSalvageMode += ChangeSalvageModeState;
        uiBoatModeViewController.evt_ActReturn += GoLoungePopup;
        uiBoatModeViewController.evt_ActBuffSpeedUp +=ActBuffSpeedUp;
        uiBoatModeViewController.evt_ActBuffSalvageUp +=ActBuffSalvageUp;
        uiBoatModeViewController.evt_ActBuffHide +=ActBuffHide;

        uiSalvageModeViewController.evt_ActReturn += GoLoungePopup;
        uiSalvageModeViewController.evt_ActBoatMode += ChangeBoatModeState;
        uiSalvageModeViewController.evt_ActRepair += ActRepairCallback;
        uiSalvageModeViewController.evt_ActSalvage += ActSalvageCallback;

        uiResultViewController.evt_ActClose += GoLounge;
    }

    private void EventRelease()
    {
        uiBoatModeViewController.evt_ActSalvageMode -= ChangeSalvageModeState;
        uiBoatModeViewController.evt_ActReturn -= GoLoungePopup;
        uiBoatModeViewController.evt_ActBuffSpeedUp -=ActBuffSpeedUp;
        uiBoatModeViewController.evt_ActBuffSalvageUp -=ActBuffSalvageUp;
        uiBoatModeViewController.evt_ActBuffHide -=ActBuffHide;

        uiSalvageModeViewController.evt_ActReturn -= GoLoungePopup;
        uiSalvageModeViewController.evt_ActBoatMode -= ChangeBoatModeState;
        uiSalvageModeViewController.evt_ActRepair -= ActRepairCallback;
        uiSalvageModeViewController.evt_ActSalvage -= ActSalvageCallback;

        uiResultViewController.evt_ActClose -= GoLounge;
    }

    /// <summary>
    /// Fetches the view controllers from the UI manager; every other UI method here dereferences
    /// these fields without null checks.
    /// </summary>
    private void UILoad()
    {
        var uiManager = UI2_UIManager.Instance;
        uiBoatModeViewController = uiManager.GetUIController<UI2_TMBoatModeViewController>(UI2_ViewCode.TM_BoatMode);
        uiSalvageModeViewController = uiManager.GetUIController<UI2_TMSalvageModeViewController>(UI2_ViewCode.TM_Salvage);
        uiResultViewController = uiManager.GetUIController<UI2_TMResultViewController>(UI2_ViewCode.TM_Result);
        uiMapViewController = uiManager.GetUIController<UI2_BattleMiniMapViewController>(UI2_ViewCode.MINIMAP);
    }

    /// <summary>
    /// Each setup reads tmPlayer.yacht and tmStage.StageInfo, which exist only after generation, so
    /// WaitReady calls this after its polling loop.
    /// </summary>
    private void UISetup()
    {
        UIBoatModeSetup();
        UISalvageModeSetup();
        UIResultSetup();
        UIMiniMapSetup();
    }

    private void UIBoatModeSetup()
    {
        uiBoatModeViewController.Set(tmPlayer.yacht, tmStage.StageInfo);
    }

    private void UISalvageModeSetup()
    {
        uiSalvageModeViewController.Set(tmPlayer.yacht.transform, tmStage.StageInfo);
    }

    private void UIResultSetup()
    {
    }

    private void UIMiniMapSetup()
    {
        // The minimap receives null as its first argument, together with the yacht transform and
        // stage info.
        uiMapViewController.Set(null, tmPlayer.yacht.transform, tmStage.StageInfo);
    }

    /// <summary>
    /// Called from ReleaseDataRoutine before EventRelease and DestroyUI.
    /// </summary>
    private void UIRelease()
    {
        uiBoatModeViewController.Release();
        uiSalvageModeViewController.Release();
        uiMapViewController.Release();
    }

    /// <summary>
    /// Polls once per frame until player, stage and kraken all report isGenerate. It then places
    /// the player on the stage start point, builds and wires the UI, tells the scene loader that
    /// initialisation is complete, starts the normal BGM and runs the intro. Registration for scene
    /// release happens only after the intro finishes.
    /// </summary>
    private IEnumerator WaitReady()
    {
        while (
            !tmPlayer.isGenerate ||
            !tmStage.isGenerate ||
            !tmKraken.isGenerate)
        {
            yield return null;
        }

        // Copies the stage start point's world transform onto the player object.
        Myutility.SetTransformByWorldTransform(tmPlayer.gameObject.transform, tmStage.startPoint);

        UILoad();
        UISetup();
        EventSetup();
        
        GameMgr.Instance.Sceneloader.CompleteInitialize();

        PlayBgmNormal();

        yield return StartCoroutine(IntroCameraRoutine());

        GameMgr.Instance.SetCurrentSceneRelease(this);
        yield break;
    }

    /// <summary>
    /// Reads the yacht item to decide orientation: backward is true only when its Etc attribute
    /// equals 1. The Generate calls return without being awaited, so WaitReady's isGenerate polling
    /// is what waits for them to finish.
    /// </summary>
    private IEnumerator LoadResource()
    {
        byte chracterType = GameMgr.Instance.Player.SelectCharacter;
        int[] partsCode = GameMgr.Instance.Inventory.GetListPartsCodes(chracterType);
        int yachtcode = partsCode[7];
        ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(yachtcode);
        bool backward = (itemData.GetAttribute(ItemData.eShort.Etc) == 1) ? true : false;
        tmPlayer.Generate(chracterType, partsCode, yachtcode, backward);

        tmStage.Generate(stageCode);
        tmKraken.Generate();

        yield break;
    }

    /// <summary>
    /// Uses the Animation on the stage camera object, or on its parent if the object has none, and
    /// rewinds its clip to time 0. The third-person camera then targets the stage camera and the
    /// clip plays. Waiting uses real time, so Time.timeScale does not stretch it: a 6 s clip
    /// started at realtime 100.0 runs until 106.0 unless a touch or Escape ends it early. After
    /// stopping the clip, the routine waits for the kraken appearance animation's callback.
    /// </summary>
    private IEnumerator IntroCameraRoutine()
    {
        cameraObject.camera.enabled = true;
        Animation ani;

        if(tmStage.stageCamera_T.gameObject.animation != null)
        {
            ani = tmStage.stageCamera_T.gameObject.animation;
        }
        else
        {
            ani = tmStage.stageCamera_T.parent.gameObject.animation;
        }
        
        float t = ani.clip.length;

        AnimationState aniState = ani[ani.clip.name];
        aniState.time = 0;

        cameraObject.gameObject.GetComponent<ThirdPersonCamera_Mode>().ChangeTarget(tmStage.stageCamera_T, -1f);
        
        if (ani != null)
        {
            ani.Play();
        }
        
        float currentT = Time.realtimeSinceStartup;
        t += currentT;

        bool isSkip = false;
        while (currentT < t && !isSkip)
        {
            yield return null;
            currentT = Time.realtimeSinceStartup;
            if (Input.touchCount > 0)
            {
                isSkip = true;
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                isSkip = true;
            }
        }
        
        if (ani != null)
        {
            ani.Stop();
        }

        bool isKrakenAniEnd = false;
        // The callback only raises a flag; the loop below yields one frame at a time until that
        // flag is set.
        TmKraken.ShowKrakenAppear(delegate()
        {
            if (isKrakenAniEnd == false)
                isKrakenAniEnd = true;
        });
        
        while (!isKrakenAniEnd)
        {
            yield return null;
        }
        
        yield break;
    }

    /// <summary>
    /// Ends the kraken's current state and idles while the state is NONE. It never calls NextState,
    /// so leaving NONE does not start another state coroutine.
    /// </summary>
    private IEnumerator State_NONE()
    {
        tmKraken.EndState();

        while (_currState == eState.NONE)
        {
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Hides the salvage UI only when arriving from salvage mode, shows the boat UI and switches
    /// the player. After the state changes, NextState starts the coroutine for the new state and
    /// passes BOATMODE as its previous state. For example, ChangeSalvageModeState sets SALVAGEMODE;
    /// on the next frame this loop exits, State_SALVAGEMODE starts and hides the boat UI.
    /// </summary>
    private IEnumerator State_BOATMODE()
    {
        if (_prevState == eState.SALVAGEMODE)
            UI2_UIManager.Instance.HideUI(UI2_ViewCode.TM_Salvage, false);

        UI2_UIManager.Instance.ShowUI(UI2_ViewCode.TM_BoatMode, null);

        tmPlayer.ChangeBoatMode();

        while (_currState == eState.BOATMODE)
        {
            yield return null;
        }

        NextState(eState.BOATMODE);

        yield break;
    }

    /// <summary>
    /// Mirrors State_BOATMODE: hides the boat UI when arriving from boat mode, shows the salvage UI
    /// and switches the player into salvage mode.
    /// </summary>
    private IEnumerator State_SALVAGEMODE()
    {
        if (_prevState == eState.BOATMODE)
            UI2_UIManager.Instance.HideUI(UI2_ViewCode.TM_BoatMode, false);

        UI2_UIManager.Instance.ShowUI(UI2_ViewCode.TM_Salvage, null);

        tmPlayer.ChangeSalvageMode();

        while (_currState == eState.SALVAGEMODE)
        {
            yield return null;
        }

        NextState(eState.SALVAGEMODE);

        yield break;
    }

    /// <summary>
    /// Shows nothing itself, because SuccessRoutine builds the result view; it only hands off if
    /// the state ever moves on.
    /// </summary>
    private IEnumerator State_RESULT()
    {
        while (_currState == eState.RESULT)
        {
            yield return null;
        }

        NextState(eState.RESULT);

        yield break;
    }

    /// <summary>
    /// One-second game clock, with gameTime held in milliseconds. While the kraken animates or play
    /// is paused, it re-polls every 100 ms without counting. Example: 3000 becomes 2000 and then
    /// 1000; on the next tick the value would be 0, which is not above 0, so time is pinned to 0
    /// and the round ends as a success. The clock does not reschedule after that, nor when the
    /// state is already RESULT.
    /// </summary>
    private void TimerCallback()
    {
        if (gameInfo == null)
        {
            return;
        }

        if (TmKraken.IsPlayAni)
        {
            Timer.SetTimer(100, false, TimerCallback);
            return;
        }

        if (!IsPlay())
        {
            Timer.SetTimer(100, false, TimerCallback);
            return;
        }

        int time = gameInfo.gameTime.Data;
        time -= 1000;

        if (time > 0)
        {
            gameInfo.gameTime.Data = time;
            Timer.SetTimer(1000, false, TimerCallback);
        }
        else
        {
            if (_currState != eState.RESULT)
            {
                gameInfo.gameTime.Data = 0;
                SuccessTreasureMode();
            }
        }
    }

    /// <summary>
    /// Repeats on a 1 ms timer while not in RESULT: it moves the kraken marker, stores the
    /// kraken-to-player distance truncated to int and refreshes the maximum detection range. It has
    /// no gameInfo null check and stops only once the state is RESULT.
    /// </summary>
    private void DistCallback()
    {
        if (_currState != eState.RESULT)
        {
            UpdateKrakenIndicate();

            float dist = Vector3.Distance(tmKraken.Trans.position, tmPlayer.playerTrans.position);
            gameInfo.currKrakenDist.Data = (int)dist;

            GameInfo.maxKrakenDist.Data = tmKraken.GetDetectRangeForLarge();

            Timer.SetTimer(1, false, DistCallback);
        }
    }

    /// <summary>
    /// Every 500 ms, toggles playerState between 0 and 3 depending on whether player and kraken
    /// share a stage step. States 1 (repair) and 2 (salvage) are left alone, so the step flag is
    /// applied only when the player is idle.
    /// </summary>
    private void CheckStep()
    {
        if (_currState != eState.RESULT)
        {
            if (gameInfo.playerState.Data == 0)
            {
                if (IsSameStep())
                {
                    gameInfo.playerState.Data = 3;
                }
            }
            else if (gameInfo.playerState.Data == 3)
            {
                if (!IsSameStep())
                {
                    gameInfo.playerState.Data = 0;
                }
            }
            
            Timer.SetTimer(500, false, CheckStep);
        }
    }

    /// <summary>
    /// Compares only the x and z coordinates, and uses the yacht's transform rather than
    /// playerTrans.
    /// </summary>
    private bool IsSameStep()
    {
        Vector3 krakenPos = tmKraken.Trans.position;
        Vector3 playerPos = tmPlayer.yacht.transform.position;
        int krakenStep = tmStage.GetStepIndex(krakenPos.x, krakenPos.z);
        int playerStep = tmStage.GetStepIndex(playerPos.x, playerPos.z);
        
        if (krakenStep == playerStep)
            return true;

        return false;
    }

    public void GetBuffObject(int id)
    {
    }

    /// <summary>
    /// True while the kraken marker exists in the map indicator.
    /// </summary>
    public bool IsInindicate()
    {
        if (!_sysIndicate.isInIndicate((int)TreasureIndicate.KRAKEN, MapIndicate.type.KRAKEN))
            return false;

        return true;
    }

    /// <summary>
    /// Adds the marker only once; the detection sound plays only when a marker is actually created.
    /// </summary>
    public void AddKrakenIndicate()
    {
        if (!_sysIndicate.isInIndicate((int)TreasureIndicate.KRAKEN, MapIndicate.type.KRAKEN))
        {
            SYSMgr_Audio.Instance.PlaySound(_sound_buff_detecting, gameObject.GetInstanceID());
            _sysIndicate.AddIndicate((int)TreasureIndicate.KRAKEN, MapIndicate.type.KRAKEN, tmKraken.Trans.position);
        }
    }

    /// <summary>
    /// Removes the marker only when the detection buff has lapsed and the kraken is out of large
    /// sight, so either condition alone keeps it shown.
    /// </summary>
    public void RemoveKrakenIndicate()
    {
        if (!gameInfo.isBuffdetectedTime && !tmKraken.IsInSightLarge())
        {
            if (_sysIndicate.isInIndicate((int)TreasureIndicate.KRAKEN, MapIndicate.type.KRAKEN))
                _sysIndicate.RemoveIndicate((int)TreasureIndicate.KRAKEN, MapIndicate.type.KRAKEN);
        }
    }

    /// <summary>
    /// Moves an existing marker while the kraken is detectable; it never creates one, which is left
    /// to AddKrakenIndicate.
    /// </summary>
    public void UpdateKrakenIndicate()
    {
        if (gameInfo.isBuffdetectedTime || tmKraken.IsInSightLarge())
        {
            if (_sysIndicate.isInIndicate((int)TreasureIndicate.KRAKEN, MapIndicate.type.KRAKEN))
                _sysIndicate.UpdatePosition((int)TreasureIndicate.KRAKEN, MapIndicate.type.KRAKEN, tmKraken.Trans.position);
        }
    }

    /// <summary>
    /// Per-second buff countdown, with the remaining time held in seconds: 5 reaches 0 after five
    /// ticks and then clears the active flag. Like the clock, it stands still during kraken
    /// animations and while paused.
    /// </summary>
    private void ActiveBuffSalvageUp()
    {
        if (TmKraken.IsPlayAni)
        {
            Timer.SetTimer(100, false, ActiveBuffSalvageUp);
            return;
        }

        if (!IsPlay())
        {
            Timer.SetTimer(100, false, ActiveBuffSalvageUp);
            return;
        }

        if (gameInfo == null)
        {
            return;
        }

        int value = gameInfo.buffSalvageUpTime.Data;
        value--;

        gameInfo.buffSalvageUpTime.Data = value;
        if (value != 0)
            Timer.SetTimer(1000, false, ActiveBuffSalvageUp);
        else
        {
            gameInfo.isBuffSalvageUpTime = false;
        }
    }

    /// <summary>
    /// Same countdown pattern as the salvage buff, applied to the super-armor duration that
    /// CollideReef checks.
    /// </summary>
    private void ActiveBuffSuperAmor()
    {
        if (TmKraken.IsPlayAni)
        {
            Timer.SetTimer(100, false, ActiveBuffSuperAmor);
            return;
        }

        if (!IsPlay())
        {
            Timer.SetTimer(100, false, ActiveBuffSuperAmor);
            return;
        }

        if (gameInfo == null)
        {
            return;
        }

        int value = gameInfo.buffSuperArmorTime.Data;
        value--;

        gameInfo.buffSuperArmorTime.Data = value;
        if (value != 0)
            Timer.SetTimer(1000, false, ActiveBuffSuperAmor);
        else
        {
            gameInfo.isBuffSuperArmorTime = false;
        }
    }

    /// <summary>
    /// Plays the detection sound on every tick that leaves time remaining. At zero it clears the
    /// flag before calling RemoveKrakenIndicate; that order matters, because removal checks the
    /// flag, and the marker still stays if the kraken is in large sight.
    /// </summary>
    private void ActiveBuffDetected()
    {
        if (TmKraken.IsPlayAni)
        {
            Timer.SetTimer(100, false, ActiveBuffDetected);
            return;
        }

        if (!IsPlay())
        {
            Timer.SetTimer(100, false, ActiveBuffDetected);
            return;
        }

        if (gameInfo == null)
        {
            return;
        }

        int value = gameInfo.buffdetectedTime.Data;
        value--;

        gameInfo.buffdetectedTime.Data = value;
        if (value != 0)
        {
            SYSMgr_Audio.Instance.PlaySound(_sound_buff_detecting, gameObject.GetInstanceID());
            Timer.SetTimer(1000, false, ActiveBuffDetected);
        }
        else
        {
            gameInfo.isBuffdetectedTime = false;
            RemoveKrakenIndicate();
        }
    }

    /// <summary>
    /// Same countdown pattern, applied to the hide buff's duration.
    /// </summary>
    private void ActiveBuffHide()
    {
        if (TmKraken.IsPlayAni)
        {
            Timer.SetTimer(100, false, ActiveBuffHide);
            return;
        }

        if (!IsPlay())
        {
            Timer.SetTimer(100, false, ActiveBuffHide);
            return;
        }

        if (gameInfo == null)
        {
            return;
        }

        int value = gameInfo.buffHideTime.Data;
        value--;

        gameInfo.buffHideTime.Data = value;
        if (value != 0)
            Timer.SetTimer(1000, false, ActiveBuffHide);
        else
        {
            gameInfo.isBuffHideTime = false;
        }
    }

    /// <summary>
    /// Same countdown pattern, applied to the speed buff's duration.
    /// </summary>
    private void ActiveBuffSpeedUp()
    {
        if (TmKraken.IsPlayAni)
        {
            Timer.SetTimer(100, false, ActiveBuffSpeedUp);
            return;
        }

        if (!IsPlay())
        {
            Timer.SetTimer(100, false, ActiveBuffSpeedUp);
            return;
        }

        if (gameInfo == null)
        {
            return;
        }

        int value = gameInfo.buffSpeedUpTime.Data;
        value--;

        gameInfo.buffSpeedUpTime.Data = value;
        if (value != 0)
            Timer.SetTimer(1000, false, ActiveBuffSpeedUp);
        else
        {
            gameInfo.isBuffSpeedUpTime = false;
        }
    }

    /// <summary>
    /// Each pickup adds one ancient item; SetupSuccessReuslt later turns each one into a scored
    /// result entry.
    /// </summary>
    public void GetTreasureObject(int id)
    {
        int count = gameInfo.acientItemCount.Data;
        count++;
        gameInfo.acientItemCount.Data = count;
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum, so each pickup adds 1 to 3 repair materials.
    /// </summary>
    public void GetRepairObject(int id)
    {
        int count = gameInfo.repairItemCount.Data;
        count += UnityEngine.Random.Range(1, 4);
        gameInfo.repairItemCount.Data = count;
    }

    /// <summary>
    /// Ignored while super armor is active; otherwise subtracts the player's discount HP and clamps
    /// at 0, so 50 - 80 gives 0. Reaching 0 does not end the round here.
    /// </summary>
    public void CollideReef()
    {
        if (gameInfo.isBuffSuperArmorTime)
        {
            return;
        }

        int boatHP = gameInfo.currBoatHP.Data;
        boatHP -= tmPlayer.GetDiscountHP();
        if (boatHP < 0)
        {
            boatHP = 0;
        }
        gameInfo.currBoatHP.Data = boatHP;
    }

    /// <summary>
    /// The UI sends true to start salvaging and false to stop.
    /// </summary>
    private void ActSalvageCallback(bool state)
    {
        if (state == true)
        {
            StartSalvage();
        }
        else
        {
            EndSalvage();
        }
    }

    /// <summary>
    /// _salvageCount counts the 100 ms ticks of the current salvage; _salvageIndex is the targeted
    /// box, with -1 meaning none. NonSerialized stops Unity from serialising the public field.
    /// </summary>
    private int _salvageCount = 0;
    [System.NonSerialized]
    public int _salvageIndex = -1;

    private bool _isSalvage = false;
    /// <summary>
    /// Without a box in range, shows a popup and leaves state untouched. Otherwise Play restarts
    /// the clock, which ChangeSalvageModeState had paused, and the box index is recorded in
    /// gameInfo before checking whether that box is already complete. A valid start sets
    /// playerState 2, resets the tick count and begins the 100 ms progress loop along with the
    /// looping salvage sound.
    /// </summary>
    public void StartSalvage()
    {
         _salvageIndex = tmStage.GetEnterTreasureBoxIndex();        		
		
        if (_salvageIndex == -1)
        {
            Myutility.Log("선택된 박스가 없습니다.");
			UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5153), UI_PopupMgr.POPUP_OK);
            return;
        }

        Play();

        gameInfo.salvageBoxIndex = _salvageIndex;
        if (gameInfo.treasureProgress[_salvageIndex].Data >= 100f)
        {
            Myutility.Log("이미 완료됨");
            
            return;
        }
        gameInfo.playerState.Data = 2;

        _salvageCount = 0;
        _isSalvage = true;
        uiSalvageModeViewController.StartSalvageAnimation();
        Timer.SetTimer(100, false, ActSalvageCallback);

        _loopSound = SYSMgr_Audio.Instance.GetLoopSound(_sound_do_salvage, gameObject.GetInstanceID());
        _loopSound.Play();
    }

    /// <summary>
    /// Runs every 100 ms while _isSalvage is set and pauses during kraken animations. Points are
    /// added only on every fifth tick, once per half second: ticks 1 to 4 add 0, and tick 5 adds
    /// CalculateSalvagePoint(0.5). On reaching 100 the progress is clamped, the box count rises by
    /// one and the loop stops; EndSalvage also stops it by clearing _isSalvage.
    /// </summary>
    private void ActSalvageCallback()
    {
        if (_isSalvage == true)
        {
            if (TmKraken.IsPlayAni)
            {
                Timer.SetTimer(100, false, ActSalvageCallback);
                return;
            }

            _salvageCount++;
            float progress = gameInfo.treasureProgress[_salvageIndex].Data;
            float addPoint = 0;
            if (_salvageCount % 5 == 0)
            {
                addPoint = CalculateSalvagePoint(_salvageCount * 0.1f);
            }

            Myutility.Log("addPoint:" + addPoint);
            
            progress += addPoint;

            if (progress >= 100f)
            {
                progress = 100f;
                Myutility.Log("인양 완료");
                gameInfo.treasureBoxCount.Data += 1;
                _isSalvage = false;
                gameInfo.treasureProgress[_salvageIndex].Data = progress;
                
                SalvageComplete(_salvageIndex);
            }
            else
            {
                gameInfo.treasureProgress[_salvageIndex].Data = progress;
                Timer.SetTimer(100, false, ActSalvageCallback);
            }
        }
    }

    /// <summary>
    /// Swaps the loop sound for the completion sound, hides the box and removes its map marker,
    /// which is keyed by the same box index, then reports one salvaged box to the mission system.
    /// </summary>
    private void SalvageComplete(int index)
    {
        _loopSound.Stop();
        SYSMgr_Audio.Instance.PlaySound(_sound_cmp_salvage, gameObject.GetInstanceID());
        
        TmStage.HideTreasureBox(index);
        _sysIndicate.RemoveIndicate(index, MapIndicate.type.TREASUREBOX);

        StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Salvage_TreasureBox, 1));
    }

    /// <summary>
    /// Scans every treasure stage record for the one whose StageCode matches this scene's stage. It
    /// logs an error and returns null if none matches. It runs again on each call to
    /// CalculateSalvagePoint.
    /// </summary>
    public TreasureStageData GetTreasureStageData()
    {
        int[] list = GameMgr.Instance.Database.GetCodeArray(Define.MC_DATA_TREASURE_STAGE);
        for (int i = 0; i < list.Length; i++)
        {
            var stageInfo = GameMgr.Instance.Database.FindData<TreasureStageData>(list[i]);
            if (stageCode == stageInfo.GetAttribute(TreasureStageData.eInt.StageCode))
            {
                return stageInfo;
            }
        }

        Debug.LogError("이 메시지가 나오면 안됨 : " + stageCode);
        return null;
    }

    /// <summary>
    /// The base value is a uniform integer from min to max inclusive, hence max + 1. A bonus fires
    /// when Random.Range(0, 100/bonusPercent) yields 0: bonusPercent 20 gives range 0..4, a 1-in-5
    /// chance, and then multiplies by rate/1000, so 1500 means x1.5. The salvage-up buff then
    /// scales by (100 + percent)/100: 10 points with a 30% buff give 13.
    /// </summary>
    public float CalculateSalvagePoint(float time)
    {
        TreasureStageData stageInfo = GetTreasureStageData();
        int min = stageInfo.GetAttribute(TreasureStageData.eInt.MinAddSalvage);
        int max = stageInfo.GetAttribute(TreasureStageData.eInt.MaxAddSalvage);
        int bonusPercent = stageInfo.GetAttribute(TreasureStageData.eInt.AddBonusSalvagePercent);
        float bonusRate = 0.001f* stageInfo.GetAttribute(TreasureStageData.eInt.AddBonusSalvageRate);
        float salvagePoint = Random.Range(min, max + 1);
        int isBonus = Random.Range(0, (int)(100f / bonusPercent));
        if (isBonus == 0)
        {
            salvagePoint *= bonusRate;
        }

        if (gameInfo.isBuffSalvageUpTime)
        {
            salvagePoint = salvagePoint / 100 * (100 + GameMgr.Instance.GameDataTreasureMode.buffSalvageUpEffectPercent);
        }

        return salvagePoint;
    }

    /// <summary>
    /// Pauses the clock and buffs again, stops the loop sound if one exists, and returns
    /// playerState to 0 so CheckStep resumes its toggling.
    /// </summary>
    public void EndSalvage()
    {
        Pause();
        if (_loopSound != null)
        {
            _loopSound.Stop();
        }
        
        gameInfo.playerState.Data = 0;
        _isSalvage = false;
        uiSalvageModeViewController.StopSalvageAnimation();
    }

    /// <summary>
    /// repairDuring accumulates the seconds of the current repair, 0.5 per tick, and drives the
    /// heal growth in ActRepairCallback.
    /// </summary>
    private bool isRepair = false;
    private float repairDuring = 0;
	
	/// <summary>
	/// Water background loop set by SetLoopBgm and cleared by ReleaseLoopBgm.
	/// </summary>
	private AudioSource m_loopSound;
	
    private void ActRepairCallback(bool state)
    {
        if (state == true)
        {
            StartRepair();
        }
        else
        {
            EndRepair();
        }
    }


    /// <summary>
    /// Refuses to start at full HP or with no repair materials, and shows a popup in either case.
    /// Otherwise sets playerState 1 and starts the 500 ms repair loop. It does not call Play; the
    /// first tick that starts the animation does.
    /// </summary>
    public void StartRepair()
    {
        if (gameInfo.currBoatHP.Data >= gameInfo.maxBoatHP.Data)
        {
            Myutility.Log("이미 풀피");
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(5154), UI_PopupMgr.POPUP_OK);
            return;
        }

        if (gameInfo.repairItemCount.Data == 0)
        {
            Myutility.Log("자제가 없어서 회복할 수 없음");
			UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5155), UI_PopupMgr.POPUP_OK);
            return;
        }

        gameInfo.playerState.Data = 1;

        isRepair = true;
        repairDuring = 0;

        Timer.SetTimer(500, false, ActRepairCallback);
    }

    /// <summary>
    /// Each 500 ms tick uses one material and heals maxHP/100 * degree, where degree =
    /// (int)(repairDuring + 0.5) after adding 0.5. With maxHP 1000 the ticks heal 10, 10, 20, 20,
    /// 30 and so on, growing each second. HP is clamped to the maximum, and the following tick sees
    /// the equality, plays the completion sound and ends. Running out of materials ends the repair
    /// with a popup.
    /// </summary>
    private void ActRepairCallback()
    {
        if (isRepair == true)
        {
            if (TmKraken.IsPlayAni)
            {
                Timer.SetTimer(100, false, ActRepairCallback);
                return;
            }

            int repairCount = gameInfo.repairItemCount.Data;
            if (repairCount != 0)
            {
                int currHp = gameInfo.currBoatHP.Data;
                if (currHp == gameInfo.maxBoatHP.Data)
                {
                    SYSMgr_Audio.Instance.PlaySound(_sound_cmp_repair, gameObject.GetInstanceID());
                    Myutility.Log("모두 회복됨");
                    EndRepair();
                }
                else
                {
                    if (!uiSalvageModeViewController.IsRairAnimation())
                    {
                        uiSalvageModeViewController.StartRepairAnimation();
                        Play();
                    }

                    repairCount--;
                    repairDuring += 0.5f;
                    int degree = (int)(repairDuring + 0.5f);
                    currHp += (int)(gameInfo.maxBoatHP.Data / 100f * degree);
                    if (currHp >= gameInfo.maxBoatHP.Data)
                    {
                        currHp = gameInfo.maxBoatHP.Data;
                    }

                    gameInfo.currBoatHP.Data = currHp;
                    gameInfo.repairItemCount.Data = repairCount;

                    Timer.SetTimer(500, false, ActRepairCallback);
                    SYSMgr_Audio.Instance.PlaySound(_sound_do_repair, gameObject.GetInstanceID());
                }
            }
            else
            {
                Myutility.Log("자제가 없어서 회복할 수 없음");
                EndRepair();
				UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5155), UI_PopupMgr.POPUP_OK);
            }
        }
    }

    /// <summary>
    /// Pauses play and resets playerState to 0; the repair loop stops on its next tick because
    /// isRepair is false.
    /// </summary>
    public void EndRepair()
    {
        Pause();
        
        gameInfo.playerState.Data = 0;
        isRepair = false;

        uiSalvageModeViewController.StopRepairAnimation();
    }

    /// <summary>
    /// The RESULT guard makes this idempotent, since both the clock and the return popup call it.
    /// Entering RESULT also ends DistCallback, CheckStep and the clock's rescheduling. Leaving
    /// through GoLoungePopup therefore counts as success with whatever was collected.
    /// </summary>
    public void SuccessTreasureMode()
    {
        if (_currState == eState.RESULT)
        {
            return;
        }
        UICamera.SetCameraMutiTouch(false);
        Debug.Log("TreasureMode End");
        SendResultLog(RESULT_SUCCESS);
        ChangeState(eState.RESULT);
        tmPlayer.Stop();
        StartCoroutine(SuccessRoutine());
    }

    /// <summary>
    /// Sends a failure log and enters RESULT without the reward routine; the loss popup leads back
    /// to the lounge.
    /// </summary>
    public void FailTreasureMode(int result)
    {
        SendResultLog(RESULT_FAIL);
        ChangeState(eState.RESULT);
        ShowLose();
    }

    /// <summary>
    /// Sends the stage code, salvaged box count and success flag without waiting for a response.
    /// </summary>
    private void SendResultLog(int isSuccess)
    {
        NetworkManager.Request(PlayerMgrScript.RequestCommonLog_TreasureResult(stageCode, gameInfo.treasureBoxCount.Data, isSuccess), null);
    }

    /// <summary>
    /// Stops the player, plays the kraken attack on the player transform and shows the loss popup
    /// only after that animation's callback.
    /// </summary>
    private void ShowLose()
    {
        tmPlayer.Stop();
        
        Transform targetTrans = tmPlayer.playerTrans;
        
        TmKraken.ShowKrakenAttack(targetTrans, delegate () {
            UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5162),
                delegate () { GoLounge(); }, false,
                UI_PopupMgr.POPUP_OK);
        });
    }

    /// <summary>
    /// Resumes the clock and re-enables multi-touch, both of which ChangeSalvageModeState turned
    /// off.
    /// </summary>
    public void ChangeBoatModeState()
    {
        ChangeState(eState.BOATMODE);
        Play();
        UICamera.SetCameraMutiTouch(true);
    }

    /// <summary>
    /// Refuses to switch once time has run out, and while the yacht's velocity is anything other
    /// than exactly 0. Salvage mode pauses play, so the clock stands still until salvage or repair
    /// activity calls Play again.
    /// </summary>
    public void ChangeSalvageModeState()
    {
        if (gameInfo.gameTime.Data <= 0)
        {
            return;
        }

        if (tmPlayer.yacht.VeloCity != 0)
        {
			UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(5139), UI_PopupMgr.POPUP_OK);
            return;
        }

        ChangeState(eState.SALVAGEMODE);
        Pause();
        UICamera.SetCameraMutiTouch(false);
    }

    public bool IsResultState()
    {
        if (_currState == eState.RESULT)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only writes the field; the running state coroutine reacts on its next frame.
    /// </summary>
    private void ChangeState(eState state)
    {
        _currState = state;
    }

    /// <summary>
    /// Starts the coroutine by name through MonoBehaviour's string overload, so SALVAGEMODE runs
    /// State_SALVAGEMODE; a missing method is found only at run time.
    /// </summary>
    private void NextState(eState previouse)
    {
        _prevState = previouse;
        StartCoroutine(string.Format("State_{0}", _currState.ToString()));
    }

    public int GetScore()
    {
        return 0;
    }

    public string GetScoreRank()
    {
        return string.Empty;
    }

    public int GetWorldRank()
    {
        return 0;
    }

    public int GetCatchCountKraken()
    {
        return 0;
    }

    /// <summary>
    /// The popup's confirm callback is SuccessTreasureMode, so returning early ends the round with
    /// rewards.
    /// </summary>
    private void GoLoungePopup()
    {
        UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(5099), string.Empty, SYSMgr_Localize.GetText(1495),
             SYSMgr_Localize.GetText(1424), SuccessTreasureMode, null, UI_PopupMgr.POPUP_OK);
    }
    #region Buff
    /// <summary>
    /// Buff index 0 selects the speed item's column. When a charge exists, the duration and delay
    /// are always reset to the table values, but an item is consumed and the countdown started only
    /// when no speed buff is running. Pressing with 3 s left restores the full duration without
    /// using an item or starting a second timer.
    /// </summary>
    private void ActBuffSpeedUp()
    {
        int buffIndex = 0;
        if (gameInfo.GetBuffCount(buffIndex) > 0)
        {
            int activeBuffTime = gameInfo.buffSpeedUpTime.Data;

            gameInfo.maxbuffSpeedUp.Data = GetBuffTime(buffIndex);
            gameInfo.maxbuffSpeedUpDelay.Data = GetBuffDelayTime(buffIndex);
            gameInfo.buffSpeedUpTime.Data = GetBuffTime(buffIndex);
            gameInfo.buffSpeedUpDelay.Data = GetBuffDelayTime(buffIndex);
            if (activeBuffTime == 0)
            {
                UseBuff(buffIndex);
                gameInfo.isBuffSpeedUpTime = true;
                gameInfo.buffSpeedUpEffectPercent = GetBuffEffectPercent(buffIndex);
                Timer.SetTimer(1000, false, ActiveBuffSpeedUp);
            }
        }
    }

    /// <summary>
    /// Same pattern as the speed buff, using column 1; it also stores the effect percent that
    /// CalculateSalvagePoint applies.
    /// </summary>
    private void ActBuffSalvageUp()
    {
        int buffIndex = 1;
        if (gameInfo.GetBuffCount(buffIndex) > 0)
        {
            int activeBuffTime = gameInfo.buffSalvageUpTime.Data;

            gameInfo.maxbuffSalvageUp.Data = GetBuffTime(buffIndex);
            gameInfo.maxbuffSalvageUpDelay.Data = GetBuffDelayTime(buffIndex);
            gameInfo.buffSalvageUpTime.Data = GetBuffTime(buffIndex);
            gameInfo.buffSalvageUpDelay.Data = GetBuffDelayTime(buffIndex);
            if (activeBuffTime == 0)
            {
                UseBuff(buffIndex);
                gameInfo.isBuffSalvageUpTime = true;
                gameInfo.buffSalvageUpEffectPercent = GetBuffEffectPercent(buffIndex);
                Timer.SetTimer(1000, false, ActiveBuffSalvageUp);
            }
        }
    }

    /// <summary>
    /// Same pattern, using column 2; it also clears the kraken's look value when the buff starts.
    /// </summary>
    private void ActBuffHide()
    {
        int buffIndex = 2;
        if (gameInfo.GetBuffCount(buffIndex) > 0)
        {
            int activeBuffTime = gameInfo.buffHideTime.Data;

            gameInfo.maxbuffHide.Data = GetBuffTime(buffIndex);
            gameInfo.maxbuffHideDelay.Data = GetBuffDelayTime(buffIndex);
            gameInfo.buffHideTime.Data = GetBuffTime(buffIndex);
            gameInfo.buffHideDelay.Data = GetBuffDelayTime(buffIndex);
            if (activeBuffTime == 0)
            {
                UseBuff(buffIndex);
                gameInfo.isBuffHideTime = true;
                Timer.SetTimer(1000, false, ActiveBuffHide);

                tmKraken.ClearLookValue();
            }
        }
    }

    /// <summary>
    /// The item code comes from the stage's sub-code row, with 1-based sub-codes shifted to a
    /// 0-based row, and the buff's column. If the player holds that item, one unit is removed
    /// locally and an update request is sent; otherwise nothing happens.
    /// </summary>
    private void UseBuff(int buffIndex)
    {
        int tmpIndex = Myutility.GetSubCodeIndexByCode(GameMgr.Instance.StageCode) - 1;
        int itemCode = Define.TREASURE_USE_ITEM_LIST[tmpIndex, buffIndex];
        
        int useCount = 0;
        var usingItem = GameMgr.Instance.Inventory.GetUsingItemData(itemCode);
        if (usingItem != null)
        {
            var itemInven = GameMgr.Instance.Inventory.FindItemByID(usingItem.ID, SYSMgr_Inventory.eItemType.USING);
            useCount = itemInven.remainCount;
            GameMgr.Instance.Inventory.RemoveItem(SYSMgr_Inventory.eItemType.USING, usingItem.ID, 1);

            NetworkManager.Request(GameMgr.Instance.Inventory.RequestUsingItemUpdate(usingItem.ID), null);
        }
    }

    #endregion

    /// <summary>
    /// Builds the reward lists, then mails each treasure item and awaits its log request one at a
    /// time. The total score is granted as gold only when IsCheckingMoneyWithAddValue allows it,
    /// followed by a user-info update. Finally it hides whichever mode view is active and shows the
    /// result view with the collected data.
    /// </summary>
    private IEnumerator SuccessRoutine()
    {
        SetupSuccessReuslt();

        SYSMgr_MailBox ms = GameMgr.Instance.Mail;

        int count = _resultData.GetTreasureItemCount();
        for (int i = 0; i < count; i++)
        {
            int code = _resultData.GetTreasureItem(i).code;

            //보상 획득 메일
            yield return StartCoroutine(ms.RegistItemMail(DefineEnum.eRegistItemType.TREASURE, code, _resultData.GetTreasureItem(i).count, true));
            
            //로그
            using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.GET,
                PlayerMgrScript.ItemAction.TREASURE_REWARD, code, _resultData.GetTreasureItem(i).count))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
            }              
        }

        PlayerMgrScript pm = GameMgr.Instance.Player;

        if (pm.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, _resultData.GetTotalScore()))
        {
            yield return StartCoroutine(pm.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.TREASURE_SUCCESS_REWARD, DefineEnum.eCashType.GOLD, _resultData.GetTotalScore()));
            using (RequestAsync req = pm.RequestUpdateUserInfo())
            {
                yield return NetworkManager.WaitRequest(req);

                int result = req.GetResult();
            }
        }

        if (uiSalvageModeViewController.ViewActiveSelf)
            UI2_UIManager.Instance.HideUI(UI2_ViewCode.TM_Salvage, false);

        if (uiBoatModeViewController.ViewActiveSelf)
            UI2_UIManager.Instance.HideUI(UI2_ViewCode.TM_BoatMode, false);
        
        uiResultViewController.InitData(_resultData);
        UI2_UIManager.Instance.ShowUI(UI2_ViewCode.TM_Result, null);

        yield break;
    }

    /// <summary>
    /// Follows the chain from item code to item, option and skill type. The option's Value is the
    /// duration in seconds that the countdowns decrement once per second.
    /// </summary>
    private int GetBuffTime(int buffIndex)
    {
        int tmpIndex = Myutility.GetSubCodeIndexByCode(stageCode) - 1;
        int itemCode = Define.TREASURE_USE_ITEM_LIST[tmpIndex, buffIndex];
        LoadAllDataScript DB = GameMgr.Instance.Database;
        ItemData item = DB.FindData<ItemData>(itemCode);
        OptionData option = DB.FindData<OptionData>(item.GetAttribute(ItemData.eInt.OptionCode));
        int skillTypeCode = option.GetAttribute(OptionData.eInt.SkillTypeCode);
        SkillTypeData type = DB.FindData<SkillTypeData>(skillTypeCode);

        return option.GetAttribute(OptionData.eInt.Value);
    }

    /// <summary>
    /// Uses the same lookup chain; the skill type's Const_02 is the effect percent.
    /// </summary>
    private int GetBuffEffectPercent(int buffIndex)
    {
        int tmpIndex = Myutility.GetSubCodeIndexByCode(stageCode) - 1;
        int itemCode = Define.TREASURE_USE_ITEM_LIST[tmpIndex, buffIndex];
        LoadAllDataScript DB = GameMgr.Instance.Database;
        ItemData item = DB.FindData<ItemData>(itemCode);
        OptionData option = DB.FindData<OptionData>(item.GetAttribute(ItemData.eInt.OptionCode));
        int skillTypeCode = option.GetAttribute(OptionData.eInt.SkillTypeCode);
        SkillTypeData type = DB.FindData<SkillTypeData>(skillTypeCode);

        return type.GetAttribute(SkillTypeData.eShort.Const_02);
    }

    /// <summary>
    /// Uses the same lookup chain; the skill type's Const_03 is the delay value.
    /// </summary>
    private int GetBuffDelayTime(int buffIndex)
    {
        int tmpIndex = Myutility.GetSubCodeIndexByCode(stageCode) - 1;
        
        int itemCode = Define.TREASURE_USE_ITEM_LIST[tmpIndex, buffIndex];
        LoadAllDataScript DB = GameMgr.Instance.Database;
        ItemData item = DB.FindData<ItemData>(itemCode);
        OptionData option = DB.FindData<OptionData>(item.GetAttribute(ItemData.eInt.OptionCode));
        int skillTypeCode = option.GetAttribute(OptionData.eInt.SkillTypeCode);
        SkillTypeData type = DB.FindData<SkillTypeData>(skillTypeCode);

        return type.GetAttribute(SkillTypeData.eShort.Const_03);
    }

    /// <summary>
    /// Play is called by Init, StartSalvage, the first repair tick and ChangeBoatModeState; Pause
    /// is called by EndSalvage, EndRepair and ChangeSalvageModeState. In salvage mode the clock and
    /// buffs therefore run only during active salvage or repair.
    /// </summary>
    public void Play()
    {
        isPlay = true;
    }

    public void Pause()
    {
        isPlay = false;
    }

    public bool IsPlay()
    {
        return this.isPlay;
    }

    /// <summary>
    /// Sub-codes 2, 4, 6, 7 and 8 pick the first water loop and 3 and 5 the second. Any other stage
    /// leaves the field as it was and returns if it is null; otherwise the loop plays at full
    /// volume.
    /// </summary>
    private void SetLoopBgm(int stageCode)
    {
        int subCode = Myutility.GetSubCodeIndexByCode(stageCode);
        if (subCode == (int)eStageCode.STAGE2 || subCode == (int)eStageCode.STAGE4 || subCode == (int)eStageCode.STAGE6 || subCode == (int)eStageCode.STAGE7 || subCode == (int)eStageCode.STAGE8)
        {
            this.m_loopSound = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.WATER_BG_01), gameObject.GetInstanceID());
        }
        else if (subCode == (int)eStageCode.STAGE3 || subCode == (int)eStageCode.STAGE5)
        {
            this.m_loopSound = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.WATER_BG_02), gameObject.GetInstanceID());	
        }

        if (m_loopSound == null)
        {
            return;
        }

        m_loopSound.Play();
        m_loopSound.volume = 1;
    }

    /// <summary>
    /// Mutes and stops the water loop and clears the reference, then stops every effect sound
    /// tagged with this object's instance ID.
    /// </summary>
    private void ReleaseLoopBgm()
    {
        if (m_loopSound == null)
        {
            return;
        }

        m_loopSound.volume = 0;
        m_loopSound.Stop();
        m_loopSound = null;

        SYSMgr_Audio.Instance.StopEffectSound(this.gameObject.GetInstanceID());
    }

    private void SettingBGM()
    {
    }

    private void ReleaseBGM()
    {
    }


    /// <summary>
    /// Keeps repeated back presses from stacking popups; cancel, EventBack and GoLounge reset it.
    /// </summary>
    private bool _isBackAct = false;

    /// <summary>
    /// Calling EventBack() and EventCancle() here only creates the enumerators; their bodies run
    /// only when the popup starts the chosen one.
    /// </summary>
    private void GameMgr_eventBack()
    {
        if (_isBackAct)
        {
            return;
        }
        _isBackAct = true;

        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1174), string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424), EventBack(), EventCancle(), UI_PopupMgr.POPUP_OK);
    }

    private IEnumerator EventCancle()
    {
        _isBackAct = false;
        yield break;
    }

    /// <summary>
    /// In matching or friend versus modes, waits for the out-of-game request before leaving for the
    /// lounge.
    /// </summary>
    private IEnumerator EventBack()
    {
        if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_MATCHING || GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_FRIEND)
        {
            using (RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestVSModeOutGame())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
            }
        }

        this.GoLounge();
        _isBackAct = false;
        yield break;
    }

    /// <summary>
    /// Clears map markers, resets the game mode, user state and stage code, closes the play-time
    /// log and then loads the lounge scene.
    /// </summary>
    public void GoLounge()
    {
        _isBackAct = false;
        GameMgr.Instance.MapIndicate.ClearIndicate();
        GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;
        GameMgr.Instance.state = DefineEnum.eUserState.LOUNGE;
        GameMgr.Instance.StageCode = 0;
        GameMgr.Instance.EndPlayTimeLog(null);
        GameMgr.Instance.MoveToLoungeScene();
    }

    /// <summary>
    /// Clears the UI and unsubscribes the back handler at once, then defers the rest to the release
    /// coroutine.
    /// </summary>
    private void ReleaseScene()
    {
        UI2_UIManager.Instance.ClearUI();
        GameMgr.eventBack -= this.GameMgr_eventBack;
        StartCoroutine(ReleaseDataRoutine());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time. ReleaseData nulls gameInfo, which stops the clock.
    /// UIRelease and EventRelease still need the controller references, so they run before
    /// DestroyUI. The loader is told release is complete only at the end.
    /// </summary>
    public IEnumerator ReleaseDataRoutine()
    {
        ReleaseLoopBgm();
        yield return new WaitForSeconds(1.5f);

        GameMgr.Instance.Guide.ReleaseGuideScreen();

        ReleaseData();
        UIRelease();
        EventRelease();
        UI2_UIManager.Instance.DestroyUI();
        yield return new WaitForSeconds(0.1f);

        GameMgr.Instance.Sceneloader.CompleteRelease();
    }

    /// <summary>
    /// Reads the three counters once, then adds one treasure roll per salvaged box, one ancient
    /// entry per ancient pickup and one repair entry per unused repair material.
    /// </summary>
    private void SetupSuccessReuslt()
    {
        int treasureCount = gameInfo.treasureBoxCount.Data;
        int ancientItemCount = gameInfo.acientItemCount.Data;
        int repaireItemCount = gameInfo.repairItemCount.Data;

        TreasureDropItemTable table = new TreasureDropItemTable(GameMgr.Instance.Database, stageCode);

        for (int i = 0, imax = treasureCount; i < imax; i++)
        {
            SetTreasureItem(table);
        }

        for (int i = 0, imax = ancientItemCount; i < imax; i++)
        {
            SetAncientItem();
        }

        for (int i = 0, imax = repaireItemCount; i < imax; i++)
        {
            SetRepaireItem();
        }
    }

    /// <summary>
    /// Each box yields 1 or 2 drops from the stage's drop table, so 3 boxes give 3 to 6 treasure
    /// entries.
    /// </summary>
    private void SetTreasureItem(TreasureDropItemTable table)
    {
        LoadAllDataScript DB = GameMgr.Instance.Database;

        int count = GetDropItemCount();

        for (int i = 0, imax = count; i < imax; i++)
        {
            TreasureDropItemTable.DropItem dropItem = table.GetItem();
            int itemCode = dropItem.itemCode;
            int itemCount = dropItem.itemCount;
            int addScore = 0;

            //골드
            switch ((eItemMain)Myutility.GetMainCodeIndexByCode(itemCode))
            {
                case eItemMain.GODL:
                    {
                        int enchantLevel = 0;
                        addScore *= enchantLevel + 1;
                    }
                    break;
            }

            _resultData.AddTreasureItem(itemCode, addScore, itemCount);
        }
    }

    /// <summary>
    /// Random.Range(0, 2) returns 0 or 1, so the result is 1 or 2.
    /// </summary>
    private int GetDropItemCount()
    {
        int dropCount = UnityEngine.Random.Range(0, 2);
        return dropCount + 1;
    }

    /// <summary>
    /// Picks an ancient item code uniformly from the TMConst list and scores it from its
    /// floating-item data.
    /// </summary>
    private void SetAncientItem()
    {
        LoadAllDataScript DB = GameMgr.Instance.Database;

        int itemCode = TMConst.CODE_ANCIENT_ITEM[UnityEngine.Random.Range(0, TMConst.CODE_ANCIENT_ITEM.Length)];
        TreasureFloatingItemData floatingItem = DB.FindData<TreasureFloatingItemData>(itemCode);
        int addScore = floatingItem.GetAttribute(TreasureFloatingItemData.eInt.Score);
        
        _resultData.AddAncientItem(itemCode, addScore);
    }

    /// <summary>
    /// Scores each leftover repair material with the floating-item data of one fixed code.
    /// </summary>
    private void SetRepaireItem()
    {
        LoadAllDataScript DB = GameMgr.Instance.Database;

        int itemCode = 3900120;
        TreasureFloatingItemData floatingItem = DB.FindData<TreasureFloatingItemData>(itemCode);
        int addScore = floatingItem.GetAttribute(TreasureFloatingItemData.eInt.Score);

        _resultData.AddRepairItem(itemCode, addScore);
    }

    /// <summary>
    /// Value pair of a probability weight and a drop count, used by the dropProbability table.
    /// </summary>
    public struct DropProbability
    {
        public int _probability;
        public int _count;

        public DropProbability(int probability, int count)
        {
            _probability = probability;
            _count = count;
        }
    }
}
