using UnityEngine;
using System.Collections;

public class RacingCameraController : MonoBehaviour {
	/// <summary>
	/// 레이싱 씬 컨트롤러
	/// </summary>
	private RacingSceneController s_Controller;
	/// <summary>
	/// 플레이어 요트 카메라 연출용 애니매이션
	/// </summary>
	public Animation _animation;
	/// <summary>
	/// 트랜스폼 컴포넌트
	/// </summary>
	private Transform trans;
	
	private Transform p_Yacht;
	/// <summary>
	/// 흔들림 파워
	/// </summary>
	private float shakingPower;
	/// <summary>
	/// 흔들림 지속 시간.
	/// </summary>
	private float shakingTime;

	/// <summary>
	/// 카메라 이동 속도.
	/// </summary>
	private float lerpSpeed = 30.0f;
	/// <summary>
	/// Yacht-to-camera offset; only its z is used when following.
	/// </summary>
	private Vector3 distancePos = Vector3.zero;
	
	public void Init()
	{
		s_Controller = RacingSceneController.Instance;
		p_Yacht = s_Controller.c_PlayerYacht.gameObject.transform;
		
		// The follow lerp factor scales with the yacht's max speed.
		lerpSpeed = s_Controller.c_PlayerYacht.MaxSpeed;
		// 메인 레이싱 신에서는 시작은 동일, 이동만 다르기에 굳이 씬을 분리시키지 않음.
		if(trans != null)
		{
			trans.localPosition = Vector3.zero;
			trans.localEulerAngles = Vector3.zero;
		}
		

		StartCoroutine("CCUpdate");
	}
	
	public void Reset()
	{
		lerpSpeed = s_Controller.c_PlayerYacht.MaxSpeed;
		
		// 메인 레이싱 신에서는 시작은 동일, 이동만 다르기에 굳이 씬을 분리시키지 않음.
		if(trans != null)
		{
			trans.localPosition = Vector3.zero;
			trans.localEulerAngles = Vector3.zero;
		}
		
		StartCoroutine("CCUpdate");
	}
	
	private void ActiveCameraEffects(bool state)
	{
		Animation ani = Myutility.FindChildrenByPath<Animation>(gameObject, "Race camera/Camera");
		if(ani != null)
			ani.enabled = state;
		
		Transform _transform = Myutility.FindChildrenByPath<Transform>(gameObject, "Race camera/Camera/WaterDrops_Race");
		if(_transform != null)
			_transform.gameObject.SetActive(state);
	}
	
	void OnEnable()
	{
		if(trans == null)
		{
			trans = gameObject.transform;
		}
	}
	
	IEnumerator CCUpdate()
	{
		_animation.Play();
		ActiveCameraEffects(true);
		while(s_Controller.r_State == RacingState.READY)
		{ yield return null; }
		
		// Taken once READY ends, so the camera position left by the intro animation sets the
		// follow distance.
		distancePos = p_Yacht.position - trans.position;
		
		// Follows until the player yacht object is deactivated, then the camera effects are turned
		// off.
		while(p_Yacht.gameObject.activeSelf)
		{ yield return null; TraceMove(); }
		
		ActiveCameraEffects(false);
	}
	/// <summary>
	/// 플레이어의 위치에 따라 카메라를 이동.
	/// </summary>
	private void TraceMove ()
	{
		// Only z follows the yacht; x and y are kept as they are.
		Vector3 beforePos = trans.position;
		Vector3 nextPos = new Vector3(trans.position.x, trans.position.y,
			p_Yacht.position.z - distancePos.z);

		// Vector3.Lerp clamps t to 0..1, so at t = 30 * 0.05 = 1.5 the camera lands exactly on
		// nextPos.
		Vector3 targetPos = Vector3.Lerp(trans.position,
			nextPos, lerpSpeed * Time.smoothDeltaTime);
		
		targetPos.z = Mathf.Clamp(targetPos.z, beforePos.z, nextPos.z);
		trans.position = targetPos;
	}
	/// <summary>
	/// 카메라 흔들림 호출.
	/// </summary>
	/// <param name="sTime">
	/// 흔들림 지속 시간 <see cref="System.Single"/>
	/// </param>
	/// <param name="sPower">
	/// 흔들림 강도 <see cref="System.Single"/>
	/// </param>
	public void ActShaking(float sTime = 0.2f, float sPower = 0.05f)
	{
		// Stopping first restarts the shake instead of running two at once; the new time and power
		// replace the old ones.
		StopCoroutine("Shaking");
		shakingPower = sPower;
		shakingTime = sTime;
		StartCoroutine("Shaking");
	}
	
	IEnumerator Shaking()
	{
		float shakingStayTime = 0f;

		while(shakingStayTime <= shakingTime)
		{
			yield return null;
			shakingStayTime += Time.smoothDeltaTime;
			float shakingY = Random.Range(-shakingPower, shakingPower);
			float shakingX = Random.Range(-shakingPower, shakingPower);
			// Offsets build up from frame to frame rather than around a fixed point. The reset
			// after the loop sets world x and y to 0.
			transform.position += new Vector3(shakingX, shakingY, 0);
		}
		// 위치 조정.
		transform.position = new Vector3(0, 0, transform.position.z);
		shakingPower = 0f;
		shakingTime = 0;
	}
}
