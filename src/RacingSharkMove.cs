/*
 * Moves, turns and animates one shark relative to its parent transform. Init must run first: it
 * finds the turning child, its two clips and the three effect objects, and the other methods use
 * them. SharkStart runs StartMove, which carries the shark forward to movePosZ and then chains
 * RunMove. RunMove keeps facing the yacht and adds random feints until the race state leaves
 * RACING. SharkAtk plays the attack and deals damage once. SharkFrontMove and SharkBackMove share
 * the PSUPMove coroutine, so only one of those slides runs at a time.
 */
using UnityEngine;
using System.Collections;

public class RacingSharkMove : MonoBehaviour {
	// 레이싱 컨트롤
	RacingSceneController s_Controller;

	// 트랜스폼
	Transform trans;
	// 회전축
	public GameObject obj_Rot;
	// 애니메이션
	public Animation anim;
	[System.Serializable]
	public struct AClip
	{
		public AnimationClip _base;
		public AnimationClip _atk;
	}
	// 애니메이션 클립
	public AClip a_Clip;

	// 시작 후 이동 위치값
	float movePosZ=-2.0f;
	// 시작시 이동속도
	float startMoveSpeed=4.0f;
	// 이동 회전
	float turnSpeed=40.0f;
	// 랜덤 움직임 확인
	bool isRandomMove;

	// 이펙트 구조체
	[System.Serializable]
	public struct Effects {
		public GameObject e_Atk;
		public GameObject e_Confuse;
		public GameObject e_Spark;
	}
	// 이펙트
	public Effects effects;


	// 초기화 : 회전축, 애니메이션, 이펙트
	public void Init() {
		// 회전축
		obj_Rot = Myutility.FindChildrenByPath<Transform> (gameObject, "Race shark").gameObject;
		// 회전축 애니메이션
		anim = obj_Rot.animation;
		// 기본 움직임 애니메이션
		a_Clip._base=anim.GetClip("Race end base");
		// 공격 애니메이션
		a_Clip._atk=anim.GetClip("Race end attack");

		// 이펙트
		effects.e_Atk = Myutility.FindChildrenByPath<Transform> (gameObject, "Effect/SharkAttack").gameObject;
		effects.e_Confuse = Myutility.FindChildrenByPath<Transform> (gameObject, "Effect/Confuse_Shark").gameObject;
		effects.e_Spark = Myutility.FindChildrenByPath<Transform> (gameObject, "Effect/Spark").gameObject;
	}

	void OnEnable(){
		if(trans==null) {
			trans=gameObject.transform;
		}
	}

	void Start () {
		// 싱글톤 레이싱 컨트롤
		s_Controller = RacingSceneController.Instance;
	}

	// 시작 후 움직임
	public void SharkStart() {
		StartCoroutine ("StartMove");
	}

	void Update () {

	}

	// 게임 시작 후 소량 진행
	IEnumerator StartMove() {
		// 일정 거리만큼 직진만 가능
		while(trans.localPosition.z < movePosZ) {
			yield return null;
			// At 4 units per second, closing 8 units of local z takes about 2 seconds.
			trans.localPosition += Vector3.forward * startMoveSpeed * Time.smoothDeltaTime;

			// 플레이어 선박이 샤크보다 뒤에 있어야만 바라봄(등 장면포착)
			if (s_Controller.c_PlayerYacht.gameObject.transform.position.z >= trans.position.z) {
				// 플레이어 선박 바라보기(회전축을 기준)
				SharkLookAt (s_Controller.c_PlayerYacht.gameObject.transform);
			}
		}
		// 운행 시작
		trans.localPosition=new Vector3(trans.localPosition.x, trans.localPosition.y, movePosZ);
		// Snap to exactly movePosZ, since the last step overshoots, and only then start the racing
		// loop.
		StartCoroutine ("RunMove");
	}

	// 운행진행
	IEnumerator RunMove() {
		while(s_Controller.r_State == RacingState.RACING) {
			yield return null;

			// 페이크 움직임
			if(!isRandomMove) {
				// Values 0 to 10 are 11 of the 100 possible results, so a feint starts on roughly
				// 11% of frames while no feint is running.
				int dm=Random.Range(0, 100);
				// 페이크 움직임
				if (dm <= 10) {
					StartCoroutine("RandomMove");
				}
			}
			// 선박과 거리가 일정간격보다 떨어지면 선박 바라보기
			if (s_Controller.c_PlayerYacht.gameObject.transform.position.z-1.0f >= trans.position.z) {
				// 플레이어 선박 바라보기(회전축을 기준)
				SharkLookAt (s_Controller.c_PlayerYacht.gameObject.transform);
			}
		}
	}
	
