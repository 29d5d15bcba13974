using UnityEngine;
using System.Collections;
/// <summary>
/// Keeps the shark anchor on the camera's z and drifting toward the yacht's x. While racing, it
/// raises fury and shortens the attack period unless a boost is active.
/// </summary>
public class RacingSharkContoller : MonoBehaviour {

	RacingSceneController s_Controller;

	// 샤크 본인의 트랜스폼
	Transform trans;

	// 레이싱의 이동을 할 메인 카메라
	GameObject m_Camera;

	// 관찰자와의 거리
	Vector3 c_Distance = Vector3.zero;

	// 속도
	float speed_Z;
	GameObject p_Yacht;
	float speed_X;

	// 샤크 프리팹
	GameObject obj_Shark;

	// 생성된 샤크
	GameObject cur_Shark;
	// 엔드씬 샤크
	GameObject end_Shark;

	// 일반 공격주기
	float atkCheckTime;
	// 공격주기 최대치
	float atkTime=4.0f;
	// 공격주기 최소
	float minAtkTime=3.0f;
	// 공격주기 감소치
	float decAtkTime=0.2f;

	// 공격주기 감소체크 시간
	float atkTimeDecCheckTime;
	// 공격주기 감소 시간
	float atkTimeDecTime=2.0f;


	// 분노단계
	int furyLevel;
	// 분노최대 단계
	int furyMaxLevel = 3;
	// 일정시간 지속에 따른 분노 시간체크
	float furyCheckTime;
	// 일정시간 지속에 따른 분류단계 상승 시간
	float furyTime=2.0f;

	// 플레이어 보트 속도의 업다운으로 샤크의 등장 퇴장
	bool isPY_SpeedUp;

	// 초기화
	public void Init() {
		// 컨트롤러
		s_Controller = RacingSceneController.Instance;
		// 플레이어 요트
		p_Yacht = s_Controller.c_PlayerYacht.gameObject;
		// 메인카메라
		m_Camera = s_Controller.c_Camera.gameObject;

		// With t = 1000 × smoothDeltaTime, Lerp clamps t to 1 at any normal frame time, so z snaps
		// to the camera each frame. At 60 fps t is about 16.7.
		speed_Z = 1000.0f;
		// Sideways tracking uses a fifth of the yacht's side speed, so the shark lags behind
		// lateral moves.
		speed_X = s_Controller.c_PlayerYacht.SideMoveSpeed*0.2f;
		c_Distance = Vector3.zero;

		// 샤크 로드
		SharkLoad();

		// 트레이스 업데이트
		StartCoroutine ("SCUpdate");
	}

	/// <summary>
	/// Puts the timers, attack period and speeds back to their starting values and restarts
	/// SCUpdate. The existing shark is reused because CreateShark returns early.
	/// </summary>
	public void Reset() {
		furyLevel = 0;
		furyCheckTime = 0;
		atkTime = 4.0f;
		atkCheckTime = 0;
		atkTimeDecCheckTime = 0;
		speed_Z = 1000.0f;
		speed_X = s_Controller.c_PlayerYacht.SideMoveSpeed*0.2f;
		c_Distance = Vector3.zero;

		// 트레이스 업데이트
		StartCoroutine ("SCUpdate");
	}
	
	void OnEnable(){
		if(trans==null) {
			trans=gameObject.transform;
		}
	}


	void Update () {}

	IEnumerator SCUpdate() {
		// 샤크 생성
		CreateShark ();
		// 레이스 시작대기
		while (s_Controller.r_State == RacingState.READY) {
			// Each loop yields before moving, so the first trace step happens on the frame after
			// the state check.
			yield return null;
			// 샤크 카메라따라 이동
			TraceMove ();
		}
		// 샤크 시작위치 셋팅
		SetSharkStart ();
		// 레이스 
		while (s_Controller.r_State == RacingState.RACING) {
			yield return null;
			// 샤크 카메라따라 이동
			TraceMove ();

			// 부스터 사용 중일때는 단계 상승체크 x
			if(!isPY_SpeedUp) {
				// 분노 단계 상승
				SharkFury();
				// 공격주기 감소
				SharkAtkTimeDec();
				// 공격
				SharkAtk();
			}
		}
		// 샤크 원래 위치로 가기
		cur_Shark.GetComponent<RacingSharkMove>().SharkBackMove ();
		// 샤크 원래 위치로 가는시간까지 대기
		yield return new WaitForSeconds (2.0f);
		// 샤크 비활성화
		DeactiveShark ();
	}


