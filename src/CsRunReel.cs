/*
 * Runs the power reel: while m_bReelIn is set, power rises by 50 per second, and otherwise it
 * falls by 50 per second. Power is held between 1 and 99.999 and mirrored to the note manager as
 * CurrPowerReel. LateUpdate does nothing until StartNoteDraw has been called, and in the manager's
 * Landing state (2) it only vibrates. The round ends on the first of three conditions, checked in
 * this order: power reaching the cap, or staying at or above the warning threshold for a second,
 * both of which count as failure; or the fish's HP dropping to zero, which counts as success.
 */
using UnityEngine;

public class CsRunReel : MonoBehaviour
{
    private const float MAX_POWER = 100f;
    private const float PLUS_POWER = 50f;
    private const float MINUS_POWER = 50f;
	private const float POWER_REELTIME = 10f;
    private const float JUDGE_TIME = 0.2f;
    private const float DEAD_TIME = 1f;

    private const int STATE_MAX = 4;

    private const float ANISPEED_REEL_FORWARD = 4f;
    private const float ANISPEED_REEL_REVERS = -10f;

    private const float START_POWER = 60f;
    private GameObject mReel;

    private CsNoteManager Cs_NoteMgr;
	private FishScript Cs_Fish;

    private bool m_nOnStart;
    private bool m_bReelIn;
    private float m_finTime;
    private float m_foutTime;
    private float m_fStartTime;
    private float m_fJudgeTime;
    private float m_fDeadTime;

    private float m_fTenstime;
    private float m_fEndTime;
    private int m_nTension;

    private float m_fCurrPowerReel;
    private float m_fCurrMaxReel;
	
	/// <summary>
	/// The damage table is read by CalcurationDamageRate at the gauge value divided by 10.
	/// </summary>
	private readonly float[] dmgRate = { 
  	  0.5f,
	  0.65f,

	  0.8f,
	  0.95f,
	  1.1f,
	  1.25f,
	  1.25f,
	  1.4f,
	  1.55f,
	  1.7f,
    };

    private int mPowerState;
    private bool _isMax;

    private AudioSource m_sound;
    /// <summary>
    /// These count runs of the same roll in GetTension; mTenDn starts at 1.
    /// </summary>
    private int mTenUp = 0;
    private int mTenDn = 1;

    public CsRunReel()
    {
    }




    private void Start()
    {

    }
    


