/*
 * Manages one clean point pickup. Init adds a small trigger box. SetActiveObject or
 * SetActiveTutorialObject then loads the matching prefab as a child, places it at ground level and
 * marks it active. When a collider on the player layer enters, OnTriggerEnter switches to
 * respawn-wait and EnteredAction scores the pickup with an event bonus and a random jackpot
 * multiplier, whose odds sit in a static counter shared by every instance. The trigger is then
 * disabled and the visual hidden, and after 30 seconds the state returns to inactive.
 */
using UnityEngine;
using System.Collections;

public class CleanPointObject : MonoBehaviour
{
	#region 상수 선언
	public const int STATE_DEACITVE = 0;
	public const int STATE_ACTIVE = 1;
	public const int STATE_RESPAWN_WAIT = 2;
	#endregion
	#region 변수 선언
	int m_stepIndex = 0;
	int m_cleanPointCode = 0;
	int m_targetLayer = 0;
	int m_resourceCode = 0;
	bool m_isTutorial = false;
	
	CleanPointGnerator m_generator = null;
	GameObject m_resourceObject = null;
	
	/// <summary>
	/// The setup methods move this from inactive to active, a pickup moves it to respawn-wait, and
	/// DrawEffect's delay returns it to inactive.
	/// </summary>
	int state = STATE_DEACITVE;
	#endregion
	#region 외부 참조 변수
	public int CleanPointCode { get { return m_cleanPointCode; } }
	public int StepIndex { get { return m_stepIndex; } }
	public int State { get { return state; } }
	/// <summary>
	/// Shared by all clean points: each pickup without a jackpot raises the jackpot chance by 10
	/// percentage points, and a jackpot resets it to zero.
	/// </summary>
	static int addRate = 0;
	#endregion
	
