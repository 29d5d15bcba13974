/*
 * A hold note. A press in ready state grades its timing from the note clip and switches to the
 * hold clip at 1.2 times the note speed, but keeps the judgement back. The judgement is sent only
 * when the hold clip finishes while still pressed. Releasing early is a miss. While held, the note
 * manager's HoldVib runs every 0.2 s. Auto fishing starts the hold by itself once the note clip
 * passes 0.83 s, using the judgement the manager picks.
 */
using UnityEngine;

public class CsRunNoteHold : CsRunNoteNormal
{
	private const float HOLDSPEED = 1.2f;

	private bool m_bOnPress;

	private float m_fJudgeTime;

	public CsRunNoteHold()
	{
	}

	protected override void AutoJudge()
	{
		if (!FishingSceneController.Instance.AutoFishing)
		{
			return;
		}
		// Like OnPress, but the judgement comes from the note manager. A result of 0 turns the
		// just-started hold into an immediate miss.
		float item = this.mNote.animation["note"].time;
		if (item > 0.83f)
		{
			this.ChangeAnimationSpeed("hold", this.m_fnoteSpeed * 1.2f);
			this.ChangeAnimation("hold", 1);
			int autoJudge = this.Cs_NoteMgr.GetAutoJudge();
			this.m_nJudge = autoJudge;
			if (autoJudge == 0)
			{
				this.ChangeAnimation("miss", 2);
				this.SendJudge(0);
				SYSMgr_Audio.Instance.StopEffectSound(this.m_instID);
				this.Fx_Play(0);
				return;
			}
			this.Fx_Play(autoJudge);
			PlatformUtil.Vibration(0f);
			this.m_fJudgeTime = Time.time;
			this.Cs_NoteMgr.GenerateEffect(14, base.transform.localPosition);
			// Marks the hold as pressed so LateUpdate completes it when the hold clip ends.
			this.m_bOnPress = true;
		}
	}

	public override void LateUpdate()
	{
		if (!this.m_nOnStart)
		{
			return;
		}
		if (this.mNoteState == 0)
		{
			if (!this.mNote.animation.isPlaying)
			{
				this.ChangeAnimation("miss", 2);
				this.SendJudge(0);
				SYSMgr_Audio.Instance.StopEffectSound(this.m_instID);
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
		else if (this.mNoteState == 1 && this.m_bOnPress)
		{
			if (!this.mNote.animation.isPlaying)
			{
				// The stored judgement is sent only here, after the whole hold.
				this.ChangeAnimation("burst", 2);
				this.SendJudge(this.m_nJudge);
				this.Cs_NoteMgr.Object_Disabled(0, 14);
			}
			// ChangeAnimation set m_fStartTime when the hold began, so this fires every 0.2 s
			// while holding.
			if (Time.time - this.m_fStartTime >= 0.2f)
			{
				this.Cs_NoteMgr.HoldVib();
				this.m_fStartTime = Time.time;
			}
		}
	}

	public int LeftnRightNote()
	{
		if (base.transform.localPosition.x <= 0f)
		{
			return 0;
		}
		return 1;
	}

	public override void NoteExplosion()
	{
		// Only an unjudged note, still at -1 from StartNoteDraw, is forced to 2. A note already
		// pressed keeps its stored judgement.
		if (this.m_nJudge != -1)
		{
			return;
		}
		this.m_nJudge = 2;
		this.ChangeAnimation("burst", 2);
		this.SendJudge(this.m_nJudge);
		this.Cs_NoteMgr.Object_Disabled(0, 14);
	}

	public override void OnPress(bool isDown)
	{
		this.m_bOnPress = isDown;
		if (this.mNoteState == 0 && isDown)
		{
			float time = this.mNote.animation["note"].time;
			this.ChangeAnimationSpeed("hold", this.m_fnoteSpeed * 1.2f);
			this.ChangeAnimation("hold", 1);
			int num = 0;
			// These are the base note's time bands: for example 0.6 s gives 1, but here the result
			// waits for the hold to finish.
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
			this.m_nJudge = num;
			this.Fx_Play(num);
			PlatformUtil.Vibration(0f);
			this.m_fJudgeTime = Time.time;
			this.Cs_NoteMgr.GenerateEffect(14, base.transform.localPosition);
			return;
		}
		// Letting go during the hold is a miss whatever the press timing was.
		if (this.mNoteState == 1 && !isDown)
		{
			this.Fx_Play(0);
			this.Cs_NoteMgr.Object_Disabled(0, 14);
			this.ChangeAnimation("miss", 2);
			this.SendJudge(0);
		}
	}

	protected override void SoundInit()
	{
		this.m_instID = base.gameObject.GetInstanceID();
		// Perfect and good both use the hold-good sound.
		this.m_perfactSound = AudioConstants.GetSoundID(AudioConstants.eNote.HOLD_GOOD);
		this.m_goodSound = AudioConstants.GetSoundID(AudioConstants.eNote.HOLD_GOOD);
		this.m_missSound = AudioConstants.GetSoundID(AudioConstants.eNote.MISS);
		this.m_badSound = AudioConstants.GetSoundID(AudioConstants.eNote.BAD);
	}

	public override void SetAnimation()
	{
		this.mNote.animation["note"].normalizedTime = 0f;
		this.mNote.animation["hold"].normalizedTime = 0f;
		this.mNote.animation["burst"].normalizedTime = 0f;
		this.mNote.animation["miss"].normalizedTime = 0f;
	}
}
