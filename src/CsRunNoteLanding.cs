/*
 * Drives the reel-in prompt. While pressed, the reel clip plays backwards at speed 10 and the
 * landing sound repeats every 1.5 s. When released, it plays forward at speed 4. OnEnable resets
 * the clip speed and sets the progress slider to full. StartNoteDraw(float) starts the timers and
 * places the prompt at (320, -180).
 */
using UnityEngine;

public class CsRunNoteLanding : MonoBehaviour
{
	private GameObject mNote;

	private GameObject mProgressBar;

	private CsNoteManager Cs_NoteMgr;

	private UISlider CsProgressBar;

	private bool m_nOnStart;

	private bool m_bReelIn;

	private float m_finTime;

	private float m_foutTime;

	public CsRunNoteLanding()
	{
	}

	private void AnimationReverse(bool bRev)
	{
		if (!bRev)
		{
			this.mNote.animation["reel"].speed = 4f;
			this.m_foutTime = 0f;
		}
		else
		{
			// Zeroing m_finTime lets the next LateUpdate's 1.5 s check pass, once game time is
			// past 1.5 s. Example: a press at 10 s gives sounds at about 10, 11.5 and 13 s while
			// held.
			this.mNote.animation["reel"].speed = -10f;
			this.m_finTime = 0f;
		}
		this.m_bReelIn = bRev;
	}

	public void LateUpdate()
	{
		if (!this.m_nOnStart)
		{
			return;
		}
		if (this.m_bReelIn)
		{
			if (Time.time - this.m_finTime > 1.5f)
			{
				this.Cs_NoteMgr.Fx_PlayLanding();
				this.m_finTime = Time.time;
			}
		}
		else if (Time.time - this.m_foutTime > 1.5f)
		{
			this.m_foutTime = Time.time;
		}
	}

	public void OnEnable()
	{
		this.mNote = Myutility.FindChildrenByPath(base.gameObject, "reel");
		this.mProgressBar = Myutility.FindChildrenByPath(base.gameObject, "1_Progress");
		this.CsProgressBar = this.mProgressBar.GetComponent<UISlider>();
		this.Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		this.mNote.animation["reel"].speed = 4f;
		this.CsProgressBar.sliderValue = 1f;
		this.m_nOnStart = false;
	}

	private void OnPress(bool isDown)
	{
		this.AnimationReverse(isDown);
	}

	private void SetPos()
	{
		base.transform.localPosition = new Vector3(320f, -180f, 0f);
	}

	public void StartNoteDraw(float fAdd)
	{
		this.m_nOnStart = true;
		this.m_finTime = 0f;
		this.m_foutTime = 0f;
		this.SetPos();
	}

	public void StartNoteDraw(Vector3 pos)
	{
	}

	private void Start()
	{
	}
}