	/// <summary>
	/// Must run before either setup method, because they toggle the trigger collider added here;
	/// the layer lookup decides which colliders count as the player.
	/// </summary>
	public CleanPointObject Init()
	{
		state = STATE_DEACITVE;
		m_stepIndex = -1;
		m_cleanPointCode = 0;
		m_targetLayer = LayerMask.NameToLayer("YachtPlayer");
		
		//Trigger Collider를 추가시켜준다.
		BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(0.5f, 0.5f, 0.5f);
		boxCollider.isTrigger = true;
		
		return this;
	}
	/**
	 * @brief 활성화되어 있는 오브젝트를 설정한다.
	 * @param	stepIndex		:	단계 인덱스 번호
	 * @param	cleanPointCode	:	청소 포인트 코드
	 * @param	resourceCode	:	리소스 코드
	 * @param	x				:	x좌표값
	 * @param	z				:	z좌표값
	 */
	public void SetActiveObject(int stepIndex, int cleanPointCode, int resourceCode, float x, float z)
	{
		m_isTutorial = false;
		
		m_stepIndex = stepIndex;
		m_cleanPointCode = cleanPointCode;

		//기존에 존재했던 리소스 오브젝트와 다를 경우에만 리소스를 교체한다.
		if(m_resourceCode != resourceCode)
		{
			//파괴 이펙트 시간만큼 기다리는 시간이 있으므로 여기에서 파괴해준다.
			Destroy(m_resourceObject);
		
			//리소스 오브젝트를 삽입해준다.
			ObjectResourceData objectResourceData
				= GameMgr.Instance.Database.FindData<ObjectResourceData>(resourceCode);
			// These two codes build the prefab path, with the main code padded to three digits:
			// main 7 and sub 2 load HG-QuestObject/HG-007_2.
			short mainCode = objectResourceData.GetAttribute(ObjectResourceData.eShort.Obj_First);
			short subCode = objectResourceData.GetAttribute(ObjectResourceData.eShort.Obj_Second);
			m_resourceObject
				= Instantiate(Resources.Load(string.Format("HG-QuestObject/HG-{0}_{1}"
				                                           , mainCode.ToString("D3"), subCode.ToString()))) as GameObject;

			Transform questMarkTransform = Myutility.FindChildrenByPath<Transform>(m_resourceObject, "QuestMark");
			if(questMarkTransform != null)
			{
				// Regular clean points hide the quest marker and show the clean effect, while
				// tutorial points do the reverse.
				questMarkTransform.gameObject.SetActive(false);
			}

			Transform cleanEffect = Myutility.FindChildrenByPath<Transform>(m_resourceObject, "CleanEffect");
			if(cleanEffect != null)
			{
				cleanEffect.gameObject.SetActive(true);
			}
		
			// Parenting and zeroing the local transform make the visual follow this object when it
			// is repositioned below.
			m_resourceObject.transform.parent = this.transform;
			m_resourceObject.transform.localPosition = Vector3.zero;
			m_resourceObject.transform.localRotation = Quaternion.identity;
			// Remembering the code lets a later call with the same resource reuse this instance
			// instead of loading it again.
			m_resourceCode = resourceCode;
		}
		
		//리소스 오브젝트를 활성화 시켜준다.
		m_resourceObject.SetActive(true);
		
		//트리거를 켜준다.
		collider.enabled = true;
		
		//오브젝트의 위치를 변경시켜준다.
		Vector3 position = new Vector3(x, 0f, z);
		transform.position = position;
		
		// OnTriggerEnter accepts a touch only after this is set.
		state = STATE_ACTIVE;
	}
	/**
	 * @brief 튜토리얼 오브젝트 활성화
	 */
	public void SetActiveTutorialObject(int tutorialCode, Vector3 tutoPosition)
	{
		m_isTutorial = true;
		
		// Tutorial points always use this fixed resource code, whatever tutorial code is passed
		// in.
		int resourceCode = Myutility.ConvertCodeToInt(118, 1);
		m_cleanPointCode = tutorialCode;
		
		if(m_resourceCode != resourceCode)
		{
			//파괴 이펙트 시간만큼 기다리는 시간이 있으므로 여기에서 파괴해준다.
			Destroy(m_resourceObject);
		
			//리소스 오브젝트를 삽입해준다.
			ObjectResourceData objectResourceData
				= GameMgr.Instance.Database.FindData<ObjectResourceData>(resourceCode);
			short mainCode = objectResourceData.GetAttribute(ObjectResourceData.eShort.Obj_First);
			short subCode = objectResourceData.GetAttribute(ObjectResourceData.eShort.Obj_Second);
			m_resourceObject
				= Instantiate(Resources.Load(string.Format("HG-QuestObject/HG-{0}_{1}"
				                                           , mainCode.ToString("D3"), subCode.ToString()))) as GameObject;

			Transform questMarkTransform = Myutility.FindChildrenByPath<Transform>(m_resourceObject, "QuestMark");
			if(questMarkTransform != null)
			{
				// The tutorial variant shows the quest marker together with its child.
				questMarkTransform.gameObject.SetActive(true);
				Myutility.FindChildrenByPath(questMarkTransform.gameObject, "Z-009_1").SetActive(true);
			}

			m_resourceObject.transform.parent = this.transform;
			m_resourceObject.transform.localPosition = Vector3.zero;
			m_resourceObject.transform.localRotation = Quaternion.identity;
			m_resourceCode = resourceCode;
		}
		
		//리소스 오브젝트를 활성화 시켜준다.
		m_resourceObject.SetActive(true);
		
		//트리거를 켜준다.
		collider.enabled = true;
		
		//오브젝트의 위치를 변경시켜준다.
		Vector3 position = new Vector3(tutoPosition.x, 0f, tutoPosition.z);
		
		// 맵인디케이트 정보 추가
		GameMgr.Instance.MapIndicate.AddIndicate(tutorialCode, MapIndicate.type.QUEST, position);
		
		// The map indicator is added at the same ground-level position, and EnteredAction removes
		// it on pickup.
		transform.position = position;
		
		state = STATE_ACTIVE;
	}
	
