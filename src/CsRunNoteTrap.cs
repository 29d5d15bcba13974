/*
 * Drives a note built on CsRunNoteNormal that plays its "note" clip and is resolved in one of two
 * ways. If the note is left alone until the clip stops, LateUpdate plays "miss" and sends judge 0
 * with its sound. If it is pressed while still in state 0, OnPress sends judge 1 and hides the
 * object at once through the "burst" case of ChangeAnimation. SetPos must run first to place the
 * note and start the clip, and LateUpdate does nothing until the inherited m_nOnStart flag is set.
 */
using UnityEngine;


public class CsRunNoteTrap : CsRunNoteNormal
{
    public CsRunNoteTrap()
    {
    }


    /// <summary>
    /// Caches sound IDs so Fx_Play can pick one by judge; this note reuses the normal-note perfect
    /// and good sounds.
    /// </summary>
    protected virtual void SoundInit()
    {
        m_perfactSound = AudioConstants.GetSoundID(AudioConstants.eNote.NORMAL_PERFECT);
        m_goodSound = AudioConstants.GetSoundID(AudioConstants.eNote.NORMAL_GOOD);
        m_missSound = AudioConstants.GetSoundID(AudioConstants.eNote.MISS);
    }


    /// <summary>
    /// Plays the cached sound that matches the judge, keyed to m_instID; a value matching none of
    /// PERFECT, GOOD or MISS plays nothing, since there is no BAD branch here.
    /// </summary>
    protected void Fx_Play(int judge)
    {
        if (judge == SCORE_JUDGE.PERFECT)
        {
            SYSMgr_Audio.Instance.PlaySound(m_perfactSound, m_instID);
            return;
        }
        if (judge == SCORE_JUDGE.GOOD)
        {
            SYSMgr_Audio.Instance.PlaySound(m_goodSound, m_instID);
            return;
        }
        if (judge == SCORE_JUDGE.MISS)
        {
            SYSMgr_Audio.Instance.PlaySound(m_missSound, m_instID);
            return;
        }
    }


    /// <summary>
    /// Rewinds both clips so a reused note starts from the first frame.
    /// </summary>
    public override void SetAnimation()
    {
        mNote.animation["note"].normalizedTime = 0f;
        mNote.animation["miss"].normalizedTime = 0f;
    }


    public override void LateUpdate()
    {
        if (!m_nOnStart)
            return;
        // State 0 means the note is still live; the untouched case is detected by the "note" clip
        // having stopped.
        if (mNoteState == 0)
        {
            if (!mNote.animation.isPlaying)
            {
                // Moving to state 2 here is what keeps the miss from being sent again on the next
                // frame.
                ChangeAnimation("miss", 2);
                SendJudge(0, false);
                Fx_Play(0);
            }
            AutoJudge();
        }
        else if (mNoteState == 2)
        {
            // State 2 is entered only through the "miss" clip here, so the object hides once that
            // clip finishes.
            if (!mNote.animation.isPlaying)
                gameObject.SetActive(false);
        }
    }



    protected override void AutoJudge()
    {
        return;
    }



    /// <summary>
    /// Order matters: clips are rewound, the speed is applied, then "note" is played in state 0 so
    /// OnPress and LateUpdate treat the note as live.
    /// </summary>
    public override void SetPos()
    {
        transform.localPosition = m_vPattPos;	// 좌표설정
        SetAnimation();
        ChangeAnimationSpeed("note", m_fnoteSpeed);
        ChangeAnimation("note", 0);
    }



    public override void ChangeAnimation(string sAni, int nState)
    {
        // "burst" has no clip of its own: the object is simply deactivated, and the state and
        // timers are left unchanged.
        if (sAni == "burst")
        {
            gameObject.SetActive(false);
            return;
        }
        AnimationState animState = mNote.animation[sAni];
        if (sAni == "note")
        {
            // Both branches use the clip length as the end time; the start time is stamped now, so
            // the two together span one pass of the clip.
            m_fEndTime = animState.length;
        }
        else
            m_fEndTime = animState.length;

        m_fStartTime = Time.time;
        mNoteState = nState;
        mNote.animation.Play(sAni);
    }
    
	public override void OnPress(bool isDown)
	{
		// Only a press-down while live counts, and it always scores judge 1; the object is then
		// hidden, so the miss path cannot also fire.
		if (mNoteState == 0)
		{
			if (isDown)
			{
				float animTime = mNoteAniState.time;
				int judge = 1;
				SendJudge(judge, false);
				Fx_Play(judge);
				
				ChangeAnimation("burst", 2);
			}
		}
	}



    /// <summary>
    /// Dragging has no effect on this note.
    /// </summary>
    public override void OnDrag(Vector2 delta)
    {
    }



    public override void NoteExplosion()
    {
        // A note that already holds a judge (anything but -1) is left as it is; otherwise it is
        // resolved as a miss, exactly as in the timeout path.
        if (m_nJudge != -1)
            return;
        ChangeAnimation("miss", 2);
        SendJudge(0, false);
        Fx_Play(0);
    }
}
