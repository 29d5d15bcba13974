/*
 * Drives the player's boat each frame: Update calls the Action stored for the current eState, and
 * CUSTOMMOVE reads the joypad, turns the boat, derives a target speed, eases velocity toward it
 * and moves a CharacterController, while camera animation, exhaust, water drops and engine sound
 * follow velocity. Start must run first because it builds m_stateFunctions, and Generator must run
 * before any moving state because it spawns the model through YachtScript and fetches the
 * controller and camera animations. Reset enters CUSTOMMOVE, StopDriving returns to STOP, and
 * RunFish_AutoDriving switches to AUTOMOVE. Racing pickups arrive through IF_RaacingEffect as
 * timed speed or reversed-steering modifiers.
 */
using UnityEngine;
using System.Collections;
using System;

public class YachtControlScript : MonoBehaviour, IF_RaacingEffect
{
    #region " constant "
    const float FAST = 12f;
	const float STARTSMOOTHDIR = 0.1f;
    const float MAXSMOOTHDIR = 2f;
	private readonly float MAXGEARSPEED = 20f;	//난돌드리미 MAX_VELOCITY이 20이다.
	private readonly float MAXBACKGEARSPEED = 3f;
	private readonly float MAXROT = 45f;
	private readonly float MAXACCEL= 6f;			// 쿼터뷰에서는 사용하지 않는다.
	public float ACCEL = 5;			                // 쿼터뷰에서는 사용하지 않는다.
	public float FRICTIONACCEL = 3;
	public float BACKACCEL = -5;

    /// <summary>
    /// Indexed by (int)eCAMERAMODE, so this order (FAST, SLOW, STOP) must match the enum.
    /// </summary>
    private readonly string[] CAMERACHILDANINAME = { "BoatMode_CAM_Fast", "BoatMode_CAM_Slow", "BoatMode_CAM_Stop" };

    private const float MAX_MOVING_VECTOR_RESET_DELAY_TIME = 0.3f;
    private const float MIN_MOVING_VECTOR_SET_VELOCITY = 2f;

    public float MAX_VELOCITY_FOR_BOAT_ROTATION = 20.0f; 
    #endregion
    
    #region " member "
    public Transform cameraT;
	public Transform cameraChildT;
	public ThirdPersonCamera_Mode m_camera;
	private AudioSource m_audio;
    public Animation BoatAni;

	private BoatEffectControlScript effectScript;
	public ParticleSystemController[] m_boatwaterDropEffectlist;

	public float rotAng = 0f;

	private float velocity = 0;
    private float movingVectorResetDelayTime = 0.3f;
    private int movingVector = 0;
    private float beforeTargetSpeed = 0.0f;
    private float nowTargetSpeedVectorTime = 0.0f;

	private float timeSpeed = 1.0f;	// TO소환으로 속도배율을 올려줌. TO가 나가면 다시 원래대로....
	private float m_accelation = 0f;
	public float m_maxVelocity = 0f;
	public float discountVelocity = 0f;		// 할인율. 
	public bool isdirection = false;
	private float dir;
	
	//쿼터뷰
	private CharacterController controller;
	private bool collision;
	public Action OnCollision;

	public Transform yachtParent;
	[SerializeField]
	YachtScript m_yachtResourceController;
	GameObject yachtobj;

	public Material m_yachtMaterial;
	
	private Transform m_yacht;
	private Transform m_trans;			// 캐릭터 자기 자신의 트랜스폼

	#region capsule 게임의 카메라 컨트롤러를 이용할 수가 없으므로 따로 작성 함. 스킬연동 불필요.
	int m_useFuelPerDist = 5;
	int m_maxFuel = 1000;

	public float m_randingSmoothSpeed = 1.6f;
	
	private Animation m_drivingCameraAni; 
	private AnimationState m_drivingCameraAniState; 
	
	private Animation m_drivingCameraChildAni; 
	private AnimationState m_drivingCameraChildAniState; 


	public enum eCAMERAMODE
	{
		FAST,
		SLOW,
		STOP
	}
	
	public enum eStageType
	{
		Normal,
		Racing
	}
	private eCAMERAMODE m_cameraMode;

	private int m_currentFuel;
	private float m_tempMoveDist = 0;
	#endregion

	public enum eState
	{
		STOP,
		DONTMOVE,
		CUSTOMMOVE,
		AUTOMOVE,
		END,
	}
	
	private eState m_state = eState.STOP;
	
	private JoyPad.GearState m_gearState = JoyPad.GearState.Stop;	// 실시간 기어 상태값. 플레이어의 요트가 현재 정지하고 있어도 조이패드가 기어값을 유지하고 있으면 m_pageState값과 다를수 있다.
	
	private Action[] m_stateFunctions;

	public JoyPad.IJoyPad _joypad;

	[SerializeField]
	private RotateCompass m_compassController;

	private Vector3 accel;

	private bool m_bReverseYacht;
	private int m_nTurnAngle;
	private float m_fAutoDrivingSpeed = -8f;
	private float m_ftempSpeed = -5f;
	#endregion

