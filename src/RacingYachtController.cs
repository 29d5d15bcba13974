/*
 * Drives a racing boat through coroutines that follow the scene controller's race state. IdleMove
 * pitches the boat until the race leaves IDLE. RunMove then moves it forward, reads left/right
 * input and updates tilt and smoke while RACING. EndMove coasts it to a stop and deactivates it
 * during FINISH. Lane changes step by lineInterval and stay within two lanes of centre, and input
 * is ignored while one is in progress. Trigger hits knock the boat back or sideways and cancel any
 * boost, and recovery pickups add HP.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Racing yacht controller.
/// </summary>

public class RacingYachtController : MonoBehaviour {
	/// <summary>
	/// Multiplier applied to the collider's front extent when frontLength is computed.
	/// </summary>
	private const float yacht_scale = 1.5f;
	
	/// <summary>
	/// Position shifted forward along z by frontLength, which CreateYacht sets only when the model
	/// has a BoxCollider.
	/// </summary>
	public Vector3 FrontPosition {get { return new Vector3(trans.position.x, trans.position.y, trans.position.z + frontLength); }}
	public Transform SeatTrans { get { return _seatTrans; } }
	
	public YachtState y_State;
	RacingSceneController s_Controller;
	
	private Transform trans;
	/// <summary>
	/// Lateral spacing between lanes; Init and Reset overwrite it from the scene controller.
	/// </summary>
	private float lineInterval = 3.0f;
	[System.Serializable]
	public struct AClip
 	{
	 	public AnimationClip _go;
		public AnimationClip _crushRight;
		public AnimationClip _crushLeft;
		public AnimationClip _crushByShark;
		public AnimationClip _endBoat;
	};
	[SerializeField]
	public enum YachtState {
		RUN,
		SIDEMOVE
	};
	public Animation anim;
	public AClip a_Clip;

	private Transform _seatTrans;

	public GameObject _backMirror;
	
	/// <summary>
	/// Forward speed in units per second. Init and Reset set it to 22.5, and StartSpeedUp then
	/// ramps it to maxSpeed.
	/// </summary>
	private float moveSpeed = 60.0f;
	public float MoveSpeed {
		get {return moveSpeed;}
		set{ moveSpeed = value;}
	}
	
	private float maxSpeed;
	public float MaxSpeed {
		get {return maxSpeed;}
		set{ maxSpeed = value;}
	}
	
	private float maxSpeedTime;
	public float MaxSpeedTime {
		set{ maxSpeedTime = value;}
	}
	
	private GetTouchRacing uiTouch;
	private float sideMoveSpeed = 10;
	public float SideMoveSpeed {get {return sideMoveSpeed;}}
	
	private float curLinePosX;
	/// <summary>
	/// Lateral speed used by YachtSideMove. SideBounceMove lowers it to 30% of sideMoveSpeed while
	/// the boat shakes.
	/// </summary>
	private float curSideMoveSpeed;
	private float judgeAddSpeed=20.0f;
	public float JudgeAddSpeed {
		set{ judgeAddSpeed=value;}
	}
	
	/// <summary>
	/// True while SpeedUpMove ramps or holds the boost. While it is true, SpeedUp only refreshes
	/// the hold timer and starts no second coroutine.
	/// </summary>
	private bool isSpeedUp = false;

	/// <summary>
	/// Seconds the boost has been held. SpeedUp resets it to 0, which lengthens a running boost.
	/// </summary>
	private float speedUpStayTime;
	private float judgeAddSpeedUpTime=2.0f;
	public float JudgeAddSpeedUpTime {
		set{ judgeAddSpeedUpTime=value;}
	}

	/// <summary>
	/// Extra forward speed the boost currently gives. SpeedUpMove applies it to the position
	/// directly and never adds it to moveSpeed.
	/// </summary>
	private float addSpeed;
	public float AddSpeed { get {return addSpeed;}}

	/// <summary>
	/// Current tilt in degrees: x is pitch from YachtRotX, y and z are yaw and roll from YachtRotYZ
	/// and EndMove.
	/// </summary>
	private Vector3 rot = Vector3.zero;
	private float rotPower = 100.0f;
	private float maxRotX = 15.0f;
	/// <summary>
	/// Pitch rate of the high-speed bob, in degrees per second. YachtRotX flips its sign at each
	/// limit, so the value persists between frames.
	/// </summary>
	private float bounceRotPower = 20.0f;
	private float bounceMaxRotX = 3.0f;
	
	private float maxRotY = 10.0f;
	private float maxRotZ = 10.0f;
	private int firstObj;
	public int FirstObj {set{ firstObj=value;}}
	private int secondObj;
	public int SecondObj {set{ secondObj=value;}}
	private int recovertValue;
	public int RecovertValue {set{ recovertValue=value;}}
	
	/// <summary>
	/// Sign of the last lane change, +1 right or -1 left, used for the direction of yaw and roll.
	/// </summary>
	private int rotDir;
	
	private AudioSource _loopEffectSoundSource;
	/// <summary>
	/// Starts the looping engine sound at zero volume. YachtMove later sets the volume each frame.
	/// </summary>
	private void SetSound() {
		_loopEffectSoundSource = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.BOAT_FORWARD_MOVE), gameObject.GetInstanceID());
		_loopEffectSoundSource.Play();
		_loopEffectSoundSource.volume = 0;
	}
	private void ReleaseSound() {
		_loopEffectSoundSource.Stop();
		_loopEffectSoundSource = null;
	}
	
	public Effects effects;
	public GameObject cur_yacht;
	/// <summary>
	/// Needs the scene controller first, because lineInterval and every coroutine read from it.
	/// Effects are placed under their anchors before the wave effects are switched on.
	/// </summary>
	public void Init() {
		s_Controller = RacingSceneController.Instance;
		CreateYacht();
		SetSound();
		SetEffectPos();
		SetActiveEffect(effects.e_Wave_B, true);
		SetActiveEffect(effects.e_Wave_R, true);
		SetActiveEffect(effects.e_Wave_L, true);
		lineInterval = s_Controller.LineInterval;
		curSideMoveSpeed = sideMoveSpeed;
		StartCoroutine("IdleMove");
		// StartCoroutine runs IdleMove up to its first yield. IdleMove calls YachtRotX only after
		// that yield, so it already sees this speed.
		moveSpeed = 22.5f;

	}
	/// <summary>
	/// Repeats Init without fetching the scene controller or creating the model, so it relies on
	/// Init having run before.
	/// </summary>
	public void Reset() {
		SetSound();
		SetEffectPos();
		SetActiveEffect(effects.e_Wave_B, true);
		SetActiveEffect(effects.e_Wave_R, true);
		SetActiveEffect(effects.e_Wave_L, true);
		lineInterval = s_Controller.LineInterval;
		curSideMoveSpeed = sideMoveSpeed;
		StartCoroutine("IdleMove");
		moveSpeed = 22.5f;
	}
	/// <summary>
	/// Loads the model only once. The asset path comes from firstObj and secondObj, so their
	/// setters must be used before Init.
	/// </summary>
	private void CreateYacht() {
		if (cur_yacht != null) {
			return;
		}
		
		GameObject resObj = AssetBundleMgr.LoadResource( string.Format("{0}/{1}", "AI", Myutility.GetResourceName("AI", firstObj)), Myutility.GetResourceName("AI", firstObj, secondObj)) as GameObject;
		cur_yacht = Instantiate(resObj) as GameObject;

		// Set Seat Anchor
		_seatTrans = Myutility.FindChildrenByPath<Transform> (cur_yacht, "SeatPoint");
		
		BoxCollider yachtCol = cur_yacht.GetComponent<BoxCollider>();
		if (yachtCol != null) {
			yachtCol.enabled = true;
			// Distance from the pivot to the collider's front face, scaled: a center.z of 0.5 and
			// size.z of 3 give (0.5 + 1.5) * 1.5 = 3.
			frontLength = (yachtCol.center.z + (yachtCol.size.z / 2.0f)) * yacht_scale;
		}
		Transform animator = Myutility.FindChildrenByPath<Transform>(gameObject, "Anim/boat_Player");
		Myutility.SetTransformByParent(cur_yacht.transform, animator, true);
		Transform BoatObj = Myutility.FindChildrenByPath<Transform>(cur_yacht, "BoatObj");
		Myutility.SetLayerRecursively(BoatObj.gameObject, animator.gameObject.layer);
		
	}
	
	/// <summary>
	/// Caches the transform. Every movement method uses trans, so it must be set before the
	/// coroutines start.
	/// </summary>
	private void OnEnable() {
		if (trans == null) {
			trans = gameObject.transform;
		}
	}
	private float frontLength;
	void Update () {
	}
	/// <summary>
	/// Recentres the boat on lane 0 and plays the intro clips. Until the race leaves IDLE it only
	/// pitches the boat, then it hands over to RunMove.
	/// </summary>
	IEnumerator IdleMove() {
		if (trans != null) {
			trans.localPosition = Vector3.zero;
			trans.localEulerAngles = Vector3.zero;
			curLinePosX = 0;
		}
		_backMirror.SetActive(true);
		
		y_State = YachtState.RUN;
		PlayAnim(a_Clip._go);
		Animation ani = trans.animation;
		ani.Play("Race intro boat");
		while(s_Controller.r_State == RacingState.IDLE) {
			yield return null;
			YachtRotX();
		}
		StartCoroutine("RunMove");
		
	}
	
	/// <summary>
	/// Starts acceleration as a parallel coroutine, then runs the per-frame race loop until the
	/// state leaves RACING.
	/// </summary>
	IEnumerator RunMove() {
		StartCoroutine("StartSpeedUp");
		while(s_Controller.r_State == RacingState.RACING) {
			yield return null;
			YachtMove();
			YachtRotYZ();
			UiTouch();
			// Crash clips are not looped here. Once one ends, the go clip is started again.
			if (!anim.isPlaying) {
				PlayAnim(a_Clip._go);
				anim.Play();
			}
			CheckSmokeEffect();
			
		}
		StartCoroutine("EndMove");
	}
	
	/// <summary>
	/// Stops the lane-change and bounce coroutines so none of them can move the boat after the
	/// finish.
	/// </summary>
	IEnumerator EndMove() {
		StopCoroutine("YachtSideMove");
		StopCoroutine("BackBounceMove");
		StopCoroutine("SideBounceMove");
		_backMirror.SetActive(false);
		bool isStop = false;
		// Speed falls linearly to zero over stopTime: from 60, each frame subtracts 60 * dt,
		// reaching 0 after about one second.
		float dieSpeed = moveSpeed;
		float stopTime = 1.0f;
		Vector3 stopPos = trans.position;
		float deactiveTime = a_Clip._endBoat.length;
		float da_Time = 0;
		while(s_Controller.r_State == RacingState.FINISH) {
			yield return null;
			if (!isStop) {
				if (moveSpeed <= 0) {
					isStop = true;
					moveSpeed = 0;
					// The stop position is captured here and written back every frame while the
					// end clip plays.
					stopPos = trans.position;
					s_Controller.c_Shark.SetEndShark();
					PlayAnim(a_Clip._endBoat);
				}
				else {
					moveSpeed -= dieSpeed * (Time.smoothDeltaTime / stopTime);
					YachtMove();
				}
			}
			else {
				moveSpeed = 0;
				trans.position = stopPos;
				if ( gameObject.activeSelf ) {
					da_Time += Time.smoothDeltaTime;
					// After the end clip's length, the boat is hidden and its effects and sound
					// are released. Deactivating the object also ends this coroutine.
					if ( da_Time >= deactiveTime ) {
						gameObject.SetActive(false);
						ReleaseEffects();
						ReleaseSound();
					}
				}
			}
			// Yaw and roll ease back to zero at rotPower degrees per second. The clamp keeps them
			// from crossing zero: -3 + 100 * 0.05 = 2 becomes 0.
			if (rot.y < 0) {
				rot.y += rotPower * Time.smoothDeltaTime;
				rot.y = Mathf.Clamp(rot.y, rot.y, 0);
			}
			else if (rot.y > 0) {
				rot.y -= rotPower * Time.smoothDeltaTime;
				rot.y = Mathf.Clamp(rot.y, 0 , rot.y);
			}
			
			if (rot.z < 0) {
				rot.z += rotPower * Time.smoothDeltaTime;
				rot.z = Mathf.Clamp(rot.z, rot.z, 0);
			}
			else if (rot.z > 0){
				rot.z -= rotPower * Time.smoothDeltaTime;
				rot.z = Mathf.Clamp(rot.z, 0 , rot.z);
			}
			trans.eulerAngles = new Vector3(trans.eulerAngles.x, rot.y , rot.z);
		}
	}
	
	/// <summary>
	/// Ramps moveSpeed linearly to MaxSpeed over maxSpeedTime. From 22.5 to 60 over 3 s it adds
	/// 12.5 per second. The loop overshoots by one step, which the final line snaps back.
	/// </summary>
	IEnumerator StartSpeedUp() {
		float speedUpTime = maxSpeedTime; // Race Speed Up Time
		float upSpeed = MaxSpeed - moveSpeed;
		while(MoveSpeed <= MaxSpeed) {
			yield return null;
			moveSpeed += upSpeed / (speedUpTime / Time.smoothDeltaTime);
		}
		moveSpeed = maxSpeed;
	}
	/// <summary>
	/// Moves forward only. Engine volume follows the speed ratio, so 30 of 60 gives 0.5.
	/// </summary>
	void YachtMove() {
		trans.localPosition += Vector3.forward * moveSpeed * Time.smoothDeltaTime;
		_loopEffectSoundSource.volume = (moveSpeed / maxSpeed);
	}
	
	void YachtRotYZ() {
		// Tilt builds while a lane change runs or a direction is held, but only strictly inside
		// the outer lanes. At the edges, or with no input, it eases back to zero.
		if (y_State == YachtState.SIDEMOVE || uiTouch != GetTouchRacing.NULL) {
			if (trans.localPosition.x > -(lineInterval * 2) && trans.localPosition.x < lineInterval * 2) {
				// Yaw follows rotDir and roll goes the opposite way, each capped at 10 degrees.
				rot.y += rotPower * rotDir * Time.smoothDeltaTime; 
				rot.y = Mathf.Clamp(rot.y, -maxRotY, maxRotY);
				
				rot.z += rotPower * -rotDir  * Time.smoothDeltaTime;
				rot.z = Mathf.Clamp(rot.z, -maxRotZ, maxRotZ);
			}
			else {
				if (rot.y < 0) {
					rot.y += rotPower * Time.smoothDeltaTime;
					rot.y = Mathf.Clamp(rot.y, rot.y, 0);
				}
				else if (rot.y > 0) {
					rot.y -= rotPower * Time.smoothDeltaTime;
					rot.y = Mathf.Clamp(rot.y, 0 , rot.y);
				}
			
				if (rot.z < 0) {
					rot.z += rotPower * Time.smoothDeltaTime;
					rot.z = Mathf.Clamp(rot.z, rot.z, 0);
				}
				else if (rot.z > 0){
					rot.z -= rotPower * Time.smoothDeltaTime;
					rot.z = Mathf.Clamp(rot.z, 0 , rot.z);
				}
			}
		}
		else {
			if (rot.y < 0) {
				rot.y += rotPower * Time.smoothDeltaTime;
				rot.y = Mathf.Clamp(rot.y, rot.y, 0);
			}
			else if (rot.y > 0) {
				rot.y -= rotPower * Time.smoothDeltaTime;
				rot.y = Mathf.Clamp(rot.y, 0 , rot.y);
			}
			
			if (rot.z < 0) {
				rot.z += rotPower * Time.smoothDeltaTime;
				rot.z = Mathf.Clamp(rot.z, rot.z, 0);
			}
			else if (rot.z > 0){
				rot.z -= rotPower * Time.smoothDeltaTime;
				rot.z = Mathf.Clamp(rot.z, 0 , rot.z);
			}
		}
		trans.eulerAngles = new Vector3(trans.eulerAngles.x, rot.y, rot.z);
	}
	
	/// <summary>
	/// Go forward & pitching.
	/// </summary>
	void YachtRotX() {
		
		// The nose lifts in proportion to speed: at maxSpeed forceRot is -15 degrees, at half
		// speed -7.5.
		float forwardRotSpeed = moveSpeed / maxSpeed;
		
		float forceRot = -maxRotX * forwardRotSpeed;
		
		float goBounceRot = 0;
		
		// At or above 60% of max speed and outside a lane change, a bob of up to 3 degrees is
		// added around the base pitch. rot.x minus forceRot recovers the previous bob.
		if (moveSpeed >= MaxSpeed * 0.6f)
		{
			if (y_State != YachtState.SIDEMOVE)
			{
				goBounceRot = rot.x - forceRot;
				// Starting from 20, the rate becomes -10 at +3 degrees and back to +20 at -3, so
				// the bob rises at 20 deg/s and falls at 10.
				if (goBounceRot <= -1.0f * bounceMaxRotX && bounceRotPower < 0)
					bounceRotPower *= -2.0f;
				else if (goBounceRot >= 1.0f * bounceMaxRotX && bounceRotPower > 0)
					bounceRotPower *= -0.5f;
				goBounceRot = goBounceRot + bounceRotPower * Time.smoothDeltaTime;
				goBounceRot = Mathf.Clamp(goBounceRot, -bounceMaxRotX, bounceMaxRotX);
			}		
		}
		
		rot.x = forceRot + goBounceRot;
		trans.eulerAngles = new Vector3(rot.x, trans.eulerAngles.y, trans.eulerAngles.z);
	}
	
	void EditorTouch() {
		if (Input.GetMouseButton(0)) {
			Vector2 pos = Input.mousePosition;
			CheckSide(pos);
		}
	}
	
	/// <summary>
	/// Uses the last touch in Input.touches and reacts only when it begins or moves.
	/// </summary>
	void MobileTouch() {
		if (Input.touchCount > 0) {
			Touch[] myTouch = Input.touches;
			int tCount = myTouch.Length - 1;
			if (Input.GetTouch(tCount).phase == TouchPhase.Began || 
			Input.GetTouch(tCount).phase == TouchPhase.Moved) {
				Vector2 pos = myTouch[tCount].position;
				CheckSide(pos);
			}
		}
	}
	
	/// <summary>
	/// Stores the UI's held direction each frame. YachtRotYZ also reads it, so tilt keeps building
	/// while a button is held.
	/// </summary>
	void UiTouch() {
		uiTouch = s_Controller.c_UI_Play.GTouch;
		if (uiTouch == GetTouchRacing.RIGHT) {
			CheckSide(1);
		}
		else if (uiTouch == GetTouchRacing.LEFT) {
			CheckSide(-1);
		}
	}
	
	/// <summary>
	/// A press on the left half of the screen, x &lt;= width / 2, means one lane left; otherwise
	/// one lane right. Input during a lane change is ignored.
	/// </summary>
	void CheckSide(Vector2 pos) {
		if(y_State == YachtState.SIDEMOVE) {
			return;
		}
		float x = 0;
		float halfScreenWidth = Screen.width * 0.5f;
		if (pos.x <= halfScreenWidth) {
			x = -lineInterval;
		}
		else {
			x = lineInterval;
		}
		// The target must stay within two lanes of centre. With lineInterval 3, a boat at x 6
		// cannot move right.
		if ( trans.localPosition.x + x >= -(lineInterval * 2) && trans.localPosition.x + x <= lineInterval * 2 ) {
			StartCoroutine("YachtSideMove", x);
		}
	}
	
	/// <summary>
	/// Same lane rule as the screen version, using a signed direction; zero counts as left.
	/// </summary>
	void CheckSide(int t_X) {
		if(y_State == YachtState.SIDEMOVE) {
			return;
		}
		float x = 0;
		if (t_X <= 0) {
			x = -lineInterval;
		}
		else {
			x = lineInterval;
		}
		if ( trans.localPosition.x + x >= -(lineInterval * 2) && trans.localPosition.x + x <= lineInterval * 2 ) {
			StartCoroutine("YachtSideMove", x);
		}
	}
	/// <summary>
	/// Yachts the move.
	/// </summary>
	/// <returns>The move.</returns>
	/// <param name="moveX">Move x.</param>
	IEnumerator YachtSideMove(float moveX) {
		// SIDEMOVE blocks CheckSide and drives the tilt in YachtRotYZ until the move ends.
		y_State = YachtState.SIDEMOVE;
		// Starts from the stored lane centre, not the current x, so the move still ends exactly on
		// a lane after a bounce shifted the boat.
		float mPosX = curLinePosX;
		float targetPosX = mPosX + moveX;
		
		Vector3 movePos = Vector3.zero;
		
		if (moveX >= 0) {
			rotDir = 1;
			while (trans.localPosition.x < targetPosX) {
				yield return null;
				movePos = trans.localPosition;
				movePos = movePos + Vector3.right * curSideMoveSpeed * Time.smoothDeltaTime;
				// Only the upper side is limited, so the last step lands exactly on targetPosX and
				// ends the loop.
				movePos.x = Mathf.Clamp(movePos.x, movePos.x, targetPosX);
				trans.localPosition = movePos;
				
			}
		}
		else {
			rotDir = -1;
			while (trans.localPosition.x > targetPosX) {
				yield return null;
				movePos = trans.localPosition;
				movePos = movePos + (Vector3.left * curSideMoveSpeed * Time.smoothDeltaTime);
				// Mirror of the rightward case: only the lower side is limited, at targetPosX.
				movePos.x = Mathf.Clamp(movePos.x, targetPosX, movePos.x);
				trans.localPosition = movePos;
			}
		}
		 
		// Snaps to the lane even when the loop never ran because the boat was already past the
		// target.
		trans.localPosition = new Vector3(targetPosX, trans.localPosition.y, trans.localPosition.z);
		y_State = YachtState.RUN;
		curLinePosX = targetPosX;
	}
	
	IEnumerator BackBounceMove() {
		
		// Head-on hit: the spark appears at the front anchor, speed drops to 0, and the boat is
		// pushed back before regaining speed.
		SetCollisionEffect(0);
		
		float saveMoveSpeed = moveSpeed;
		float cPos = trans.position.z;
		// Chosen so that cPos - backDistance equals the camera's z minus 1. The first loop
		// therefore backs the boat up at 10 units per second to one unit short of the camera's z.
		float backDistance = cPos - ( s_Controller.c_Camera.transform.position.z - 1.0f);
		float backSpeed = 10;
		float decPercent = 0;
		// With decPercent at 0, the target is the speed the boat had before the hit.
		float targetSpeed = saveMoveSpeed - (saveMoveSpeed * (decPercent * 0.01f));
		float slowBackDistance = 0.25f;
		float slowBackSpeed = 0.5f;
		float incTime = maxSpeedTime;
		float incSpeed = targetSpeed;
		
		moveSpeed = 0;
		
		SetActiveEffect(effects.e_Wave_F, true);
		int ranA = UnityEngine.Random.Range(0,100);
		if (ranA < 50) {
			PlayAnim(a_Clip._crushRight);
		}
		else {
			PlayAnim(a_Clip._crushLeft);
		}
		s_Controller.c_Camera.ActShaking(0.1f, 0.2f);
		while ( trans.position.z >= cPos - backDistance ) {
			yield return null;
			trans.localPosition += Vector3.back * backSpeed * Time.smoothDeltaTime;
		}
		float slowStartPosZ = trans.position.z;
		while (trans.position.z >= slowStartPosZ - slowBackDistance ) {
			yield return null;
			trans.localPosition += Vector3.back * slowBackSpeed * Time.smoothDeltaTime;
		}
		SetActiveEffect(effects.e_Wave_F, false);
		
		// Recovers from 0 to targetSpeed over maxSpeedTime: 60 over 3 s adds 20 per second, then
		// the speed snaps to the exact value.
		while (moveSpeed <= targetSpeed ) {
			yield return null;
			moveSpeed += incSpeed * ( 1.0f / incTime) * Time.smoothDeltaTime;
		}
		
		moveSpeed = targetSpeed;
	}
	IEnumerator SideBounceMove(float moveX) {
		// Side hit: speed drops by 40% at once, for example 60 to 36, then returns to the saved
		// speed over incTime seconds.
		float saveMoveSpeed = moveSpeed;
		float decPercent = 40;
		float decSpeed = saveMoveSpeed * (decPercent * 0.01f);
		float incTime = 1;
		// Lane-change speed is cut by 70%, so 10 becomes 3 while the boat shakes.
		float decSideMoveSpeed = sideMoveSpeed - (sideMoveSpeed * ((decPercent+30) * 0.01f));
		float blinkDistance = 0.2f;
		int maxBlinkNum = 20;
		int blinkNum = 0;
		
		moveSpeed -= decSpeed;
		Vector3 dir = Vector3.zero;
		if (moveX >= 0) {
			dir = Vector3.right;
			SetCollisionEffect(1);
			PlayAnim(a_Clip._crushLeft);
		}
		else {
			dir = Vector3.left;
			SetCollisionEffect(2);
			PlayAnim(a_Clip._crushRight);
		}
		s_Controller.c_Camera.ActShaking(0.2f, 0.05f);
		// Runs 21 frames. On every even frame the boat is nudged 0.2 units along dir, then the
		// sign flips, so the ten nudges cancel out.
		while(blinkNum <= maxBlinkNum) {
			yield return null;
			curSideMoveSpeed = decSideMoveSpeed;
			blinkNum++;
			if (blinkNum % 2 == 0) {
				trans.localPosition += dir * blinkDistance;
				blinkDistance *= -1;
			}
		}
		curSideMoveSpeed = sideMoveSpeed;
		while (moveSpeed <= saveMoveSpeed) {
			yield return null;
			moveSpeed += decSpeed * (1.0f/incTime) * Time.smoothDeltaTime;
		}
		moveSpeed = saveMoveSpeed;

	}
	
	/// <summary>
	/// Any collision cancels a boost and plays the hit sound before the bounce type is chosen.
	/// </summary>
	void CheckBounce(Vector3 collsionTarget) {
		CancelSpeedUp();
		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.COLLISION_BOAT), gameObject.GetInstanceID());
		
		float p = base.transform.position.x;
		float c = collsionTarget.x;
		// An obstacle within 1 unit of the boat's x counts as head-on. Otherwise the boat is
		// pushed away from it.
		if (Mathf.Abs(p - c) <= 1.0f) {
			StartCoroutine("BackBounceMove");
		}
		else {
			float moveX = 0;
			// An obstacle to the right (p < c) gives a negative moveX, which SideBounceMove turns
			// into a leftward shake with the right-hand spark.
			if (p - c < 0) {
				moveX = -lineInterval;
			}
			else {
				moveX = lineInterval;
			}
			StartCoroutine("SideBounceMove", moveX);
		}
	}

	/// <summary>
	/// Hits are ignored once the race state is FINISH.
	/// </summary>
	private void OnTriggerEnter(Collider c) {
		if (s_Controller.r_State == RacingState.FINISH) {
			return;
		}
		// Triggers are matched by object name against the names set on the scene controller.
		if (c.name == s_Controller.ObstacleName) {
			CheckBounce(c.transform.position);
		}
		
		// Adds recovertValue to the player's HP, shows the recovery effect and lets the pickup
		// deactivate itself.
		if (c.name == s_Controller.RecoveryName) {
			float recoveryValue = recovertValue;
			s_Controller.Inc_HP(recoveryValue);
			SetActiveEffect(effects.e_RecoveryHP, true);
			c.GetComponent<RacingRecoveryMove>().DeactiveObj();
			
		}
		
	}
	
	
	/// <summary>
	/// Each call resets the hold timer and notifies the UI and sound. Only without a running boost
	/// does it start SpeedUpMove, the shark reaction and the effect, so repeated pickups lengthen
	/// one boost rather than stacking.
	/// </summary>
	public void SpeedUp() {
		speedUpStayTime = 0;
		s_Controller.c_UI_Play.SpeedUp(true);
		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_SPEEDUP), gameObject.GetInstanceID());
		if(isSpeedUp) {
			return;
		}
		StartCoroutine("SpeedUpMove");
		s_Controller.c_Shark.PYSpeedUp();
		SetActiveEffect(effects.e_SpeedUp, true);
	}
	/// <summary>
	/// Stops the boost at once and clears its speed, with no decay phase.
	/// </summary>
	void CancelSpeedUp() {
		StopCoroutine("SpeedUpMove");
		s_Controller.c_Shark.PYSpeedCancel();
		SetActiveEffect(effects.e_SpeedUp, false);
		isSpeedUp = false;
		addSpeed = 0;
	}
	IEnumerator SpeedUpMove() {
		// Three phases: ramp up to judgeAddSpeed over 0.5 s, hold until speedUpStayTime reaches
		// judgeAddSpeedUpTime, then decay. Each phase moves the transform directly.
		isSpeedUp = true;
		float upSpeed = judgeAddSpeed;
		speedUpStayTime = 0;
		float incSpeed = 0;
		float incTime = 0.5f;
		
		while (upSpeed > incSpeed) {
			yield return null;
			incSpeed += upSpeed * (Time.smoothDeltaTime / incTime);
			trans.localPosition += Vector3.forward * incSpeed * Time.smoothDeltaTime;
			addSpeed = incSpeed;
		}
		
		// The ramp time counts toward the hold, so with the defaults of 0.5 and 2 the full-speed
		// hold lasts about 1.5 s.
		speedUpStayTime += incTime;
		
		while(speedUpStayTime < judgeAddSpeedUpTime) {
			yield return null;
			speedUpStayTime += Time.smoothDeltaTime;
			trans.localPosition += Vector3.forward * upSpeed * Time.smoothDeltaTime;
			addSpeed = upSpeed;
		}
		isSpeedUp = false;
		s_Controller.c_Shark.PYSpeedCancel();
		SetActiveEffect(effects.e_SpeedUp, false);
		float decTime = 0.5f;
		// Each frame removes the fraction dt / 0.5 of the remaining boost. If SpeedUp starts a
		// fresh SpeedUpMove, isSpeedUp becomes true and this loop ends.
		while(upSpeed > 0 && !isSpeedUp) {
			yield return null;
			upSpeed -= upSpeed * (Time.smoothDeltaTime / decTime);
			trans.localPosition += Vector3.forward * upSpeed * Time.smoothDeltaTime;
			addSpeed = upSpeed;
		}
		addSpeed = 0;
	}
	public void crushByShark() {
		PlayAnim(a_Clip._crushByShark);
	}
	
	#region Effects Method
	
	//local type
	[System.Serializable]
	public struct Effects {
		public GameObject e_Collision;
		public GameObject e_Smoke50;
		public GameObject e_Smoke25;
		public GameObject e_SpeedUp;
		public GameObject e_RecoveryHP;
		public GameObject e_Wave_F;
		public GameObject e_Wave_B;
		public GameObject e_Wave_L;
		public GameObject e_Wave_R;
	};
	
	/// <summary>
	/// Anchor child names used by ArrangeEffect: 0 front wave, 1 back, 2 left, 3 right, 4 smoke,
	/// which both smoke levels share.
	/// </summary>
	private readonly string[] effectPositionName = {
		"wave_boat", 
		"wave_boat_back", 
		"wave_boat_L", 
		"wave_boat_R", 
		"Boat_Smoke"
	};
	/// <summary>
	/// Anchors used by SetCollisionEffect: 0 front from BackBounceMove, 1 left and 2 right from
	/// SideBounceMove.
	/// </summary>
	private readonly string[] collisionEffectPositionName = {
		"Spark_Front", 
		"Spark_Left", 
		"Spark_Right"
	};
	
	private void ReleaseEffects () {
		ReleaseEffect(effects.e_Collision);
		ReleaseEffect(effects.e_Smoke25);
		ReleaseEffect(effects.e_Smoke50);
		ReleaseEffect(effects.e_SpeedUp);
		ReleaseEffect(effects.e_RecoveryHP);
		ReleaseEffect(effects.e_Wave_F);
		ReleaseEffect(effects.e_Wave_B);
		ReleaseEffect(effects.e_Wave_L);
		ReleaseEffect(effects.e_Wave_R);
	}
	
	/// <summary>
	/// Reparents the effect back under the boat root and hides it.
	/// </summary>
	private void ReleaseEffect (GameObject effect) {
		effect.transform.parent = trans;
		SetActiveEffect(effect, false);
	}
	
	/// <summary>
	/// The front wave is placed but left hidden; BackBounceMove shows it during the knockback.
	/// </summary>
	private void SetEffectPos () {
		ArrangeEffect(effects.e_Wave_F, 0);
		ArrangeEffect(effects.e_Wave_B, 1);
		ArrangeEffect(effects.e_Wave_L, 2);
		ArrangeEffect(effects.e_Wave_R, 3);
		ArrangeEffect(effects.e_Smoke50, 4);
		ArrangeEffect(effects.e_Smoke25, 4);
	}
	
	/// <summary>
	/// Searches all children, inactive ones included, and attaches the effect to the first with the
	/// matching name, then hides it. If no name matches, the effect is not moved.
	/// </summary>
	private void ArrangeEffect(GameObject effect, int value) {
		Transform[] allChildren = gameObject.GetComponentsInChildren <Transform> (true);
		foreach (Transform child in allChildren) {
			if (child.gameObject.name == effectPositionName[value]) {
				effect.transform.parent = child;
				effect.transform.localPosition = Vector3.zero;
				SetActiveEffect(effect, false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Empty slots are skipped, so any effect field may be left unset.
	/// </summary>
	private void SetActiveEffect(GameObject effect, bool active = true) {
		if (effect == null) {
			return;
		}
		effect.SetActive(active);
	}
	
	/// <summary>
	/// Deactivated first so a new hit re-enables it at the new anchor even if the previous spark is
	/// still active.
	/// </summary>
	private void SetCollisionEffect(int value) {
		if (effects.e_Collision.activeSelf)
			effects.e_Collision.SetActive(false);
		Transform[] allChildren = gameObject.GetComponentsInChildren <Transform> (true);
		foreach (Transform child in allChildren) {
			if (child.gameObject.name == collisionEffectPositionName[value]) {
				effects.e_Collision.transform.parent = child;
				effects.e_Collision.transform.localPosition = Vector3.zero;
				effects.e_Collision.SetActive(true);
				return;
			}
		}
	}
	private void CheckSmokeEffect() {
		// At most one smoke effect shows: none above half HP, e_Smoke50 above a quarter up to
		// half, and e_Smoke25 at a quarter or below. Each SetActive call runs only when the state
		// changes.
		float nowPercentHP = s_Controller.Player_HP / s_Controller.Player_MaxHp;
		if (nowPercentHP <= 0.50f) {
			if (nowPercentHP <= 0.25f) {
				if (effects.e_Smoke50.activeSelf == true) {
					SetActiveEffect(effects.e_Smoke50, false);
				}
				if (effects.e_Smoke25.activeSelf == false) {
					SetActiveEffect(effects.e_Smoke25, true);	
				}
			}
			else {
				if (effects.e_Smoke25.activeSelf == true) {
					SetActiveEffect(effects.e_Smoke25, false);	
				}
				if (effects.e_Smoke50.activeSelf == false) {
					SetActiveEffect(effects.e_Smoke50, true);
				}
			}
		}
		else {
			if (effects.e_Smoke50.activeSelf == true) {
				SetActiveEffect(effects.e_Smoke50, false);
			}
			if (effects.e_Smoke25.activeSelf == true) {
				SetActiveEffect(effects.e_Smoke25, false);	
			}
		}
	}
	#endregion
	#region Boat Animation
	/// <summary>
	/// Adds the clip under its own name the first time it is used, then makes it the default clip
	/// and plays it.
	/// </summary>
	void PlayAnim(AnimationClip aClip) {
		if (!anim.GetClip(aClip.name)) anim.AddClip(aClip, aClip.name);
		anim.clip = aClip;
		anim.Play();
	}
	#endregion
}
