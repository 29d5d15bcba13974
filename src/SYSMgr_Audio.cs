/*
 * Plays the game's sounds from one persistent component holding a pool of 20 AudioSources. Slot 0
 * loops background music, slot 1 plays UI sounds, slot 2 plays voice, and slots 3 onward are
 * shared by effects. Clips come from the inspector preload list first and from the sound asset
 * bundle otherwise. In m_id, effect slots carry caller instance IDs and -1 marks a free slot, so
 * callers can later stop their own sounds. Each frame it follows the game's BGM and effect
 * settings and lowers the music while voice plays.
 */
using UnityEngine;
using System.Collections;
public class SYSMgr_Audio : MonoBehaviour {
	
	private const int INDEX_BGM		= 0;
	private const int INDEX_UI		= 1;
	private const int INDEX_VOICE	= 2;

	private const string AssetBundle = "Sound/Sound";

	private const int MAXPLAYABLECOUNT 	= 20;
	private static int count = 0;

	private static SYSMgr_Audio instance = null;

	public static SYSMgr_Audio Instance
	{
		get {
			return instance;
		}
	}

	private int index;

	private int m_bgmID;

	private bool m_isBgm;
	private bool m_isEffect;

	private float m_bgmVolum;
	private float m_effectVolum;

	private AudioSource[] m_audioSourceList = new AudioSource[MAXPLAYABLECOUNT];
	private System.Collections.Generic.List<int> m_id = new System.Collections.Generic.List<int>(MAXPLAYABLECOUNT);
	
	private int id;

