/*
 * Runs a fish object through a named-state movement machine for a fishing scene. OnEnable starts
 * UpdateRoutine, which again and again starts the coroutine called "State_" plus the current state
 * name and waits for it to finish, so setting EState from outside, or inside a state, picks the
 * next routine. Most states turn on a director object, parent the fish to one of its transforms,
 * point the camera at it and play animations. In FREE the fish either follows a director transform
 * or runs a sine-arc jump begun by JumpStart_Low or JumpStart_Hight and stepped by JumpUpdate.
 * LateUpdate holds the non-jumping FREE fish at y = 0.
 */
using UnityEngine;
using System.Collections;
using System;

public class CsRunFishMovements : MonoBehaviour
{
	/// <summary>
	/// Every value has a matching State_ coroutine that UpdateRoutine finds by its name string, so
	/// renaming a value or its method breaks that lookup.
	/// </summary>
	public enum eFishMoveState
	{
		NONE,
		FREE,
		BITE,
		JUMP1,
		JUMP2,
		UNDER,
		LANDING,
		RAIDBITE,
		RAIDJUMP,
		RAIDUNDER,
		RAIDWIN,
	}

	const int TYPE_RIVER = 1;
	const string ANI_RIVER = "River_";
	const int TYPE_SEA = 2;
	const string ANI_SEA = "Sea_";
	/// <summary>
	/// State_UNDER picks a random clip index from 1 to MAXANI and pads it to three digits, so r = 7
	/// gives "River_007" or "Sea_007".
	/// </summary>
	const int MAXANI = 10;
	const string FASTMOVEANI = "5";
    const string MOVEANI = "6";
	const string JUMPANI = "4";
	const string LOSE = "3";
	const string RAID_JUMP = "appear";
	/// <summary>
	/// Half-extent per unit of fish scale, used for jump height and for the end-of-jump depth test:
	/// at currentSize 4 the fish spans 4 * 0.125 * 2 = 1 unit.
	/// </summary>
	const float BASIC_BOUNDS = 0.125f;
	const string JUMPDIRECTIORANINAME = "Director_Up_Slide";

    private int stageType;

	DrawCurvLine rodLine;


	CsNoteManager m_noteMgr;
	/// <summary>
	/// State_UNDER compares this with TYPE_RIVER; any other value takes the sea clips and depth.
	/// </summary>
	public int StageType{ set{stageType = value;}}

	public ThirdPersonCamera_Mode m_csMainCamera;
	public GameObject o_Yacht;

	Transform m_underSea;
	public Transform UnderSea{ set{m_underSea=value;}}

	public Transform m_followTrans;
	FishScript Cs_FishScript;
	public Transform m_bait;

	public DirctorTrans m_landingDirctor;
	public DirctorTrans m_freeDirctor;
	public DirctorTrans m_underDirector;
	public DirctorTrans m_jumpDirector;
	public DirctorTrans m_upDirector;

	public DirctorTrans m_raidApper;
	public DirctorTrans m_raidFight;
	public DirctorTrans m_raidJump;
	public DirctorTrans m_raidLose;
	public DirctorTrans m_raidWin;

	Transform m_trackingTrans;
	/// <summary>
	/// Copied into m_fSmooth when LANDING starts, where it is both the move speed in units per
	/// second and the rotation lerp rate.
	/// </summary>
	public float m_randingSmooth = 3.5f;
	float m_fSmooth = 6f;
	public float m_oSmooth;
	/// <summary>
	/// True from JumpStart to JumpEnd. It blocks a second JumpStart, makes FREE call JumpUpdate,
	/// and keeps LateUpdate from flattening the fish.
	/// </summary>
	public bool m_bJump;
	/// <summary>
	/// Sideways jump speed for high jumps; JumpStart_Hight sets its sign from the side.
	/// </summary>
	float dirSmooth = 2f;

	AudioSource m_loopSound = null;

	Transform m_t;

	private Vector3 _fishBoundSize;
	private bool _isInit;

	[SerializeField]
	eFishMoveState m_eState = eFishMoveState.NONE;
	eFishMoveState m_previouseState;
	/// <summary>
	/// The setter keeps the old state in m_previouseState, which State_UNDER reads. Writing
	/// m_eState directly, as State_RAIDWIN does, skips this.
	/// </summary>
	public eFishMoveState EState 
	{
		get { return m_eState; }
		set
		{ 
			m_previouseState = m_eState;
			m_eState = value; 
		}
	}

	/// <summary>
	/// While positive, FREE spends each frame counting it down and neither follows nor jumps.
	/// </summary>
	float m_doHitTime;

    /// <summary>
    /// Set once the jump phase passes PI/2, the top of the arc. IsActiveEffect and IsEnd use it to
    /// tell rising from falling.
    /// </summary>
    bool isTurn = false;

