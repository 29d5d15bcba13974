/*
 * Drives a single timed touch note. OnEnable caches the note child, note manager and cameras, and
 * leaves the note stopped (state -1). StartNote rewinds the clips and plays "note" at the speed
 * set earlier by SetNoteSpeed. Update then moves the note from ready to hold or end. A press
 * grades the note by how far the "note" clip has played, and AutoJudge can produce the grade
 * instead. The resulting grade is kept in m_nJudge.
 */
using UnityEngine;

public class CSRunSiideTouch : MonoBehaviour
{
	/// <summary>
	/// Thresholds on the "note" clip time in OnPress: below 0.50 grades 6, below 0.83 grades 1, and
	/// 0.83 or later grades 2.
	/// </summary>
	public const float JUDGE_GOOD				= 0.50f;
	public const float JUDGE_PERFECT			= 0.83f;

	
	private const int	NOTE_READY				= 0;	
	private const int	NOTE_HOLD				= 1;
	private const int	NOTE_END				= 2;
	
	
	private const float ADJUST_TIME				= 0.40f;
	/// <summary>
	/// Seconds a held note may stay released before Update ends it.
	/// </summary>
	private const float GRACE_TIME				= 0.1f;	

	/// <summary>
	/// Update does nothing until StartNote sets this.
	/// </summary>
	private bool			mOnStart;	

	private GameObject		mNote;
	
	private CsNoteManager	Cs_NoteMgr;	
	private Camera			mUICamera;
	private Camera			mCamera;
	
	private int				mNoteState;	// -1: stop 0:start, 1:hold, 2:end



	private float			m_fJudgeTime;	
	private float			m_fnoteSpeed;	
	private Vector2			m_fJudgePos;	

	private int				mNoteType;

	private bool			mPress;			

	/// <summary>
	/// Grade from the last press or auto judge: 6, 1 or 2 from a press, or whatever GetAutoJudge
	/// returned.
	/// </summary>
	public int				m_nJudge;		

	private AnimationState	mNoteAniState;

	/// <summary>
	/// Set when a held note is released and cleared when it is pressed again; only while it is set
	/// does _lostTime grow.
	/// </summary>
	private bool			_isLost;

	private float			_lostTime;




	void Start() 	
	{
				
	}


	void OnEnable() 
	{
		mNote = Myutility.FindChildrenByPath(gameObject, "note");
		
		Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		mUICamera = FishingSceneController.Instance.cameras[1];;
		mCamera = FishingSceneController.Instance.cameras[0];;
		mOnStart = false;
		
		// -1 keeps the note out of every state branch in Update and OnPress until ChangeAnimation
		// sets a real state.
		mNoteState = -1;
		mNoteType = 0;
				
		// Cached so that AutoJudge and OnPress can read the clip time without looking it up each
		// frame.
		mNoteAniState = mNote.animation["note"];
	}
	
	/// <summary>
	/// Rewinds all three clips so that a reused note starts from its first frame.
	/// </summary>
	void SetAnimation()
	{
		mNote.animation["note"].normalizedTime = 0;
		mNote.animation["burst"].normalizedTime = 0;
		mNote.animation["miss"].normalizedTime = 0;
	}



	public void StartNote()
	{
		mOnStart = true;
		mPress = false;
		_isLost = false;
		_lostTime = 0f;
		
		SetAnimation();
		// The speed must be set before ChangeAnimation plays the clip; SetNoteSpeed has to be
		// called before StartNote.
		ChangeAnimationSpeed("note", m_fnoteSpeed);
		ChangeAnimation("note", NOTE_READY);
	}

	public void ChangeAnimationSpeed(string sAni, float fTension)
	{		
		mNote.animation[ sAni ].speed		= fTension;
	}
	
	void ChangeAnimation(string sAni, int nState)
	{
		// For "burst" the note object is hidden instead of played, and mNoteState stays unchanged.
		if (sAni == "burst")
		{
			gameObject.transform.gameObject.SetActive(false);
			return;
		}
		
		AnimationClip clip		= mNote.animation.GetClip( sAni );
	
		// 기본 설정 
		mNoteState				= nState;

		// 에니메이션 변경 
		mNote.animation.Play( sAni );
	}

	public void SetNoteSpeed(float fspeed)
	{
		m_fnoteSpeed = fspeed;
	}
	

	void Update()
	{
		if (mOnStart == false)	return;
		 
		if (mNoteState == NOTE_READY)
		{
			
			// When the ready clip finishes with no press, the note ends. AutoJudge still runs once
			// in that same frame.
			if (mNote.animation.isPlaying == false)
				mNoteState = NOTE_END;
		
			AutoJudge();
		}

		if (mNoteState == NOTE_HOLD)
		{
			// The check runs before the increment, so the note ends on the first frame after more
			// than 0.1 s has built up. For example, with 0.04 s frames the total passes 0.1 s on
			// the third frame and the note ends on the fourth.
			if (_lostTime > GRACE_TIME) {
				_isLost = false;
				mNoteState = NOTE_END;
			} 

			if(_isLost)
				_lostTime += Time.deltaTime;					
		}		
	}

	void AutoJudge()
	{
		if(FishingSceneController.Instance.AutoFishing == false)
			return;

		float btime = mNoteAniState.time;
		// Under auto fishing, nothing happens until the clip passes the 0.83 perfect mark. The
		// manager then supplies the grade. A grade of 0 is treated as a release, so the grace
		// timer ends the note.
		if(btime > JUDGE_PERFECT)
		{
			int judge = 0;
			judge = Cs_NoteMgr.GetAutoJudge();

			m_nJudge = judge;

			if(judge == 0)
			{
				mNoteState = NOTE_HOLD;
				OnPress(false);
			}
			else
			{
				mNoteState = NOTE_HOLD;
				mPress = true;
			}
		}

	}

	/// <summary>
	/// Grading happens only on a press-down while the note is ready. For example, a press at clip
	/// time 0.6 grades 1, and the note then moves to hold.
	/// </summary>
	void OnPress(bool isDown)
	{
		
		//------------------------------------------------------------------
		// 누르지 않았으면 판정한다;
		if(mNoteState == NOTE_READY && isDown)
		{
			float btime = mNoteAniState.time;
			int judge = 0;
			if (btime < JUDGE_GOOD)	judge = 6;
			else if (btime < JUDGE_PERFECT)	judge = 1;
			else	judge = 2;

			m_nJudge = judge;
			mNoteState = NOTE_HOLD;
			
		}		
		
		
		// 풀림의 상태가 다시 눌러 졌다 
		if (mNoteState == NOTE_HOLD && isDown && _isLost)	
		{
			_isLost = false;
			_lostTime = 0f;
		}
		
		// 한번 이라도 풀렸다.
		if (mNoteState == NOTE_HOLD && isDown == false)		
		{
			_isLost = true;
		}

		// The state checks above read the old mPress value, so it is updated last.
		mPress = isDown;
	}


	// collider에서 호출되는 함수 
	public int GetState()	{ return mNoteState; }



	public void SetNoteType(int nNote)
	{
		mNoteType = nNote;
	}
	
	

}