	void Awake()
	{
		// count only grows, so the component whose Awake runs first becomes the lasting instance
		// and every later one destroys its GameObject.
		index = count;
		++count;

		if (index == INDEX_BGM) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		}
		else {
			Destroy (gameObject);
			return;
		}
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}
			
	void Init()
	{
		for(int i=0, max = MAXPLAYABLECOUNT; i<max; ++i)
		{
			m_audioSourceList[i] = gameObject.AddComponent<AudioSource>();
			m_audioSourceList[i].playOnAwake = false;
			// Fills m_id with one entry per source, since other methods write m_id[i] by index.
			m_id.Add(-1);
		}

		m_audioSourceList[0].loop = true;
		// Music starts at volume 0; Update raises it to 1 once no voice is playing and no fade
		// runs.
		m_audioSourceList[0].volume = 0f;

		m_isBgm = true;
		m_isEffect = true;
		SetEffectVolum(m_isEffect);
		SetBGMVolume(m_isBgm);
	}

	public void Reset()
	{		
		for(int i=0, max = MAXPLAYABLECOUNT; i<max; ++i)
		{
			m_audioSourceList[i].Stop();
			m_audioSourceList[i].volume = 0f;
			m_id[i] = -1;
		}
	}

	//==================================================
	//@tooltip 배경음악, 효과음악, 엑서서리 음악이 사용할 볼륨을 설정
	public void SetEffectVolum(bool isActive)
	{
		// Starts at 1 so that the music source in slot 0 is left to SetBGMVolume.
		for(int i=1, max = m_audioSourceList.Length; i<max; ++i){
			m_audioSourceList[i].enabled = isActive;
			if(isActive) m_audioSourceList[i].Play();
		}
	}
	
	public void SetBGMVolume(bool isActive){
		if(m_audioSourceList[INDEX_BGM] != null){
			m_audioSourceList[INDEX_BGM].enabled = isActive;
			if(isActive) m_audioSourceList[INDEX_BGM].Play();
		}
	}

	//==================================================
	//@tooltip 리소스 파일에 preload된 데이터
	[System.Serializable]
	public class SoundData
	{ 
		public int id;
		public AudioClip clip;
	}

	[SerializeField]
	public SoundData[] _preLoadSoundData;

	private AudioClip GetPreloadResouce(int id)
	{
		// A linear search that returns the first entry with the ID. A null result sends callers to
		// the asset bundle, where the clip is named by the ID as a string.
		for(int i=0,max=_preLoadSoundData.Length;i<max;++i){
			if(_preLoadSoundData[i].id == id) return _preLoadSoundData[i].clip;
		}
		return null;
	}

	//==================================================	
	//@tooltip 배경음악을 재생하기 위한 설정, 페이드 효과 등이 들어간다.

	public int CurrentBGMID()
	{
		return m_bgmID;
	}

	public void PlayBGMSound(int soundID, int instanceID)
	{
		AudioClip clip = GetPreloadResouce(soundID);
		if(clip == null)
		{ 
			clip = AssetBundleMgr.LoadResource(AssetBundle, soundID.ToString()) as AudioClip;
		}

		m_bgmID = soundID;
		m_id[INDEX_BGM] = instanceID;

		// A new track cancels any running fade and restores full volume.
		if(m_isFading)
		{
			StopAllCoroutines();
			m_isFading = false;
			m_audioSourceList[INDEX_BGM].volume = 1f;
		}

		// The same clip is not replaced, so calling again while that track plays keeps it going
		// without restarting.
		if(m_audioSourceList[INDEX_BGM].clip != clip)
		{
			m_audioSourceList[INDEX_BGM].clip = clip;
			m_audioSourceList[INDEX_BGM].volume = 1f;
	
		}

		if(!m_audioSourceList[INDEX_BGM].isPlaying)
		{
			m_audioSourceList[INDEX_BGM].Play();
		}
	}

	private bool m_isFading;
	
	private IEnumerator FadeBgm(AudioClip fadeClip)
	{
		m_isFading = true;

		AudioSource ad = m_audioSourceList[INDEX_BGM];

		// Volume falls by 2 per second, so from 1 the fade-out takes about half a second. A null
		// clip ends the fade there, with the source stopped.
		while (ad.volume > 0.05f)
		{
			ad.volume -= (Time.deltaTime * 2f);
			yield return null;
		}

		ad.Stop();
		ad.clip = fadeClip;
		if(ad.clip == null) {
			m_isFading = false;
			yield break;
		}
		ad.Play();

		while (ad.volume < 1f)
		{
			ad.volume += (Time.deltaTime * 2f);
			yield return null;
		}

		ad.volume = 1;
		m_isFading = false;
	}

	public void PlayBGMSound(){ m_audioSourceList[INDEX_BGM].Play(); }
	public void PauseBGMSound(){ m_audioSourceList[INDEX_BGM].Pause(); }


	//==================================================
	//@tooltip 특정한 음악들을 재생하는 방법이 들어간다.

	public void PlayNGUISound(int soundID)
	{
		AudioClip clip = GetPreloadResouce(soundID);
		if(clip == null)
		{
			clip = AssetBundleMgr.LoadResource(AssetBundle, soundID.ToString()) as AudioClip;
		}

		m_id[INDEX_UI] = 0;
		m_audioSourceList[INDEX_UI].loop = false;
		m_audioSourceList[INDEX_UI].clip = clip;
		m_audioSourceList[INDEX_UI].volume = 1f;
		
		m_audioSourceList[INDEX_UI].Play();
	}

	public void PlayVoiceSounde(int soundID)
	{
		AudioClip clip = GetPreloadResouce(soundID);
		if(clip == null)
		{
			clip = AssetBundleMgr.LoadResource(AssetBundle, soundID.ToString()) as AudioClip;
		}
		
		if(clip == null) return;

		m_id[INDEX_VOICE]	= 0;
		m_audioSourceList[INDEX_VOICE].loop = false;
		m_audioSourceList[INDEX_VOICE].clip = clip;
		m_audioSourceList[INDEX_VOICE].volume = 1f;
		
		m_audioSourceList[INDEX_VOICE].Play();
	}

	public void StopPlayVoice(){ m_audioSourceList[INDEX_VOICE].Stop(); }

	//==================================================

	public void PlaySound(int soundID, int instanceID)
	{
		AudioClip clip = GetPreloadResouce(soundID);
		if(clip == null)
		{
			clip = AssetBundleMgr.LoadResource(AssetBundle, soundID.ToString()) as AudioClip;
		}

		for(int i= 3, max = m_audioSourceList.Length; i<max; ++i)
		{
			// Takes the first effect slot that is free or finished; when all 17 are busy the sound
			// is dropped.
			if(m_id[i] == -1 || !m_audioSourceList[i].isPlaying)
			{
				m_id[i] = instanceID;
				m_audioSourceList[i].clip = clip;
				m_audioSourceList[i].loop = false;
				m_audioSourceList[i].volume = 1f;
				m_audioSourceList[i].Play();
				break;
			}
		}
	}

	public AudioSource GetLoopSound(int soundID, int instanceID)
	{
		AudioClip clip = GetPreloadResouce(soundID);
		if(clip == null)
		{
			clip = AssetBundleMgr.LoadResource(AssetBundle, soundID.ToString()) as AudioClip;
		}


		for(int i= 3, max = m_audioSourceList.Length; i<max; ++i)
		{
			if(m_id[i] == -1 || !m_audioSourceList[i].isPlaying)
			{
				m_id[i] = instanceID;
				m_audioSourceList[i].clip = clip;
				m_audioSourceList[i].loop = true;
				// The source is returned configured but not started, so the caller plays it; a
				// null return means no slot was free.
				return m_audioSourceList[i];
			}
		}

		return null;
	}

	//==================================================
	public void StopBgm()
	{
		m_id[INDEX_BGM] = -1;

		if(m_isFading)
		{
			StopCoroutine(FadeBgm(m_audioSourceList[INDEX_BGM].clip));
		}

		StartCoroutine(FadeBgm(null));
	}

	public void StopEffectSound(int InstaceID)
	{
		for(int i=3, max = m_audioSourceList.Length; i<max; ++i)
		{
			// Stops every effect slot tagged with that ID, not just the first.
			if(m_id[i] == InstaceID) {
				m_id[i] = -1;
				m_audioSourceList[i].Stop();
			}
		}
	}

	//================================================
	
	void Update()
	{
		CheckSoundActive();

		if(m_audioSourceList[INDEX_VOICE].isPlaying)
		{
			// While voice plays, the music is lowered to at most 0.5. Once voice ends and no fade
			// runs, music at 0.5 or less goes back to 1.
			if(m_audioSourceList[INDEX_BGM].volume>0.5f) m_audioSourceList[INDEX_BGM].volume = 0.5f;	
		}
		else {
			if(!m_isFading && !m_audioSourceList[INDEX_VOICE].isPlaying)
			{
				if(m_audioSourceList[INDEX_BGM].volume <= 0.5f) m_audioSourceList[INDEX_BGM].volume = 1f;
			}
		}
	}

	//@tooltip : RC 데이터를 업데이트 하여 사운드 상태를 변경한다.;
	private void CheckSoundActive()
	{
		if(GameMgr.Instance == null) return;

		SYSMgr_GameSetting setting = GameMgr.Instance.GameSetting;
		
		bool isUseBGM = setting.BGM;
		bool isUseEffect = setting.EffectSound;
		
		// Applies a setting only when it differs from the last seen value, so sources are not
		// restarted every frame.
		if(isUseBGM != m_isBgm)
		{
			m_isBgm = isUseBGM;
			SetBGMVolume(isUseBGM);
		}

		if(isUseEffect != m_isEffect)
		{
			m_isEffect = isUseEffect;
			SetEffectVolum(isUseEffect);
		}
	}
}
