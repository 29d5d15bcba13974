/*
 * Runs a slide note made of a "slide" animation child and a CSRunSiideTouch component added to its
 * note object. Because OnEnable creates that component, SetNoteType must be called after enabling;
 * SetNoteSpeed, SetNotePos and SetCurrentState must also come before StartNoteDraw. In the hold
 * state, LateUpdate watches the touch component's state. State 1 starts the paused slide clip, and
 * when that clip ends, or the state becomes 2 (a miss), the judge goes to the manager and
 * "slide_end" plays. In the end state, the object hides once "slide_end" has finished.
 */
using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class CsRunSlide : MonoBehaviour
{
    private const int STATE_HOLD = 0;
    private const int STATE_END = 1;
    
    private const float ANIMATION_SPEED = 8;
    
    private const float ADJUST_SIZE = -150f;
    
    private CsNoteManager Cs_NoteMgr;
    
    private CSRunSiideTouch mNote;
    private GameObject mParticle;
    private GameObject mSlide;

    private bool m_nOnStart;
    private int mNoteState;
    private string sAnimaton;
    private string mPlayingAni;
    private int mNoteType;
    private float fNoteSpeed;
    private float mAdjust;
    private int mState;
    private int mJudge;
    private int m_nPos;

    protected int m_perfactSound;
    protected int m_goodSound;
    protected int m_missSound;
    protected int m_badSound;

    private int m_state;
    
    public CsRunSlide()
    {
    }



    private void Start()
    {

    }



    private void OnEnable()
    {
        m_nOnStart = false;
        mPlayingAni = null;

        mSlide = Myutility.FindChildrenByPath(gameObject, "slide");
        GameObject nGameObject = Myutility.FindChildrenByPath(
            gameObject, "slide/spin/note_nor");
        
        mNote = Myutility.SafeAddComponent<CSRunSiideTouch>(nGameObject);
        mNote.gameObject.SetActive(true);
        
        mParticle = Myutility.FindChildrenByPath(
            gameObject, "slide/spin/slide_effect");
        
        mParticle.SetActive(false);
        
        Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
        
        mNoteState = 0;
        mJudge = 0;
        mAdjust = -135f;

        // Sounds are set up on each enable, after the child lookups.
        SoundInit();
    }



    private void OnDisable()
    {
        mPlayingAni = null;
        mSlide.animation.Stop();
    }

    protected void SoundInit()
    {
        // The perfect and good results share the slide-good sound.
        m_perfactSound = AudioConstants.GetSoundID(AudioConstants.eNote.SLIDE_GOOD);
        m_goodSound = AudioConstants.GetSoundID(AudioConstants.eNote.SLIDE_GOOD);
        m_missSound = AudioConstants.GetSoundID(AudioConstants.eNote.MISS);
        m_badSound = AudioConstants.GetSoundID(AudioConstants.eNote.BAD);
    }
    
    /// <summary>
    /// Unlike the tap notes, this version also handles BAD.
    /// </summary>
    protected void Fx_Play(int judge)
    {
        if (judge == SCORE_JUDGE.PERFECT)
        {
            SYSMgr_Audio.Instance.PlaySound(m_perfactSound, gameObject.GetInstanceID());
            return;
        }
        if (judge == SCORE_JUDGE.GOOD)
        {
            SYSMgr_Audio.Instance.PlaySound(m_goodSound, gameObject.GetInstanceID());
            return;
        }
        if (judge == SCORE_JUDGE.MISS)
        {
            SYSMgr_Audio.Instance.PlaySound(m_missSound, gameObject.GetInstanceID());
            return;
        }
        if (judge == SCORE_JUDGE.BAD)
        {
            SYSMgr_Audio.Instance.PlaySound(m_badSound, gameObject.GetInstanceID());
            return;
        }
    }


    private void LateUpdate()
    {
        if (!m_nOnStart)
            return;

        AnimationState animState = mSlide.animation["slide_end"];

        if (mState == STATE_HOLD)
        {
            int nState = mNote.GetState();
            // Only changes in the touch component's state are acted on.
            if (nState != mNoteState)
            {
                mNoteState = nState;
                if (mNoteState == 1)
                {
                    mPlayingAni = sAnimaton;
                    // SetAnimation left the slide clip at speed 0, so setting the speed here
                    // starts it; a note speed of 1 gives 8.
                    mSlide.animation[mPlayingAni].speed = ANIMATION_SPEED*fNoteSpeed;
                    int judge = SCORE_JUDGE.PERFECT;
                    Fx_Play(judge);
                    mParticle.SetActive(true);
                }
            }

            if (mNoteState > 0)
            {
                // A finished clip takes its judge from the touch component. State 2 keeps mJudge
                // as it is, which is 0 after OnEnable, and plays that judge's sound.
                if (!mSlide.animation.isPlaying || mNoteState == 2)
                {
                    mPlayingAni = "slide_end";
                    mSlide.animation.Play(mPlayingAni);
                    mState = STATE_END;
                    if(mNoteState != 2 ){
                        mJudge = mNote.m_nJudge;
                    }else{// miss
                        Fx_Play(mJudge);
                    }
                    // m_state, set through SetCurrentState, is passed through to the manager
                    // unchanged.
                    Cs_NoteMgr.JudgeNote(mJudge, m_nPos, true, mNoteType, m_state);
                    mNote.gameObject.SetActive(false);
                    mParticle.SetActive(false);
                }
            }
        }
        else if (mState == STATE_END)
        {
            // The object hides once "slide_end" stops; OnDisable then stops the animation and
            // clears mPlayingAni.
            if (!mSlide.animation.isPlaying || mPlayingAni == null)
            {
                transform.gameObject.SetActive(false);
            }
        }

    }



    private void StartNoteDraw(Vector3 pos)
    {
        m_nOnStart = true;
        transform.localPosition = pos;
        transform.localScale = new Vector3(1f, 1f, 1f);
        SetAnimation();
        mNote.SetNoteSpeed(fNoteSpeed);
        mNote.StartNote();
        // The note stays in the hold state until the touch component reports progress.
        mState = 0;// mState STATE_HOLD
    }



    private void SetNoteType(int nNote)
    {
        mNoteType = nNote;
        mNote.SetNoteType(nNote);
    }

    public void SetCurrentState(int nState)
    {
        m_state = nState;
    }

    private void SetNoteSpeed(float fspeed)
    {
        fNoteSpeed = fspeed;
    }

    private void SetNotePos(int mPos)
    {
        m_nPos = mPos;
    }



    private void SetAnimation()
    {
        // Types 4 and 7 slide left, and all other types slide right.
        if (mNoteType == 4 || mNoteType == 7)
        {
            sAnimaton = "slide_short_left";
        }
        else
        {
            sAnimaton = "slide_short_right";
        }


        mSlide.animation[sAnimaton].time = 0f;
        // The clip plays at speed 0 so the note shows its first frame until the touch begins.
        mSlide.animation[sAnimaton].speed = 0f;

        // "slide_end" is rewound and set to normal speed, ready for when the hold finishes.
        AnimationState animState = mSlide.animation["slide_end"];
        animState.normalizedTime = 0f;
        animState.speed = 1f;

        mSlide.animation.Play(sAnimaton);
    }

    
    /// <summary>
    /// A forced resolution always scores PERFECT, whatever the touch state, and plays no judge
    /// sound. It finishes the same way as the normal path.
    /// </summary>
    public void NoteExplosion()
    {
        mPlayingAni = "slide_end";
        mSlide.animation.Play(mPlayingAni);
        mState = STATE_END;
        mJudge = SCORE_JUDGE.PERFECT;
        Cs_NoteMgr.JudgeNote(mJudge, m_nPos, true, mNoteType, m_state);
        mNote.gameObject.SetActive(false);
        mParticle.SetActive(false);
    }
}
