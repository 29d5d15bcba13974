/*
 * Handles one note of a twin pair. A press, or auto play, turns the clip time into a judge and
 * hands it to the note manager's Check_Twin along with the pair number and this note's random
 * signature. Judge only takes effect after Check_TwinNo has matched the pair number and set
 * m_bCheck. SetPos and every submission clear that flag first. Burst and Miss then report the
 * score and play the closing clip in state 2.
 */
using UnityEngine;

public class CsRunNoteTwin : CsRunNoteNormal
{
    private int m_nTwinNo;
    private int m_nSig;
    private bool m_bCheck;
	
	private int m_twinOrder;
    
    
    public CsRunNoteTwin()
    {

    }



    /// <summary>
    /// The good result uses a twin-specific sound, and a BAD sound is also cached.
    /// </summary>
    protected override void SoundInit()
    {
        m_perfactSound = AudioConstants.GetSoundID(AudioConstants.eNote.NORMAL_PERFECT);		
        m_goodSound = AudioConstants.GetSoundID(AudioConstants.eNote.TWIN_GOOD);		
        m_missSound = AudioConstants.GetSoundID(AudioConstants.eNote.MISS);		
        m_badSound = AudioConstants.GetSoundID(AudioConstants.eNote.BAD);
    }



    public override void SetPos()
    {
        transform.localPosition = m_vPattPos;	// 좌표설정
        SetAnimation();
        ChangeAnimationSpeed("note", m_fnoteSpeed);
        ChangeAnimation("note", 0);
        // -1 marks the note as not yet judged; AutoJudge and NoteExplosion both test for it.
        m_nJudge = -1;
        m_bCheck = false;
    }

	
	public override void OnPress(bool isDown)
    {
        if (mNoteState == 0)
        {
            if (isDown)
            {
                float animTime = mNoteAniState.time;
                int judge;
				// The judge comes from the clip time in bands. For example, a time of 0.3 gives 6,
				// a time below JUDGE_PERFECT gives 1, and any later time gives 2.
				if (animTime < 0.5f)// bad 체크 
				{
					judge = 6;
				}
				else if (animTime < JUDGE_PERFECT)
				{
					judge = 1;
				}
				else
				{
					judge = 2;
				}

				m_nJudge = judge;
				m_bCheck = false;
				// The judge is only recorded here; the score and effects wait for the manager to
				// call Judge.
				Cs_NoteMgr.Check_Twin(m_nTwinNo, m_nSig, judge);
            }
        }
    }

    /// <summary>
    /// With auto fishing on, this fires once the clip passes JUDGE_PERFECT, but only while
    /// unjudged. The first note of the pair (order 0) always gets judge 2, and the other takes the
    /// manager's auto judge.
    /// </summary>
    protected override void AutoJudge()
    {
        if (!FishingSceneController.Instance.AutoFishing)
            return;
        if (m_nJudge != -1)
            return;
        float animTime = mNoteAniState.time;
        if (animTime > JUDGE_PERFECT)
        {
			int judge;
			if(m_twinOrder == 0){
				judge = 2;
			}else
            	judge = Cs_NoteMgr.GetAutoJudge();

            m_nJudge = judge;
            m_bCheck = false;
            Cs_NoteMgr.Check_Twin(m_nTwinNo, m_nSig, judge);
        }
    }
	
	public void SetTwinOrder(int order){
		m_twinOrder = order;
	}



    public void SetTwinNo(int nNo)
    {
        m_nTwinNo = nNo;
        // Random.Range with ints excludes the upper bound, so the signature lies between 1 and
        // 99999998.
        m_nSig = Random.Range(1, 99999999);
    }
    
    
    
    public void Check_TwinNo(int nNo)
    {
        if (m_nTwinNo == nNo)
            m_bCheck = true;
    }
    
    
    
    /// <summary>
    /// Calls that arrive before Check_TwinNo has matched this note are ignored. A MISS judge goes
    /// to Miss, and any other value goes to Burst.
    /// </summary>
    public void Judge(int Judge)
    {
        if (m_bCheck == true)
        {
            m_nJudge = Judge;
            Fx_Play(Judge);
            if (Judge == SCORE_JUDGE.MISS)
            {
                Miss();
            }
            else
            {
                Burst();
            }
        }
    }
    
    
    
    public void Burst()
    {
        // Reports the judge stored by Judge, then plays "burst" in state 2.
        SendJudge(m_nJudge);
        ChangeAnimation("burst", 2);
    }



    public void Miss()
    {
        SendJudge(0);
        ChangeAnimation("miss", 2);
    }



    public override void NoteExplosion()
    {
        if (m_nJudge != -1)
            return;
        // A forced resolution submits judge 2 through the same manager call a press would use.
        m_nJudge = 2;
        m_bCheck = false;
        Cs_NoteMgr.Check_Twin(m_nTwinNo, m_nSig, m_nJudge);
    }



    private void Update()
    {

        // While A is held, a press is simulated every frame; OnPress only acts while the note is
        // in state 0.
        if (Input.GetKey(KeyCode.A))
        {
            OnPress(true);
        }
    }
}