	/**
	 * @brief 닿았을 때 처리 함수
	 */
	void EnteredAction()
	{
		// Tutorial points score a flat 5, and others look up their base score through position
		// data into clean object data. Example: base 10 with an event value of 15 gives 10 +
		// ceil(1.5) = 12, and a multiplier of 3 then makes 36, shown as 36(x3).
		int basicPoint = 0;
		if(m_isTutorial)
		{
			basicPoint = 5;
			
			// 튜토리얼 체크 갱신
			GameMgr.Instance.Tutorial.CompleteCheck((int)SYSMgr_Tutorial.eCondition.QuestComplete);
			GameMgr.Instance.MapIndicate.RemoveIndicate(m_cleanPointCode, MapIndicate.type.QUEST);
		}
		else
		{
			// 청소 포인트 데이터 가져오기
			ObjectPositionData objData = GameMgr.Instance.Database.FindData<ObjectPositionData>(m_cleanPointCode);
		
			// 청소 데이터 가져오기
			CleanObjectData data = GameMgr.Instance.Database.FindData<CleanObjectData>
				(objData.GetAttribute(ObjectPositionData.eInt.QuestObjectCode));
			
			// 기본 점수 확인
			basicPoint = data.GetAttribute(CleanObjectData.eInt.CleanPoint);
		}
		
		// 이벤트에 의한 가산 점수 확인
		basicPoint += Mathf.CeilToInt(basicPoint * (GameMgr.Instance.GameEvent.GetCleanPointEventValue() * 0.01f));
		
		// GetMultiplyValue also changes the shared addRate, so it has to be called exactly once
		// per pickup.
		int multiplyValue = GetMultiplyValue();
		
		basicPoint *= multiplyValue;
		
		string showValue = string.Empty;
		// A multiplier of 1 shows the bare score, and any other multiplier appends an (xN) suffix.
		if(multiplyValue == 1)
		{
			showValue = basicPoint.ToString();
			ScoreFlying.ShowEffect(ScoreFlying.eType.SCORE, showValue);
		}
		else if(multiplyValue == 5)
		{
			showValue = string.Format("{0}(x{1})",basicPoint, multiplyValue);
			ScoreFlying.ShowEffect(ScoreFlying.eType.BIGSCORE, showValue);
		}
		else
		{
			showValue = string.Format("{0}(x{1})",basicPoint, multiplyValue);
			ScoreFlying.ShowEffect(ScoreFlying.eType.SCORE, showValue);
		}
		
		// 만약 재화 획득이 가능한 상황이면
		if(GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.CLEANPOINT, basicPoint))
		{
			// 재화 가산 액션 처리
			StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(
				PlayerMgrScript.ActionSort.GET, DefineEnum.eCashType.CLEANPOINT, basicPoint));
		}
		
		// 서버 갱신
		GameMgr.Instance.RequestWait(null, GameMgr.Instance.Player.RequestUpdateCleanPoint());
		
		SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.GET_CLEANPOINT),
			gameObject.GetInstanceID());
	
		// 트리거를 꺼준다.
		collider.enabled = false;
		
		// 이펙트 딜레이처리
		StartCoroutine(DrawEffect());
	}
	/// <summary>
	/// The visual disappears at once. For the next 30 seconds the state stays at respawn-wait, so
	/// OnTriggerEnter ignores touches even if the collider is enabled again.
	/// </summary>
	IEnumerator DrawEffect()
	{
		// 리소스 오브젝트를 비활성화 시켜준다.
		m_resourceObject.SetActive(false);
		
		yield return new WaitForSeconds(30f);
		
		state = STATE_DEACITVE;
	}
	
	/**
	 * @brief 트리거에 닿았을 때
	 */
	private void OnTriggerEnter(Collider other)
	{
		//플레이어인 경우에만
		if(other.gameObject.layer != m_targetLayer)
		{
			return;
		}
		if(state != STATE_ACTIVE)
		{
			return;
		}
		
		// Setting this before scoring means a second enter event arriving first is rejected by the
		// check above.
		state = STATE_RESPAWN_WAIT;
		
		EnteredAction();
	}
	/// <summary>
	/// Unity's integer Random.Range excludes its maximum, so a jackpot returns 2, 3 or 4.
	/// </summary>
	private int GetMultiplyValue()
	{
		if(IsJackpot())
		{
			addRate = 0;
			return UnityEngine.Random.Range(2,5);
		}
		else
		{
			addRate += 10;
			return 1;
		}
	}
	private bool IsJackpot()
	{
		// Range(0, 100) yields 0–99, so the hit chance is (20 + addRate) percent: 20% at first,
		// 50% after three misses and certain after eight.
		int judgeNum = 20 + addRate;
		int rangeNum = UnityEngine.Random.Range(0, 100);
		
		return rangeNum < judgeNum;
	}
}