	void IF_RaacingEffect.SetracingEffect(eRacingEffectObject effectType, float remainTime, params float[] values)
	{
		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_ITEMGET_1), this.gameObject.GetInstanceID());
		
		// Every pickup plays the same sound and shows a localized notice with the remaining
		// seconds rounded to whole; values[0] is the acceleration and values[1] the max-speed
		// change, both negated for SPEEDDOWN. A new pickup of the same kind overwrites the
		// remaining time rather than adding to it.
		switch (effectType)
		{
			case eRacingEffectObject.SPEEDUP:
				{
                    UI_PopupMgr.ChangeManual(true, string.Format(SYSMgr_Localize.GetText(2041), remainTime.ToString("F0")));
					SetEffectSpeed(remainTime, (float)values[0], (float)values[1]);
					break;
				}
			case eRacingEffectObject.SPEEDDOWN:
				{
					UI_PopupMgr.ChangeManual(true, string.Format(SYSMgr_Localize.GetText(2040), remainTime.ToString("F0")));
					SetEffectSpeed(remainTime, (float)values[0] * -1, (float)values[1] * -1);
					break;
				}
			case eRacingEffectObject.DISODER:
				{
					UI_PopupMgr.ChangeManual(true, string.Format(SYSMgr_Localize.GetText(2044), remainTime.ToString("F0")));
					SetEffectDisoder(remainTime);
					break;
				}
		}
	}

	public float VeloCity
    {
        get
        {
            return velocity;
        }
    }

    public float Dir
    {
        set
        {
            dir = value;
        }
    }

	public float TimeSpeed
	{
		get
		{ return timeSpeed; }
		set
		{ timeSpeed = value; }
	}

	public eState State
	{
		get
		{ return m_state; }
		set
		{ m_state = value; }
	}

	/// <summary>
	/// Runs as a coroutine: the synchronous setup happens on the first frame, then it waits frame
	/// by frame for SYSMgr_Audio.Instance before taking a looping engine sound at zero volume.
	/// m_audio stays null until then, and SetVelocityEffect and AUTOMOVE write its volume.
	/// </summary>
	public System.Collections.IEnumerator Start()
	{
        SetWaterDropEffect(0);
		
		effectScript = m_yachtResourceController.effectScript;
		effectScript.SetActiveEffect(false);

		InitStateFunction();

		m_state = eState.STOP;
		
		m_gearState = JoyPad.GearState.Stop;
		
		m_trans = this.gameObject.transform;

        m_compassController.Init();
		
		while(SYSMgr_Audio.Instance==null)
		{
			yield return null;
		}
		
		m_audio = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.BOAT_FORWARD_MOVE), this.gameObject.GetInstanceID());
		m_audio.volume = 0;
		m_audio.Play();
	}

	/// <summary>
	/// StateFunction을 배열 방식으로 구현하기 위해 초기화 한다.
	/// enum의 순서를 참조하여 배열을 생성한다.
	/// </summary>
	private void InitStateFunction()
	{
		// The array length is the value of END, so END must stay last in eState and each state
		// before it needs an entry here; Update indexes this array with (int)m_state.
		m_stateFunctions = new Action[(int)eState.END];

		m_stateFunctions[(int)eState.STOP] = StateFunction_STOP;
		m_stateFunctions[(int)eState.CUSTOMMOVE] = StateFunction_CUSTOMMOVE;
		m_stateFunctions[(int)eState.DONTMOVE] = StateFunction_DONTMOVE;
		m_stateFunctions[(int)eState.AUTOMOVE] = StateFunction_AUTOMOVE;
	}
	
	/// <summary>
	/// 해당 상태일때 실행될 함수 포인터
	/// 해당 함수들은 Update()에서 실행한다.
	/// </summary>
	private void StateFunction_STOP()
	{
	}

	private void StateFunction_CUSTOMMOVE()
	{
		// Order matters: pickup timers expire first so UpdateMaxVelocity sees current modifiers,
		// the target is recomputed from the joypad before UpdateVelociy eases toward it, and pitch
		// is set before moving. While a collision bounce is running, CheckMoveByCollision takes
		// over and movement, camera mode, fuel and effects are skipped for that frame.
		EffectTimeCheck();

		//1. 회전
		UPdateRotate();

		//2. 현재 가속도 업데이트
		UpdateMaxVelocity();

		//3. 가속도로 현재 속력 계산
		UpdateVelociy();

		//other. 요트각도
		SetBoatRotateWithVelocity(velocity);

		if (CheckMoveByCollision())
		{ 

		}
		else
		{
			//4. 가속도*속력으로 최종거리 계산
			float move = velocity * Time.deltaTime * timeSpeed;

			//other. 카메라 각도
			float targetTime = velocity * STARTSMOOTHDIR;
			// The camera clip is held at speed 0 and scrubbed by hand to velocity*0.1 seconds, so
			// at velocity 12 it sits at 1.2 s. Above that target it winds back one second per
			// second; below it, it jumps straight to the target, but only while the target speed
			// is forward and the clip has not reached its end.
			if (m_drivingCameraAniState.time > targetTime)
			{
				m_drivingCameraAniState.time -= Time.deltaTime;
			}
			else if (m_maxVelocity > 0 && m_drivingCameraAniState.normalizedTime < 1f)
			{
				m_drivingCameraAniState.time = (velocity * STARTSMOOTHDIR);
			}
	
			// Camera bands: |velocity| under 0.05 is STOP, any reverse speed or forward up to FAST
			// (12) is SLOW, above 12 is FAST; e.g. 8 gives SLOW, 15 gives FAST. CrossFade runs
			// only when the band changes, so the child animation is not restarted every frame.
			if (-0.05f < velocity && velocity < 0.05f)
			{
				if (m_cameraMode != eCAMERAMODE.STOP)
				{
					m_cameraMode = eCAMERAMODE.STOP;
				
					effectScript.SpeedDustEffect.SetActive(false);
					m_drivingCameraChildAni.Stop();
				}
			}
			else if ((0.05f <= velocity && velocity <= FAST) || (velocity <= -0.05f))
			{
				if (m_cameraMode != eCAMERAMODE.SLOW)
				{
					m_cameraMode = eCAMERAMODE.SLOW;
				
					effectScript.SpeedDustEffect.SetActive(true);
					m_drivingCameraChildAni.CrossFade(CAMERACHILDANINAME[(int)eCAMERAMODE.SLOW], STARTSMOOTHDIR, PlayMode.StopAll);
				}
			}
			else if (velocity > FAST)
			{
				if (m_cameraMode != eCAMERAMODE.FAST)
				{
					m_cameraMode = eCAMERAMODE.FAST;
					m_drivingCameraChildAni.CrossFade(CAMERACHILDANINAME[(int)eCAMERAMODE.FAST], STARTSMOOTHDIR, PlayMode.StopAll);
				}
			}

			//5. 거리로 컨트롤러 이동
			CollisionFlags flags = controller.Move(transform.forward * move);
			
			// 요트가 바닥에 파고들지 않도록 매 프레임 바닥을 기준으로 y값을 0으로 초기화한다.
			Vector3 temp = transform.position;
			temp.y = 0;
			transform.position = temp;
			
			// Only side hits count. A side hit above 5 units/s starts a one-second bounce that
			// CheckMoveByCollision plays out, drifting backward from 20% of the impact speed;
			// hitting at 10 gives checkValue 2.
			collision = (flags & CollisionFlags.Sides) != 0;
			if (collision && velocity > 5f)
			{
				checkTime = 1.0f;	// 부딪치고 멎는 시간이 길에따라 부자연 스러워 보일수 있음.
				checkValue = velocity* 0.2f;

				// 충돌 사운드 재생.
				SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.COLLISION_BOAT), this.gameObject.GetInstanceID());
				
				//충돌시 부흐가 일시 정지한다.
				if (OnCollision != null)
				{
					OnCollision();
				}
			}

            //6. 연료사용
            UseFuel(move);

            //other. 배기가스이펙트

            SetVelocityEffect(velocity);

			// Water drops emit at 5% of forward speed and stop in reverse; velocity 20 gives rate
			// 1.
			SetWaterDropEffect(velocity < 0 ? 0 : velocity * 0.05f);
		}
	}

	private bool CheckMoveByCollision()
	{
		// While checkTime is positive, velocity is overwritten with checkValue, which falls by one
		// per second, and the controller is pushed backward by checkValue per second; returning
		// true makes the caller skip normal movement. Example: impact at 10 gives checkValue 2, so
		// after one second velocity is 1 and the boat has backed about 1.5 units, and
		// UpdateVelociy resumes from that speed.
		if (checkTime > 0.0f)
		{
			checkTime -= Time.deltaTime;			
			checkValue -= Time.deltaTime;

			velocity = checkValue;


			// 배 효과 
			float targetTime = velocity * STARTSMOOTHDIR;
	
			if (m_drivingCameraAniState.time > targetTime)
			{
				m_drivingCameraAniState.time -= Time.deltaTime;
				}

			controller.Move(transform.forward * -1f * checkValue * Time.deltaTime);

		return true;
		}

	return false;
	}

    float checkTime;
	float checkValue;
	
	private float checkAccel = -5.0f;
	
	/// <summary>
	/// Nose pitch in degrees reached at MAXGEARSPEED; used by SetBoatRotateWithVelocity.
	/// </summary>
	private float MAXANG = -7f;

	/// <summary>
	/// Coasts velocity toward m_maxVelocity and keeps sound and exhaust in step, without steering
	/// or moving the controller.
	/// </summary>
	private void StateFunction_DONTMOVE()
	{
		//1. 가속도 업데이트
		UpdateVelociy();
		
		//other. 가속도로 이펙트 조작
		SetVelocityEffect(velocity);		
	}

	/// <summary>
	/// Scripted drive entered by RunFish_PathDriving: velocity eases toward m_maxVelocity, heading
	/// slerps toward the accumulated m_nTurnAngle at factor deltaTime*4, and the controller moves
	/// with no steering input. UpdateVelociy still writes _joypad.velocity, so _joypad must be set
	/// here too. Effects receive -velocity, so reverse motion shows exhaust and sound as if driving
	/// forward.
	/// </summary>
	private void StateFunction_AUTOMOVE()
	{
		//1. 가속도 조절
		UpdateVelociy();
		
		//2. 목표지점 향해 방향 계산.
		Quaternion forward = Quaternion.identity;
		forward.eulerAngles = new Vector3(0, m_nTurnAngle, 0);
		transform.rotation = Quaternion.Slerp(transform.rotation, forward, Time.deltaTime * 4.0f);
		
		// 4. 거리로 컨트롤러 이동
		CollisionFlags flags = controller.Move(transform.forward * velocity * Time.deltaTime * timeSpeed);

			//other.collider
			collision = (flags & CollisionFlags.Sides) != 0;

					// 요트가 바닥에 파고들지 않도록 매 프레임 바닥을 기준으로 y값을 0으로 초기화한다.
					Vector3 temp = transform.position;
					temp.y = 0;
					transform.position = temp;
				
		//other.
		
		float targetRot = Mathf.Abs(velocity) * 0.05f;		// 비례값.
		m_audio.volume = targetRot;
		
		SetVelocityEffect(-velocity);
	}

	public System.Collections.IEnumerator Generator(int code)
	{

		// Spawns the yacht for this item code, then wires everything that depends on the spawned
		// model: the BoatObj child, the first material whose name contains "_engine", the camera
		// clip frozen at speed 0 for manual scrubbing, the STOP child camera animation and the
		// CharacterController. Fuel is refilled; the whole setup finishes in one step.
		m_yachtResourceController.ChangeYacht(code);

		yachtobj = m_yachtResourceController.Yacht;
		yachtobj.transform.parent = yachtParent;

		// 요트의 Transform을 얻어온다.
		m_yacht = Myutility.FindChildrenByPath<Transform>(yachtobj,"BoatObj");
		
		// 요트의 Meterial을 얻어온다.
		MeshRenderer mesh = m_yacht.GetComponentInChildren<MeshRenderer>();
		
		for (int i=0, imax=mesh.materials.Length;i<imax;i++)
		{
            if (!mesh.materials[i].name.Contains("_engine")) continue;
            m_yachtMaterial = mesh.materials[i];
            break;
		}		
				
		//쿼터뷰 캠 애니메이션설정
		m_drivingCameraAni = cameraT.gameObject.animation;
		m_drivingCameraAniState = m_drivingCameraAni["Boat_Camera"];
		m_drivingCameraAniState.speed = 0f;
		
		//쿼터뷰 캠 보트애니메이션 설정.
		m_drivingCameraChildAni = cameraChildT.gameObject.animation;
		m_drivingCameraChildAni.Play(CAMERACHILDANINAME[(int)eCAMERAMODE.STOP]);
		
		m_cameraMode = eCAMERAMODE.STOP;
	
        //새로 바뀐 Bout02 애니메이션 설정
        BoatAni["Boat_Idle"].layer = 1;
        BoatAni .Play("Boat_Go");

		// 기본 캐릭터 컨트롤러 얻어오기
		controller = GetComponent<CharacterController>();
		m_currentFuel = m_maxFuel;

		yield break;
	}

	void OnDestroy()
	{
        // Effect sounds are stopped by this object's instance id, the same key used when they were
        // started.
        m_compassController.Release();

        if (m_audio != null)
		{
			m_audio.volume = 0;
			m_audio.Stop();
			
			SYSMgr_Audio.Instance.StopEffectSound(this.gameObject.GetInstanceID());
			m_audio = null;
		}
	}
	

    #region " SetMaxVelocity "
    private void UpdateMaxVelocity()
    {
        if (_joypad == null)
            return;

        // Turns the vertical axis into the target speed: forward input scales by 20, reverse by 3,
        // a passive skill adds its percentage rounded up, and a speed pickup adds m_addMaxSpeed
        // only while pushing forward, floored at 0. Example: vertical 0.5 gives 10, a 15% skill
        // adds ceil(1.5)=2 for 12, and m_addMaxSpeed 1 makes 13. In reverse the rounding goes
        // toward zero, e.g. ceil(-0.225)=0.
        float value = _joypad.vertical;
        m_maxVelocity = value * (value >= 0 ? MAXGEARSPEED : MAXBACKGEARSPEED);

        float colorMaxVelocity = 0.0f;
        SkillManager mySkill = GameMgr.Instance.Player.MySkillMgr;
        if(mySkill.IsSkillApply(eSkill.BAOT_PASSIVE_SPEEDUP_RATE))
        {
            colorMaxVelocity = Mathf.CeilToInt(m_maxVelocity * (0.01f * mySkill.GetSkillValue(eSkill.BAOT_PASSIVE_SPEEDUP_RATE)));
        }

        m_maxVelocity += colorMaxVelocity;

        if (m_isSpeedEffect && value > 0)
            m_maxVelocity = Mathf.Max(0f, m_maxVelocity + m_addMaxSpeed);
    }
    #endregion

    #region " UpdateVelociy "
    private void UpdateVelociy()
    {
        // Moves velocity one frame toward targetSpeed. Four cases are tried in order and the first
        // match returns: speeding up forward, speeding up backward, then slowing by FRICTIONACCEL
        // from above or below, each clamped so it never passes the target. Each branch reports
        // |velocity|*5 truncated to the joypad, e.g. 3.7 gives 18.
        float targetSpeed = m_maxVelocity;
        if(GameMgr.Instance.GameDataTreasureMode != null)
        {
            if (GameMgr.Instance.GameDataTreasureMode.isBuffSpeedUpTime)
            {
                // A treasure-mode buff scales only this local target by (100+percent)/100, e.g. 20
                // with 25% gives 25; m_maxVelocity keeps its value.
                targetSpeed = targetSpeed / 100 * (100 + GameMgr.Instance.GameDataTreasureMode.buffSpeedUpEffectPercent);
            }
        }
        
        // At rest with a zero target, the direction lock is cleared immediately instead of waiting
        // for the reset delay.
        if (targetSpeed == 0.0f && velocity == 0.0f)
        {
            movingVector = 0;
        }

        // The clamps below snap velocity exactly onto the target, so this equality is reached once
        // it arrives.
        if (targetSpeed == velocity)
            return;

        UpdateNowTargetSpeedVectorTime(targetSpeed);

        float value;
        int adjustAccel = GetAddAccel();
        if (IsSpeedUpFrontMoving(targetSpeed))
        {
            // With ACCEL 5 and a target held 1.5 s, GetAddAccel adds 3, giving 8 per second, about
            // 0.133 at 60 fps.
            value = (ACCEL + adjustAccel + m_addAccel) * Time.deltaTime;
            this.velocity += value;

            if (IsChangeFrontMovingVector())
            {
                movingVector = (int)MovingVector.FRONT;
            }

            if (IsFrontMoving())
            {
                ResetFrontMovingVelocity(targetSpeed);
            }
            else
            {
                ResetFrontDirectionMoving();
            }

            _joypad.velocity = Mathf.Abs((int)(velocity * 5));
            return;
        }

        if (IsSpeedUpBackMoving(targetSpeed))
        {
            value = (BACKACCEL - adjustAccel) * Time.deltaTime;
            this.velocity += value;

            if (IsChangeBackMovingVector())
            {
                movingVector = (int)MovingVector.BACK;
            }

            if (IsBackMoving())
            {
                ResetBackMovingVelocity(targetSpeed);
            }
            else
            {
                ResetBackDirectionMoving();
            }

            //조이패드도 갱신한다.
            _joypad.velocity = Mathf.Abs((int)(velocity * 5));
            return;
        }

        if (IsSpeedDownFrontMoving(targetSpeed))
        {
            value = (-FRICTIONACCEL) * Time.deltaTime;
            this.velocity += value;
            if (targetSpeed > this.velocity)
            {
                this.velocity = targetSpeed;
            }
            _joypad.velocity = Mathf.Abs((int)(velocity * 5));
            return;
        }

        if (IsSpeedDownBackMoving(targetSpeed))
        {
            value = (FRICTIONACCEL) * Time.deltaTime;
            this.velocity += value;
            if (targetSpeed < this.velocity)
            {
                this.velocity = targetSpeed;
            }
            _joypad.velocity = Mathf.Abs((int)(velocity * 5));
            return;
        }
    }

    private void UpdateNowTargetSpeedVectorTime(float targetSpeed)
    {
        // Counts how long the same target has been held while moving; a changed target or a
        // standing start resets it to zero.
        if(beforeTargetSpeed != targetSpeed || this.velocity == 0.0f)
        {
            beforeTargetSpeed = targetSpeed;
            nowTargetSpeedVectorTime = 0.0f;
        }
        else
        {
            nowTargetSpeedVectorTime += Time.deltaTime;
        }
    }

    private int GetAddAccel()
    {
        // Adds 2 per second of steady target, truncated: 0.4 s gives 0, 1.6 s gives 3. Backward
        // subtracts it from BACKACCEL, so both directions grow in magnitude.
        return (int)(nowTargetSpeedVectorTime * 2);
    }

    private bool IsSpeedUpFrontMoving(float targetSpeed)
    {
        if (targetSpeed > 0 && targetSpeed > this.velocity)
        {
            return true;
        }

        return false;
    }

    private bool IsChangeFrontMovingVector()
    {
        // The direction is committed only from NONE and only at 2 units/s or more, so slower
        // nudges leave it uncommitted.
        if (this.movingVector == (int)MovingVector.NONE && this.velocity >= MIN_MOVING_VECTOR_SET_VELOCITY)
        {
            return true;
        }

        return false;
    }

    private bool IsFrontMoving()
    {
        if (movingVector >= (int)MovingVector.NONE)
        {
            return true;
        }

        return false;
    }

    private void ResetFrontMovingVelocity(float targetSpeed)
    {
        //목표속도 보다 속도가 빠르면 정비용 단속
        if (targetSpeed < this.velocity)
        {
            this.velocity = targetSpeed;
        }
    }

    private void ResetFrontDirectionMoving()
    {
        // Used when speeding up forward while the lock does not allow front movement: velocity is
        // zeroed once it reaches the (int)MovingVector.NONE value, and after 0.3 s of that the
        // lock returns to NONE.
        ResetFrontDirectionMovingVelocity();
        ResetFrontMovingVector();
    }

    private void ResetFrontDirectionMovingVelocity()
    {
        if (this.velocity >= (int)MovingVector.NONE)
        {
            this.velocity = 0.0f;
        }
    }

    private void ResetFrontMovingVector()
    {
        // Counts down the delay timer shared with ResetBackMovingVector and clears the lock when
        // it runs out; any frame with velocity below the NONE value refills it to 0.3 s.
        if (this.velocity >= (int)MovingVector.NONE)
        {
            movingVectorResetDelayTime -= Time.deltaTime;
            if (movingVectorResetDelayTime <= 0.0f)
            {
                movingVector = (int)MovingVector.NONE;
            }
        }
        else
        {
            movingVectorResetDelayTime = MAX_MOVING_VECTOR_RESET_DELAY_TIME;
        }        
    }

    private bool IsSpeedUpBackMoving(float targetSpeed)
    {
        if (targetSpeed < 0 && targetSpeed < this.velocity)
        {
            return true;
        }

        return false;
    }
    
    private bool IsChangeBackMovingVector()
    {
        if (this.movingVector == (int)MovingVector.NONE && this.velocity <= -MIN_MOVING_VECTOR_SET_VELOCITY)
        {
            return true;
        }

        return false;
    }

    private bool IsBackMoving()
    {
        if (movingVector <= (int)MovingVector.NONE)
        {
            return true;
        }

        return false;
    }

    private void ResetBackMovingVelocity(float targetSpeed)
    {
        //목표속도 보다 속도가 빠르면 정비용 단속
        if (targetSpeed > this.velocity)
        {
            this.velocity = targetSpeed;
        }
    }

    private void ResetBackDirectionMoving()
    {
        // Mirror of ResetFrontDirectionMoving for speeding up backward while the lock does not
        // allow back movement, with <= in place of >=.
        ResetBackDirectionMovingVelocity();
        ResetBackMovingVector();
    }

    private void ResetBackDirectionMovingVelocity()
    {
        if (this.velocity <= (int)MovingVector.NONE)
        {
            this.velocity = 0.0f;
        }
    }

    private void ResetBackMovingVector()
    {
        if (this.velocity <= (int)MovingVector.NONE)
        {
            movingVectorResetDelayTime -= Time.deltaTime;
            if (movingVectorResetDelayTime <= 0.0f)
            {
                movingVector = (int)MovingVector.NONE;
            }
        }
        else
        {
            movingVectorResetDelayTime = MAX_MOVING_VECTOR_RESET_DELAY_TIME;
        }  
    }

    private bool IsSpeedDownFrontMoving(float targetSpeed)
    {
        // Only reached after both speed-up tests failed, so the target is zero or positive and
        // velocity is above it; releasing the stick at 10 lowers velocity by 3 per second until it
        // clamps at 0.
        if (targetSpeed < this.velocity)
        {
            return true;
        }

        return false;
    }
    
    private bool IsSpeedDownBackMoving(float targetSpeed)
    {
        // Likewise reached only with a target of zero or below and velocity under it, e.g.
        // releasing reverse at -2.
        if (targetSpeed > this.velocity)
        {
            return true;
        }

        return false;
    }
    #endregion

    #region " UpdateRotation "
    private void UPdateRotate()
    {
        if (_joypad == null)
            return;

        // Heading turns at horizontal input times 45 degrees per second whenever velocity is
        // nonzero, while the model rolls by -0.2 of that angle scaled by speed/20; a disorder
        // pickup flips the input sign. Example: full right at velocity 10 turns 45°/s and rolls
        // -4.5°.
        float yachtSpeedRotateRatio = velocity / MAX_VELOCITY_FOR_BOAT_ROTATION;
        float rotY = _joypad.horizon;
        if (m_isDisoderEffect)
            rotY *= m_disoderDir;
        
        if (velocity != 0f)
        {
            UpdateMovingDirectionRotation(rotY * MAXROT);
            UpdateBoatRotation(yachtSpeedRotateRatio * rotY * MAXROT);
        }
        else
        {
            UpdateBoatRotation(yachtSpeedRotateRatio * rotY * MAXROT);
        }        
    }

    private void UpdateMovingDirectionRotation(float ang)
    {
        m_trans.Rotate(Vector3.up, ang * Time.deltaTime);
    }

    private void UpdateBoatRotation(float ang)
    {
        Vector3 angle = m_yacht.localEulerAngles;
        m_yacht.localEulerAngles = new Vector3(angle.x, angle.y, ang * -0.2f);
    }
    #endregion

    #region " MaxVelocity "
    public void ForceChangeVelocity(float velocity)
    {
        // Sets the target, cuts velocity to 20% and writes the vertical axis back from the new
        // velocity. In CUSTOMMOVE the next UpdateMaxVelocity rebuilds the target from that axis:
        // velocity 15 becomes 3, vertical 0.15, target 3 before skill bonus.
        m_maxVelocity = velocity;
        this.velocity = this.velocity * 0.2f;
        _joypad.vertical = this.velocity / (this.velocity >= 0 ? MAXGEARSPEED : MAXBACKGEARSPEED);
    }
    #endregion

    private void RotateAngChange(float v)
	{
		rotAng = v;
	}
	
	// TO방어 실패시 리셋해줌.
	public void Reset()
	{
		// Prepares a run: restores material alpha, clears collision and all pickup effects,
		// restarts the camera clip and STOP child animation, turns the model forward, and enters
		// CUSTOMMOVE; velocity keeps its value. Requires Generator to have run.
		if(m_yachtMaterial != null)
		{
			// 액션랜딩시에 알파값을 투명하게 바꿨는데 스테이지가 끝나고 리셋될때 다시 원상복구 해준다. 액션랜딩가면 그때 가서 투명으로 바꾸면됨.
			m_yachtMaterial.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,1f));
		}
		rotAng = 80f;
		
		if(m_audio != null)
		{
			m_audio.volume = 0;
		}
			
		collision = false;
		
		SetCamera();
		
		dir = 0f;
		m_maxVelocity = 0f;
		
		this.enabled = true;
		
		effectScript.BottomEffect.SetActive(true);
		
		m_drivingCameraAni.Play(m_drivingCameraAniState.name);
		
		m_drivingCameraChildAni.Play(CAMERACHILDANINAME[(int)eCAMERAMODE.STOP]);
		m_cameraMode = eCAMERAMODE.STOP;

		SetWaterDropEffect(0);
		
		RunFish_YachtReverse(false);
		
		m_isSpeedEffect = false;
		m_isDisoderEffect = false;
		m_remainSpeedEffectTime = 0;
		m_addAccel = 0;
		m_addMaxSpeed = 0;
		m_remainDisoderTime = 0;
		m_disoderDir = 1f;
		
		m_state = eState.CUSTOMMOVE;
        
        m_compassController.IsShow = true;
	}

    public void SetCamera()
    {
        m_camera.ChangeTarget(cameraChildT, -1.0f);
    }
	
	public bool IsStopDriving()
	{
		// Needs velocity exactly 0, which the clamps in UpdateVelociy produce when slowing to a
		// zero target.
		if(velocity == 0.0f && m_gearState == JoyPad.GearState.Stop)
		{
			return true;
		}
		return false;
	}
	
	public void StopDriving() // 착지시 정지.
	{
		// Makes the engine material nearly transparent, levels the model, rewinds and stops the
		// camera clip, hides the compass and turns the model 180 degrees, then enters STOP so
		// Update does nothing until Reset.
		if(m_yachtMaterial != null)
		{
			m_yachtMaterial.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,0.01f));	
		}

		
		dir = 0f;
		
		//요트 기울기를 원상복귀 한다. 최후의 방법.
		m_yacht.localRotation = Quaternion.identity;
		yachtParent.localRotation = Quaternion.identity;
		
		effectScript.BottomEffect.SetActive(true);
		
		//카메라 종료. 정지할때는 애니메이션 삭제.
		m_drivingCameraAniState.time = 0;
		m_drivingCameraAni.Stop(m_drivingCameraAniState.name);
		
		m_drivingCameraChildAni.Stop();
		m_cameraMode = eCAMERAMODE.STOP;
		
		m_state = eState.STOP;
        
        m_compassController.IsShow = false;

		RunFish_YachtReverse(true);
	}

    public void StopAni()
    {
            BoatAni.Stop();
    }
    public void PlayAni()
    {
            BoatAni.Play();
    }

	void SetBoatRotateWithVelocity(float velocity)
	{
		// Pitches the model on x in proportion to forward speed, 0 at rest to -7° at 20; reverse
		// leaves it at 0. Velocity 10 gives -3.5°.
		float ang = 0;
		if(velocity >= 0f)
			ang = Mathf.Clamp(MAXANG * (velocity / MAXGEARSPEED), MAXANG, 0);

		Vector3 angles = yachtobj.transform.localEulerAngles;
		angles.x = ang;

		yachtobj.transform.localEulerAngles = angles;
	}
	
	public float m_value_EffectEmissionRate = 0.05f;
	
	public void SetVelocityEffect(float p_velocity)
	{
		// Volume is |velocity|*0.05 by default, so 20 gives 1; exhaust shows and scales by the
		// same value only for positive input and is hidden and zeroed otherwise.
		float vol = Mathf.Abs(p_velocity) * m_value_EffectEmissionRate;
		
		// 사운드 조작도 여기다가 한다.
		m_audio.volume = vol;
	
		// 배기가스이펙트 SetActive와 Scale조작
		if(p_velocity <= 0)
		{
			Myutility.SafeActive(effectScript.BackEffect, false);
			effectScript.SetEffectValue(0f);
		}
		else
		{
			Myutility.SafeActive(effectScript.BackEffect, true);
			
			effectScript.SetEffectValue(vol);
		}
	}
	
	void SetWaterDropEffect(float rate)
	{
		for(int i=0, imax=m_boatwaterDropEffectlist.Length;i<imax;i++)
		{
			m_boatwaterDropEffectlist[i].SetRate(rate);
		}
	}
	
	#region capsule 가변 연료
	public void UseFuel(float dist)
	{
	}

	public void ChargeFuel()
	{
		m_currentFuel = m_maxFuel;
	}

	public void ShowFuelAlert()
	{
	}
	#endregion
	
	void Update()
	{
		m_stateFunctions[(int)m_state]();
	}


	public void RunFish_YachtReverse(bool bRev)
	{
		// Rotates only when the requested state differs from the stored one, so repeated calls do
		// not spin the model again; exhaust is hidden while reversed.
		if(bRev != m_bReverseYacht)
		{
			yachtobj.transform.Rotate(new Vector3(0,1,0),180);
			effectScript.gameObject.transform.Rotate(new Vector3(0,1,0),180);

			effectScript.BackEffect.SetActive(!bRev);

			m_bReverseYacht = bRev;
		}
	}

	// 튜토리얼 시연. 가속도 값만 세팅해주면 목표로 도달할때 까지 듀레이션 없이 이동.
	public float RunFish_AutoDriving()
	{
		// Enters AUTOMOVE with target -8 and a zero turn angle, and returns that same speed.
		RunFish_PathDriving();
		
		return m_fAutoDrivingSpeed; 
	}
	
	private void RunFish_PathDriving()
	{
		m_ftempSpeed = m_fAutoDrivingSpeed;
		
		m_nTurnAngle = 0;
		
		m_maxVelocity = m_fAutoDrivingSpeed;

		m_state = eState.AUTOMOVE;
	}
	
	public void RunFish_Turn(int angle)
	{
		// Angles accumulate from the zero set by RunFish_PathDriving: 90 then -45 aims AUTOMOVE at
		// 45°.
		m_nTurnAngle += angle;
	}
	
	public void RunFish_PathDrivingEnd()
	{
		// The state stays AUTOMOVE, so velocity keeps easing toward the new target 0 after the cut
		// to 20%.
		ForceChangeVelocity(0);
		
		SetVelocityEffect(velocity);
	}
	
	private float m_remainSpeedEffectTime;
	private float m_addAccel;
	private float m_addMaxSpeed;
	
	private void SetEffectSpeed(float time,float addAccel,float addMaxSpeed)
	{
		m_remainSpeedEffectTime = time;

		// Pickup values are scaled by 0.1; acceleration is stored only when positive, so a
		// slow-down changes max speed and leaves m_addAccel as it was. Values 20 and 30 give +2
		// acceleration and +3 max speed, or -3 max speed for SPEEDDOWN.
		if(addAccel > 0)
		{
			m_addAccel = addAccel * STARTSMOOTHDIR;
		}
		
		m_addMaxSpeed = addMaxSpeed * STARTSMOOTHDIR;
		m_isSpeedEffect = true;
	}
	
	// 세팅 했던 스피드이펙트를 다시 원래대로 돌려준다.
	private void ReleaseEffectSpeed()
	{
		m_remainSpeedEffectTime = 0;
		m_addAccel = 0;
		m_addMaxSpeed = 0;
		m_isSpeedEffect = false;
	}
	
	private bool m_isSpeedEffect = false;
	
	private bool m_isDisoderEffect = false;
	private float m_remainDisoderTime;
	private float m_disoderDir;
	
	private void SetEffectDisoder(float time)
	{
		// While set, UPdateRotate multiplies horizontal input by -1.
		m_remainDisoderTime = time;
		m_disoderDir = -1.0f;

		m_isDisoderEffect = true;
	}
	
	// 세팅 했던 반대조작 이펙트를 다시 원래대로 돌려준다.
	private void ReleaseEffectDisoder()
	{
		m_remainDisoderTime = 0;
		m_disoderDir = 1f;
		m_isDisoderEffect = false;
	}
	
	private void EffectTimeCheck()
	{
		// Timers count down by frame time and an effect is released on the first frame its timer
		// is at or below zero. Only CUSTOMMOVE calls this, so timers pause in other states.
		if(m_isSpeedEffect)
		{
			if(m_remainSpeedEffectTime <= 0)
			{
				ReleaseEffectSpeed();
			}
			else
			{
				m_remainSpeedEffectTime -= Time.deltaTime;
			}
		}
		
		if(m_isDisoderEffect)
		{
			if(m_remainDisoderTime <= 0)
			{
				ReleaseEffectDisoder();
			}
			else
			{
				m_remainDisoderTime -= Time.deltaTime;
			}
		}
	}
	
	#region effect
	private void SetAudioEffect(int effectType)
	{
	}
	
	private void ReleaseAudioEffect(int effectType)
	{
	}
	
	private void SetFx(int effectType)
	{
	}
	
	private void ReleaseFx(int effectType)
	{
	}
	#endregion
}
