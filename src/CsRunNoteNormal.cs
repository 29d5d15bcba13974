/*
 * The base tap note with a small state machine. After enabling, callers set the speed, type, slot
 * and state, then StartNoteDraw plays the ready clip. A press grades how far that clip has played,
 * reports the judgement to the note manager with the slot, type and state, and plays its sound.
 * The note then disappears. A clip that ends untouched is a miss. Auto fishing and NoteExplosion
 * decide for the player, and subclasses change the states and clips.
 */
using UnityEngine;

public class CsRunNoteNormal : MonoBehaviour
{
	/// <summary>
	/// Values of mNoteState are 0 waiting for a tap, 1 holding, 2 judged and finishing, and 3 the
	/// keep state read by CsRunNoteDouble.
	/// </summary>
	public const int NOTE_READY = 0;

	public const int NOTE_HOLD = 1;

	public const int NOTE_JUDGE = 2;

	public const int NOTE_KEEP = 3;

	/// <summary>
	/// Limits in seconds of the note clip's time: below 0.5 is bad, below 0.83 good, otherwise
	/// perfect.
	/// </summary>
	public const float JUDGE_GOOD = 0.5f;

	public const float JUDGE_PERFECT = 0.83f;

	public const float NOTE_SPEED = 1.2f;

	public int mNoteState;

	public GameObject mNote;

	public Vector3 m_vNotePos;

	public Vector3 m_vViewPortPos;

	public Vector3 m_vTarPos;

	public Vector3 m_vPattPos;

	public float m_fStartTime;

	public float m_fEndTime;

	public int m_nType;

	protected CsNoteManager Cs_NoteMgr;

	public bool m_nOnStart;

	public float m_fnoteSpeed;

	public float m_fAnimationSpeed;

	private bool bInit;

	protected int m_nPos;

	/// <summary>
	/// Stays -1 from StartNoteDraw until a judgement is stored, which is how NoteExplosion avoids
	/// judging twice.
	/// </summary>
	protected int m_nJudge;

	public bool m_isCoin;

	/// <summary>
	/// The ready clip's state is cached in OnEnable so OnPress and AutoJudge can read its time.
	/// </summary>
	protected AnimationState mNoteAniState;

	protected int m_perfactSound;

	protected int m_goodSound;

	protected int m_badSound;

	protected int m_missSound;

	protected int m_instID;

	/// <summary>
	/// Passed to JudgeNote. At 10, auto play judges 1 instead of asking the manager.
	/// </summary>
	private int m_state;

	protected readonly string READYANI = "note";

	protected readonly string BURSTANI = "burst";

	protected readonly string MISSANI = "miss";

	public CsRunNoteNormal()
	{
	}

	public virtual void ChangeAnimation(string sAni, int nState)
	{
		// The burst clip never plays. The object is deactivated at once and mNoteState and the
		// timing fields are left as they were.
		if (sAni == this.BURSTANI)
		{
			base.transform.gameObject.SetActive(false);
			return;
		}
		AnimationState item = this.mNote.animation[sAni];
		if (sAni != this.READYANI)
		{
			this.m_fEndTime = item.length;
		}
		else
		{
			this.m_fEndTime = item.length;
		}
		this.m_fStartTime = Time.time;
		this.mNoteState = nState;
		this.mNote.animation.Play(sAni);
	}

	public void ChangeAnimationSpeed(string sAni, float fTension)
	{
		this.mNote.animation[sAni].speed = fTension;
	}

	protected void Fx_Play(int judge)
	{
		// Judgements 2, 1, 0 and 6 choose the perfect, good, miss and bad sounds, and any other
		// value plays nothing.
		if (judge == 2)
		{
			SYSMgr_Audio.Instance.PlaySound(this.m_perfactSound, this.m_instID);
			return;
		}
		if (judge == 1)
		{
			SYSMgr_Audio.Instance.PlaySound(this.m_goodSound, this.m_instID);
			return;
		}
		if (judge == 0)
		{
			SYSMgr_Audio.Instance.PlaySound(this.m_missSound, this.m_instID);
			return;
		}
		if (judge == 6)
		{
			SYSMgr_Audio.Instance.PlaySound(this.m_badSound, this.m_instID);
		}
	}

	public void Init()
	{
		// Runs once, from the first OnEnable. m_instID tags the sounds this note plays.
		this.Cs_NoteMgr = FishingSceneController.Instance.o_NoteMgr.GetComponent<CsNoteManager>();
		this.mNote = Myutility.FindChildrenByPath<Transform>(base.gameObject, "note").gameObject;
		this.bInit = true;
		this.m_instID = base.gameObject.GetInstanceID();
		this.SoundInit();
	}

	public virtual void LateUpdate()
	{
		if (!this.m_nOnStart)
		{
			return;
		}
		if (this.mNoteState == 0)
		{
			// A ready note whose clip ends untapped becomes a miss.
			if (!this.mNote.animation.isPlaying)
			{
				this.ChangeAnimation(this.MISSANI, 2);
				this.SendJudge(0);
				this.Fx_Play(0);
			}
			this.AutoJudge();
			return;
		}
		if (this.mNoteState == 2)
		{
			if (!this.mNote.animation.isPlaying)
			{
				base.transform.gameObject.SetActive(false);
			}
		}
	}