    /// <summary>
    /// The REEL child and manager references are looked up each time the object is enabled. The
    /// looping reel sound starts muted and is only unmuted while reeling in.
    /// </summary>
    public void OnEnable()
    {
        mReel = Myutility.FindChildrenByPath(gameObject, "REEL");
        
        Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		Cs_Fish = FishingSceneController.Instance.fish.GetComponent<FishScript>();
        mReel.animation["REEL"].speed = 2;

        m_fCurrPowerReel = 0;
        m_fCurrMaxReel = 0;
        m_fStartTime = 0;
        _isMax = false;
        m_nOnStart = false;
        m_sound = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.REELING), gameObject.GetInstanceID());
        m_sound.volume = 0.0f;
        m_sound.Play();
    }



    public void OnDisable()
    {
        // Stops the loop by the same instance ID used to fetch it in OnEnable.
        if (m_sound != null)
        {
            m_sound.volume = 0.0f;
            SYSMgr_Audio.Instance.StopEffectSound(gameObject.GetInstanceID());
            m_sound = null;
        }
    }



    public void LateUpdate()
    {
        if (!m_nOnStart)
            return;
        int nCurr = Cs_NoteMgr.CurrState;
        // CurrState 2 is the landing phase, where power is not updated.
        if (nCurr == 2)// Landing
        {
            LandingReelUpdate();
            return;
        }
        PowerReelUpdate();
    }



    private void PowerReelUpdate()
    {
        float fMeasuredTime = 0f;

        // Runs first so that an automatic press or release takes effect in this frame's power
        // change.
        AutoJudge();
        if (m_bReelIn == true)
        {
            // in
            AddPower(50f);
            if (m_sound.volume == 0.0f)
            {
                m_sound.volume = 1.0f;
            }

            // SetJudge gives 2 or 0, so nTension here is 3 or 1.
            int nTension = SetJudge() + 1;

            fMeasuredTime = Time.time - m_fJudgeTime;
            // While reeling in, the manager is asked to judge the reeling every 0.2 seconds.
            if (fMeasuredTime >= JUDGE_TIME)
            {
                m_fJudgeTime = Time.time;
                Cs_NoteMgr.JudgeReeling();
            }

			// AnimationReverse zeroes m_finTime when reeling in starts, so the landing effect
			// fires on the first reel-in frame and then every 1.5 seconds while it is held.
			fMeasuredTime = Time.time - m_finTime;
			if(fMeasuredTime > 1.5f)
			{
				Cs_NoteMgr.Fx_PlayLanding();
				m_finTime = Time.time;
                if(nTension==STATE_MAX)
                {
                    Cs_NoteMgr.GenerateNote(Vector3.zero, 30);
                }
			}


            Cs_NoteMgr.FreeMoveJump();
        }
        else
        {
            // out
            AddPower(-50f);
            // The loop is muted only when it is exactly at full volume, the only non-zero value
            // this class sets.
            if (m_sound.volume == 1.0f)
            {
                m_sound.volume = 0.0f;
            }

            fMeasuredTime = Time.time - m_foutTime;
            if (fMeasuredTime > 1.5f)
            {
                m_foutTime = Time.time;
            }

            fMeasuredTime = Time.time - m_fStartTime;
            if (fMeasuredTime > 2.0f)
            {
                fMeasuredTime = Time.time - m_fJudgeTime;
                if (fMeasuredTime >= JUDGE_TIME)
                {
                    m_fJudgeTime = Time.time;
                }
            }



        }
        SetAnimation();
        CheckEnd();
    }



    private void LandingReelUpdate()
    {
        // Vibrates at most once a second, using m_finTime as the stamp.
        float time = Time.time - m_finTime;
        if (time > 1f)
        {
            PlatformUtil.Vibration(200f);
            m_finTime = Time.time;
        }
    }



    public void StartNoteDraw(Vector3 pos)
    {
        m_nOnStart = true;
        m_finTime = 0f;
        m_foutTime = 0f;
        m_fStartTime = Time.time;
        m_fJudgeTime = Time.time;

        m_fCurrPowerReel = 0f;
        m_fCurrMaxReel = 0f;
        mPowerState = 0;
        _isMax = false;

        m_fTenstime = Time.time;
        // The int Random.Range returns 4 to 29, so the first tension interval is 0.4 to 2.9
        // seconds.
        m_fEndTime = Random.Range(4, 30) / POWER_REELTIME;

        m_nTension = 1;
        // Each round starts with the line released.
        m_bReelIn = false;

        SetPos();
    }



    private void SetPos()
    {
        transform.localPosition = new Vector3(320f, -180f, 0f);

        if (Cs_NoteMgr.CurrState == 2)// Landing
        {
        }

        SetState();
    }



    private void SetState()
    {
        // The int Random.Range excludes STATE_MAX minus 1, so the state is 0, 1 or 2.
        mPowerState = Random.Range(0, STATE_MAX-1);
    }



    /// <summary>
    /// Auto play keeps power just under the warning threshold with a gap between press and release.
    /// For example, at a rate of 0.7 the target is 70: it presses below 56, releases above 63, and
    /// holds its current input in between.
    /// </summary>
    private void AutoJudge()
    {
        if (!FishingSceneController.Instance.AutoFishing)
            return;
        float m_targetMin = Cs_NoteMgr.WarningIndicateRate * MAX_POWER;

        if (m_fCurrPowerReel < m_targetMin * 0.8f)
        {
            OnPress(true);
        }
        else if (m_fCurrPowerReel > m_targetMin * 0.9f)
        {
            OnPress(false);
        }
    }



    private void AnimationReverse(bool bRev)
    {
        // Repeated calls with the same value are ignored, so the timers are reset only on an
        // actual change.
        if (m_bReelIn == bRev)
            return;
        m_bReelIn = bRev;
        if (bRev == true)
        {
            // Reeling in plays the reel backwards at -10, and m_finTime is zeroed for the landing
            // timer.
            mReel.animation["REEL"].speed = ANISPEED_REEL_REVERS;
            m_finTime = 0;
        }
        else
        {
            mReel.animation["REEL"].speed = ANISPEED_REEL_FORWARD;
            m_foutTime = 0;
        }
    }



    private void OnPress(bool isDown)
    {
        AnimationReverse(isDown);
    }



    private void AddPower(float power)
    {
    	// The change is scaled by frame time; at 60 fps, +50 per second adds about 0.83 per frame.
    	float newPower = m_fCurrPowerReel + power * Time.deltaTime;
		// The floor is 1, not 0. Reaching 100 pins power at 99.999 and sets _isMax, which CheckEnd
		// treats as a failure.
		if(newPower <= 0)
			newPower = 1;
		if(newPower >= MAX_POWER)
		{
			newPower = 99.999f;
			_isMax = true;
		}
		m_fCurrPowerReel = newPower;
		Cs_NoteMgr.CurrPowerReel = m_fCurrPowerReel;
		
        // Tracks the peak power of the round, which SetJudge reads.
        if (m_fCurrMaxReel < m_fCurrPowerReel)
            m_fCurrMaxReel = m_fCurrPowerReel;

        // m_fDeadTime is stamped on the first frame at or above the threshold and cleared as soon
        // as power drops below it. CheckEnd therefore fails only after one continuous second above
        // it.
        if (m_fCurrPowerReel < MAX_POWER * Cs_NoteMgr.WarningIndicateRate)
        {
            m_fDeadTime = 0;
        }
        else if (m_fDeadTime <= 0f)
        {
            m_fDeadTime = Time.time;
        }
    }



    private void GetTension()
    {
        // The int Random.Range(0, 1) yields 0, so the else branch runs: mTenDn starts at 1, and
        // each second zero in a row forces tension 1. Successive calls give 1, 0, 1, 0.
        m_nTension = Random.Range(0, 1);
        if (m_nTension != 0)
        {
            mTenUp++;
            mTenDn = 0;
            if (mTenUp > 1)
            {
                m_nTension = 0;
                mTenUp = 0;
            }
        }
        else
        {
            mTenDn++;
            mTenUp = 0;
            if (mTenDn > 1)
            {
                m_nTension = 1;
                mTenDn = 0;
            }
        }
    }



    private float GetAdjust()
    {
        float realPower = 1 * m_fCurrPowerReel;
        // Above 60 power, tension is rerolled every 0.5 seconds plus a random 0 to 1.9 seconds.
        // The method returns -0.8 while tension is non-zero and 0 otherwise.
        if (realPower > START_POWER)
        {
            float pTime = Time.time - m_fTenstime;
			
            if (pTime >= 0.5f + m_fEndTime)
            {
                m_fEndTime = Random.Range(0, 20) / POWER_REELTIME;
                m_fTenstime = Time.time;
                GetTension();
            }

            if (m_nTension != 0)
                return -0.8f;

        }

        return 0f;
    }



    private void SetAnimation()
    {
    }



    private int SetJudge()
    {
        // Compares the round's peak, not the current power: it returns 2 while the peak has never
        // exceeded the threshold.
        if (Cs_NoteMgr.WarningIndicateRate*MAX_POWER >= m_fCurrMaxReel)
        {
            return 2;
        }
        return 0;
    }



    private void CheckEnd()
    {
        // The order sets precedence: hitting the cap or timing out above the threshold ends the
        // round as a failure even if the fish's HP reached zero in the same frame.
        if(_isMax)
        {
            PowerReelEnd(true);
            return;    
        }
        
        if (m_fDeadTime > 0f)
        {
            float fTime = Time.time - m_fDeadTime;
            if (fTime >= DEAD_TIME)
            {
                PowerReelEnd(true);
                return;
            }
        }
		if(Cs_Fish.currentHP <= 0){
			PowerReelEnd(false);
			return;
		}
        
    }



    private void PowerReelEnd(bool Failed)
    {
        // The object is deactivated before the result is reported, so OnDisable stops the reel
        // sound first.
        Cs_NoteMgr.Object_Disabled(2, 2);
        Cs_NoteMgr.GenerateUI(2, 0);
        gameObject.SetActive(false);
        if (Failed)
        {
            // During an active tutorial, a failure only marks the tutorial's fail check and does
            // not end the fishing game.
            if (GameMgr.Instance.Tutorial.State == SYSMgr_Tutorial.eTutorialState.DOING)
            {
                GameMgr.Instance.Tutorial.SetFailCheck();
            }
            else
            {
                Cs_NoteMgr.FishGameOver(0);
                Cs_NoteMgr.PowerReel_End();
            }
        }
        else
        {
            Cs_NoteMgr.PowerReel_End();
        }
    }



    private int CalcurationDistance(float gageRate, bool bPress)
    {

        // The gauge percentage becomes a fraction rounded to one decimal place. For example, 62
        // becomes 0.6, and while pressing that gives (1.4 - 0.6) × 0.3 × -10, about -2.4, which
        // the cast truncates to -2.
        double rGageRate = System.Math.Round(gageRate * 0.01f, 1);
        if (bPress)
        {// 높아지는 데미지
            return (int)((1.4f - rGageRate) * 0.3f * -10d);
        }
        else
        {// 낮아지는 데미지
            return (int)((1.4f - rGageRate) * 10d);
        }
    }



    // float자료 형식은 정밀 연산에 맞지가 않아서, 10의 배수로 잡아 계산하기 위함
    private float CalcurationDamageRate(int gageRate)
    {
        // The index is clamped to 0 to 9. For example, 47 reads index 4 and gives 1.1 / 2 = 0.55,
        // and 150 reads index 9 and gives 0.85.
        return (dmgRate[Mathf.Clamp(gageRate / 10, 0, dmgRate.Length-1)])/2;
    }
}
