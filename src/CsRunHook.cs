/*
 * Runs a timed hook check. After StartNoteDraw, each LateUpdate projects the fish's world position
 * into a centred 1280x720 space. It measures the distance to the perfect marker and plays the
 * perfect, good, bad or miss clip for that distance band. Releasing a press, or auto fishing while
 * the good clip plays, turns that distance into a judgement for the note manager and hides the
 * object. If nothing is judged within 5 seconds, it sends judgement 0, or reports a tutorial
 * failure, and hides itself.
 */
using UnityEngine;

public class CsRunHook : MonoBehaviour
{
	private CsNoteManager Cs_NoteMgr;

	public GameObject Fish;

	public Camera mainCamera;

	public Vector3 viewPortPos;

	private GameObject mHook;

	private GameObject mPerfect;

	private bool m_nOnStart;

	private float m_fStartTime;

	private float m_fEndTime;

	private Vector2 m_TouchPos;

	private float m_StartAccY;

	private Vector3 tarPos;

	private float dis;

	private bool bJudge;

	public CsRunHook()
	{
	}

	public void OnEnable()
	{
		// Clearing the flag keeps LateUpdate idle until StartNoteDraw runs.
		this.m_nOnStart = false;
		this.Cs_NoteMgr = FishingSceneController.Instance.o_NoteMgr.GetComponent<CsNoteManager>();
	}

	public void SetHook()
	{
		this.mHook = Myutility.FindChildrenByPath(base.gameObject, "hook_jud");
		this.mPerfect = Myutility.FindChildrenByPath(base.gameObject, "hook_jud/A_Perfect");
		this.SetAnimation();
	}

	private void SetAnimation()
	{
		this.mHook.animation["perfect"].normalizedTime = 0f;
		this.mHook.animation["good"].normalizedTime = 0f;
		this.mHook.animation["bad"].normalizedTime = 0f;
		this.mHook.animation["miss"].normalizedTime = 0f;
	}

	public void LateUpdate()
	{
		if (!this.m_nOnStart)
		{
			return;
		}
		this.JudAnimation();
		this.AutoJudge();
		// Seconds since StartNoteDraw. The timeout only fires while bJudge, which only OnPress
		// sets, is still false.
		float single = Time.time - this.m_fStartTime;
		if (single > 5f && !this.bJudge)
		{
			if (GameMgr.Instance.Tutorial.State != SYSMgr_Tutorial.eTutorialState.DOING)
			{
				this.Cs_NoteMgr.JudgeNote(0, 0, true, 18, 12);
				base.gameObject.SetActive(false);
			}
			else
			{
				GameMgr.Instance.Tutorial.SetFailCheck();
				base.gameObject.SetActive(false);
			}
		}
	}

	public void StartNoteDraw()
	{
		this.SetHook();
		this.m_nOnStart = true;
		this.bJudge = false;
		this.Cs_NoteMgr.FishingSkillController.ActiveSlowNote();
		this.Cs_NoteMgr.FishingSkillController.ActiveFastNote();
		this.Cs_NoteMgr.FishingSkillController.ActiveScare();
		this.m_fStartTime = Time.time;
	}

	private void OnDrag(Vector2 delta)
	{
		this.m_TouchPos = delta;
	}

	private void OnPress(bool isDown)
	{
		if (!isDown)
		{
			this.Judge();
			// Every judging branch of Judge clears m_nOnStart, so bJudge becomes true only when a
			// judgement was really sent. A release in a dead band leaves it false and the timeout
			// still applies.
			this.bJudge = !this.m_nOnStart;
		}
	}

	private void Judge()
	{
		// Bands on the dis computed by JudAnimation are: below 135 gives 2, between 135 and 240
		// gives 1, and between 240 and 335 gives 6. At 335 or more, or at exactly 135 or 240, it
		// returns without judging. Example: dis 200 gives 1 and dis 300 gives 6.
		if ((double)this.dis < 135)
		{
			base.transform.gameObject.SetActive(false);
			this.Cs_NoteMgr.FishingSkillController.ActiveImpact();
			this.Cs_NoteMgr.FishingSkillController.ActiveDoubleEdgeSword();
			this.Cs_NoteMgr.JudgeNote(2, 0, true, 18, 12);
			this.m_nOnStart = false;
		}
		else if ((double)this.dis >= 240 || (double)this.dis <= 135)
		{
			if ((double)this.dis >= 335)
			{
				return;
			}
			else
			{
				if ((double)this.dis <= 240)
				{
					return;
				}
				base.transform.gameObject.SetActive(false);
				this.Cs_NoteMgr.JudgeNote(6, 0, true, 18, 12);
				this.m_nOnStart = false;
			}
		}
		else
		{
			base.transform.gameObject.SetActive(false);
			this.Cs_NoteMgr.JudgeNote(1, 0, true, 18, 12);
			this.m_nOnStart = false;
		}
	}

	public void JudAnimation()
	{
		this.viewPortPos = this.mainCamera.WorldToViewportPoint(this.Fish.transform.position);
		// Viewport coordinates run from 0 to 1, so viewport (0.75, 0.5) becomes (320, 0). That
		// puts the fish in the same space as the marker's local position.
		this.tarPos = new Vector3((this.viewPortPos.x - 0.5f) * 1280, (this.viewPortPos.y - 0.5f) * 720, 0f);
		Vector3 vector3 = this.mPerfect.transform.localPosition;
		this.dis = Vector3.Distance(this.tarPos, vector3);
		// The bands match Judge, so the clip shown previews the judgement a release would give. At
		// exactly 135, 240 or 335 no new clip starts.
		if ((double)this.dis < 135)
		{
			this.mHook.animation.Play("perfect");
		}
		else if ((double)this.dis >= 240 || (double)this.dis <= 135)
		{
			if ((double)this.dis > 335)
			{
				this.mHook.animation.Play("miss");
			}
			else if ((double)this.dis < 335 && (double)this.dis > 240)
			{
				this.mHook.animation.Play("bad");
			}
		}
		else
		{
			this.mHook.animation.Play("good");
		}
	}

	public void AutoJudge()
	{
		if (!FishingSceneController.Instance.AutoFishing)
		{
			return;
		}
		// JudAnimation ran earlier this frame, so the good clip reflects this frame's distance
		// when auto play releases.
		if (this.mHook.animation.IsPlaying("good"))
		{
			this.OnPress(false);
		}
	}
}
