/*
 * Counts up to 3 hits in a 2.5 s window that opens with StartNoteDraw. A hit comes from a click or
 * from a phone jerk read through the accelerometer. Each hit spawns effect 23 and plays the
 * hooking sound. Clicks and jerks share one counter.
 */
using UnityEngine;

public class CsRunJumpGyro : MonoBehaviour
{
	private const int GYRO_FOWAWRD = 1;

	private const int GYRO_BACK = 2;

	private const int STATE_READY = 0;

	private const int STATE_GO = 1;

	private const int MAx = 3;

	private CsNoteManager Cs_NoteMgr;

	private GameObject mPhone;

	private bool m_nOnStart;

	private float m_fStartTime;

	private float m_fGyroTime;

	private Vector2 m_TouchPos;

	private float m_StartAccY;

	private int m_nType;

	private int m_nDmgCount;

	public CsRunJumpGyro()
	{
	}

	private void Start()
	{
	}

	public void OnEnable()
	{
		this.Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;
		this.m_nOnStart = false;
		this.m_nType = 0;
		this.m_nDmgCount = 0;
	}

	private void OnClick()
	{
		this.Judge();
	}

	private void OnDrag(Vector2 delta)
	{
		this.m_TouchPos = delta;
	}

	private void SetAnimation()
	{
		this.mPhone.animation["hookphone"].normalizedTime = 0f;
	}

	public void SetHook()
	{
		this.mPhone = Myutility.FindChildrenByPath(base.gameObject, "Phone");
		this.SetAnimation();
	}

	private void Fx_Play()
	{
		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.HOOKING), base.gameObject.GetInstanceID());
	}

	private void Judge()
	{
		// The cap resets only in OnEnable and StartNoteDraw.
		if (this.m_nDmgCount >= 3)
		{
			return;
		}
		this.m_nDmgCount = this.m_nDmgCount + 1;
		this.Cs_NoteMgr.GenerateEffect(23, Vector3.zero);
		this.Fx_Play();
	}

	public void LateUpdate()
	{
		if (!this.m_nOnStart)
		{
			return;
		}
		if (this.CheckDeviceGyro() == 1)
		{
			this.Judge();
		}
		if (Time.time - this.m_fStartTime > 2.5f)
		{
			base.transform.gameObject.SetActive(false);
		}
	}

	private int CheckDeviceGyro()
	{
		// Each detected jerk starts a 0.2 s cooldown.
		if (Time.time - this.m_fGyroTime < 0.2f)
		{
			return 0;
		}
		float y = -Input.acceleration.y;
		// The baseline follows the lowest value seen, and a rise of more than 0.2 counts as a
		// jerk. Example: baseline -0.9 and reading -0.6 is a rise of 0.3, so it returns 1 and -0.6
		// becomes the new baseline.
		if (y < this.m_StartAccY)
		{
			this.m_StartAccY = y;
		}
		else if (y - this.m_StartAccY > 0.2f)
		{
			this.m_StartAccY = y;
			this.m_fGyroTime = Time.time;
			return 1;
		}
		return 0;
	}

	public void SetNoteType(int nType)
	{
		this.m_nType = nType;
	}

	public void StartNoteDraw()
	{
		this.SetHook();
		this.m_fStartTime = Time.time;
		// Zeroing the last jerk time lets the first jerk register without waiting for the
		// cooldown.
		this.m_fGyroTime = 0f;
		this.mPhone.animation.Play("hookphone");
		this.mPhone.animation["hookphone"].speed = 2f;
		this.m_StartAccY = -Input.acceleration.y;
		this.m_nOnStart = true;
		this.m_nDmgCount = 0;
	}
}