	protected virtual void AutoJudge()
	{
		if (!FishingSceneController.Instance.AutoFishing)
		{
			return;
		}
		float item = this.mNoteAniState.time;
		if (item > 0.83f)
		{
			// The choice happens on the first frame past 0.83 s. A nonzero result bursts the note,
			// so it runs only once.
			int num = (this.m_state != 10 ? this.Cs_NoteMgr.GetAutoJudge() : 1);
			if (num == 0)
			{
				this.ChangeAnimation(this.MISSANI, 2);
				this.SendJudge(0);
				this.Fx_Play(0);
			}
			else
			{
				this.SendJudge(num);
				this.Fx_Play(num);
				this.ChangeAnimation(this.BURSTANI, 2);
			}
		}
	}

	public void StartNoteDraw(Vector3 pos)
	{
		this.m_nOnStart = true;
		this.m_fEndTime = 0f;
		this.m_fStartTime = 0f;
		this.m_nJudge = -1;
		this.m_vPattPos = pos;
		this.SetPos();
	}

	public void SendJudge(int nJudge)
	{
		this.m_nJudge = nJudge;
		this.Cs_NoteMgr.JudgeNote(nJudge, this.m_nPos, true, this.m_nType, this.m_state);
	}

	public void SendJudge(int nJudge, bool bshow)
	{
		this.m_nJudge = nJudge;
		this.Cs_NoteMgr.JudgeNote(nJudge, this.m_nPos, bshow, this.m_nType, this.m_state);
	}

	public void OnEnable()
	{
		if (!this.bInit)
		{
			this.Init();
		}
		// OnEnable resets the type and note speed to 0. SetNoteType and SetNoteSpeed must
		// therefore come after enabling and before StartNoteDraw, or the ready clip is set to
		// speed 0.
		this.mNoteAniState = this.mNote.animation[this.READYANI];
		this.m_nOnStart = false;
		this.m_nType = 0;
		this.m_fAnimationSpeed = 1.2f;
		this.m_fnoteSpeed = 0f;
	}

	public virtual void OnDrag(Vector2 delta)
	{
	}

	public virtual void OnPress(bool isDown)
	{
		if (this.mNoteState == 0 && isDown)
		{
			// The time is clip playback in seconds, so a higher note speed reaches each band
			// sooner. Example: 0.6 s gives 1, and 0.9 s gives 2.
			float time = this.mNoteAniState.time;
			int num = 0;
			if (time < 0.5f)
			{
				num = 6;
			}
			else if (time < 0.83f)
			{
				num = 1;
			}
			else
			{
				num = 2;
			}
			this.SendJudge(num);
			this.Fx_Play(num);
			this.ChangeAnimation(this.BURSTANI, 2);
		}
	}

	public virtual void NoteExplosion()
	{
		if (this.m_nJudge != -1)
		{
			return;
		}
		// Forces a perfect on a note not yet judged.
		this.SendJudge(2);
		this.ChangeAnimation(this.BURSTANI, 2);
	}

	public virtual void SetAnimation()
	{
		this.mNote.animation[this.READYANI].normalizedTime = 0f;
		this.mNote.animation[this.MISSANI].normalizedTime = 0f;
	}

	public void SetCurrentState(int nState)
	{
		this.m_state = nState;
	}

	public void SetNotePos(int mPos)
	{
		this.m_nPos = mPos;
	}

	public virtual void SetPos()
	{
		// Rewinds the clips, applies the note speed, then starts the ready clip in state 0.
		base.transform.localPosition = this.m_vPattPos;
		this.SetAnimation();
		this.ChangeAnimationSpeed(this.READYANI, this.m_fnoteSpeed);
		this.ChangeAnimation(this.READYANI, 0);
	}

	public void SetNoteSpeed(float fspeed)
	{
		this.m_fnoteSpeed = fspeed;
	}

	public void SetNoteType(int nType)
	{
		this.m_nType = nType;
	}

	protected virtual void SoundInit()
	{
		// Coin notes use the coin sound for every judgement except a miss.
		if (!this.m_isCoin)
		{
			this.m_perfactSound = AudioConstants.GetSoundID(AudioConstants.eNote.NORMAL_PERFECT);
			this.m_goodSound = AudioConstants.GetSoundID(AudioConstants.eNote.NORMAL_GOOD);
			this.m_missSound = AudioConstants.GetSoundID(AudioConstants.eNote.MISS);
			this.m_badSound = AudioConstants.GetSoundID(AudioConstants.eNote.BAD);
			return;
		}
		this.m_perfactSound = AudioConstants.GetSoundID(AudioConstants.eEffect.GET_COIN);
		this.m_goodSound = AudioConstants.GetSoundID(AudioConstants.eEffect.GET_COIN);
		this.m_missSound = AudioConstants.GetSoundID(AudioConstants.eNote.MISS);
		this.m_badSound = AudioConstants.GetSoundID(AudioConstants.eEffect.GET_COIN);
	}

	private void Start()
	{
	}
}