	// 페이크 무브
	IEnumerator RandomMove() {
		isRandomMove = true;

		float moveSpeed=0.5f;
		// At 0.5 units per second, each leg of 0.3 to 1.0 units takes 0.6 to 2 seconds. The return
		// leg covers the same distance, so the shark ends near where it began.
		float moveDistance=Random.Range(0.3f,1.0f);
		float targetPosZ=0; 
		Vector3 dir=Vector3.forward;

		int fb=Random.Range(0, 100);
		// Values 51 to 99, which is 49 of 100, reverse the feint to move backward first.
		if(fb>50) {
			dir*=-1.0f;
		}

		while(targetPosZ<=moveDistance) {
			yield return null;
			trans.localPosition+=dir*moveSpeed*Time.smoothDeltaTime;
			targetPosZ+=moveSpeed*Time.smoothDeltaTime;
		}
		targetPosZ=0;

		while(targetPosZ<=moveDistance) {
			yield return null;
			trans.localPosition+=dir*-1.0f*moveSpeed*Time.smoothDeltaTime;
			targetPosZ+=moveSpeed*Time.smoothDeltaTime;
		}

		isRandomMove = false;
	}

	// 타겟 바라보기
	void SharkLookAt(Transform target) {
		Vector3 targetDir = (target.position - obj_Rot.transform.position);
		targetDir.y = 0;
		
		Vector3 newDirection = targetDir.normalized;
		
		// A target straight above or below the turning child normalizes to zero here, and
		// LookRotation has no direction to use for it.
		if (newDirection == Vector3.zero){
			return;
		}
		
		Quaternion rot = Quaternion.LookRotation (newDirection);
		// Keep only the yaw so the shark turns flat on the water. RotateTowards limits the turn to
		// turnSpeed, 40 degrees per second.
		rot = Quaternion.Euler (rot.eulerAngles.y * Vector3.up);
		obj_Rot.transform.rotation =Quaternion.RotateTowards(obj_Rot.transform.rotation, 
		                                      rot, 
		                                      Time.smoothDeltaTime * turnSpeed);
	}

	// 공격
	public void SharkAtk(float damage) {
		StartCoroutine ("Atk",damage);
	}

	IEnumerator Atk(float damage) {
		PlayAnim (a_Clip._atk);
		effects.e_Atk.SetActive (true);

		bool isAtk = false;
		while(anim.IsPlaying(a_Clip._atk.name)) {
			yield return null;
			// 특정 애니메이션 진행시점에서 데미지 감소
			if(!isAtk && anim [a_Clip._atk.name].normalizedTime >= 0.3f) {
				// Damage lands on the first frame at or past 30% of the clip. isAtk stops it from
				// repeating on later frames.
				s_Controller.Dec_HP(damage);
				s_Controller.c_PlayerYacht.crushByShark();
				isAtk = true;
			}
		}
		// Return to the base clip once the attack clip stops playing.
		PlayAnim (a_Clip._base);
	}

	public void SharkFrontMove() {
		float tPosZ = movePosZ;
		effects.e_Confuse.SetActive (false);
		// Stop any running slide first so two PSUPMove coroutines never push the shark in opposite
		// directions.
		StopCoroutine ("PSUPMove");
		StartCoroutine ("PSUPMove", tPosZ);
	}

	public void SharkBackMove() {
		// Target -7 is 5 units farther back than movePosZ, and the confuse effect shows while the
		// shark trails.
		float tPosZ = -7.0f;
		effects.e_Confuse.SetActive (true);
		StopCoroutine ("PSUPMove");
		StartCoroutine ("PSUPMove", tPosZ);
	}

	// 부스트 타고 멀어지기
	IEnumerator PSUPMove(float tPosZ) {
		float moveSpeed=5.0f;

		// The direction of travel is chosen from the current z, so one coroutine can serve both
		// the forward and the backward target.
		if (trans.localPosition.z < tPosZ) {
			while (trans.localPosition.z < tPosZ) {
				yield return null;
				trans.localPosition += Vector3.forward * moveSpeed * Time.smoothDeltaTime;
			}
		} 
		else {
			while (trans.localPosition.z > tPosZ) {
				yield return null;
				trans.localPosition += Vector3.back * moveSpeed * Time.smoothDeltaTime;
			}
		}
		trans.localPosition=new Vector3(trans.localPosition.x, trans.localPosition.y, tPosZ);
	}


	void OnTriggerEnter(Collider c) {
		// 복구웨이브가 아닌 것과 부딪치면 파편 이펙트
		if(c.name != s_Controller.RecoveryName) {
			effects.e_Spark.SetActive (true);
		}
	}

	void PlayAnim(AnimationClip aClip) {
		// Add the clip to the Animation component if it lacks that clip, so Play has a clip to
		// run.
		if (!anim.GetClip(aClip.name)) {
			anim.AddClip (aClip, aClip.name);
		}
		
		anim.clip = aClip;
		anim.Play ();
	}
}
