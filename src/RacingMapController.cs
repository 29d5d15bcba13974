using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RacingMapController : MonoBehaviour {
	/// <summary>
	/// Size of obj_MapList: one entry per map prefab.
	/// </summary>
	private const int MAXMAP = 3;
	
	private RacingSceneController s_Controller;
	private Transform trans;
	/// <summary>
	/// 플레이어 오브젝트 참조.
	/// </summary>
	private Transform p_Yacht;
	/// <summary>
	/// 초기 설정이 되었는지?
	/// </summary>
	private bool isStart;
	private GameObject obj_StartPoint;
	private GameObject obj_StartMap;
	private GameObject [] obj_MapList;
	private GameObject obj_Obstacle;
	private GameObject obj_Recovery;
	private GameObject obj_FinishLine;
	private GameObject obj_Water;
 
	/// <summary>
	/// 현재 설정된 맵의 갯수 , 게임의 진행도 상황에 따라 시간 늦게 흐름.
	/// </summary>
	private int mapCount;	
	/// <summary>
	/// Obs , Recovery Create.
	/// </summary>
	private int maxObjNum;
	
	private int check_sObstacleNum;
	
	private GameObject cur_StartPoint;
	private GameObject cur_StartMap;
	private GameObject cur_FinshLine;
	private GameObject cur_Water;
	// 수면 조정을 위한
	public Camera _camera;

	#region public members
	public int MapLevel
	{
		get { return mapLevel; }
	}
	#endregion
	#region private members
	/// <summary>
	/// 스폰하는 최대 맵의 갯수. 
	/// </summary>
	private int mapMaxCount = 3;
	/// <summary>
	/// Z spacing between consecutive maps; the start map sits one length behind the origin.
	/// </summary>
	private float mapLength = 180;
	/// <summary>
	/// 현재 맵 정보.
	/// </summary>
	private List<GameObject> mapList = new List<GameObject>();
	/// <summary>
	/// 맵 풀링용 오브젝트.
	/// </summary>
	private List<GameObject> mapResourcesList = new List<GameObject>();		
	/// <summary>
	/// 맵 내부에 설정된 오브젝트 정보
	/// </summary>
	private List<GameObject> objList = new List<GameObject>();
	private List<GameObject> idle_ObstacleList = new List<GameObject>();
	private List<GameObject> idle_RecoveryList = new List<GameObject>();

	/// <summary>
	/// 현재 진행 맵의 단계 , 현재는 5의 배수 마다 1씩 오름 (10이하 까지만)
	/// </summary>
	private int mapLevel = 1;
	/// <summary>
	/// Objects spawn 150 ahead and are pooled beyond 160 ahead or 10 behind. The spawn distance
	/// must stay below objDestroy_F, or objects are pooled as soon as they appear.
	/// </summary>
	private float objSpawn_F = 150f;
	private float objDestroy_F = 160f;
	private float objDestroy_B = 10f;
	private const int maxObstacleNum = 13;
	private const int maxRecoveryNum = 3;
	private const int sObjNumber = 4;
	#endregion
	
	#region public methods
	public void Init()
	{
		trans = gameObject.transform;
		s_Controller = RacingSceneController.Instance;
		p_Yacht = s_Controller.c_PlayerYacht.gameObject.transform;

		isStart = true;
		// 13 + 3 = 16, the combined size of both pools.
		maxObjNum = maxObstacleNum + maxRecoveryNum;
		obj_MapList = new GameObject[MAXMAP];
		LoadObj();
		CreateStartMap();		
		CreateObj();
		
		StartCoroutine("SpawnObj");
	}
	
	public void Reset()
	{
		// Returns every active map to the pool by deactivating it.
		while(mapList.Count != 0)
		{
			mapList[0].SetActive(false);
			mapList.RemoveAt(0);
		}
		
		// These are restored because CheckMap hides the start map and start point once the first
		// map is passed.
		cur_StartMap.SetActive(true);
		cur_StartPoint.SetActive(true);
		cur_FinshLine.SetActive(true);
		ChangeObjPos(cur_FinshLine, Vector3.zero);
		// Counters are reset before the three starting maps are counted, so the level starts again
		// at 1.
		mapCount = 0;
		mapLevel = 1;
		for(int i = 0, size = mapMaxCount; i < size ; ++i)
		{
			Vector3 addPos = trans.position + (Vector3.forward * (i * mapLength));
			GameObject map= SelectMap();
			map.transform.position = addPos;
			mapList.Add(map);
			IncMapCount();	
		}		
		
		StartCoroutine("SpawnObj");
	}
	#endregion
	
	#region private methods
	private void Update()
	{
		// isStart is set only in Init, so nothing runs before Init.
		if (isStart == false)
			return;
		CheckMap();	
		CheckObjDeactive();
	}
	
	private void LoadObj()
	{
		obj_StartPoint =	AssetBundleMgr.LoadResource(Myutility.GetResourceName("DE", 0), Myutility.GetResourceName("DE", 0, 3)) as GameObject;
		obj_StartMap	=	AssetBundleMgr.LoadResource(Myutility.GetResourceName("DE", 0), Myutility.GetResourceName("DE", 0, 1)) as GameObject;
		obj_FinishLine	=	AssetBundleMgr.LoadResource(Myutility.GetResourceName("DE", 0), Myutility.GetResourceName("DE", 0, 4)) as GameObject;
		obj_Water		=	AssetBundleMgr.LoadResource(Myutility.GetResourceName("DE", 0), Myutility.GetResourceName("DE", 0, 2)) as GameObject;
		
		// EditMap_01 ~ 03까지의 리소스 불러오기.
		for(int i = 0, size = obj_MapList.Length; i < size; ++i)
		{ obj_MapList[i] = AssetBundleMgr.LoadResource(Myutility.GetResourceName("DE", 2), Myutility.GetResourceName("DE", 1, (i + 1))) as GameObject; }
		// Obs , Recovery Obj
		obj_Obstacle	=	AssetBundleMgr.LoadResource(Myutility.GetResourceName("HK", 1), Myutility.GetResourceName("HK", 1, 0)) as GameObject;
		obj_Recovery	=	AssetBundleMgr.LoadResource(Myutility.GetResourceName("HJ", 1), Myutility.GetResourceName("HJ", 1)) as GameObject;
	}

	private void CreateStartMap()
	{
		cur_StartMap	= Instantiate(obj_StartMap, trans.position + (Vector3.back * mapLength), Quaternion.identity) as GameObject;
		cur_StartMap.transform.parent = trans;
		cur_StartMap.SetActive(true);
		
		cur_StartPoint = Instantiate(obj_StartPoint, trans.position, Quaternion.identity) as GameObject;
		cur_StartPoint.transform.parent = trans;
		cur_StartPoint.SetActive(true);
		
		cur_FinshLine = Instantiate(obj_FinishLine, trans.position, Quaternion.identity) as GameObject;
		cur_FinshLine.transform.parent = trans;
		cur_FinshLine.SetActive(true);
		
		cur_Water = Instantiate(obj_Water) as GameObject;
		// The water is parented to the race camera.
		Myutility.SetTransformByParent(cur_Water.transform, s_Controller.c_Camera.transform, false);

		EnvironmentRenderSetting _ers = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(cur_Water, "EnvironmentRenderSetting");
		if(_ers != null)
		{
			_ers._cam = _camera;
			_ers.SetEnvirentRenderSetting();
		}


		CreateMap();
	}

	/// <summary>
	/// 초기 설정 - 맵 각 종 셋팅.
	/// </summary>
	private void CreateMap()
	{
		// Three copies of each of the three prefabs make 9 pooled maps, with only mapMaxCount
		// active at a time. SelectMap retries until it finds an inactive map, so the pool must
		// always hold more maps than are active.
		for(int i = 0; i < obj_MapList.Length; i++)
		{
			for(int j = 0, size = mapMaxCount; j < size; ++j)
			{
				Vector3 pos = Vector3.zero;
				GameObject map = Instantiate(obj_MapList[i], pos, Quaternion.identity) as GameObject;
				map.transform.parent = trans;
				map.SetActive(false);
				mapResourcesList.Add(map);
			}
		}
		
		// 3개의 맵을 스폰, 해당 맵에는 4개의 랜덤한 셋팅이 주어짐
		// 주최 : 맵.
		for(int i = 0, size = mapMaxCount; i < size; ++i)
		{
			Vector3 addPos = trans.position + (Vector3.forward * (i * mapLength));
			GameObject map= SelectMap();
			map.transform.position = addPos;
			mapList.Add(map);
			IncMapCount();
		}
	}
	/// <summary>
	/// 가져다 쓰지 않는 맵을 찾아냄.
	/// </summary>
	/// <returns>
	/// 넘어오는, 회전하여 쓰지 않는 맵 <see cref="GameObject"/>
	/// </returns>
	private GameObject SelectMap()
	{
		GameObject map = null;
		do {
			int randNum = Random.Range(0, mapResourcesList.Count);
			if(mapResourcesList[randNum].activeSelf == false)
			{
				map = mapResourcesList[randNum];
				map.SetActive(true);
			}
		}while (map == null);
		
		return map;
	}
	/// <summary>
	/// 비용 문제로 오브젝트 밖으로 이동 했을 시, 새로운 맵으로 교체.
	/// </summary>
	private void CheckMap()
	{
		if(mapList.Count == 0)
			return;

		float checkAddPos = p_Yacht.position.z;
		float targetAddPos = mapList[0].transform.position.z;

		// Once the yacht passes the end of the oldest map, that map is recycled after the newest.
		// With maps at 0, 180 and 360, reaching z 180 moves one to 540.
		if(checkAddPos >= (targetAddPos + mapLength))
		{
			// The old map is deactivated before SelectMap, so the same map can be picked again.
			mapList[0].SetActive(false);
			mapList.RemoveAt(0);

			GameObject map = SelectMap();
			map.transform.position = mapList[mapList.Count - 1].transform.position
				+ Vector3.forward * mapLength;
			mapList.Add(map);
			IncMapCount();
			if(cur_StartPoint.activeSelf)
				cur_StartPoint.SetActive(false);
			
			if(cur_StartMap.activeSelf)
				cur_StartMap.SetActive(false);
		}
	} // EORC. MapSpawn.
	
	
	/// <summary>
	/// 진행 맵 증가.
	/// </summary>
	private void IncMapCount()
	{
		mapCount ++;
		// The level rises on every 5th counted map up to 10: counts 5, 10, …, 45 give levels 2 to
		// 10.
		if(mapCount >= 5 && (mapCount % 5) == 0 && mapLevel < 10)
		{
			++mapLevel;
			float posZ = 0f;
			if(mapList.Count != 0)
				posZ = mapList[mapList.Count - 1].transform.position.z;
			
			Vector3 newPos = trans.position + Vector3.forward * posZ;
			ChangeObjPos(cur_FinshLine, newPos);
		}
	}
	
	private void ChangeObjPos(GameObject obj, Vector3 pos)
	{
		obj.transform.position = pos;
		obj.SetActive(true);
	}

	private IEnumerator SpawnObj ()
	{
		float lineInterval = s_Controller.LineInterval;
		// Five lanes centred on 0; with an interval of 3 they sit at -6, -3, 0, 3, 6.
		float[] linePos = new float[] {lineInterval * -2, lineInterval * -1, 0, lineInterval, lineInterval * 2};
		List<int> beforePos = new List<int>();

		float obstacleTime = 0;
		float recoverTime = 0;
		while(s_Controller.r_State != RacingState.FINISH)
		{
			yield return null;
			// 업데이트 켜질때만 
			obstacleTime += Time.smoothDeltaTime;
			recoverTime += Time.smoothDeltaTime;

			// The timers keep running while the cap is reached, so both may fire together when
			// room frees.
			if(objList.Count <= this.maxObjNum)
			{
				// 스폰 간격 = 맵 레벨이 오를수록 장애물의 스폰시간은 간격을 좁힘.
				float obstacleSpawnTime = 2.0f;
				// 2.0 - level * 0.18 gives 1.82 s at level 1 and 0.2 s at level 10.
				obstacleSpawnTime -= (mapLevel * 0.18f);
				if(obstacleTime >= obstacleSpawnTime)
				{
					obstacleTime = 0f;
					// 스폰 간격 - 앞 선 스폰 간격에서 겹치치지 않게 하기.
					int line = CheckSpawnLine(mapLevel, beforePos);
					// 태운 장애물을 리스트에서 삭제, 태우지 못했을 시, 기회 상실.
					if(ObjMoveSpawnPos(idle_ObstacleList, linePos[line]))
					{
						// Only successful spawns are recorded. Obstacles and recoveries share this
						// two-entry lane history.
						beforePos.Add(line);
						if(beforePos.Count > 2)
							beforePos.RemoveAt(0);
					}				
				}
								
				// Integer division: 4 s at levels 1-2, 5 s at 3-5, 7 s at level 10.
				float recoverySpawnTime = 4 + (mapLevel / 3);
				if(recoverTime >= recoverySpawnTime)
				{
					recoverTime = 0f;
					// 스폰 간격 - 앞 선 스폰 간격에서 겹치치지 않게 하기.
					// 스폰하는 타입에 따라 MapLevel을 무시함.
					int line = CheckSpawnLine(0, beforePos);
					// 태운 장애물을 리스트에서 삭제, 태우지 못했을 시, 기회 상실.
					if(ObjMoveSpawnPos(idle_RecoveryList, linePos[line]))
					{
						beforePos.Add(line);
						if(beforePos.Count > 2)
							beforePos.RemoveAt(0);
					}					
				}
			}
		}
	}
	
	/// <summary>
	/// 회복과 장애물 각각 풀 별도 생성.
	/// </summary>
	private void CreateObj()
	{
		for(int i = 0; i < maxObstacleNum; ++i)
		{
			GameObject obj = Instantiate(obj_Obstacle, trans.position, Quaternion.identity) as GameObject;
			obj.transform.parent = trans;
			// Idle pool objects are parked 5000 units behind the container.
			obj.transform.localPosition = Vector3.back * 5000;
			obj.name = s_Controller.ObstacleName;
			obj.SetActive(false);
			RacingObstacleMove q_render = Myutility.SafeAddComponent<RacingObstacleMove>(obj);
			q_render.Init(60);
			idle_ObstacleList.Add(obj);
		}
		
		for(int i = 0; i < maxRecoveryNum; ++i)
		{
			GameObject obj = Instantiate(obj_Recovery, trans.position, Quaternion.identity) as GameObject;
			obj.transform.parent = trans;
			obj.transform.localPosition = Vector3.back * 5000;
			obj.name = s_Controller.RecoveryName;
			obj.SetActive(false);
			RacingRecoveryMove q_render = Myutility.SafeAddComponent<RacingRecoveryMove>(obj);
			q_render.Init();
			idle_RecoveryList.Add(obj);
		}
	}

	/// <summary>
	/// 실 스폰 포지션.
	/// </summary>
	/// <param name="idleObjList">
	/// 처리를 위해 지정된 리스트 <see cref="List<GameObject>"/>
	/// </param>
	/// <param name="posX">
	/// 위치 <see cref="System.Single"/>
	/// </param>
	private bool ObjMoveSpawnPos(List<GameObject> idleObjList, float posX)
	{	// false가 뜬다면, 소환될 물체가 존재하지 않는 경우.
		if(idleObjList.Count == 0)
			return false;
		
		// World position first gives z 150 ahead of the yacht; then the local x is replaced by the
		// lane, keeping local y and z.
		idleObjList[0].transform.position = p_Yacht.position + (Vector3.forward * objSpawn_F);

		// OutZone에서 Local Pos에 2000을 더한만큼 배치되는 오류.
		// 컨테이너 위치를 움직임.
		idleObjList[0].transform.localPosition = new Vector3(posX
			, idleObjList[0].transform.localPosition.y, idleObjList[0].transform.localPosition.z);

		idleObjList[0].SetActive(true);
		
		// Only obstacles are counted, and every 4th one spawned is made special.
		if(idleObjList[0].name == s_Controller.ObstacleName)
		{
			check_sObstacleNum++;
			if(check_sObstacleNum == sObjNumber)
			{
				check_sObstacleNum = 0;
				idleObjList[0].GetComponent<RacingObstacleMove>().SetSpecial();
			}
		}
		
		objList.Add(idleObjList[0]);
		idleObjList.RemoveAt(0);
		
		return true;
	}
	
	/// <summary>
	/// 체크 스폰 라인.
	/// </summary>
	/// <param name="level">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="beforePos">
	/// A <see cref="List<System.Int32>"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	private int CheckSpawnLine(int level, List<int> beforePos)
	{
		// Level below 4 excludes 2 lanes and level 0 or 4+ excludes 1. With fewer than 2 entries,
		// all recorded lanes are excluded. With checkRange 1 only beforePos[0], the older entry,
		// is checked.
		int checkRange = 1;
		
		// 레벨이 4 이하일 경우, 무이격.
		if(level < 4) {checkRange = 2;}
		// 0의 경우, 장애물이 아닌 회복 아이템.
		if(level == 0) {checkRange = 1;}
		// 이전 정보가 부족, 0일 때에는 스폰 calc를 사용안함.
		if(beforePos.Count < 2) {checkRange = beforePos.Count;}
		
		bool check = false;

		// At most 2 of 5 lanes are excluded, so the loop always finds a lane.
		while(check == false)
		{
			int nextPos = Random.Range(0, 5);
			bool range = false;
			for(int i = 0; i < checkRange ; ++i)
			{
				if(beforePos[i] == nextPos)
				{
					range = true;
					break;
				}
			}
			
			if(range == false)
			{
				check = true;
				return nextPos;
			}
		}
		// 메쏘드가 자동 true를 return하지 않음.
		return 0;
	}

	/// <summary>
	/// 스폰된 오브젝트 삭제.
	/// </summary>
	private void CheckObjDeactive ()
	{
		if(objList.Count == 0)		
			return;
			
		float checkAddPos = p_Yacht.position.z;
		
		for(int i = 0; i < objList.Count; ++i)
		{
			if(objList[i].activeSelf == false){
				SetIdleList(objList[i]);
				// SetIdleList removes the entry, so the next one shifts into slot i and must be
				// visited again.
				--i;
				continue;
			}
			
			float targetAddPos = objList[i].transform.position.z;
			
			if(targetAddPos >= (checkAddPos + objDestroy_F)){
				SetIdleList(objList[i]);
				--i;
			}
			else if(targetAddPos <= (checkAddPos - objDestroy_B)){
				SetIdleList(objList[i]);
				--i;
			}else{}
				
		}
	} // EORC. CheckObjDeactive.
	
	private void SetIdleList(GameObject obj)
	{
		obj.transform.parent = trans;
		
		obj.SetActive(false);
		// Pool membership is chosen by name, so an object whose name matches neither is left out
		// of both pools.
		objList.Remove(obj);
		// 타입에 따라 idleIndex설정.
		if(obj.name == s_Controller.ObstacleName){
			idle_ObstacleList.Add(obj);
		}else if(obj.name == s_Controller.RecoveryName){
			idle_RecoveryList.Add(obj);
		}
	}
	#endregion
}
