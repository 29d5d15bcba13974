/*
 * A drag-judged arrow note. StartNoteDraw places it, plays the appear sound and rewinds its
 * animations. LateUpdate then checks it each frame while it is in the ready state. A release
 * through OnPress, after OnDrag has recorded a delta past 2 units in the direction tied to the
 * note type, reports judge 2 to the note manager and hides the note. If judgeTime passes first, it
 * reports judge 0. SetNoteType and SetCurrentState must be called before StartNoteDraw. In
 * auto-fishing mode, AutoJudge fakes the drag and release.
 */
using UnityEngine;

public class CsRunArrow : MonoBehaviour
{	
	#region 상수
	public const int NOTE_READY	= 0;
	public const int NOTE_JUDGE	= 2;
	private const float AUTOJUDGETIME = 1.0f;
	#endregion

	#region 멤버
	/// <summary>
	/// Last drag delta from OnDrag, tested by OnPress. OnEnable zeroes it so a pooled note does not
	/// carry a drag over from its previous use.
	/// </summary>
	private Vector2 m_vTouch;
	private bool m_nOnStart;
	/// <summary>
	/// Both timeouts are measured from this Time.time stamp. Setting Time.timeScale to 0 (as the
	/// auto-fishing popup does) therefore also stops them.
	/// </summary>
	private float m_fStartTime;
	
	private CsNoteManager Cs_NoteMgr;

	/// <summary>
	/// Seconds after start before a miss (judgeTime) and before the simulated drag (autoJudgeTime).
	/// SetCurrentState sets both.
	/// </summary>
	float judgeTime;
	float autoJudgeTime;

	int mNoteType;
	
	int mNoteState;
	
	Animation mAni;

    protected int m_sound;
    protected int m_instID;

	/// <summary>
	/// Value 1 selects the shorter time windows and lets CheckState hide the note. It is also
	/// passed to every JudgeNote call.
	/// </summary>
	private int m_state;
	
	protected readonly string READYANI = "note";
	protected readonly string BURSTANI = "burst";
	protected readonly string MISSANI = "miss";

    private void Start()
    {
    }
	#endregion
	#region 설정

    public void OnEnable()
    {
        // Every PlaySound call from this note passes this instance ID.
        m_instID = gameObject.GetInstanceID();
        SoundInit();

		m_nOnStart 		= false;
		m_vTouch		= Vector2.zero;
		// The manager is fetched again on each enable, so FishingSceneController.Instance must
		// exist whenever the note is activated.
		Cs_NoteMgr		= FishingSceneController.Instance.Cs_NoteMgr;
	}

    protected void SoundInit()
    {
    }

    #endregion

	#region 연출
	
	private void SetAnimation()
	{
		// The Animation on child "note" is looked up once and cached. It must hold both the "note"
		// and "miss" states, or the indexer below returns null.
		if ( mAni == null ) mAni = Myutility.FindChildrenByPath<Animation>(gameObject, READYANI);
		
		// Rewinding both clips makes a reused note start from the first frame.
		mAni[READYANI].normalizedTime = 0;
		mAni[MISSANI].normalizedTime = 0;
	}
	
	private void ChangeAnimation(string sAni, int nState)
	{
		mNoteState = nState;
		
		// Burst and miss hide the note at once. Ready only records mNoteState, which is what lets
		// LateUpdate start timing.
		if ( string.Equals(sAni, BURSTANI) || string.Equals(sAni, MISSANI) )
		{
			gameObject.SetActive(false);
		}
		else if ( string.Equals(sAni, READYANI) )
		{
			
		}
		
	}

	protected void Fx_Play( int judge )
	{
        // -1 plays the appear sound. Any other value plays a swing sound by type: 35 and 36 map to
        // LEFT_SWING, and 37 and every other type map to UP_SWING.
        if(judge == -1)
        {
            m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.SWING_APEAR);
            SYSMgr_Audio.Instance.PlaySound(m_sound, m_instID);
            return;
        }