	// 샤크 로드
	void SharkLoad() {
		obj_Shark = AssetBundleMgr.LoadResource(Myutility.GetResourceName("CC",1), Myutility.GetResourceName("CC",1,0,1)) as GameObject;
		end_Shark = AssetBundleMgr.LoadResource(Myutility.GetResourceName("CC",1), Myutility.GetResourceName("CC",1,0,2)) as GameObject;
	}

	// 샤크 생성
	void CreateShark() {
		// 생성 되어 있는지 확인
		if(cur_Shark != null) {
			// Only one racing shark is ever created per controller.
			return;
		}
		// 샤크 생성
		cur_Shark = Instantiate (obj_Shark,trans.position, Quaternion.identity) as GameObject;
		// 월드에 플레이어 행렬과 같은 위치로 초기화
		cur_Shark.transform.parent = trans;
		// 플레이어의 위치 기준으로 화면상 보이지 않는 곳으로 초기 위치변경(샤크는 플레이어 위쪽에 무조건 위치)
		// 플레이어 카메라 거리와 샤크의 이동을 생각해 최대한 멀리쪽으로 위치
		cur_Shark.transform.localPosition = Vector3.back *5000.0f;
		// 오브젝트 이름 변경
		cur_Shark.name = s_Controller.SharkName;
		// 생성 시 비활성화
		cur_Shark.SetActive (false);
		// 샤크 무브 초기화
		RacingSharkMove r_Shark=Myutility.SafeAddComponent<RacingSharkMove>(cur_Shark);
		r_Shark.Init ();

		// 샤크 생성
		end_Shark = Instantiate (end_Shark,trans.position, Quaternion.identity) as GameObject;
		// 월드에 플레이어 행렬과 같은 위치로 초기화
		end_Shark.transform.parent = trans;
		// 플레이어의 위치 기준으로 화면상 보이지 않는 곳으로 초기 위치변경(샤크는 플레이어 위쪽에 무조건 위치)
		// 플레이어 카메라 거리와 샤크의 이동을 생각해 최대한 멀리쪽으로 위치
		end_Shark.transform.localPosition = Vector3.back *5000.0f;
		// 생성 시 비활성화
		end_Shark.SetActive (false);
	}

	// 레이스 시작시 샤크 셋팅
	void SetSharkStart() {
		// Starts 10 units behind the anchor. StartMove then advances it to the movePosZ stop.
		cur_Shark.transform.localPosition = Vector3.back *10.0f;
		cur_Shark.SetActive (true);
		cur_Shark.GetComponent<RacingSharkMove> ().SharkStart ();
	}

	// 샤크 비활성화
	void DeactiveShark() {
		cur_Shark.SetActive (false);
	}
	
	// 트레이스 이동
	void TraceMove() {
		Vector3 speed_dist = Vector3.zero;
		speed_dist.x = Vector3.Lerp (trans.position, p_Yacht.transform.position, speed_X * Time.smoothDeltaTime).x;
		speed_dist.z = Vector3.Lerp (trans.position, m_Camera.transform.position - c_Distance, speed_Z * Time.smoothDeltaTime).z;
		// 꼬리 쪽 최대치
		if (speed_dist.z >= m_Camera.transform.position.z - c_Distance.z) {
			speed_dist.z = m_Camera.transform.position.z - c_Distance.z;
		}
		// Height is never changed by tracing.
		speed_dist.y = trans.position.y;

		trans.position = speed_dist;
	}