    float MAX_JUMPHEIGHT = 1.5f;
    float MAX_TIMERATE = 1f;

    /// <summary>
    /// Jump phase in radians. It starts at 0, and IsEnd stops the jump at 2*PI at the latest.
    /// </summary>
    float radius = 0;

    /// <summary>
    /// JumpStart scales the fish to this value, which SetJumpFishSize clamps to the range minSize
    /// to maxSize.
    /// </summary>
    public float currentSize;
    public float minSize = 2;
    public float maxSize = 30;
    public float timeRate = 1f;
    public float height = 1.0f;
    /// <summary>
    /// Baseline y of the jump arc, which rises height above it at the peak.
    /// </summary>
    public float startHeight = -0.05f;
    /// <summary>
    /// The fish model's scale before a jump, put back by JumpEnd.
    /// </summary>
    float saveSize;

    /// <summary>
    /// x is sideways speed and y is forward speed, in units per second, applied in local space
    /// through Translate.
    /// </summary>
    Vector2 _JumpDir;

    /// <summary>
    /// Position from the previous jump frame, used for facing direction and for spotting when the
    /// fish crosses y = 0.
    /// </summary>
    Vector3 prevPos;
   
	void Start ()
	{
		Init ();
	}

	/// <summary>
	/// Start and OnEnable both call this, and OnEnable can run first, so the flag makes the
	/// component lookups happen once whichever runs first.
	/// </summary>
	private void Init()
	{
		if (_isInit) {
			return;
		}

		m_t = transform;
		Cs_FishScript = gameObject.GetComponent<FishScript>();
		m_noteMgr = FishingSceneController.Instance.o_NoteMgr.GetComponent<CsNoteManager>();
		rodLine = FishingSceneController.Instance.rodLine;

		_isInit = true;
	}
    