        if(mNoteType == 35)
        {
            m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.LEFT_SWING);
        }
        else if(mNoteType == 36)
        {
            m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.LEFT_SWING);
        }
        else if(mNoteType == 37)
        {
            m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.UP_SWING);
        }
        else
        {
            m_sound = AudioConstants.GetSoundID(AudioConstants.eNote.UP_SWING);
        }

        SYSMgr_Audio.Instance.PlaySound(m_sound, m_instID);
	}

	#endregion
	
	#region MonoBehaviour Callback
	
	public void LateUpdate()
	{
		// Idle until StartNoteDraw, since OnEnable clears this flag.
		if(	m_nOnStart == false) return;
		if (mNoteState == NOTE_READY)
		{
			// CheckState may deactivate the object, but the rest of this frame still runs.
			CheckState();
			AutoJudge();
			
			// Example: with state 0 and judgeTime 2.0, if no valid release has come by 2 seconds
			// after start, the note reports judge 0 and takes the miss path.
			float fTime = Time.time - m_fStartTime;

			if (fTime >= judgeTime)
			{
				Cs_NoteMgr.JudgeNote(0, 0, false, mNoteType, m_state);//0은 판정 없음.
				ChangeAnimation(MISSANI, NOTE_JUDGE);
			}
		}
		else
		{
			// Outside the ready state, the note waits for its animation to finish and then hides.
			if (mAni.isPlaying == false)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	private void AutoJudge()
	{
		if (FishingSceneController.Instance.AutoFishing == false)
		{
			return;
		}
		
		// With m_state 1, the fake drag fires at 0.5 s, ahead of the 0.8 s miss. Otherwise it
		// fires at 1.0 s, ahead of 2.0 s.
		float fTime = Time.time - m_fStartTime;
		
		//드래그 할 만한 시간이 되었다면 실행 한다.
		if (fTime >= autoJudgeTime)
		{
			// Each delta below (±10) passes OnPress's 2-unit threshold for its type, so the fake
			// release scores a hit.
			Vector2 v2 = Vector2.zero;
			
			if (mNoteType == 35)
			{
				v2 = new Vector2(-10, 0);
			}
			else if (mNoteType == 36)
			{
				v2 = new Vector2(10, 0);
			}
			else if (mNoteType == 37)
			{
				v2 = new Vector2(0, 10);
			}
			else
			{
				v2 = new Vector2(0, -10);
			}
			
			OnDrag(v2);//드래그
			OnPress(false);
		}
	}
	
	private void CheckState()
	{
		// A state-1 note hides without any judgment once the manager's CurrState is back at 0.
		if (m_state == 1
			&& Cs_NoteMgr.CurrState == 0)
		{
			gameObject.SetActive(false);
		}
	}
	#endregion
	#region 사용자 조작
	
	public void StartNoteDraw(Vector3 pos)
	{
		m_fStartTime 	= Time.time;
		
		m_nOnStart = true;
		
		transform.localPosition = pos;
		
		Fx_Play(-1);//등장 사운드
		
		SetAnimation();
		ChangeAnimation(READYANI, NOTE_READY);
	}
	
	public void SetNoteType( int nNote)
	{
		mNoteType = nNote;
	}
	
	
	/// <summary>
	/// State 1 gives 0.5 s to the auto drag and 0.8 s to the miss. Any other state gives 1.0 s and
	/// 2.0 s.
	/// </summary>
	public void SetCurrentState(int nState)
	{
		m_state = nState;
		
		if (m_state == 1)
		{
			autoJudgeTime = 0.5f;
			judgeTime = 0.8f;
		}
		else
		{
			autoJudgeTime = 1.0f;
			judgeTime = 2.0f;
		}
	}
	
	/// <summary>
	/// UI Event를 받아 처리하여, Note의 상태에 따라 처리한다.
	/// </summary>
	/// <param name="isDown"></param>
	public void OnPress(bool isDown)
	{
		// Only a release is judged. A release with too small a delta does nothing, and the note
		// stays live until its timeout.
		if (isDown == false)
		{
			if(	mNoteType == 35 )
			{
				// 최소 이동범위만큼 이동해야 판정된다.
				if ( m_vTouch.x < -2 )
				{
					Cs_NoteMgr.JudgeNote(2, 0, false, mNoteType, m_state);//판정, 노트위치(이펙트) 등록.
					
					Fx_Play(0);
					
					ChangeAnimation(BURSTANI, NOTE_JUDGE);
				}
			}
			else if(	mNoteType == 36 )
			{
				// 최소 이동범위만큼 이동해야 판정된다.
				if ( m_vTouch.x > 2 )
				{
					Cs_NoteMgr.JudgeNote(2, 0, false, mNoteType, m_state);//판정, 노트위치(이펙트) 등록.
					
					Fx_Play(0);
					
					ChangeAnimation(BURSTANI, NOTE_JUDGE);
				}
			}
			else if(	mNoteType == 37 )
			{
				// 최소 이동범위만큼 이동해야 판정된다.
				if ( m_vTouch.y > 2 )
				{
					Cs_NoteMgr.JudgeNote(2, 0, false, mNoteType, m_state);//판정, 노트위치(이펙트) 등록.
					
					Fx_Play(0);
					
					ChangeAnimation(BURSTANI, NOTE_JUDGE);
				}
			}
			else
			{
				// 최소 이동범위만큼 이동해야 판정된다.
				if (m_vTouch.y < -2)
				{
					Cs_NoteMgr.JudgeNote(2, 0, false, mNoteType, m_state);//판정, 노트위치(이펙트) 등록.
					
					Fx_Play(0);
					
					ChangeAnimation(BURSTANI, NOTE_JUDGE);
				}
			}
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
		// Overwrites rather than adds, so OnPress sees only the most recent delta.
		m_vTouch = delta;
	}

	#endregion
}
