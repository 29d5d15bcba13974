/*
 * Draws the line tension bar from the note manager's CurrPowerReel. A warning marker is placed at
 * x = 400 × WarningIndicateRate. While the bar's fraction is at or above that rate, the warning
 * and alert objects are shown and the broken-line loop sound is unmuted; below it they are hidden
 * and the sound is muted. The sound starts silent on enable and is stopped on disable.
 */
using UnityEngine;

/// <summary>
/// 물고기,플레이어,puzzle(100%) 텐션바 Controller
/// </summary>
public class CsUiTensionbar : MonoBehaviour
{

	private float			mPower;
	private UISlider		mPowerBar;
	
	private CsNoteManager	Cs_NoteMgr;

	private GameObject	mWarn;
	private float m_warningIndicateValue;

	public Transform 	m_transWarningIndicate	;
	public Transform 	m_transWarningAlertIndicate	;

	public GameObject[] mAlert;

	/// <summary>
	/// Tracks whether the loop sound is at full volume, so the volume is written only when crossing
	/// the warning threshold.
	/// </summary>
	private bool mAudio ;
	private AudioSource m_audio;
	
	void Start() 	
	{
	}
	
	void OnEnable() 
	{
		Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;

		// With no note manager, enabling stops here, and the bar and sound are never set up.
		if(Cs_NoteMgr == null) return;
		
		mWarn = Myutility.FindChildrenByPath<Transform>(gameObject, "Tension").gameObject;
		mWarn.SetActive(false);
		
		mPowerBar = Myutility.FindChildrenByPath<UISlider>(gameObject, "Progress Bar");
		
		mPowerBar.sliderValue = 0;
		for(int i = 0; i < mAlert.Length; i++)
		{
			mAlert[i].SetActive(false);
		}
		
		mPower = 0;
		mAudio = false;
		float MaxPower = 100;
		mPowerBar.sliderValue = 1.0f / MaxPower * mPower;

		m_audio = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.BROKEN_LINE), gameObject.GetInstanceID());
		m_audio.volume = 0;
		m_audio.Play();

		UpdateWarningIndicate();
	}

	void OnDisable()
	{
		if(m_audio != null)
		{
			m_audio.volume = 0;
			m_audio.Stop();
			m_audio = null;
			SYSMgr_Audio.Instance.StopEffectSound(gameObject.GetInstanceID());
		}
	}

	void UpdateWarningIndicate()
	{
		float warningIndicateValue = Cs_NoteMgr.WarningIndicateRate;
		// Unchanged rates are skipped; the marker moves only when the rate changes.
		if (warningIndicateValue == m_warningIndicateValue) {
			return;
		}
		m_warningIndicateValue = warningIndicateValue;
		
		Vector3 positionIndicate = m_transWarningIndicate.localPosition;
		positionIndicate.x = 400.0f * warningIndicateValue;
		m_transWarningIndicate.localPosition = positionIndicate;
		
		Vector3 scaleAlertIndicate = m_transWarningAlertIndicate.position;
		// The alert indicator keeps its own y and z and copies the marker's world x.
		scaleAlertIndicate.x = m_transWarningIndicate.position.x;
		m_transWarningAlertIndicate.position = scaleAlertIndicate;
	}
	
	void Update()
	{
		float currPower = Cs_NoteMgr.CurrPowerReel;
		
		float MaxPower = 100;

		UpdateWarningIndicate();

		if(currPower != mPower)
		{
			// The scale of 100 / 5 makes each frame close 20 × deltaTime of the gap. For example,
			// with a gap of 10 and a 0.02 s frame, the shown power rises by 4.
			float gapPower = (currPower - mPower) * MaxPower / 5;

			mPower += gapPower * Time.deltaTime;
			mPowerBar.sliderValue = 1.0f / MaxPower * mPower;
		}

		// The slider value (0 to 1) is compared with the rate directly. For example, with a rate
		// of 0.8, the warning starts when the bar reaches 80%.
		if(mPowerBar.sliderValue < m_warningIndicateValue)
		{
			if(mWarn.activeSelf)
			{
				mWarn.SetActive(false);
			}
			
			for(int i = 0; i < mAlert.Length; i++)
			{
				if(mAlert[i].activeSelf)
				{
					mAlert[i].SetActive(false);
				}
			}

			if(mAudio)
			{
				m_audio.volume = 0;
				mAudio = false;
			}
		}
		else
		{
			if(mWarn.activeSelf == false)
			{
				mWarn.SetActive(true);
			}
			
			for(int i = 0; i < mAlert.Length; i++)
			{
				if(mAlert[i].activeSelf == false)
				{
					mAlert[i].SetActive(true);
				}
			}
			
			
			if(mAudio == false)
			{
				m_audio.volume = 1;
				mAudio = true;
			}
		}
	}
		
}