	/// <summary>
	/// Each enable gets a loop sound keyed by this object's instance id and plays it at volume 0,
	/// so states only raise or lower the volume. The state loop starts again from the current
	/// m_eState, and the director objects are hidden until a state turns one on.
	/// </summary>
	void OnEnable ()
	{
		Init ();
		SetFishBound ();

		m_loopSound = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.FISH_SWIM), gameObject.GetInstanceID() );
		m_loopSound.Play();
		m_loopSound.volume = 0;
		StartCoroutine(UpdateRoutine());

		m_underDirector.mainDirctorObject.SetActive(false);
		m_jumpDirector.mainDirctorObject.SetActive(false);

		m_raidApper.mainDirctorObject.SetActive(false);
		m_raidFight.mainDirctorObject.SetActive(false);		
		m_raidJump.mainDirctorObject.SetActive(false);
		m_raidLose.mainDirctorObject.SetActive(false);
		m_raidWin.mainDirctorObject.SetActive(false);
	}

	public void SetFishBound()
	{
		_fishBoundSize = new Vector3(BASIC_BOUNDS, BASIC_BOUNDS, BASIC_BOUNDS);
	}
    
	//물고기의 크기 보정
	public void SetJumpFishSize()
	{
		if (Cs_FishScript.fishObj == null) {
			return;
		}

        saveSize = Cs_FishScript.fishObj.transform.localScale.x;

        if (saveSize < minSize)
            currentSize = minSize;
        else if (saveSize > maxSize)
            currentSize = maxSize;
        else
            currentSize = saveSize;
	}

	/// <summary>
	/// Stopping coroutines ends the state loop but keeps m_eState, so the next OnEnable starts the
	/// same state's routine from the top.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines ();

		if (m_loopSound != null) {
			m_loopSound.Stop();
			m_loopSound = null;
		}
	}

	private void StartPos()
	{
		EState = eFishMoveState.NONE;
	}

	/// <summary>
	/// yield return on StartCoroutine waits for the state routine to end. A routine that ends while
	/// m_eState still holds its state, as JUMP1, RAIDJUMP and RAIDUNDER can, is started again on
	/// the next pass.
	/// </summary>
	public IEnumerator UpdateRoutine()
	{
		while(true)
		{
			yield return StartCoroutine(string.Format("State_{0}", m_eState.ToString()));
		}
	}

	public void StartMove()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// JumpEnd does nothing unless a jump is running; when one is, it restores the fish scale and
	/// hides the model.
	/// </summary>
	public void EndMove()
	{
		EState = eFishMoveState.NONE;
		JumpEnd ();
		Cs_FishScript.SpawnBasicEffect( false );
	}

	IEnumerator State_NONE()
	{
		while(m_eState == eFishMoveState.NONE)
		{
			yield return null;
		}
	}

	/// <summary>
	/// After a 1.3 s pause the fish speeds toward the bait, gaining 1 unit/s every second, so two
	/// seconds in it moves at 3 units/s. Within 0.01 of the bait it hides the bait, ties the rod
	/// line to the fish and switches to UNDER. The tutorial step after the loop runs whether the
	/// loop ended by arrival or by an outside state change.
	/// </summary>
	IEnumerator State_BITE()
	{
		float speed = 1f;
		float accel = 5f;
		bool move = true;

		// Clears any tilt left on the model parent by an earlier jump.
		Cs_FishScript.m_fishObjectParent.localRotation = Quaternion.identity;

		Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.SpawnBubbleEffect( 1 );
		yield return new WaitForSeconds(1.3f);
		
		m_loopSound.volume = 1;
		while(m_eState == eFishMoveState.BITE && move )
		{
			speed += Time.deltaTime;
			Vector3 pos =  Vector3.MoveTowards(m_t.position, m_bait.position, Time.deltaTime * speed );
			m_t.position = pos;

			Quaternion targRot = Quaternion.LookRotation(m_bait.position - m_t.position);
			// A factor of deltaTime * 10 turns the fish about a sixth of the way to the bait
			// heading per frame at 60 fps.
			m_t.rotation = Quaternion.Lerp(m_t.rotation, targRot, Time.deltaTime*10);
	
			if(Vector3.Distance( m_bait.position, m_t.position) < 0.01f )
			{
				move = false;
				m_bait.gameObject.SetActive(false);
				rodLine.SetEndPoint(Cs_FishScript.fishObj.transform );
			    EState = eFishMoveState.UNDER;
			}

			yield return null;
		}

		m_loopSound.volume = 0;

		GameMgr.Instance.Tutorial.ProgressTutorial( SYSMgr_Tutorial.eCondition.WAIT, 10020 );
	}

	/// <summary>
	/// The model is hidden and only the basic effect shows while the fish follows the free
	/// director's first tracked transform. Each frame, a running hit timer comes first, then a
	/// running jump, then following.
	/// </summary>
	IEnumerator State_FREE()
	{
		Cs_FishScript.fishObj.SetActive(false);
		Cs_FishScript.SpawnBasicEffect( true );
		Cs_FishScript.SpawnBubbleEffect( -1 );

		rodLine.SetEndPoint(Cs_FishScript.fishObj.transform );
		
		m_trackingTrans = m_freeDirctor.objectsTrans[0];

		while(m_eState == eFishMoveState.FREE)
		{
			if(m_doHitTime > 0 )
			{
				m_doHitTime -= Time.deltaTime;
			}
			else if( m_bJump )
			{
				JumpUpdate();
			}
			else
			{
				// A fixed 0.5 factor halves the remaining gap every frame whatever the frame rate,
				// and LateUpdate then sets y to 0.
				m_t.position = Vector3.Lerp( m_t.position,  m_trackingTrans.position, 0.5f );
       			m_t.forward = Vector3.Slerp( m_t.forward, m_trackingTrans.forward, 0.5f );				
      		}
      		
    		yield return null;
		}
	}

	/// <summary>
	/// Parents the fish to the jump director's tracked transform, then runs a fixed timeline: hook
	/// analysis at 1.3 s, a skill effect at 2.3 s, and at 2.9 s it unparents the fish, hides the
	/// director and starts the notes. It does not change the state itself.
	/// </summary>
	IEnumerator State_JUMP1()
	{
		Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.SpawnSkillEffect( true );
		Cs_FishScript.SpawnBubbleEffect( -1 );

		rodLine.SetEndPoint(null);

		DirctorTrans dirTrans = m_jumpDirector;
		// The director is set 3 units ahead along its parent's local z and then dropped to the
		// water surface at y = 0.
		dirTrans.mainDirctorObject.transform.localPosition = new Vector3(0, 0, 3);			
		Vector3 pos = dirTrans.mainDirctorObject.transform.position;
		pos.y = 0;

		dirTrans.mainDirctorObject.transform.position = pos;
		dirTrans.mainDirctorObject.SetActive(true);

		m_bait.gameObject.SetActive(false);
		m_trackingTrans = dirTrans.objectsTrans[0];
		
		Cs_FishScript.fishObj.SetActive(true);

		Animation fishAni = Cs_FishScript.fishObj.animation;
		if( fishAni != null )
		{
			AnimationState fishAniState = Cs_FishScript.fishObj.animation[ JUMPANI ];
			fishAniState.speed = 1;
			fishAniState.wrapMode = WrapMode.PingPong;
			fishAni.Play(fishAniState.name);
		}
				
		m_csMainCamera.ChangeTarget(dirTrans.cameraTrans, -1 );
		
		Myutility.SetTransformByParent( m_t, m_trackingTrans );
		
		Animation moveAni = dirTrans.mainDirctorObject.animation;
		AnimationState moveAniState = moveAni[ moveAni.clip.name ];
		moveAni.Play();

		yield return new WaitForSeconds(1.3f);		
		m_noteMgr.StartHookAnalysis();
		yield return new WaitForSeconds(1.0f);
		Cs_FishScript.SpawnSkillEffect( true );
		yield return new WaitForSeconds(0.6f);
		
		m_t.parent = null;			
		dirTrans.mainDirctorObject.SetActive(false);					
		m_noteMgr.StartNote();
	}

	/// <summary>
	/// Plays the up-slide clip once with the fish parented to its tracked transform. The field of
	/// view is 60 during the state and 50 after it.
	/// </summary>
	IEnumerator State_JUMP2()
	{
		Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.SpawnSkillEffect( true );
		Cs_FishScript.SpawnBubbleEffect( -1 );

		m_csMainCamera.camera.fieldOfView = 60;

		m_csMainCamera.ChangeTarget(m_upDirector.cameraTrans, -1 );			
		m_trackingTrans = m_upDirector.objectsTrans[0];

		Vector3 pos = m_t.position;
		pos.y = 0;
		m_upDirector.mainDirctorObject.transform.position = pos;

		AnimationState aniState = m_upDirector.mainDirctorObject.animation[ JUMPDIRECTIORANINAME ];
		aniState.time = 0;
		aniState.speed = 1;
		aniState.wrapMode = WrapMode.Once;
		m_upDirector.mainDirctorObject.animation.Play( aniState.name );

		Cs_FishScript.fishObj.SetActive(true);
		Cs_FishScript.SpawnSkillEffect( true );
		AnimationState fishAni = Cs_FishScript.fishObj.animation["4"];
		fishAni.wrapMode = WrapMode.PingPong;
		Cs_FishScript.fishObj.animation.Play(fishAni.name);
		
		m_t.parent = m_trackingTrans;
		m_t.localPosition = Vector3.zero;
		m_t.localRotation = Quaternion.identity;
	
		bool bEffect = false;
		while(m_eState == eFishMoveState.JUMP2 )
		{
			// A Once clip turns itself off when done, so after the slide ends StartSuface is
			// called on every frame until the state changes, not just once.
			if(!aniState.enabled )
			{
				m_noteMgr.StartSuface();
			}	
		
			// The flag makes the skill effect fire a single time, once the clip passes 3.75 s.
			if( !bEffect && aniState.time >= 3.75f )
			{
				Cs_FishScript.SpawnSkillEffect( true );
				bEffect = true;
			}

			yield return null;
		}

		m_csMainCamera.camera.fieldOfView = 50;
		m_t.parent = null;
	}

	/// <summary>
	/// Sinks the fish to y = -2 for rivers or -9 for seas and loops a random swim clip on the under
	/// director until the state changes.
	/// </summary>
	IEnumerator State_UNDER()
	{
		bool move = true;
		float speed = 1f;

		Cs_FishScript.m_fishObjectParent.localRotation = Quaternion.identity;

		Cs_FishScript.SpawnBasicEffect(false);
		Cs_FishScript.SpawnBubbleEffect(1);
		if (!m_underDirector.mainDirctorObject.activeSelf)
		{
			m_underDirector.mainDirctorObject.SetActive(true);
		}

		string aniName;
		float posY;
		if(stageType == TYPE_RIVER)
		{
			aniName = ANI_RIVER;
			posY = -2f;
		}
		else
		{
			aniName = ANI_SEA;
			posY = -9f;
		}
			
		// Skipped when the previous state was UNDER, so depth and the underwater background are
		// only reset when entering from another state.
		if( m_previouseState != eFishMoveState.UNDER)
		{
			//매인 물고기
			Vector3 pos = m_t.position;
			pos.y = posY;
			m_t.position = pos;

			//수중배경
			Vector3 pos1 = o_Yacht.transform.position + o_Yacht.transform.forward * 3.5f;			
			// The background sits 3.5 units ahead of the yacht, just below the surface at y =
			// -0.1.
			pos1.y = -0.1f;			
			m_underSea.rotation = o_Yacht.transform.rotation;
			m_underSea.position = pos1;

		}
			
		m_underDirector.mainDirctorObject.transform.position = Cs_FishScript.fishObj.transform.position;
		m_underDirector.mainDirctorObject.transform.forward = o_Yacht.transform.forward;
		m_trackingTrans = m_underDirector.objectsTrans[0];
			
	
		Cs_FishScript.fishObj.SetActive(true);

		m_loopSound.volume = 1;

		Animation fishAni = Cs_FishScript.fishObj.animation;
		if( fishAni != null )
		{
			AnimationState fishAniState = Cs_FishScript.fishObj.animation[ MOVEANI ];
			fishAniState.speed = 2;
			fishAniState.wrapMode = WrapMode.PingPong;
			fishAni.Play(fishAniState.name);
		}
		
		m_csMainCamera.ChangeTarget(m_underDirector.cameraTrans, -1 );

		Animation ani = m_underDirector.mainDirctorObject.animation;
		int r = UnityEngine.Random.Range(0, MAXANI) + 1;
		AnimationState aniState = ani[ string.Format("{0}{1}", aniName, r.ToString("D3") )];

		aniState.wrapMode = WrapMode.Loop;
		aniState.time = 0;
		// Speed 0 stops the clip from advancing by itself; the loop below moves its time by speed
		// * deltaTime, and at speed 1 that matches normal playback. Loop wrap mode makes it
		// repeat.
		aniState.speed = 0;
		float length = aniState.length;

		ani.CrossFade(aniState.name);

		m_t.parent = m_trackingTrans;
		m_t.localPosition = Vector3.zero;
		m_t.localRotation = Quaternion.identity;
		
		// The DistanceMove on the camera's parent, if there is one, is given the fish and its
		// scale while UNDER runs and is turned off after.
		DistanceMove distanceMoveScript = m_underDirector.cameraTrans.parent.GetComponent<DistanceMove>();
		if(distanceMoveScript != null)
		{
			distanceMoveScript.m_target = Cs_FishScript.fishObj.transform;
			distanceMoveScript.m_size = Cs_FishScript.fishObj.transform.localScale.x;
			distanceMoveScript.SetActive(true);
		}

		while(m_eState == eFishMoveState.UNDER )
		{
			aniState.time += speed * Time.deltaTime;
			yield return null;
		}



		if(distanceMoveScript != null)
		{
			distanceMoveScript.SetActive(false);
		}

		m_loopSound.volume = 0;

		m_t.parent = null;
		// Stops sound effects played under this object's instance id.
		SYSMgr_Audio.Instance.StopEffectSound( gameObject.GetInstanceID() );

		if(m_underDirector.mainDirctorObject)
		{
			m_underDirector.mainDirctorObject.SetActive(false);
		}
	}

	/// <summary>
	/// Moves the fish in a straight line to the landing point at m_fSmooth units per second; at 3.5
	/// units/s a 7-unit trip takes about 2 s. Once within 0.06, or if the state changes first, it
	/// calls FishWin and sets NONE.
	/// </summary>
	IEnumerator State_LANDING()
	{
		bool move = true;

		Cs_FishScript.fishObj.SetActive(false);
		Cs_FishScript.SpawnBasicEffect( true );
		Cs_FishScript.SpawnBubbleEffect( -1 );

		m_fSmooth = m_randingSmooth;

		Vector3 vStartPos = m_t.position;
		Vector3 vEndPos = m_landingDirctor.objectsTrans[0].position;

		while(m_eState == eFishMoveState.LANDING && move )
		{
			if( Vector3.Distance(vStartPos, vEndPos) > 0.06f )
			{
				vStartPos = Vector3.MoveTowards(vStartPos, vEndPos, Time.deltaTime * m_fSmooth);
				
				Quaternion targRot = Quaternion.LookRotation(vEndPos - m_t.position);
				m_t.rotation = Quaternion.Lerp(m_t.rotation, targRot, Time.deltaTime*m_fSmooth);
				
				m_t.position = vStartPos;
			}
			else
			{
				move = false;
			}

			yield return null;
		}

		m_noteMgr.FishWin();
		EState = eFishMoveState.NONE;
	}

	
	/// <summary>
	/// Does nothing without an underwater background. Otherwise it plays the appear director, with
	/// the camera animation on its camera and the move animation on objectsTrans[0], while the fish
	/// rides objectsTrans[1]. When both end it ties the rod line back to the fish and switches to
	/// FREE.
	/// </summary>
	IEnumerator State_RAIDBITE()
	{
		if( m_underSea == null )
		{
			yield break;	
		}
		
		//수중배경
		Vector3 pos = o_Yacht.transform.position + o_Yacht.transform.forward * 3.5f;			
		pos.y = -0.1f;			
		m_underSea.transform.position = pos;
			
				
		Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.SpawnBubbleEffect( -1 );


		rodLine.SetEndPoint(null);

		DirctorTrans dirTrans = m_raidApper;
		
		dirTrans.mainDirctorObject.SetActive(true);

		m_bait.gameObject.SetActive(false);
	
		dirTrans.mainDirctorObject.transform.position = m_underSea.position;
		dirTrans.mainDirctorObject.transform.forward = m_underSea.forward;
	
		m_trackingTrans = dirTrans.objectsTrans[1];
		
		Cs_FishScript.fishObj.SetActive(true);

		m_loopSound.volume = 1;

		Animation fishAni = Cs_FishScript.fishObj.animation;
		if( fishAni != null )
		{
			AnimationState fishAniState = Cs_FishScript.fishObj.animation[ RAID_JUMP ];
			fishAniState.speed = 2;
			fishAniState.wrapMode = WrapMode.PingPong;
			fishAni.Play(fishAniState.name);
		}
		
		m_csMainCamera.ChangeTarget(dirTrans.cameraTrans, -1 );

		Myutility.SetTransformByParent( m_t, m_trackingTrans );

		//수중촬영을위한 캠 연출.
		Animation cameraAni = dirTrans.cameraTrans.animation;
		AnimationState cameraAniState = cameraAni[ cameraAni.clip.name ];
			
		Animation moveAni = dirTrans.objectsTrans[0].animation;
		AnimationState moveAniState = moveAni[ moveAni.clip.name ];
		
		cameraAni.Play();
		moveAni.Play();
	
		
		while( m_eState == eFishMoveState.RAIDBITE )
		{
			// Waits for both animations, so whichever is longer sets the length of the state.
			if( !cameraAniState.enabled && !moveAniState.enabled )
			{
				break;	
			}
			
			yield return null;
		}
		
		rodLine.SetEndPoint(Cs_FishScript.fishObj.transform );

		m_t.parent = null;
		m_loopSound.volume = 0;
		dirTrans.mainDirctorObject.SetActive(false);
		
		EState = eFishMoveState.FREE;
	}

	
	/// <summary>
	/// Fixed 4-second sequence: a splash sound at 1 s and another at 3 s, then at 4 s the fish is
	/// unparented and the raid surface phase starts. It does not change state.
	/// </summary>
	IEnumerator State_RAIDJUMP()
	{			
		Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.SpawnBubbleEffect( -1 );

		rodLine.SetEndPoint(null);
			
		DirctorTrans dirTrans = m_raidJump;

		Vector3 pos = Cs_FishScript.fishObj.transform.position;

		pos.y = 0;
		
		dirTrans.mainDirctorObject.transform.position = pos;
		dirTrans.mainDirctorObject.transform.forward = o_Yacht.transform.forward;
		dirTrans.mainDirctorObject.SetActive(true);

		m_bait.gameObject.SetActive(false);
		m_trackingTrans = dirTrans.objectsTrans[1];
		
		Cs_FishScript.fishObj.SetActive(true);

		Animation fishAni = Cs_FishScript.fishObj.animation;
		if( fishAni != null )
		{
			AnimationState fishAniState = Cs_FishScript.fishObj.animation[ "jump" ];
			fishAniState.speed = 2;
			fishAniState.wrapMode = WrapMode.PingPong;
			fishAni.Play(fishAniState.name);
		}
				
		m_csMainCamera.ChangeTarget(dirTrans.cameraTrans, -1 );
		
		Myutility.SetTransformByParent( m_t, m_trackingTrans );

	
		//점프할때 캠을 좀 흔들어준다
		Animation cameraAni = dirTrans.cameraTrans.animation;
		AnimationState cameraAniState = cameraAni[ cameraAni.clip.name ];

		Animation moveAni = dirTrans.objectsTrans[0].animation;
		AnimationState moveAniState = moveAni[ moveAni.clip.name ];

		cameraAni.Play();
		moveAni.Play();


		yield return new WaitForSeconds(1.0f);		

		SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.WATER_SPARK_01), gameObject.GetInstanceID() );
        yield return new WaitForSeconds(2.0f);
		
		SYSMgr_Audio.Instance.PlaySound( AudioConstants.GetSoundID( AudioConstants.eEffect.WATER_SPARK_02), gameObject.GetInstanceID() );
        yield return new WaitForSeconds(1.0f);
		
		m_t.parent = null;			
        m_noteMgr.StartRaidSuface();		


		dirTrans.mainDirctorObject.SetActive(false);
	}



	/// <summary>
	/// Same pattern as RAIDBITE with the fight director and clip, but it leaves the state
	/// unchanged. While RAIDUNDER holds, UpdateRoutine starts it again after the animations end.
	/// </summary>
	IEnumerator State_RAIDUNDER()
	{
        if (m_underSea == null)
        {
            yield break;
        }

        //수중배경
        Vector3 pos = o_Yacht.transform.position + o_Yacht.transform.forward * 3.5f;			
        pos.y = -0.1f;			
        m_underSea.transform.position = pos;

        Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.SpawnBubbleEffect( -1 );
		
		rodLine.SetEndPoint(null);
		

		DirctorTrans dirTrans = m_raidFight;
		
		dirTrans.mainDirctorObject.SetActive(true);

		m_bait.gameObject.SetActive(false);
	
		dirTrans.mainDirctorObject.transform.position = m_underSea.position;
		dirTrans.mainDirctorObject.transform.forward = m_underSea.forward;
	
		m_trackingTrans = dirTrans.objectsTrans[1];

		
		Cs_FishScript.fishObj.SetActive(true);

		m_loopSound.volume = 1;

		Animation fishAni = Cs_FishScript.fishObj.animation;
		if( fishAni != null )
		{
			AnimationState fishAniState = Cs_FishScript.fishObj.animation[ "fight" ];
			fishAniState.speed = 2;
			fishAniState.wrapMode = WrapMode.PingPong;
			fishAni.Play(fishAniState.name);
		}
		
		m_csMainCamera.ChangeTarget(dirTrans.cameraTrans, -1 );

		Myutility.SetTransformByParent( m_t, m_trackingTrans );
		
		//수중촬영을위한 캠 연출.
		Animation cameraAni = dirTrans.cameraTrans.animation;
		AnimationState cameraAniState = cameraAni[ cameraAni.clip.name ];
			
		Animation moveAni = dirTrans.objectsTrans[0].animation;
		AnimationState moveAniState = moveAni[ moveAni.clip.name ];
		
		cameraAni.Play();
		moveAni.Play();
	
		
		while( m_eState == eFishMoveState.RAIDUNDER )
		{
			if( !cameraAniState.enabled && !moveAniState.enabled )
			{
				break;	
			}
			
			yield return null;
		}
		
		m_t.parent = null;
		m_loopSound.volume = 0;
		dirTrans.mainDirctorObject.SetActive(false);
	}



	
	/// <summary>
	/// Plays the win director like the other raid states, then sets NONE through the field, so
	/// m_previouseState is not updated.
	/// </summary>
	IEnumerator State_RAIDWIN()
	{
		if( m_underSea == null )
		{
			yield break;	
		}

		//수중배경
		Vector3 pos = o_Yacht.transform.position + o_Yacht.transform.forward * 3.5f;			
		pos.y = -0.1f;			
		m_underSea.transform.position = pos;
		
		Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.SpawnBubbleEffect( -1 );
		
		DirctorTrans dirTrans = m_raidWin;
		
		dirTrans.mainDirctorObject.SetActive(true);

		m_bait.gameObject.SetActive(false);
	
		dirTrans.mainDirctorObject.transform.position = m_underSea.position;
		dirTrans.mainDirctorObject.transform.forward = m_underSea.forward;
	
		m_trackingTrans = dirTrans.objectsTrans[1];
		
		Cs_FishScript.fishObj.SetActive(true);

		Animation fishAni = Cs_FishScript.fishObj.animation;
		if( fishAni != null )
		{
			AnimationState fishAniState = Cs_FishScript.fishObj.animation[ "win" ];
			fishAniState.speed = 2;
			fishAniState.wrapMode = WrapMode.PingPong;
			fishAni.Play(fishAniState.name);
		}
		
		m_csMainCamera.ChangeTarget(dirTrans.cameraTrans, -1 );

		Myutility.SetTransformByParent( m_t, m_trackingTrans );
		
		//수중촬영을위한 캠 연출.
		Animation cameraAni = dirTrans.cameraTrans.animation;
		AnimationState cameraAniState = cameraAni[ cameraAni.clip.name ];
			
		Animation moveAni = dirTrans.objectsTrans[0].animation;
		AnimationState moveAniState = moveAni[ moveAni.clip.name ];
		
		cameraAni.Play();
		moveAni.Play();
	
		
		while( m_eState == eFishMoveState.RAIDWIN )
		{
			if( !cameraAniState.enabled && !moveAniState.enabled )
			{
				break;	
			}
			
			yield return null;
		}
		
		m_t.parent = null;	
		
		m_eState = eFishMoveState.NONE;
		
		dirTrans.mainDirctorObject.SetActive(false);
	}

	

	/// <summary>
	/// Jump factor 1 with no sideways drift; _JumpDir becomes (0, 4).
	/// </summary>
	public void JumpStart_Low()
	{
		JumpStart( 1, new Vector2( 0, 0) );
	}
	
	/// <summary>
	/// Jump factor 2.5, drifting at +dirSmooth when isLeft is true and -dirSmooth otherwise.
	/// </summary>
	public void JumpStart_Hight(bool isLeft)
	{
		JumpStart(2.5f, new Vector2(isLeft ? dirSmooth : -dirSmooth, 0) );
	}

	/// <summary>
	/// Example at currentSize 4: length = 1, so height is a random 0.8 to 1.2 times the factor,
	/// capped at 1.5. A high jump gives 2.0 to 3.0 and so always 1.5. timeRate is random(1, 1.5) /
	/// (factor * 0.5) * 0.5, at least 1: low jumps get 1 to 1.5 and high jumps get 0.4 to 0.6,
	/// raised to 1.
	/// </summary>
	void JumpStart(float jumpHight, Vector2 dir)
	{
		if(m_bJump == true)
		{
			return;
		}

		m_bJump = true;

        isTurn = false;

		Cs_FishScript.SpawnBasicEffect( false );
		Cs_FishScript.fishObj.SetActive(true);
		
		radius = 0f;

		//물고기의 크기
		Cs_FishScript.fishObj.transform.localScale = new Vector3(currentSize, currentSize, currentSize);
		
		//점프 높이
        float length = currentSize * _fishBoundSize.x * 2;
		height = Mathf.Min( UnityEngine.Random.Range(length * 0.8f, length * 1.2f) * jumpHight, MAX_JUMPHEIGHT);
		timeRate = Mathf.Max( UnityEngine.Random.Range(1f, 1.5f) / ( jumpHight * 0.5f) * 0.5f, MAX_TIMERATE);
       
        //시작위치
        prevPos = m_t.position;		
		// Starting prevPos 0.1 below the baseline gives the first frame a direction and a
		// below-water start for the crossing test.
		prevPos.y = startHeight - 0.1f;

        _JumpDir.x = dir.x;
        _JumpDir.y = dir.y + 4;

		Animation fishAni = Cs_FishScript.fishObj.animation;
		if( fishAni != null )
		{
			AnimationState fishAniState = Cs_FishScript.fishObj.animation[ JUMPANI ];
			if( fishAniState == null)
			{
				// Fish without clip "4" use the raid jump clip instead.
				fishAniState = Cs_FishScript.fishObj.animation[ RAID_JUMP ];
			}

			fishAniState.speed = 1;
			fishAniState.wrapMode = WrapMode.PingPong;

			fishAni.Play(fishAniState.name);
		}
	}
        
	/// <summary>
	/// Only acts while a jump is running, so repeated calls, as from EndMove, are harmless.
	/// </summary>
	void JumpEnd()
	{
		if(m_bJump == false)
		{
			return;
		}

		m_bJump = false;
		isTurn = false;

		Cs_FishScript.fishObj.transform.localScale = new Vector3(saveSize, saveSize, saveSize);
		Cs_FishScript.m_fishObjectParent.localRotation = Quaternion.identity;
		Cs_FishScript.SpawnBasicEffect( true );
		
		Cs_FishScript.fishObj.SetActive(false);
	}
	
	/// <summary>
	/// Coroutines resume before LateUpdate, so this flattening comes after FREE's lerp in the same
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		if(m_eState == eFishMoveState.FREE)
		{
			if(m_bJump == false)
			{
				SurfaceFreeUpdate();
			}
		}
	}

	void SurfaceFreeUpdate()
	{
		Vector3 pos = m_t.position;
		pos.y = 0;

		m_t.position = pos;
	}

	//점프시 이동
    void JumpUpdate()
    {
        if( IsEnd() )
        {
            JumpEnd();
            return;
        }

        float v = Mathf.Sin(radius);
        radius += Mathf.PI * Time.deltaTime * timeRate;
            
        if (!isTurn && radius >= Mathf.PI * 0.5f)
        {
            isTurn = true;
        }

        float currentHeight = v * height + startHeight;

        Vector3 pos = m_t.position;
        pos.y = currentHeight;

        m_t.position = pos;
        // Translate moves in the fish's own axes, so a low jump goes 4 units/s along its forward.
        m_t.Translate(_JumpDir.x * Time.deltaTime, 0, _JumpDir.y * Time.deltaTime);
        
        if( IsActiveEffect( currentHeight ) )
        {
            Cs_FishScript.SpawnSkillEffect( true );
        }

        // Points the model along this frame's motion, so it pitches up while rising and down while
        // falling.
        Cs_FishScript.m_fishObjectParent.rotation = Quaternion.LookRotation(Vector3.Normalize(pos - prevPos));            

        prevPos = pos;		

    }

    /// <summary>
    /// True on the frame the fish crosses y = 0 rising before the apex, or falling after it, which
    /// places the skill effect at leaving and entering the water.
    /// </summary>
    bool IsActiveEffect(float currentHeight)
    {
        if (!isTurn && prevPos.y <= 0 && currentHeight > 0)
        {
            return true;
        }
        else if (isTurn && currentHeight <= 0 && prevPos.y > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A jump never ends before the apex. After it, the jump ends at a full cycle or once the top
    /// of the fish (prevPos.y + 0.25 * currentSize) is at or below -0.2. At currentSize 4 with
    /// height 1, the lowest point is -1.05, which never reaches -1.2, so that jump runs the full
    /// 2*PI.
    /// </summary>
    bool IsEnd()
    {
        if (!isTurn)
        {
            return false;
        }
        else if (radius >= Mathf.PI * 2)
        {
            return true;
        }
        else if (prevPos.y + _fishBoundSize.x * 2 * currentSize <= -0.2f)
        {
            return true;
        }

        return false;
    }

}
