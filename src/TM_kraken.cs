/*
 * Drives a roaming sea monster in a treasure mode. It wanders among five step points and switches
 * to chasing a target when that target is inside its large sight range or its accumulated look
 * value is high. It fails the mode once the reported distance drops below 1. Init must run before
 * Setup. Setup starts timed coroutines that adjust speed, the look value and the sight indicator,
 * and also starts a state machine that dispatches by name to one State_ coroutine after another.
 * Cut-scene clips built by Generate pause movement while they play, and a touch or Escape skips
 * them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;

public class TM_kraken : MonoBehaviour {
    /// <summary>
    /// Equals the 11 rows of _lookStateThreshold and the 11 entries of _xSpeed, so look states run
    /// from 0 to 10.
    /// </summary>
    private const int MAX_STATE = 11;

	public float moveRate;
	
	TreasureModeSceneController sceneController;
    eState currState = eState.NONE;
    eState prevState = eState.NONE;
	Transform target;
	Transform trans;

	/// <summary>
	/// Current speed in whole units. UpdateVelocity re-rolls it every 0.2 s, and Move scales it by
	/// moveRate.
	/// </summary>
	int velocity = 0;
    /// <summary>
    /// Last player state seen by the look-value routines. targetStateCount counts consecutive
    /// samples with that state, and both routines write to this shared pair.
    /// </summary>
    int targetState = 0;
    int targetStateCount = 0;

    /// <summary>
    /// Row i holds the inclusive look-value range for look state i; see GetLookState.
    /// </summary>
    int[,] _lookStateThreshold = null;
    /// <summary>
    /// Rows are sight bands (0 none, 1 large, 2 small), and the columns are min and max velocity.
    /// </summary>
    int[,] _stateVelocity = null;
    /// <summary>
    /// Speed multiplier, indexed by look state.
    /// </summary>
    float[] _xSpeed = null;

    /// <summary>
    /// Tracks whether the scene indicator is shown, so that UpdateLookState republishes
    /// krakenLookState when it changes.
    /// </summary>
    bool _isLookEnable = false;
    int _lookState = 0;
    /// <summary>
    /// Accumulated look value from which _lookState is derived. Every writer clamps it to 0..99.
    /// </summary>
    float _totallook = 0;

    int _detectRangeForSmall = 0;
    int _detectRangeForLarge = 0;
    /// <summary>
    /// The step the monster roams around and the step it is heading for. _moveState is 1 while it
    /// travels between steps and 0 while it roams near _currentStep.
    /// </summary>
    int _currentStep = 0;
    int _nextStep = 0;
    int _moveState = 0;

    Vector3 nextTargetPosition;
    /// <summary>
    /// Spawn points, chosen by sceneController.StartPointTypeIndex, which must be 0 to 3.
    /// </summary>
    readonly Vector3[] START_POS = { 
                new Vector3(58.708f, 0, 154.40f),
                new Vector3(-166.292f, 0, 152.40f),
                new Vector3(160.479f, 0, 11.14f),
                new Vector3(-145.768f, 0, 32.98f)
            };

    public Transform krakenAniRoot = null;
    /// <summary>
    /// The order must match eANI, because SetupKrakenAni and the Show methods index this array by
    /// the enum value. time is the clip length in seconds and sets the auto-end timer.
    /// </summary>
    KrakenAniStruct[] krakenAniList = {
                new KrakenAniStruct(eANI.Appear, 6.3f),
                new KrakenAniStruct(eANI.Move, 2.5f),
                new KrakenAniStruct(eANI.BoatAttack, 2.6f)
            };

    bool isPlayAni = false;

    public bool isGenerate = false;

    /// <summary>
    /// Counts the 1.5 s ticks spent inside small sight; see UpdateRoutine_InSightSmall.
    /// </summary>
    int InSightSmallMinusCount = 0;

    /// <summary>
    /// UpdateLookState clears isReadyMinusLookValue on a look-state change, which pauses decay for
    /// 4 s. isReadyAddBigLookValue gates the one-off bonus for entering large sight.
    /// </summary>
    bool isReadyMinusLookValue = true;
    bool isReadyAddBigLookValue = true;

    private int _sound_appear = 0;
    private int _sound_attack = 0;
	public	Transform Trans { get { return trans; } }
    public bool IsPlayAni { get { return isPlayAni; } }

	public void Init(TreasureModeSceneController sceneController) {
		this.sceneController = sceneController;
        
		var tmStageData = sceneController.GetTreasureStageData();
        moveRate = 0.1f;
        {
            // The look value is cast to int, which makes these ranges contiguous. For example,
            // 25.6 becomes 25, which falls in row 3 (21 to 30).
            _lookStateThreshold = new int[,] 
            {
                {  0,   0 },
                {  1,  10 },
                { MAX_STATE,  20 },
                { 21,  30 },
                { 31,  40 },
                { 41,  50 },
                { 51,  60 },
                { 61,  70 },
                { 71,  80 },
                { 81,  90 },
                { 91, 100 },
            };

            // Both columns read the same attribute, so the random roll in UpdateVelocity always
            // returns the min. For example, a base of 100 at look state 8 gives 100 * 1.2 = 120.
            _stateVelocity = new int[,]
            {
                {tmStageData.GetAttribute(TreasureStageData.eInt.BaseVelocity),tmStageData.GetAttribute(TreasureStageData.eInt.BaseVelocity)}, 
                {tmStageData.GetAttribute(TreasureStageData.eInt.VelocityInKrakenSightLarge),tmStageData.GetAttribute(TreasureStageData.eInt.VelocityInKrakenSightLarge)},
                {tmStageData.GetAttribute(TreasureStageData.eInt.VelocityInKrakenSightSmall),tmStageData.GetAttribute(TreasureStageData.eInt.VelocityInKrakenSightSmall)}, 
            };

            _xSpeed = new float[]
            {
                1,1,1,1,1,1.1f,1.1f,1.1f,1.2f,1.2f,1.4f
            };
        }

		trans = transform; 
        currState = eState.NONE;
        isPlayAni = false;

        _detectRangeForSmall = tmStageData.GetAttribute(TreasureStageData.eInt.KrakenSightSmall);
        _detectRangeForLarge = tmStageData.GetAttribute(TreasureStageData.eInt.KrakenSightLarge);

        _isLookEnable = false;
        _lookState = 0;
        InSightSmallMinusCount = 0;

        isReadyMinusLookValue = true;
        isReadyAddBigLookValue = true;

        SoundInit();
    }

    void Update()
    {
        // Any touch or Escape skips the running cut-scene. Skip does nothing when no clip is
        // playing.
        if (Input.touchCount > 0) {
            Skip();
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Skip();
        }
    }

    void Skip() {
        if (isPlayAni) {
            isPlayAni = false;

            // Uses the clip and callback stored by ShowSettingKrakenAni. isPlayAni is cleared
            // first, so the pending timer callback then does nothing.
            EndKrakenAni(curAni, curAnicallback);
        }
    }

    void SoundInit() {
        _sound_appear = AudioConstants.GetSoundID(AudioConstants.eEffect.KRAKEN_MOVE);
        _sound_attack = AudioConstants.GetSoundID(AudioConstants.eEffect.KRAKEN_ATTACK);
    }

    /// <summary>
    /// isGenerate stays false while the clip objects are built and becomes true once all of them
    /// exist.
    /// </summary>
    public void Generate() {
        isGenerate = false;
        SetupKrakenAni();

        isGenerate = true;
    }

    void SetupKrakenAni() {
        string pathFolder = "TMStage";
        int aniCnt = krakenAniList.Length;
        for (int i = 0; i < aniCnt; i++) {
            // The prefab name comes from the enum name at index i; for example, index 0 loads
            // Kraken_Appear.
            GameObject temp = AssetBundleMgr.LoadResource(pathFolder, string.Format("Kraken_{0}", ((eANI)i).ToString())) as GameObject;
            GameObject aniObj = GameObject.Instantiate(temp) as GameObject;
            Myutility.SetTransformByParent(aniObj.transform, krakenAniRoot, false);

            Camera cam = Myutility.FindChildrenByPath<Camera>(aniObj, "Dummy/Camera");
            // A depth of 75 draws the cut-scene camera after cameras with a lower depth.
            cam.depth = 75f;
            // Indexing the array changes the struct element in place. Copying the element to a
            // local first would lose these assignments.
            krakenAniList[i].cam = cam;

            // Each clip stays hidden until ShowSettingKrakenAni activates it.
            aniObj.SetActive(false);
            krakenAniList[i].aniObject = aniObj;
        }
    }

    /// <summary>
    /// Places the monster at its start point and starts every background routine, each of which
    /// loops while currState is not END.
    /// </summary>
    public void Setup(Transform target) {
        this.target = target;

        int randomStepPoint = UnityEngine.Random.Range(1, 5);
        SetStartPoint();
        // _nextStep holds whatever ChangeStepPoint last chose, or 0 if it has not run, so roaming
        // starts around that step.
        _currentStep = _nextStep;
        trans.position = nextTargetPosition;

        StartCoroutine(UpdateRoutine_Speed());

        StartCoroutine(UpdateRoutine_MinusLookValue());
        StartCoroutine(UpdateRoutine_PlusLookValue());
        StartCoroutine(UpdateRoutine_InSightSmall());
        StartCoroutine(UpdateRoutine_InSightLarge());
        StartCoroutine(UpdateRoutine_LookState());
        StartCoroutine(UpdateRoutine_Detect());

        // NORMAL is set before NextState, so NextState starts State_NORMAL.
        currState = eState.NORMAL;
        NextState(eState.NONE);
    }

    /// <summary>
    /// Starts the coroutine named after currState, for example State_TRACKING. Each State_
    /// coroutine loops while its state holds and then calls back here, which chains the states.
    /// </summary>
    void NextState(eState previousState) {
        this.prevState = previousState;
        StartCoroutine("State_" + currState.ToString());
    }

    IEnumerator State_NONE() {
        // Idles until other code sets a new state.
        while (currState == eState.NONE) {
            yield return null;
        }
        
        NextState(eState.NONE);
    }

    IEnumerator State_NORMAL() {
        // Start of the current 10 s roaming period. It is reset only when a new step is picked.
        float startTime = Time.time;

        while (currState == eState.NORMAL) {
            // While a cut-scene plays, the loop keeps ticking but does nothing.
            if (isPlayAni == false) {
                float currentTime = Time.time;

                if(sceneController.GameInfo == null) {
                    // Leaves without calling NextState, which ends the state chain.
                    yield break;
                }
                var targetDist = sceneController.GameInfo.currKrakenDist.Data;  // 크라켄 기준
                if( IsReadyTracking() )
                {
                    ChangeTrackingState();
                    Debug.Log("추적 상태로 변경");
                } else if( _moveState == 0 && currentTime - startTime >= 10)
                {
                    _moveState = 1;
                    ChangeStepPoint(_currentStep);

                    startTime = currentTime;
                } else {
                    // Compares the squared distance with 2 squared (4), which avoids a square
                    // root. Arriving within 2 units either commits the step just reached or picks
                    // a new roaming spot.
                    float dist = Vector3.SqrMagnitude(nextTargetPosition - trans.position);
                    float distThreshold = 2f;
                    if (dist < distThreshold*distThreshold) {
                        if(_moveState == 1)
                        {
                            _currentStep = _nextStep;
                            _moveState = 0;
                        }

                        ChnageRoamingPoint();


                    } else {
                        Move();
                    }
                }
            }

            yield return null;
        }

        NextState(eState.NORMAL);
    }

    IEnumerator State_TRACKING() {

        // The BGM switches to tracking on entry and back to normal on exit.
        sceneController.PlayBgmTracking();

        while (currState == eState.TRACKING) {

            if (isPlayAni == false) {
                if(sceneController.GameInfo == null) {
                    yield break;
                }
                var targetDist = sceneController.GameInfo.currKrakenDist.Data;  // 크라켄 기준

                const float distThreshold = 1;
                // A reported distance under 1 fails the mode with 0 and parks the machine in NONE.
                if (targetDist < distThreshold) {
                    Myutility.Log("GGGGGGGGGGGGGGGGGGGameEnd!!!!!!!!!");
                    sceneController.FailTreasureMode(0);
                    ChangeNoneState();
                }
                else if( IsReadyTracking() )
                {
                    // Heads straight for the target's current position on every frame.
                    nextTargetPosition = target.position;
                    Move();
                } else
                {
                    // The target is lost, so the monster travels to a random step other than the
                    // nearest one and goes back to roaming.
                    _moveState = 1;
                    ChangeStepPoint(GetNearStep());
                    ChangeNormalState();
                }


            }

            yield return null;
        }

        sceneController.PlayBgmNormal();
        NextState(eState.TRACKING);
    }

    /// <summary>
    /// Reads GameInfo without a null check, so callers test GameInfo first. Look state 5 needs a
    /// look value of at least 51.
    /// </summary>
    bool IsReadyTracking()
    {
        // 선박 기절 시 Tracking 불가
        if( sceneController.GameInfo.isBuffHideTime )
            return false;

        if(IsInSightLarge() || _lookState >= 5) // 레벨 : 통제대상 부터
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Re-rolls velocity every 0.2 s.
    /// </summary>
    IEnumerator UpdateRoutine_Speed() {
        while (currState != eState.END) {
            UpdateVelocity();
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator UpdateRoutine_MinusLookValue() {
        while (currState != eState.END) {
            UpdateMinusLookValue();

            // A look-state change pauses decay: this tick waits 4 s plus 0.5 s before the next
            // sample.
            if (!isReadyMinusLookValue) {
                isReadyMinusLookValue = true;
                yield return new WaitForSeconds(4);
            }

            yield return new WaitForSeconds(0.5f);            
        }
    }

    IEnumerator UpdateRoutine_PlusLookValue() {
        while (currState != eState.END) {
            // Runs on the same 0.5 s rhythm as the decay routine. In each call, only one of the
            // two applies a change, depending on whether the player state is 0.
            UpdatePlusLookValue();

            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator UpdateRoutine_InSightSmall() {
        while (currState != eState.END) {
            if(sceneController.GameInfo == null) {
                yield break;
            }
            var targetDist = sceneController.GameInfo.currKrakenDist.Data;  // 크라켄 기준

            // Each pass in sight lasts 1 s plus 0.5 s, so 15 counts take about 22.5 s of staying
            // close before the look value drops by 15. Leaving sight resets the count.
            if( IsInSightSmall() ) {
                yield return new WaitForSeconds(1f);

                // The count still rises after the 1 s wait, even if the target left during that
                // wait.
                InSightSmallMinusCount++;
                if (InSightSmallMinusCount >= 15) {
                    InSightSmallMinusCount = 0;
                    MinusBigLookValue();
                }
            }
            else {
                InSightSmallMinusCount = 0;                
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator UpdateRoutine_InSightLarge() {
        while (currState != eState.END) {
            if(sceneController.GameInfo == null) {
                yield break;
            }

            var targetDist = sceneController.GameInfo.currKrakenDist.Data;  // 크라켄 기준

            // Entering large sight shows the indicator and adds the stage bonus once, then waits
            // 10 s. The bonus is armed again only after the target leaves large sight.
            if (IsInSightLarge()) {
                if (isReadyAddBigLookValue) {
                    isReadyAddBigLookValue = false;
                    sceneController.AddKrakenIndicate();

                    AddBigLookValue();

                    yield return new WaitForSeconds(10);                    
                }
            }
            else {
                if (isReadyAddBigLookValue == false) {
                    isReadyAddBigLookValue = true;
                    sceneController.RemoveKrakenIndicate();
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator UpdateRoutine_LookState() {
        while (currState != eState.END) {
            UpdateLookState();

            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator UpdateRoutine_Detect() {
        while (currState != eState.END) {
            if(sceneController.GameInfo == null) {
                yield break;
            }
            var targetDist = sceneController.GameInfo.currKrakenDist.Data;  // 크라켄 기준

            // Refreshes the indicator every 0.5 s, based only on large sight.
            if (IsInSightLarge()) {
                sceneController.AddKrakenIndicate();
            }
            else {
                sceneController.RemoveKrakenIndicate();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public bool IsInSightSmall() {
        if(sceneController == null) {
            return false; // NOTE: 평소에 안 나옴
        }

        if(sceneController.GameInfo == null) {
            return false; // NOTE: 평소에 안 나옴
        }

        var targetDist = sceneController.GameInfo.currKrakenDist.Data;

        // A distance of exactly 0 counts as out of sight.
        if(targetDist == 0) {
            return false;
        }

        // The check is inclusive: a distance equal to the range counts as in sight.
        if( targetDist <= _detectRangeForSmall ) {
            return true;
        }

        return false;
    }

    public bool IsInSightLarge() {
        if (sceneController == null) {
            return false;
        }

        if(sceneController.GameInfo == null) {
            return false;
        }

        var targetDist = sceneController.GameInfo.currKrakenDist.Data;

        if(targetDist == 0) {
            return false;
        }
        
        if( targetDist <= _detectRangeForLarge ) {
            return true;
        }

        return false;
    }

    public int GetDetectRangeForLarge() {
        return _detectRangeForLarge;
    }

    void Move() {
        if (sceneController.IsPlay() == false) {
            return;
        }

        // The step length is velocity * moveRate * deltaTime. For example, 120 * 0.1 * 0.02 s =
        // 0.24 units per frame.
        float rateTime = moveRate * Time.deltaTime;
        float offset = velocity * rateTime;
        Vector3 moveDirection = Vector3.Normalize(nextTargetPosition - trans.position);
        // y is zeroed after the direction is normalised, so the monster moves only on the
        // horizontal plane.
        moveDirection.y = 0f;
        trans.position = trans.position + (moveDirection * offset);
    }

    bool UpdateVelocity() {
        int addrState = 0;
        float xSpeed = 1f;

        // Small sight is checked first, so when both hold, row 2 is used. A hide buff forces row
        // 0.
        if(IsInSightSmall()) {
            addrState = 2;
        }
        else if(IsInSightLarge()) {
            addrState = 1;
        }
        else {
            addrState = 0;
        }

        if(sceneController.GameInfo != null) {
            if(sceneController.GameInfo.isBuffHideTime) {
                addrState = 0;
            }
        }

        // _totallook is clamped, so _lookState stays within 0..10, which keeps this index inside
        // the 11-entry table.
        xSpeed = _xSpeed[_lookState];
        int minVelocity = (int)(_stateVelocity[addrState, 0] * xSpeed);
        int maxver = (int)(_stateVelocity[addrState, 1] * xSpeed);

        // The integer Random.Range excludes its upper bound, so max + 1 makes maxver possible.
        velocity = UnityEngine.Random.Range(minVelocity, maxver + 1);

        return true;
    }


    void UpdateMinusLookValue() {
        if(sceneController.GameInfo == null) {
            return;
        }

        int currentTargetState = sceneController.GameInfo.playerState.Data;

        if (currentTargetState == targetState) {
            targetStateCount++;            
        }
        else {
            targetState = currentTargetState ;
            targetStateCount = 1;
        }

        // 추적 상태가 0(정상)인 경우 일전 시점 동안 마이너스 적용
        if ( targetState == 0) {
            UpdateLookValue(targetState);
        }
    }

    void UpdatePlusLookValue() {
        if(sceneController.GameInfo == null) {
            return;
        }

        int currentTargetState = sceneController.GameInfo.playerState.Data;

        if (currentTargetState == targetState) {
            targetStateCount++;
        }
        else {
            targetState = currentTargetState;
            targetStateCount = 1;
        }

        // 추적 상태가 0(정상)이 아닌 경우 일정 시점 동안 플러스 적용
        if (targetState != 0) {
            UpdateLookValue(targetState);
        }
    }

    void UpdateLookValue(int targetState) {
        if(sceneController.IsPlay() == false) {
            return;
        }

        if(sceneController.GameInfo == null) {
            return;
        }

        if(sceneController.GameInfo.isBuffHideTime) {
            return;
        }

        // LookValue chooses the delta from the player state, and the sum stays within 0..99.
        float look = LookValue(targetState);
        _totallook = Mathf.Clamp(_totallook + look, 0, 99);
    }

    void MinusBigLookValue() {
        if(sceneController.GameInfo == null) {
            return;
        }

        if(sceneController.GameInfo.isBuffHideTime) {
            return;
        }

        // A fixed drop of 15 after a long stay in small sight.
        float look = 15;
        _totallook = Mathf.Clamp(_totallook - look, 0, 99);
    }

    void AddBigLookValue() {
        if(sceneController.GameInfo == null) {
            return;
        }

        if(sceneController.GameInfo.isBuffHideTime) {
            return;
        }

        TreasureStageData tmStageData = sceneController.GetTreasureStageData();
        // Stage bonus for entering large sight, also clamped to 0..99.
        int look = tmStageData.GetAttribute(TreasureStageData.eInt.LookValueInKrakenSightLarge);
        _totallook = Mathf.Clamp(_totallook + look, 0, 99);
    }

    public void ClearLookValue() {
        if(sceneController.GameInfo == null) {
            return;
        }

        // Resets the look value to 0 and shows a localised popup. UpdateLookState picks up the new
        // state on its next tick.
        _totallook = Mathf.Clamp(0, 0, 99);
        string message = SYSMgr_Localize.GetText(5204);
        Myutility.Log(message);
        UI_PopupMgr.CreatePopup(message);
    }

    void UpdateLookState() {
        if(sceneController.GameInfo == null) {
            return;
        }

        if(sceneController.IsResultState()) {
            return;
        }

        int state = GetLookState(_totallook);

        // Publishes -1 while the scene indicator is off and the current look state otherwise. It
        // publishes only when one of the two has changed.
        if( _isLookEnable != sceneController.IsInindicate() || _lookState != state) {
            _isLookEnable = sceneController.IsInindicate();
            
            if(_isLookEnable == false) {
                sceneController.GameInfo.krakenLookState.Data = -1;
            }
            else {
                sceneController.GameInfo.krakenLookState.Data = state;
            }
        }

        // On a state change, isUp records the direction and decay is paused. States 0, 1, 3 and 5
        // show a rising or falling popup. State 10 is the top, so it can only be reached going up,
        // and it shows a single popup.
        if (_lookState != state) {
            bool isUp = false;
            if (_lookState < state) {
                isUp = true;
            }

            _lookState = state;

            isReadyMinusLookValue = false;

            if (_lookState == 0) {
                int messageCode = 5134;
                if(isUp == false) {
                    messageCode = 5145;
                }
                
                string message = SYSMgr_Localize.GetText(messageCode);
                Myutility.Log(message);
                UI_PopupMgr.CreatePopup(message);
            }
            else if (_lookState == 1) {
                int messageCode = 5135;
                if(isUp == false) {
                    messageCode = 5146;
                }

                string message = SYSMgr_Localize.GetText(messageCode);
                Myutility.Log(message);
                UI_PopupMgr.CreatePopup(message);
            }
            else if (_lookState == 3) {
                int messageCode = 5136;
                if(isUp == false) {
                    messageCode = 5147;
                }

                string message = SYSMgr_Localize.GetText(messageCode);
                Myutility.Log(message);
                UI_PopupMgr.CreatePopup(message);
            }
            else if (_lookState == 5 ) {
                int messageCode = 5137;
                if(isUp == false) {
                    messageCode = 5148;
                }

                string message = SYSMgr_Localize.GetText(messageCode);
                Myutility.Log(message);
                UI_PopupMgr.CreatePopup(message);
            }
            else if (_lookState == 10) {
                string message = SYSMgr_Localize.GetText(5138);
                Myutility.Log(message);
                UI_PopupMgr.CreatePopup(message);                
            }
        }
    }

    void ActionLookState(int previousState, int currentState) {
    }

    void ActionTracking() {
        currState = eState.TRACKING;
    }

    void ActionOnceTracking() {
        nextTargetPosition = target.position;
    }

    /// <summary>
    /// Scans the rows in order and returns the first whose inclusive range holds the truncated
    /// value, or 0 if none does.
    /// </summary>
    int GetLookState(float lookValue) {
        for (int i = 0, size = _lookStateThreshold.GetLength(0); i < size; i++) {
            if (IsBetween((int)lookValue, _lookStateThreshold[i, 0], _lookStateThreshold[i, 1])) {
                return i;
            }
        }

        return 0;
    }

    bool IsBetween(int value, int min, int max) {
        return (min <= value && value <= max);
    }

    /// <summary>
    /// Maps a player state to the look change for one 0.5 s tick: repair +9.25, salvage +6.75, same
    /// position +0.5, general a negative decay, and anything else 0.
    /// </summary>
    float LookValue(int state) {
        switch (state) {
            case (int)Define.eTreasureCard.General://normal
                return LookValueNone();
            case (int)Define.eTreasureCard.Repair://repair
                return LookValueRepair();
            case (int)Define.eTreasureCard.Salvage://salvage
                return LookValuSalvage();
            case (int)Define.eTreasureCard.SamePosition://samePosition
                return LookValueSameStep();
            default: return 0;
        }
    }

    float LookValueRepair() {
        return 9.25f;
    }

    float LookValuSalvage() {
        return 6.75f;
    }

    float LookValueSameStep() {
        return 0.5f;
    }

    /// <summary>
    /// There is no decay while in small sight. Otherwise the stage attribute is scaled by -0.001;
    /// for example, 500 gives -0.5 per tick.
    /// </summary>
    float LookValueNone() {
        if(IsInSightSmall()) {
            return 0;
        }
        var tmStageData = sceneController.GetTreasureStageData();
        return tmStageData.GetAttribute(TreasureStageData.eInt.MinusBaseLookValue) * -0.001f;
    }

    void ChangeTrackingState()
    {
        currState = eState.TRACKING;
        Myutility.Log("추척 상태로 변경");
    }

    void ChangeNormalState()
    {
        currState = eState.NORMAL;
        Myutility.Log("통상 상태로 변경");
    }    

    void ChangeNoneState() {
        currState = eState.NONE;
    }

    public void EndState()
    {
        currState = eState.NONE;
    }

    void SetStartPoint()
    {
        // Copies the chosen spawn point; Setup places the monster there.
        nextTargetPosition = new Vector3(
                START_POS[sceneController.StartPointTypeIndex].x,
                START_POS[sceneController.StartPointTypeIndex].y,
                START_POS[sceneController.StartPointTypeIndex].z
            );

    }

    /// <summary>
    /// The integer Random.Range gives offsets of -40..39 on x and z around the current step, and y
    /// is fixed at 0.
    /// </summary>
    void ChnageRoamingPoint()
    {
        int min = -40;
        int max = 40;
        Vector3 position = sceneController.TmStage.GetStepPosition(_currentStep) ;

        float x = position.x + UnityEngine.Random.Range(min, max);
        float y = 0;
        float z = position.z + UnityEngine.Random.Range(min, max);

        nextTargetPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// Picks one of steps 0..4 other than currentStep by retrying. It records the result in
    /// _nextStep, which State_NORMAL commits to _currentStep on arrival.
    /// </summary>
    void ChangeStepPoint(int currentStep)
    {
        int index = 0 ;

        do
        {
            index = UnityEngine.Random.Range(0, 5);

        } while(index == currentStep);

        _nextStep = index;
        Vector3 nextPos = sceneController.TmStage.GetStepPosition(index) ;

        nextTargetPosition = nextPos;
    }


    /// <summary>
    /// A linear scan of the five steps; on a tie, the lower index wins.
    /// </summary>
    int GetNearStep()
    {
        float minDis = float.MaxValue;
        int retIndex = 0;

        for(int i = 0; i < 5; ++i)
        {
            Vector3 pos = sceneController.TmStage.GetStepPosition(i) ;

            float distance = Vector3.Distance( pos, trans.position );

            if( distance < minDis ) 
            {
                retIndex = i;
                minDis = distance;
            }
        }

        return retIndex;

    }

    public void ShowKrakenAppear(Action callback) {
        SYSMgr_Audio.Instance.PlaySound(_sound_appear, gameObject.GetInstanceID());
        ShowSettingKrakenAni(eANI.Appear, callback);
    }

    public void ShowKrakenMove(Action callback)
    {
        SYSMgr_Audio.Instance.PlaySound(_sound_appear, gameObject.GetInstanceID());
        ShowSettingKrakenAni(eANI.Move, callback);
    }

    /// <summary>
    /// Hides the boat meshes under Boat_009 in the attack clip and parents target under that node,
    /// so the target appears where the boat was.
    /// </summary>
    public void ShowKrakenAttack(Transform target, Action callback) {
        GameObject aniObject = krakenAniList[(int)eANI.BoatAttack].aniObject;
        Transform tr = Myutility.FindChildrenByPath<Transform>(aniObject, "Boat_009");

        // 선박 비활성화
        var meshList = tr.GetComponentsInChildren<MeshRenderer>(true);
        if (meshList != null) {
            int cnt = meshList.Length;
            for (int i = 0; i < cnt; i++) {
                meshList[i].enabled = false;
            }
        }

        SYSMgr_Audio.Instance.PlaySound(_sound_attack, gameObject.GetInstanceID());

        // 크라켄 애니메이션 재생지점을 선주지점으로 설정
        Myutility.SetTransformByParent(target, tr, false);

        ShowSettingKrakenAni(eANI.BoatAttack, callback);
    }

    eANI curAni;
    Action curAnicallback;
    int aniPlayId = 0;
    /// <summary>
    /// Each call takes a new play id. The timer fires after the clip's time in milliseconds (6300
    /// for Appear). It ends the clip only if no later clip has started and no skip has happened.
    /// </summary>
    void ShowSettingKrakenAni(eANI ani, Action anicallback) {
        isPlayAni = true;
        int playId = ++aniPlayId;
        curAni = ani;
        curAnicallback = anicallback;

        GameObject aniObject = krakenAniList[(int)ani].aniObject;
        Camera aniCam = krakenAniList[(int)ani].cam;

        GameObject embObject = sceneController.TmStage.UnderSeaObject;
        // Appear and Move play under the sea. The undersea scene is moved onto the animation root,
        // the clip is lowered by 101 units, and the undersea render settings are tied to the
        // clip's camera.
        if (ani == eANI.Appear || ani == eANI.Move) {
            Myutility.SetTransformByWorldTransform(embObject.transform, krakenAniRoot.transform);
            aniObject.transform.localPosition = new Vector3(0f, -101f, 0f);
            embObject.SetActive(true);

            EnvironmentRenderSetting embRender = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(embObject, "EnvironmentRenderSetting");
            embRender._cam = aniCam;
            embRender.SetEnvirentRenderSetting();
        }
        else if(ani == eANI.BoatAttack) {
            aniObject.transform.localPosition = new Vector3(0f, -0.02f, 0f);
            EnvironmentRenderSetting seqEditionRender = sceneController.TmStage.EnvSea;
            seqEditionRender._cam = aniCam;
            seqEditionRender.SetEnvirentRenderSetting();                        
        }

        aniObject.SetActive(true);

        Timer.SetTimer((int)(krakenAniList[(int)ani].time * 1000f), false, () => {
            if(isPlayAni && playId == aniPlayId) {
                isPlayAni = false;
                EndKrakenAni(ani, anicallback);
            }
        });
    }

    /// <summary>
    /// Runs the callback first. For any clip other than the attack, it then hides the clip and the
    /// undersea scene and reapplies the sea render settings; the attack clip stays active.
    /// </summary>
    void EndKrakenAni(eANI ani, Action anicallback) {
        GameObject aniObject = krakenAniList[(int)ani].aniObject;
        GameObject embObject = sceneController.TmStage.UnderSeaObject;

        if (anicallback != null) {
            anicallback();
        }

        if(ani != eANI.BoatAttack) {
            aniObject.SetActive(false);
            embObject.SetActive(false);

            sceneController.TmStage.EnvSea.SetEnvirentRenderSetting();
        }
    }

    struct KrakenAniStruct {
        public eANI ani;
        public float time;
        public Camera cam;
        public GameObject aniObject;

        public KrakenAniStruct(eANI ani, float time) {
            this.ani = ani;
            this.time = time;
            cam = null;
            aniObject = null;
        }
    }

    enum eState { NONE, NORMAL, TRACKING, END }
    enum eANI { Appear, Move, BoatAttack, END }
}
