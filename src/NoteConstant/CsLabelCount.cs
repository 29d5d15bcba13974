/*
 * Drives on-screen numeric labels in the fishing scene and holds the integer codes and tuning
 * values they share with the note manager. CsLabelCount is a base label that moves to a position,
 * shows mCount and deactivates when its animation finishes; its two subclasses override its hooks.
 * CsLabelCountDistance runs every frame while active. It eases its shown distance toward the note
 * manager's current distance, raises a warning sound and warning notes near the maximum, and ends
 * the game at the maximum. CsLabelCountEffect counts a distance label toward a target while flying
 * and growing it, then asks the manager to generate the distance UI and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NoteConstant;

public class CsLabelCount : MonoBehaviour {

    private const float ENDTIME = 1.0f;
    public bool mOnStart = false;

    public Animation mAni;
    public CsNoteManager Cs_NoteMgr;

    public int mNoteType;
    /// <summary>
    /// Value shown by StartNoteDraw. CsLabelCountEffect instead treats it as the target distance,
    /// in the same internal units as CurrDistance, where 10 units display as 1.0.
    /// </summary>
    public int mCount;

    public UILabel mLabel;
    private float duringTime = 0.0f;

    void Start()
    {
    }

    /// <summary>
    /// Cs_NoteMgr is assigned before SetGameObject because the distance subclass reads _distMax
    /// from it there; subclasses that override this must call base.
    /// </summary>
    protected virtual void OnEnable()
    {
        mOnStart = false;

        Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;

        SetGameObject();
    }

    public virtual void SetGameObject()
    {
        if(mLabel == null)
        {
            // Resolved only when not set in the Inspector; the label lives under the damage child,
            // which also carries the animation.
            mLabel = Myutility.FindChildrenByPath<UILabel>(gameObject, "damage/Label");
        }

        if(mAni == null)
        {
            mAni = Myutility.FindChildrenByPath<Animation>(gameObject, "damage");
        }

    }

    public virtual void LateUpdate()
    {

        // Stays inert until StartNoteDraw arms it, so an enabled but not yet started label is not
        // hidden by an idle animation.
        if (mOnStart == false) return;

        if(mAni.isPlaying == false)
        {
            transform.gameObject.SetActive(false);
        }
    }

    public virtual void StartNoteDraw(Vector3 pos)
    {
        transform.localPosition = pos;

        // For example, mCount 37 sets the label text to 37.
        SetDamege(mCount);

        // Stopping before playing rewinds the default clip, so a reused label replays from the
        // start even if the clip was still running.
        mAni.Stop();
        mAni.Play();

        duringTime = 0.0f;

        // Armed last, after Play, so the first LateUpdate that sees the flag also sees isPlaying
        // true.
        mOnStart = true;
    }

    private void SetNoteType(int nType) { mNoteType = nType; }
    private void SetCount(int nDmg) { mCount = nDmg; }


    public virtual void SetDamege(int nDmg)
    {
        mLabel.text = nDmg.ToString();
    }
}


/// <summary>
/// Persistent distance readout pinned to the top-left. Unlike the base class, it ignores mOnStart
/// and updates every frame while active, so Cs_NoteMgr must be non-null for as long as it is
/// enabled.
/// </summary>
public class CsLabelCountDistance : CsLabelCount
{
    private const int COUNT_MAX = 4;
    private GameObject mDistance;
    private GameObject mDistanceMax;
    public UILabel mLabelMax;
    /// <summary>
    /// Cap in internal units, copied from Cs_NoteMgr._distMax in SetGameObject; it stays 0 if no
    /// note manager was found at that time.
    /// </summary>
    private float mMaxDistance = 0.0f;

    /// <summary>
    /// Displayed distance in internal units, eased toward Cs_NoteMgr.CurrDistance. It starts at 10,
    /// shown as 1.0, and is reset to 10 only by GameOver, so a plain re-enable resumes from the
    /// last value.
    /// </summary>
    private float mCurrDistance = 10.0f;

    /// <summary>
    /// Time.time of the last warning note, used to space warning notes at least one second apart.
    /// </summary>
    private float t_Warn = 0;
    bool mCri = false;

    /// <summary>
    /// Looped warning sound that plays the whole time the label is enabled; LateUpdate switches it
    /// between silent and full volume instead of starting and stopping it.
    /// </summary>
    AudioSource m_audio;

    protected override void OnEnable()
    {
        base.OnEnable();

        // The loop is keyed by this object's instance ID, the same key OnDisable passes to
        // StopEffectSound.
        m_audio = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.TENTION_WARNING), gameObject.GetInstanceID());
        // Started muted so the warning is heard only once LateUpdate finds the distance inside the
        // warning band.
        m_audio.volume = 0;
        m_audio.Play();
    }

    void OnDisable()
    {
        // Guards against a missing sound, in which case there is nothing to silence or stop.
        if (m_audio == null) return;

        m_audio.volume = 0;
        SYSMgr_Audio.Instance.StopEffectSound(gameObject.GetInstanceID());
    }

    /// <summary>
    /// Replaces the base lookup entirely, so mLabel and mAni are not resolved here; mLabel and
    /// mLabelMax must be assigned in the Inspector before SetDamege and SetMaxDamege can write
    /// text.
    /// </summary>
    public override void SetGameObject()
    {
        mDistance = Myutility.FindChildrenByPath(gameObject, "distance");
        mDistanceMax = Myutility.FindChildrenByPath(gameObject, "distance_max");

        // Position and scale are forced on every enable, so any layout set in the editor for this
        // label is overridden.
        mDistanceMax.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        transform.localPosition = new Vector3(-480, 285, 0);

        mCri = false;

        if(Cs_NoteMgr != null)
        {
            mMaxDistance = Cs_NoteMgr._distMax;
        }

        // The max label is shown in whole metres with truncation; for example, _distMax 505 gives
        // 505 / 10 = 50.5, cast to 50, shown as /50M.
        SetMaxDamege((int)(mMaxDistance / 10));
        mCri = true;
        // With the initial mCurrDistance of 10, the label reads 1.0.
        SetDamege((int)mCurrDistance);
    }

    public override void LateUpdate()
    {

        float tempdistance = Cs_NoteMgr.CurrDistance;

        // Only the integer parts are compared, so easing stops once the shown value is within the
        // same whole unit as the target and never settles on a fractional gap.
        if((int)mCurrDistance != (int)tempdistance)
        {
            float fTemp = tempdistance - mCurrDistance;

            // Each frame closes about twice the remaining gap per second (40 / 20 = 2). For
            // example, a gap of 100 at 60 fps moves 0.0167 × 2 × 100 ≈ 3.3 units, and the step
            // shrinks as the gap does.
            mCurrDistance += Time.deltaTime * 40.0f * (fTemp / 20.0f);
            // Clamped at zero so a shrinking distance never shows a negative value.
            if(mCurrDistance <= 0) mCurrDistance = 0;
            int nTemp = (int)mCurrDistance;

            SetDamege(nTemp);
        

        }


        // The thresholds use the eased value, not the raw manager distance. For example, with max
        // 500, reaching 499 ends the game, and anything from 400 up to 499 is the warning band.
        if(mCurrDistance >= mMaxDistance - 1.0f)
        {
            GameOver();
        }
        else if(mCurrDistance >= mMaxDistance - 100.0f)
        {
            // Puts the loop at full volume while inside the warning band.
            if (m_audio.volume <= 1.0f) m_audio.volume = 1.0f;
            float t = Time.time - t_Warn;
            // Adds at most one warning note per second, measured from t_Warn; t_Warn starts at 0,
            // so the first warning is immediate once the game has run past one second.
            if(t > 1.0f)
            {
                Cs_NoteMgr.GenerateNote(Vector3.zero, NoteConstant.NoteConstants.NOTE_TYPE_WARNNING );
                t_Warn = Time.time;
            }
        }
        else if (m_audio.volume > 0)
        {
            m_audio.volume = 0.0f;
        }


    }

    private void SetMaxDamege(int nMaxDmg)
    {
        // For example, 50 is shown as /50M.
        mLabelMax.text = string.Format("/{0}M", nMaxDmg.ToString());
    }

    public override void SetDamege(int nDmg)
    {
        // Internal units are shown as tenths with one decimal using the current culture's
        // separator; for example, 123 becomes 12.3.
        mLabel.text = (nDmg * 0.1f).ToString("F1");
    }


	// Setting distance value for reconnecting
	public void SetValue(int value)
	{
		// This jumps without easing, so the next LateUpdate eases from this value toward
		// CurrDistance.
		mCurrDistance = value;
		SetDamege((int)mCurrDistance);
	}

    private void GameOver()
    {
        // In the reeling tutorial, only the tutorial's fail check is flagged and the label stays
        // active with its distance unchanged, so this branch repeats on every later frame while
        // the eased value stays at or above max − 1.
        if(Cs_NoteMgr.GetTutoState() == NoteConstants.TUTO_REELING)
        {
            GameMgr.Instance.Tutorial.SetFailCheck();
            return;
        }
        else
        {
            Cs_NoteMgr.FishGameOver(1);
        }
        
        // Outside the tutorial, the distance is reset so that the next enable starts again from
        // 1.0 before the object hides.
        mCurrDistance = 10;

        gameObject.SetActive(false);
    }
}



/// <summary>
/// Transient label that counts from the manager's current distance toward mCount while flying from
/// the top-left corner to (-400, 200) and growing. About 1.2 s after starting, or as soon as the
/// count's integer part matches the target, it waits 0.2 s, asks the manager for UI type 4 at the
/// current distance and hides.
/// </summary>
public class CsLabelCountEffect : CsLabelCount
{
    private const float SCALE_MAX = 1.2f;
    private const int COUNT_MAX = 4;
    private UILabel mLabelMaxLabel;

    float mStartDist;
    float mEndDist;
    float mSpeed;
    float tStart;
    float mScale;
    Vector3 mTargetPos;
    Vector3 mStartPos;

    private int mDistMax = 0;
    /// <summary>
    /// Set by the first Disabled coroutine that finishes and cleared again by StartNoteDraw.
    /// </summary>
    bool bWait = false;

    public override void SetGameObject()
    {
        // Only the label is resolved, from a direct Label child; the animation is not used by this
        // subclass.
        mLabel = Myutility.FindChildrenByPath<UILabel>(gameObject, "Label");
    }

    /// <summary>
    /// The pos argument is ignored; the label always starts at (-475, 280) at 0.2 scale.
    /// </summary>
    public override void StartNoteDraw(Vector3 pos)
    {

        transform.localPosition = new Vector3(-475, 280, 0);
		transform.localScale    = new Vector3(0.2f, 0.2f, 0.2f);

        mStartPos = transform.localPosition;
        mTargetPos = new Vector3(-400, 200, 0);
        mScale = 0.2f;
        mStartDist = Cs_NoteMgr.CurrDistance;
        mEndDist = mCount;

        // The whole difference is applied per second. For example, start 300 and end 450 give 150
        // units/s, reaching 450 after one second unless the value is clamped first.
        mSpeed = mEndDist - mStartDist;

        int dist = (int)mStartDist;

        SetDamege(dist);

        tStart = Time.time;
        mOnStart = true;
        bWait = false;

        // The arguments equal OBJECT_TYPE_UI and UI_TYPE_DISTANCE in NoteConstants.
        Cs_NoteMgr.Object_Disabled(2, 4);

        // The cap is read after the start values; LateUpdate clamps the running count to it.
        mDistMax = Cs_NoteMgr._distMax;
    }

    public override void SetDamege(int nDmg)
    {
		mLabel.text = string.Format("{0}M", (nDmg * 0.1f).ToString("F1"));
    }

    public override void LateUpdate()
    {

        if (mOnStart == false) return;
        
        // Matching integer parts, such as 450.2 against 450.0, count as arrived and trigger the
        // delayed hide.
        if((int)mEndDist == (int)mStartDist)
        {
            WaitDisabled();
        }
        else
        {
            mStartDist += mSpeed* Time.deltaTime;

            // The count is kept within 0 to mDistMax in both directions.
            if (mStartDist > mDistMax)
            {
                mStartDist = mDistMax;
            }

            if(mStartDist <= 0)
            {
                mStartDist = 0;
            }
            int dist = (int)mStartDist;

            SetDamege(dist);
        }

        // TargetPos
        if(Vector3.Distance(transform.localPosition, mTargetPos) > 0.01f)
        {
            // Moves at 1000 units/s; the path of about 110 units, √(75² + 80²), takes roughly 0.11
            // s.
            Vector3 pos = Vector3.MoveTowards(transform.localPosition, mTargetPos, Time.deltaTime*1000.0f);
            transform.localPosition = pos;

            // Scale grows by 0.2 per frame while moving, not per second, so it goes from 0.2 to
            // the 1.2 cap after five moving frames.
            mScale += 0.2f;
            if(mScale > SCALE_MAX) mScale = SCALE_MAX;
            transform.localScale = new Vector3(mScale, mScale, mScale);
        }
       

        float f = Time.time - tStart;
        // SCALE_MAX is reused here as a time limit, so the label hides itself about 1.2 s after
        // StartNoteDraw regardless of the count.
        if(f > SCALE_MAX)
        {
            WaitDisabled();
        }

    }

    void WaitDisabled()
    {
        // Called on every qualifying frame, starting a new coroutine by name each time.
        StartCoroutine("Disabled");
    }

    IEnumerator Disabled()
    {
        if(bWait == false)
        {
            // After 0.2 s, the first coroutine to resume requests the distance UI and deactivates
            // the object, which also stops this behaviour's other running coroutines.
            yield return new WaitForSeconds(0.2f);

            Cs_NoteMgr.GenerateUI(4, Cs_NoteMgr.CurrDistance);
            transform.gameObject.SetActive(false);
            bWait = true;
        }
    }

}


namespace NoteConstant
{

    /// <summary>
    /// Plain integer and float codes compared by value across the scene. The groups have gaps
    /// (STATE has no 7, 9 or 11; EFF has no 5 or 29), and UI_TYPE 10 is declared after 11, so the
    /// values cannot be treated as contiguous ranges.
    /// </summary>
    static class NoteConstants
    {

        // fish state
        public const int STATE_NORMAL = 0;
        public const int STATE_JUMP = 1;
        public const int STATE_LANDING = 2;
		public const int STATE_UNDER  = 3;
        public const int STATE_TURNNING = 4;
        public const int STATE_REELING = 5;
        public const int STATE_NULL = 6;
        public const int STATE_SWING = 8;
        public const int STATE_FEVER = 10;
		public const int STATE_HOOK  = 12;

        // judge
        public const int JUDGE_NONE = -1;
        public const int JUDGE_MISS = 0;
        public const int JUDGE_GOOD = 1;
        public const int JUDGE_PERFECT = 2;
        public const int JUDGE_TRIPLE = 3;
        public const int JUDGE_QUAD = 4;
        public const int JUDGE_GREATE = 5;
        public const int JUDGE_BAD = 6;
        public const int JUDGE_MAX = 7;

        // char state
        public const int CHAR_ANI_STOP = -1;
        public const int CHAR_ANI_BASICPLAY = 0;
        public const int CHAR_ANI_LS = 1;
        public const int CHAR_ANI_RS = 2;
        public const int CHAR_ANI_US = 3;

        // fish turning
        public const int TURN_LEFT = 1;
        public const int TURN_RIGHT = -1;

        // fish jump state
        public const int FISH_FREE = 0;
        public const int FISH_JUMP = 3;
        public const int FISH_LANDING = 4;


        // fever rate
        public const float FEVER_MAX = 1000.0f;

        /// <summary>
        /// Three entries, so only indexes 0 to 2 are valid; index 0 adds nothing.
        /// </summary>
        public static readonly float[] FEVER_ADD = new float[] {0, 2.0f, 4.0f};

        // 리듬이 그냥으로 끝날시에 추가하는 기본게이지
        public const int FEVER_BASIC = 2;

        // fever 최대 노트 진행
        public const int FEVER_NOTEMAX = 10;

        // fever연속 유지시간
        public const int FEVER_TIME = 5;


        // POWERFIGHT
        public const float POWER_MAX = 40.0f;
        public const float POWER_ADD = 2.0f;


        // DISTANCE

        public const int DISTANCE_MIN = 50;


        // object type
        public const int OBJECT_TYPE_EFFECT = 0;
        public const int OBJECT_TYPE_NOTE = 1;
        public const int OBJECT_TYPE_UI = 2;


        // effect type
        public const int EFF_TYPE_TXT_MISS = 0;
        public const int EFF_TYPE_TXT_GOOD = 1;
        public const int EFF_TYPE_TXT_PERFECT = 2;
        public const int EFF_TYPE_PARTICLE_PERFECT = 3;
        public const int EFF_TYPE_PARTICLE_COIN = 4;
        public const int EFF_TYPE_TXT_BAD = 6;
        public const int EFF_TYPE_HOOK = 7;
        public const int EFF_TYPE_COUNTER = 8;
        public const int EFF_TYPE_JUMPGYRO =9;
        public const int EFF_TYPE_LANDING = 10;
        public const int EFF_TYPE_SUCCESS = 11;
        public const int EFF_TYPE_TXT_DAMAGE = 12;
        public const int EFF_TYPE_TXT_DAMAGE_CRITICAL = 13;
        public const int EFF_TYPE_HOLD_EFFECT = 14;
        public const int EFF_TYPE_HOOK_EFFECT_PERFECT = 15;
        public const int EFF_TYPE_HOOK_EFFECT_GOOD = 16;
        public const int EFF_TYPE_HOOK_EFFECT_BAD = 17;
        public const int EFF_TYPE_DOUBLE_EFFECT = 18;
        public const int EFF_TYPE_FEVERTIME = 19;
        public const int EFF_TYPE_FEVERLINE = 20;
		public const int EFF_TYPE_DISTANCE_BIG	= 21;
		public const int EFF_TYPE_2X			= 22;
		public const int EFF_TYPE_3X			= 23;

		public const int EFF_TYPE_PARTICLE_TRAP_POISON	= 24;
		public const int EFF_TYPE_PARTICLE_TRAP_STON    = 25;
		public const int EFF_TYPE_PARTICLE_TRAP_SMOG1    = 26;
		public const int EFF_TYPE_PARTICLE_TRAP_TOOTH    = 27;
		public const int EFF_TYPE_PARTICLE_TRAP_SMOG2    = 28;

		public const int EFF_TYPE_PARTICLE_FEVERNOTE = 30;
		public const int EFF_TYPE_SWING_LEFT  = 31;
		public const int EFF_TYPE_SWING_RIGHT = 32;
		public const int EFF_TYPE_SWING_UP    = 33;
		public const int EFF_TYPE_SWING_DOWN  = 34;
		public const int EFF_TYPE_SWING_BAD   = 35;
		public const int EFF_TYPE_SWING_GOOD  = 36;
		public const int EFF_TYPE_SWING_GREAT = 37;
		public const int EFF_TYPE_SWING_PERFACT = 38;
		public const int EFF_TYPE_SWING_MISS = 39;
		public const int EFF_TYPE_COMBO = 40;
		public const int EFF_TYPE_JEWELACTIVE = 41;

        // note type
		public const int NOTE_TYPE_ENDTUTONOTE	= -5;
		public const int NOTE_TYPE_RETUNTURN	= -4;
		public const int NOTE_TYPE_RETUNSURFACE	= -3;
        public const int NOTE_TYPE_PASS         = -2;
		public const int NOTE_TYPE_LANDING		= -1;

		public const int NOTE_TYPE_NULL			= 0;
    
		public const int NOTE_TYPE_NORMAL		= 1;
		public const int NOTE_TYPE_TWINS		= 2;
		public const int NOTE_TYPE_HOLD_RIGHT	= 3;

		public const int NOTE_TYPE_SLIDE_LEFT_UP	= 4;
		public const int NOTE_TYPE_SLIDE_RIGHT_UP	= 5;
		public const int NOTE_TYPE_SLIDE_LEFT_DOWN	= 6;
		public const int NOTE_TYPE_SLIDE_RIGHT_DOWN = 7;

		public const int NOTE_TYPE_DOUBLE		= 8;
		public const int NOTE_TYPE_HOLD_LEFT	= 9;

		public const int NOTE_TYPE_TRAP_POISON_1 = 10;
		public const int NOTE_TYPE_TRAP_STON_1 = 11;
		public const int NOTE_TYPE_TRAP_SMOG_1 = 12;
		public const int NOTE_TYPE_TRAP_TOOTH_1 = 13;
		public const int NOTE_TYPE_TRAP_POISON_2 = 14;
		public const int NOTE_TYPE_TRAP_STON_2 = 15;
		public const int NOTE_TYPE_TRAP_SMOG_2 = 16;
		public const int NOTE_TYPE_TRAP_TOOTH_2 = 17;

		public const int NOTE_TYPE_HOOK			= 18;

        public const int NOTE_TYPE_FEVER		= 20;

		public const int NOTE_TYPE_WARNNING		= 30;
		public const int NOTE_TYPE_ARROWDOWN	= 31;
		public const int NOTE_TYPE_COIN			= 32;
		public const int NOTE_TYPE_JUMP			= 33;
		public const int NOTE_TYPE_POWER_REEL	= 34;
		public const int NOTE_TYPE_ARROWLEFT	= 35;
		public const int NOTE_TYPE_ARROWRIGHT	= 36;
		public const int NOTE_TYPE_ARROWUP		= 37;
		public const int NOTE_TYPE_SWING_LEFT	= 38;
		public const int NOTE_TYPE_SWING_RIGHT	= 39;
		public const int NOTE_TYPE_BATTLELOGE	= 40;
		public const int NOTE_TYPE_MAX			= 41;


		// damage contstant

		public static readonly int[] DMG_CONTSTANT_NOTETYPE = new int[24];
        
        public const int DMG_FEVER_ADDRATE = 200;
        public const int DMG_CONSTANT_HOOK_PERFACT = 700;
        public const int DMG_CONSTANT_HOOK_GOOD = 300;
        public const int DMG_CONSTANT_HOOK_BAD = 100;
		/// <summary>
		/// Five rows by seven columns. Each of the first four rows rises by a fixed step (1400,
		/// 800, 400, 200), for example 3000 + 6 × 1400 = 11400, and the last row is all zeros.
		/// </summary>
		public static readonly int[,] DMG_CONTSTANT_SWING_PERCENTGE = new int[,] { {3000, 4400, 5800, 7200, 8600, 10000, 11400},
																					{2000, 2800, 3600, 4400, 5200, 6000, 6800},
																					{1000, 1400, 1800, 2200, 2600, 3000, 3400},
																					{   0,  200,  400,  600,  800, 1000, 1200},
																					{		0, 		0,		0,		0,		0,		0,		0} };

		// UI_TYPE

		public const int UI_TYPE_REEL			= 0;
		public const int UI_TYPE_HP				= 1;
		public const int UI_TYPE_SKILL			= 2;
		public const int UI_TYPE_TENSION		= 3;
		public const int UI_TYPE_DISTANCE		= 4;
		public const int UI_TYPE_DISTANCE_BIG	= 5;
		public const int UI_TYPE_POWERFIGHT		= 6;
		public const int UI_TYPE_SKILLSTATE 	= 7;
		public const int UI_TYPE_STOP 	    	= 8;
		public const int UI_TYPE_AUTO 	    	= 9;
        public const int UI_TYPE_STILLCUT       = 11;
      
        public const int UI_TYPE_HOOK_ANALYSIS   = 10;
		public const int UI_TYPE_TARGET			= 12;
		/// <summary>
		/// A float scale sits among the integer UI codes and is not itself a UI type.
		/// </summary>
		public const float SLIDE_SCALE	  		= 0.9f;


		//tutorial

        public const int SPECIALWAIT = 3; // 몇초뒤에 시작 할것인지

        // tutorial
        public const int TUTO_NONE = 0;
        public const int TUTO_NORMAL = 1;
        public const int TUTO_TWIN = 2;
        public const int TUTO_HOLD = 3;
        public const int TUTO_SLIDE = 4;
        public const int TUTO_ARROW = 5;
        public const int TUTO_REELING = 6;
        public const int TUTO_READY = 7;
        public const int TUTO_END = 8;


        // TrapBuf
        public const int TRAP_EFFECT_VALUE_POISON_1 = 20;       // 독 1단계 감소량  회복노트에서 추가되는 HP 보다 적어야함
        public const int TRAP_EFFECT_VALUE_POISON_2 = 40;      // 독 2단계 감소량

        public const int TRAP_EFFECT_VALUE_STON_1 = 10;       // 돌 1단계 회피량
        public const int TRAP_EFFECT_VALUE_STON_2 = 20;      // 돌 2단계 회피량

        public const int TRAP_EFFECT_VALUE_SMOG_1 = 1;        // 매연 1단계 감소량
        public const int TRAP_EFFECT_VALUE_SMOG_2 = 5;       // 매연 2단계 감소량

        public const int TRAP_EFFECT_VALUE_TOOTH_1 = 50;        // 물림 1단계 감소량
        public const int TRAP_EFFECT_VALUE_TOOTH_2 = 100;       // 물림 2단계 감소량

        #region =======Library=======
        /// <summary>
        /// Each value in this region is 85% of the maximum noted beside it; for example, 500 × 0.85
        /// = 425 and 240000 × 0.85 = 204000.
        /// </summary>
        public const int MAX_VALUE_ADD_FEVERFGOLD           = 425;      //피버골드 (ADD) 강화예제 max = 500
        public const int MAX_VALUE_ADD_DEADLIMITETIME       = 3400;     //데드리밋타임(ADD) 강화예제 max = 4000
        public const float MAX_VALUE_ADD_FEVERFGAGE         = 4.25f;    //피버게이지(ADD) 강화예제 max = 5
        public const int MAX_VALUE_ADD_DEADLIMITEVALUE      = 204000;   //데드리밋값(ADD) 강화예제 max = 240000
        #endregion
    }

}
