/*
 * Drives a fishing player avatar through casting, fighting, catching and win/lose motions,
 * switching a third-person camera between anchor transforms as it goes. AnimationCollector groups
 * the cast-effect objects and their legacy Animation components so they can be shown, played and
 * polled as one. AvataGenerator must run first: it builds the character, caches its Animation in
 * avataAni and runs Setup, which every later method relies on. During a fight, MoveFightState
 * keeps starting the coroutine named after the current eFightState, and those coroutines hand
 * control on by setting FightState. GetAniName records the last looked-up clip index in
 * m_currentAni, and the post-catch loops poll that value to know when to stop.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Serializable so the root object and animation slots can be assigned in the inspector on
/// PlayerAvataController.m_castAnimation.
/// </summary>
[Serializable]
public class AnimationCollector
{
    public GameObject m_mainObject;
	/// <summary>
	/// Slots may be null; the indexed methods check for that, but the whole-array methods read
	/// every slot's animation directly.
	/// </summary>
	public GameObject[] m_animationList;

    public void SetActive( bool state )
    {
        m_mainObject.SetActive( state );
    }

    /// <summary>
    /// Looks up a child at path under the given slot and falls back to the slot's own transform
    /// when the lookup returns null; returns null only when the slot itself is empty. SetCastState
    /// uses slot 0 with an empty path as a camera target and slot 1 with "Catch_Dummy" as the
    /// bait's parent.
    /// </summary>
    public Transform GetTransform( int index, string path )
    {
        if ( null != m_animationList[index] )
        {
            var t = Myutility.FindChildrenByPath<Transform>( m_animationList[index], path );

            if( null != t )
            {
                return t;
            } 
            else
            {
                return m_animationList[index].transform;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Returns without doing anything when the slot is empty, so callers can address optional slots
    /// by index.
    /// </summary>
    public void PlayAnimation( int index, bool state )
    {
        if( null == m_animationList[index] )
        {
            return;
        }

        var a = m_animationList[index].animation;

        if ( state )
        {
            a.Play();
        }
        else
        {
            a.Stop();
        }        
    }

    public void PlayAnimation( bool state )
    {
        for (int i = 0, icount = m_animationList.Length; i < icount; i++)
        {
            var a = m_animationList[i].animation;

            if ( state )
            {
                a.Play();
            }
            else
            {
                a.Stop();
            }
        }        
    }

    /// <summary>
    /// True only while every slot is playing, so it turns false as soon as any one clip ends;
    /// CastBaitRoutin waits on this before hiding the cast objects.
    /// </summary>
    public bool IsPlaying()
    {
        for (int i = 0, icount = m_animationList.Length; i < icount; i++)
        {
            var a = m_animationList[i].animation;

            if(!a.isPlaying)
            {
                return false;
            }
        }

        return true;
    }
}

public class PlayerAvataController : MonoBehaviour
{
    /// <summary>
    /// Values are indexes into m_strAniName: Cast_Ready = 6 gives "stand_rod", Cast = 7 gives
    /// "cast", and so on up to Reeling = 16 giving "reeling".
    /// </summary>
    private enum eAniName_Rod 
    {
        Cast_Ready = 6,
        Cast,
        Catch,
        After_Catch,
        RaidCatch,
        GameOver,
        LS,
        RS,
        US,
        Miss,
        Reeling
    }

    private enum eAniName_NonRod
    {
        /// <summary>
        /// Lose = 2 maps to "lose" and Win_01..Win_03 to indexes 3..5, "win_1".."win_3".
        /// </summary>
        Lose = 2,
        Win_01,
        Win_02,
        Win_03,
    }

    private enum eAniName_Fishing
    {
        /// <summary>
        /// Indexes 17..19 give "001".."003", the same names as Direction_Ani, so Fishing_01 +
        /// m_currentFishingAniIndex picks the avatar clip matching the current direction clip.
        /// </summary>
        Fishing_01 = 17,
        Fishing_02,
        Fishing_03,
    }

    /// <summary>
    /// Each member name must equal a coroutine method on this class, because MoveFightState starts
    /// the state by passing m_fightState.ToString() to StartCoroutine; renaming one side without
    /// the other breaks that state.
    /// </summary>
    public enum eFightState
    {
        NoteReeling = 0,
        Reeling,
        Landing,
        LeftSwing,
        RightSwing,
        UpSwing,
        Wait,
        Miss,
        FeverReeling
    }

    /// <summary>
    /// Used as a delay in seconds before the first casting sound in CastBaitRoutin.
    /// </summary>
    private const float ROTATE_SMOOTH = 0.6f;

    #region Component | -------------------------------
   

    /// <summary>
    /// Snapshot of camera1T's local pose, taken once by InitCameraTransform after the avatar is
    /// built.
    /// </summary>
    private Vector3 m_originCameraPos = new Vector3();
    private Quaternion m_originCameraRot = new Quaternion();

    [SerializeField]
    CharacterCostumScript m_CharacterCostumController;

	private ForceAnimationPlay m_forceAniPlayer;
    public CharacterCostumScript CharacterCostumController
    {
        get { return m_CharacterCostumController; }
    }

	public GameObject bait;

    public DrawCurvLine lineController;

    /// <summary>
    /// This GameObject's own Animation, which plays the Direction_Ani clips during the fight;
    /// assigned in Setup.
    /// </summary>
    private Animation m_battleDirectAni;

	/// <summary>
	/// Animation of the generated character; null until AvataGenerator finishes, so any motion
	/// method called earlier fails.
	/// </summary>
	private Animation avataAni; 

	private FishScript fishScript;

    public Transform m_target;

    public float _smooth;

	public Transform _Tcastobj;

	public GameObject m_mainCamera;

	public Transform camera1T;

    public Transform m_camera3T_castMotion;

    public Transform castCameraT;

	public GameObject m_yacht;

    Vector3 cameraPos;
	Quaternion cameraRot;
	bool playerFixed;
	#endregion
    
    GameObject target;
	int m_attack;
	int m_luck;
	/// <summary>
	/// Public flag for other scripts.
	/// </summary>
	public bool isHolding;
	int combo = 0;
	int maxCombo = 0;

    public AnimationCollector m_castAnimation;
	/// <summary>
	/// Camera and object rig for an ordinary catch; CatchMotionRoutine uses cameraTrans,
	/// objectsTrans[0] (animated mover) and objectsTrans[1] (parent for m_target).
	/// </summary>
	public DirctorTrans m_catchDir;
	/// <summary>
	/// Same layout as m_catchDir, used when the battle type is RAID.
	/// </summary>
	public DirctorTrans m_raidDir;

	/// <summary>
	/// Keeps MoveFightState looping; cleared by StopFight, which takes effect once the running
	/// state coroutine returns.
	/// </summary>
	bool m_fishing;
    eFightState m_fightState;
    /// <summary>
    /// Updated only by the FightState setter, so it holds the last different state; Miss reads it
    /// to decide whether to shake or bounce back.
    /// </summary>
    eFightState m_previouseFightState;

    float[] gradedamage = { 1.0f, 1.5f };

	/// <summary>
	/// Indexed by the numeric values of the three private enums; entries 0, 1 and 11 are not
	/// reached through them, while entry 11 matches eAniName_Rod.GameOver.
	/// </summary>
	readonly string[] m_strAniName =
    { 
        "drive", "drive_1", "lose", "win_1", "win_2", "win_3", "stand_rod", "cast", "catch",
        "after_catch", "boss_catch", "go", "ls" , "rs" , "us" , "miss" , "reeling" , "001" , "002" , "003"
    };

    /// <summary>
    /// Clip names on m_battleDirectAni; m_currentFishingAniIndex selects one, always in 0..2.
    /// </summary>
    readonly string[] Direction_Ani ={ "001", "002", "003" };

    private float m_fCameraFoV = 50f;

    int m_currentFishingAniIndex;

    #region Pro_Perty | ---------------------------------    
    /// <summary>
    /// Last index passed to any GetAniName overload; LoopAnimationTarget keeps waiting while it is
    /// 10 and RotateTarget while it is 9.
    /// </summary>
    int m_currentAni;
    #endregion

    #region Unity_Func | --------------------------------   
    private void Destroy()
    {
    }

    #endregion

    /// <summary>
    /// Order matters: the character must exist before its Animation is read, Setup needs that
    /// character for the ForceAnimationPlay target, and the camera pose is captured last.
    /// </summary>
    public IEnumerator AvataGenerator( byte characterType, int[] parsCodes )
    {
        yield return StartCoroutine(m_CharacterCostumController.NewCharacterGenerate(characterType, parsCodes, string.Empty));
        avataAni = m_CharacterCostumController.Character.animation;
        Setup();
        InitCameraTransform();
    }

	/// <summary>
	/// Turns off every fishing visual so only the costume's driving pose is left: forced animation,
	/// bait, fishing line end and all three director objects.
	/// </summary>
	public void Driving(bool backward)
	{
        m_forceAniPlayer.enabled = false;
        bait.SetActive(false);
        lineController.SetEndPoint(null);
        m_CharacterCostumController.Driving(backward);

        m_castAnimation.SetActive(false);
		m_catchDir.mainDirctorObject.SetActive(false);
		m_raidDir.mainDirctorObject.SetActive(false);
    }

    /// <summary>
    /// Points ForceAnimationPlay at the generated character and hides the cast and catch rigs until
    /// they are needed.
    /// </summary>
    public void Setup()
    {
		m_forceAniPlayer = gameObject.GetComponent<ForceAnimationPlay>();
		m_forceAniPlayer.m_target = m_CharacterCostumController.Character;
		m_forceAniPlayer.m_isReset = false;

        m_battleDirectAni = animation;
        m_castAnimation.SetActive( false );
		m_catchDir.mainDirctorObject.SetActive(false);
		m_raidDir.mainDirctorObject.SetActive(false);
    }

    public void InitCameraTransform()
    {
        m_originCameraPos = camera1T.localPosition;
        m_originCameraRot = camera1T.localRotation;
    }

    /// <summary>
    /// Puts the bait back at the cast origin by copying _Tcastobj's world position and forward, and
    /// clears the local rotation of this object and the character.
    /// </summary>
    void InitTransfroms()
    {
		transform.localRotation = Quaternion.identity;
        bait.transform.position = _Tcastobj.position;
        bait.transform.forward = _Tcastobj.forward;
		m_CharacterCostumController.Character.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Returns the avatar to its idle rod pose: rebinds the line start to the rod tip if one
    /// exists, stops every cast clip before hiding the rig, points the camera back at camera1T and
    /// plays the "stand_rod" clip through the costume controller.
    /// </summary>
    public void Reset()
    {
		if(null != m_CharacterCostumController.RodEndPoint)
		{
			lineController.startPoint = m_CharacterCostumController.RodEndPoint;
		}
        InitTransfroms();
        m_castAnimation.PlayAnimation( false );
        m_castAnimation.SetActive( false );
        m_catchDir.mainDirctorObject.SetActive( false );
        m_raidDir.mainDirctorObject.SetActive( false );

		ThirdPersonCamera_Mode cs_thirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
		cs_thirdCamera.ChangeTarget( camera1T, 3f );
        cs_thirdCamera.CullingMastReset();

        lineController.SetEndPoint(null);

		avataAni.Stop();
		m_CharacterCostumController.PlayBasicAnimation( GetAniName( eAniName_Rod.Cast_Ready ), false );

		bait.SetActive( false );
    }
    public void ChangeBait( int code )
    {        
		Bait tmpBait = bait.GetComponent<Bait>();
		tmpBait.ChangeBait( code );
    }

    /// <summary>
    /// Setting the same value again is ignored, so m_previouseFightState keeps the last distinct
    /// state rather than being overwritten by a repeat.
    /// </summary>
    public eFightState FightState
    {
        get { return m_fightState; }
        set
        {
            if ( m_fightState != value )
            {
                m_previouseFightState = m_fightState;
                m_fightState = value;
            }
        }
    }

    public void StartFight()
    {
        m_fishing = true;
        StartCoroutine( MoveFightState() );
    }

    public void StopFight()
    {
        m_fishing = false;
    }

    /// <summary>
    /// Each pass waits for one state coroutine to end, then starts whichever state is current.
    /// NoteReeling, Reeling and FeverReeling also end when their direction clip finishes, so the
    /// loop restarts them with a newly picked clip. Once m_fishing is false, the direction clip is
    /// stopped and forced playback turned off.
    /// </summary>
    IEnumerator MoveFightState()
    {
		m_forceAniPlayer.enabled = true;

        while (m_fishing)
        {
            yield return StartCoroutine( m_fightState.ToString() );
        }

        m_battleDirectAni.Stop();
		m_forceAniPlayer.enabled = false;
    }

    /// <summary>
    /// 낚시 진행 중 애니메이션 노트 리일링 중 애니메이션 지정 구간
    /// </summary>
    IEnumerator NoteReeling()
    {
        {
            // Starts the current direction clip only if it is not already playing, so re-entering
            // the state keeps a clip that is already running.
            if (false == m_battleDirectAni.IsPlaying(Direction_Ani[m_currentFishingAniIndex]))
            {
                m_battleDirectAni.Play(Direction_Ani[m_currentFishingAniIndex]);
            }

            var playAniState = m_battleDirectAni[Direction_Ani[m_currentFishingAniIndex]];

            ThirdPersonCamera_Mode csThirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
            csThirdCamera.ChangeTarget(m_cameraFishing, 0f);

            m_mainCamera.camera.fieldOfView = 50f;

            // Fishing_01 + index, e.g. 17 + 1 = 18, maps to "002", matching Direction_Ani[1].
            var aniState = avataAni[GetAniName(eAniName_Fishing.Fishing_01 + m_currentFishingAniIndex)];

			m_forceAniPlayer.m_animationName = GetAniName(eAniName_Fishing.Fishing_01 + m_currentFishingAniIndex);
			m_forceAniPlayer.AniInit();

            while ( m_fightState == eFightState.NoteReeling )
            {
                // When the direction clip ends, the do-while draws Random.Range(0, 3), an int in
                // 0..2, until it differs from the current index. From index 1, draws of 1 are
                // retried and the first 0 or 2 is kept. The new clip is rewound and the coroutine
                // returns, so MoveFightState starts it.
                if (false == m_battleDirectAni.IsPlaying(Direction_Ani[m_currentFishingAniIndex]))
                {
                    int aniIndex = 0;

                    do
                    {
                        aniIndex = UnityEngine.Random.Range(0, Direction_Ani.Length);
                    } while (aniIndex == m_currentFishingAniIndex);

                    m_currentFishingAniIndex = aniIndex;
                    m_battleDirectAni[Direction_Ani[m_currentFishingAniIndex]].time = 0;

                    yield break;
                }

                yield return null;
            }
        } 
    }

	/// <summary>
	/// If the previous state was Wait, nothing happens. If it was Reeling, control goes straight
	/// back to Reeling. Otherwise the camera moves to m_cameraFish, the miss clip plays, BombShake
	/// finishes and the state returns to NoteReeling.
	/// </summary>
	IEnumerator Miss()
    {
        if( eFightState.Wait == m_previouseFightState )
        {
            yield break;
        }

        if ( eFightState.Reeling == m_previouseFightState )
        {
            FightState = eFightState.Reeling;
            yield break;
        }

		ThirdPersonCamera_Mode csThirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
		csThirdCamera.ChangeTarget( m_cameraFish, 0f );

		avataAni.Play( GetAniName( eAniName_Rod.Miss ) );

        yield return StartCoroutine( BombShake() );

        FightState = eFightState.NoteReeling;
    }

    /// <summary>
    /// Loops the "reeling" clip from time 0 with a cross-fade. The effect sound is stopped only
    /// when the state leaves Reeling; when the direction clip ends instead, the coroutine returns
    /// early and the sound is left running.
    /// </summary>
    IEnumerator Reeling()
    {
        if (false == m_battleDirectAni.IsPlaying(Direction_Ani[m_currentFishingAniIndex]))
        {
            m_battleDirectAni.Play(Direction_Ani[m_currentFishingAniIndex]);
        }

		ThirdPersonCamera_Mode csThirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
		csThirdCamera.ChangeTarget( m_cameraLanding, 0f );

		AnimationState aniState = avataAni[GetAniName( eAniName_Rod.Reeling )];
		aniState.time = 0;
		aniState.wrapMode = WrapMode.Loop;
		avataAni.CrossFade( aniState.name );

        while (m_fightState == eFightState.Reeling)
        {
            if (false == m_battleDirectAni.IsPlaying(Direction_Ani[m_currentFishingAniIndex]))
            {
                int aniIndex = 0;

                do
                {
                    aniIndex = UnityEngine.Random.Range(0, Direction_Ani.Length);
                } while (aniIndex == m_currentFishingAniIndex);

                m_currentFishingAniIndex = aniIndex;
                m_battleDirectAni[Direction_Ani[m_currentFishingAniIndex]].time = 0;

                yield break;
            }

            yield return null;
        }

		SYSMgr_Audio.Instance.StopEffectSound( gameObject.GetInstanceID() );
    }

    /// <summary>
    /// Holds the fight loop until another script changes the state; it does no work of its own.
    /// </summary>
    IEnumerator Landing()
    {
		while ( m_fightState == eFightState.Landing )
        {
            yield return null;
        }
    }

	/// <summary>
	/// Plays the left-swing clip to its end, then hands back to NoteReeling on its own; RightSwing
	/// is the same with the "rs" clip.
	/// </summary>
	IEnumerator LeftSwing()
    {
        ThirdPersonCamera_Mode csThirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
        csThirdCamera.ChangeTarget(m_cameraFishing, 0f);

        avataAni.Play( GetAniName( eAniName_Rod.LS ) );

 		while ( avataAni.IsPlaying( GetAniName( eAniName_Rod.LS ) ) )
 		{
 			yield return null;
 		}

        FightState = PlayerAvataController.eFightState.NoteReeling;
    }

	IEnumerator RightSwing()
    {
        ThirdPersonCamera_Mode csThirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
        csThirdCamera.ChangeTarget(m_cameraFishing, 0f);


        avataAni.Play( GetAniName( eAniName_Rod.RS ) );

		while ( avataAni.IsPlaying( GetAniName( eAniName_Rod.RS ) ) )
		{
			yield return null;
		}

        FightState = PlayerAvataController.eFightState.NoteReeling;
    }

	/// <summary>
	/// Unlike the side swings, this keeps waiting until someone else changes the state.
	/// </summary>
	IEnumerator UpSwing()
    {
		AnimationState aniState = avataAni[GetAniName( eAniName_Rod.US )];
        avataAni.Play( aniState.name );
        while (m_fightState == eFightState.UpSwing)
        {            
            yield return null;
        }
    }

	/// <summary>
	/// Stops the direction clip so that entering a reeling state afterwards starts a clip from
	/// scratch.
	/// </summary>
	IEnumerator Wait()
    {
        if (true == m_battleDirectAni.isPlaying)
        {
            m_battleDirectAni.Stop();
        }

        while ( m_fightState == eFightState.Wait )
        {
            yield return null;
        }
    }

    /// <summary>
    /// Same clip rotation as NoteReeling, but the matching avatar clip is also cross-faded and the
    /// camera is left where it is.
    /// </summary>
    IEnumerator FeverReeling()
    {
        if (false == m_battleDirectAni.IsPlaying(Direction_Ani[m_currentFishingAniIndex]))
        {
            m_battleDirectAni.Play(Direction_Ani[m_currentFishingAniIndex]);
        }

        var playAniState = m_battleDirectAni[Direction_Ani[m_currentFishingAniIndex]];
        var aniState = avataAni[GetAniName(eAniName_Fishing.Fishing_01 + m_currentFishingAniIndex)];

		m_forceAniPlayer.m_animationName = GetAniName(eAniName_Fishing.Fishing_01 + m_currentFishingAniIndex);
		m_forceAniPlayer.AniInit();

        avataAni.CrossFade(aniState.name);

        while ( m_fightState == eFightState.FeverReeling )
		{
            if (false == m_battleDirectAni.IsPlaying(Direction_Ani[m_currentFishingAniIndex]))
            {
                int aniIndex = 0;

                do
                {
                    aniIndex = UnityEngine.Random.Range(0, Direction_Ani.Length);
                } while (aniIndex == m_currentFishingAniIndex);

                m_currentFishingAniIndex = aniIndex;
                m_battleDirectAni[Direction_Ani[m_currentFishingAniIndex]].time = 0;

                yield break;
            }

			yield return null;
		}

	}

	/// <summary>
	/// Each overload casts the enum to its index in m_strAniName and stores it in m_currentAni as a
	/// side effect, so even a plain lookup can end the waits in LoopAnimationTarget and
	/// RotateTarget.
	/// </summary>
	private string GetAniName( eAniName_Fishing index )
    {
        m_currentAni = (int)index;
        return m_strAniName[(int)index];
    }

    private string GetAniName( eAniName_NonRod index )
    {
        m_currentAni = (int)index;
        return m_strAniName[(int)index];
    }

    private string GetAniName( eAniName_Rod index )
    {
        m_currentAni = (int)index;
        return m_strAniName[(int)index];
    }

    public void SetPlayerCamera()
    {
		ThirdPersonCamera_Mode cs_thirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
		cs_thirdCamera.ChangeTarget( camera1T, 0f);
    }

	public GameObject Target
    {
        set
        {
            target = value;
        }
    }

	public void SetFightState()
    {        
		m_CharacterCostumController.Character.transform.localRotation = Quaternion.identity;
    }

	/// <summary>
	/// Plays the cast clip once from the start, shows the cast rig and moves the camera onto slot
	/// 0. The bait is parented under slot 1's "Catch_Dummy" so it follows the cast animation.
	/// CastBaitRoutin then finishes the sequence.
	/// </summary>
	public void SetCastState()
    {
		AnimationState aniState = avataAni[GetAniName( eAniName_Rod.Cast )];
		aniState.normalizedTime = 0;
		aniState.speed = 1.0f;
		aniState.wrapMode = WrapMode.Once;
		avataAni.CrossFade( aniState.name );


        m_castAnimation.SetActive( true );

		ThirdPersonCamera_Mode cs_thirdCamera = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
		cs_thirdCamera.ChangeTarget( m_castAnimation.GetTransform( 0, string.Empty ), -1f );

        bait.SetActive( true );
        Myutility.SetTransformByParent( bait.transform, m_castAnimation.GetTransform( 1, "Catch_Dummy" ), false );
        m_castAnimation.PlayAnimation( true );
        StartCoroutine( CastBaitRoutin() );

    }

	void CastingFail()
    {
    }

    /// <summary>
    /// Timing: 0.6 s wait, rod sound, 0.5 s wait, cast sound and vibration. It then waits for the
    /// bait to fall to world y -0.35 or below and shows the splash spark. After the first cast clip
    /// ends, the bait is reparented to this object, the rig is hidden and the scene moves to
    /// NearWaterSurface.
    /// </summary>
    public IEnumerator CastBaitRoutin()
    {
        yield return new WaitForSeconds( ROTATE_SMOOTH );

        SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.CASTING_ROD), gameObject.GetInstanceID());

        yield return new WaitForSeconds( 0.5f );

        SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.CASTING ), gameObject.GetInstanceID() );
        m_CharacterCostumController.Character.transform.localRotation = Quaternion.identity;

        PlatformUtil.Vibration( 500f );

        Transform bt = bait.transform;
		Transform t = m_mainCamera.transform;

        while (bt.position.y > -0.35f)
        {
            yield return null;
        }

        bait.GetComponent<Bait>().ActiveEffectSpark();

        while ( m_castAnimation.IsPlaying() )
        {
            yield return null;
        }

		bait.transform.parent = transform;
		m_castAnimation.SetActive( false );

        FishingSceneController.Instance.FishingState = eFishingState.NearWaterSurface;
    }

    public void ShowCatchMotion(eBattleType battleType)
    {        
		StartCoroutine( CatchMotionRoutine(battleType) );
    }

	/// <summary>
	/// Picks the raid or normal rig, clip and mover animation name. Scale is applied only for raid
	/// when parenting m_target. Both paths spawn pool entry 1 at a fixed local offset after 0.5 s.
	/// </summary>
	IEnumerator CatchMotionRoutine(eBattleType battleType)
    {
		DirctorTrans dirTrans;
		AnimationState aniState;
        string aniName;
		bool isApplyScale;
		if ( eBattleType.RAID == battleType )
		{
			dirTrans = m_raidDir;
			aniState = avataAni[GetAniName( eAniName_Rod.RaidCatch )];
			aniName = "Bose_Lose_Dummy";
			isApplyScale = true;
		}
		else
		{
			dirTrans = m_catchDir;
			aniState = avataAni[GetAniName( eAniName_Rod.Catch )];
			aniName = "CATCH_Bait";
			isApplyScale = false;
		}



		dirTrans.mainDirctorObject.SetActive(true);

		ThirdPersonCamera_Mode tempscript = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
		tempscript.ChangeTarget( dirTrans.cameraTrans, -1f );

        Myutility.SetTransformByParent( m_target, dirTrans.objectsTrans[1], isApplyScale );

		var cameraAni = dirTrans.cameraTrans.animation;
		var moveAni = dirTrans.objectsTrans[0].animation;

		cameraAni.Play();
		moveAni.Play(aniName);

		SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.CATCH_CONG ), gameObject.GetInstanceID() );
		avataAni.Stop();

		aniState.speed = 1.0f;
		aniState.normalizedTime = 0;
		aniState.wrapMode = WrapMode.Once;
		avataAni.CrossFade( aniState.name );

		yield return new WaitForSeconds(0.5f);

		// 물튀김효과
		PoolManager.Instance.Spawn(1, transform, new Vector3(0.287f, 0.0f, 0.7f), Quaternion.identity);

		// Raid waits another 6 s and switches to the loop clip, holding until m_currentAni leaves
		// 10. A normal catch waits 2 s, loops "after_catch" (index 9) and rotates the target until
		// the index changes.
		if( eBattleType.RAID == battleType )
		{
			yield return new WaitForSeconds(6.0f);

			string loopAniname = "Boss_Lose_Loop";
			moveAni.Play( loopAniname );

			StartCoroutine( LoopAnimationTarget( dirTrans.objectsTrans[0]) );
		}
		else
		{
			yield return new WaitForSeconds(2.0f);

			aniState = avataAni[GetAniName( eAniName_Rod.After_Catch )];
			aniState.speed = 1.0f;
			aniState.wrapMode = WrapMode.Loop;
			avataAni.CrossFade( aniState.name );

			StartCoroutine( RotateTarget() );
		}
    }

    /// <summary>
    /// After the wait ends, stops the mover, zeroes its local pose, detaches m_target and restores
    /// unit scale, since raid parenting applied scale.
    /// </summary>
    IEnumerator LoopAnimationTarget( Transform t )
    {
        while ( 10 == m_currentAni )
        {
            yield return null;
        }

		t.animation.Stop();

        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;

        m_target.parent = null;
		m_target.localScale = Vector3.one;

        
        m_raidDir.mainDirctorObject.SetActive(false);
    }

    /// <summary>
    /// Turns target, set through the Target property, by Time.deltaTime * 3 * 10 degrees about Y
    /// each frame, i.e. 30 degrees per second, then detaches m_target.
    /// </summary>
    IEnumerator RotateTarget()
    {
        while( 9 == m_currentAni )
        {
            var t = Time.deltaTime * 3;
            target.transform.Rotate(0.0f, t * 10, 0.0f);
            yield return null;
        }

        m_target.parent = null;
    }

	void ShowFailMotion()
    {
    }

    public void ShowWinMotion()
    {        
		StartCoroutine( WinMotionRoutine() );
    }

	IEnumerator WinMotionRoutine()
	{
		avataAni.Stop();
        m_CharacterCostumController.ReleaseRod();

        // Win_01 + Random.Range(0, 3) gives indexes 3..5, so one of "win_1".."win_3" is chosen
        // with equal odds.
        AnimationState aniState = avataAni[GetAniName(eAniName_NonRod.Win_01 + UnityEngine.Random.Range(0, 3))]; 
		aniState.speed = 1.0f;
		aniState.normalizedTime = 0;
		aniState.wrapMode = WrapMode.Once;
        avataAni.Play(aniState.name);

		yield break;
	}

	public void ShowLoseMotion()
	{		
		StartCoroutine( LoseMotionRoutine() );
	}

	IEnumerator LoseMotionRoutine()
	{
		avataAni.Stop();
        m_CharacterCostumController.ReleaseRod();

		AnimationState aniState = avataAni[GetAniName( eAniName_NonRod.Lose )];
		aniState.speed = 1.0f;
		aniState.normalizedTime = 0;
        aniState.wrapMode = WrapMode.Once;
        avataAni.Play(aniState.name);

		yield break;
	}

	public void Runfish_ReturnMapCamera()
    {
        ThirdPersonCamera_Mode tempscript = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
        tempscript.ChangeTarget(camera1T,3);
        tempscript.CullingMastReset();        
    }

    /// <summary>
    /// runShake stays true while BombShake runs, so a second call during a shake is ignored.
    /// </summary>
    public void Shake()
    {
        if (runShake)
            return;

        ThirdPersonCamera_Mode tempscript = m_mainCamera.GetComponent<ThirdPersonCamera_Mode>();
		tempscript.ChangeTarget( m_cameraFish, 0f);

        StartCoroutine(BombShake());
    }

    public float shakeSize = 0.4f;

    bool runShake = false;

    [SerializeField]
	public Transform m_cameraFish;
	public Transform m_cameraLanding;
	public Transform m_cameraFishing;

    #region Pri_vate | ------------------------------------
    /// <summary>
    /// nDir starts at 1 and is flipped by XOR before each step, so offsets are -shakeSize,
    /// +shakeSize, -shakeSize... With 0.4, x swings between pos.x - 0.4 and pos.x. After the ninth
    /// step (nCount &gt; 8) x is restored to the saved value and the loop ends. Each step waits for
    /// end of frame plus 0.04 s.
    /// </summary>
    private IEnumerator BombShake()
    {
        int nDir = 1;
        runShake = true;
        int nCount = 0;

		Transform t = m_cameraFish;
		var pos = t.localPosition;

        while (runShake)
        {
            yield return new WaitForEndOfFrame();

            nDir ^= (1);
            float nSize = shakeSize * (nDir * 2 - 1);
			Vector3 move = new Vector3(nSize, 0, 0);
            t.localPosition += move;
            ++nCount;

            if (nCount > 8)
            {
				t.localPosition = new Vector3( pos.x, t.localPosition.y, t.localPosition.z );
                runShake = false;
            }
            yield return new WaitForSeconds( 0.04f );
        }        
    }

    /// <summary>
    /// Only a false argument does anything: it asks the scene controller to reposition the player.
    /// </summary>
    public void SetRotateToFish(bool b)
    {
        if( false == b )
		{
        	FishingSceneController.Instance.SetPlayerPos();
		}
    }

	public void SetPlayerState( int levelDifference, int rodGrade )
    {
        SetPlayerAttack( levelDifference,rodGrade );
    }

    private void SetPlayerAttack( int levelDifference, int rodGrade )
    {
    }

	public int GetAttackState()
    {
        return m_attack;
    }
    #endregion
}