	// 샤크 분노 단계
	void SharkFury() {
		furyCheckTime += Time.smoothDeltaTime;
		// Fury rises by one every furyTime (2 s), up to furyMaxLevel. The timer resets even at
		// max.
		if(furyCheckTime>= furyTime) {
			furyCheckTime=0;
			if(furyLevel<furyMaxLevel) {
				furyLevel++;
				// 분노 이펙트 표시 등 
				ChangeShark();
			}
		}
	}

	// 공격주기 2초 마다 0.2초씩 감소 
	void SharkAtkTimeDec() {
		atkTimeDecCheckTime += Time.smoothDeltaTime;
		if(atkTimeDecCheckTime >= atkTimeDecTime) {
			atkTimeDecCheckTime = 0;
			// Starting from 4.0, five steps of 0.2 bring the period to about 3.0 after roughly 10
			// s. It never goes below minAtkTime.
			if(atkTime >= minAtkTime + decAtkTime) {
				atkTime-= decAtkTime;
			}
		}
	}

	// 공격주기마다 분노 단계에 따른 데미지로 공격
	void SharkAtk() {
		// 체크타임
		atkCheckTime += Time.smoothDeltaTime;
		if(atkCheckTime>= atkTime) {
			// 분노의 크기 별 데미지 세팅.
			float nDamage=20+(10.0f*s_Controller.c_Map.MapLevel);
			nDamage+=(nDamage*(furyLevel*0.3f));
			// 샤크 애니메이션
			cur_Shark.GetComponent<RacingSharkMove>().SharkAtk(nDamage);
			atkCheckTime=0;
			SYSMgr_Audio.Instance.PlaySound (AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_SHARKATTACK), gameObject.GetInstanceID ());
		}
	}

	// 분노 단계 변경 -> 분노 이펙트 마법진 변경
	void ChangeShark() {
		// 분노 마법진
		s_Controller.c_UI_Play.ChangeShark (furyLevel);
	}

	// 분노 단계 하락
	public void CancelFury() {
		// After a drop, the next fury rise needs a full furyTime again.
		furyCheckTime = 0;
		if (furyLevel != 0) {
			furyLevel--;
			// 분노 이펙드 표시 등 
			ChangeShark ();
		}
	}

	// 공격주기 감소 체크시간 초기화
	public void CancelAtkTimeDec() {
		atkTimeDecCheckTime = 0;
	}


	// 부스터를 타면 다가오는 공격이 멈췄다가 다시 시작
	public void PYSpeedUp() {
		// This flag stops SCUpdate from advancing fury, period and attack timers. Zeroing
		// atkCheckTime guarantees a full period before the next bite.
		isPY_SpeedUp = true;
		if(cur_Shark != null) {
			// 샤크와 요트 거리 떨어 트리기
			cur_Shark.GetComponent<RacingSharkMove> ().SharkBackMove ();
			//다시 재거리 떨어질 거리만큼 여유 주기
			atkCheckTime = 0;
		}
	}

	// 부스타 종료시 다시 다가오기
	public void PYSpeedCancel() {
		isPY_SpeedUp = false;
		if(cur_Shark != null) {
			// 샤크 앞쪽으로 나오기
			cur_Shark.GetComponent<RacingSharkMove> ().SharkFrontMove ();
			SYSMgr_Audio.Instance.PlaySound (AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_SHARKAPPEAR), gameObject.GetInstanceID ());
		}
	}

	// 샤크 엔드씬 셋팅
	public void SetEndShark() {
		// 물보라 사운드
		SYSMgr_Audio.Instance.PlaySound (AudioConstants.GetSoundID(AudioConstants.eEffect.WATER_SPARK_02), gameObject.GetInstanceID ());
		// 샤크 보이스
		SYSMgr_Audio.Instance.PlaySound (AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_END), gameObject.GetInstanceID ());

		// Uses the world position of the yacht, not a local offset under the anchor.
		end_Shark.transform.position = s_Controller.c_PlayerYacht.transform.position;
		end_Shark.SetActive (true);
	}
}
