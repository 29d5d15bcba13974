/*
 * Builds and runs one treasure-mode stage. Generate reads the stage's map record, instantiates the
 * sea prefabs and finds the tagged scene objects. It then derives the stage bounds and loads the
 * environment and effect prefabs. Finally it places 20 floating pickups, 10 treasure boxes and
 * every reef listed for the stage. Pickups and boxes take random rows from the stage's position
 * table, skipping rows held by any existing pickup or box. A touched pickup is rewarded and
 * respawned at a fresh row, while reef contacts are forwarded to the scene controller.
 */
using UnityEngine;

public class TM_Stage : MonoBehaviour
{
    const int MAX_FLOATINGOBJ = 20;
    /// <summary>
    /// Also used as the exclusive upper bound of the reward roll in OnEnterFloatingObject.
    /// </summary>
    const int MAX_TREASURE_BOX = 10;

    public const int MAX_STEP = 5;
    
    const string FLOATING_OBJ_NAME_FORMAT = "FloatingObj_{0}";
    const string BOX_OBJ_NAME_FORMAT = "TreasureBoxObj_{0}";

    /// <summary>
    /// START_POS and START_ROT are indexed by sceneController.StartPointTypeIndex, which must be 0
    /// to 3.
    /// </summary>
    const int MAX_START_POINT = 4;

    GameObject stageSeaObject;
    GameObject underSeaObject;

    [HideInInspector]
    public Transform stageCamera_T;

    FloatingObject[] floatingObjectArray;
    TreasureBoxObject[] treasureBoxObjectArray;

    StageInfo stageInfo;
    TreasureModeSceneController sceneController;

    public Transform startPoint;

    bool isSetup;
    public bool isGenerate;

    int stageCode;

    private SYSMgr_MapIndicate _mapIndicate;
    private EnvironmentRenderSetting _envSea;
    private static readonly string WaterName = "Daylight Water";

    #region Getters
    public GameObject StageSeaObject
    {
        get { return stageSeaObject; }
    }

    public GameObject UnderSeaObject
    {
        get { return underSeaObject; }
    }

    public StageInfo StageInfo
    {
        get { return stageInfo; }
    }

    public EnvironmentRenderSetting EnvSea
    {
        get { return this._envSea; }
    }
    #endregion
    
    #region 위치 값 지정
    /// <summary>
    /// Applied as startPoint's local position, so it is relative to that object's parent; START_ROT
    /// at the same index gives the matching Euler angles.
    /// </summary>
    readonly Vector3[] START_POS = new Vector3[MAX_START_POINT]
    {
        new Vector3(-168.992f, 0, -117.46f),
        new Vector3(88.188f, 0, -147.105f),
        new Vector3(-176.038f, 0, -12.602f),
        new Vector3(120.121f, 0, 1.644f),
    };

    readonly Vector3[] START_ROT = new Vector3[MAX_START_POINT]
    {
        new Vector3(0, 46.366f, 0),
        new Vector3(0, -14.261f, 0),
        new Vector3(0, 91.972f, 0),
        new Vector3(0, -79.277f, 0),
    };

    /// <summary>
    /// Filled by InitStepPosition from the StepInfo children named "0" to "4".
    /// </summary>
    Vector3[] m_stepPosition = new Vector3[MAX_STEP];
    #endregion 
    
    /// <summary>
    /// GenerateStage tries resource suffixes from this value down to 1.
    /// </summary>
    int maxStageResource = 5;

    /// <summary>
    /// Must run before Generate. The empty arrays allocated here make every slot null, and the
    /// table-index checks treat null slots as free.
    /// </summary>
    public void Init(TreasureModeSceneController sceneController)
    {
        this.sceneController = sceneController;
        
        floatingObjectArray = new FloatingObject[MAX_FLOATINGOBJ];
        treasureBoxObjectArray = new TreasureBoxObject[MAX_TREASURE_BOX];

        _mapIndicate = GameMgr.Instance.MapIndicate;
    }

    public void Setup()
    {
    }

    /// <summary>
    /// Order matters. GenerateStage ends in StageObjectInit, which sets stageSeaObject and
    /// underSeaObject; StageDataInit, CreateStageEnv and SetWaterReflection read those. The object
    /// generators also need sceneController.TmPlayer.yacht, so the player must already be
    /// initialised.
    /// </summary>
    public void Generate(int stageCode)
    {
        this.stageCode = stageCode;

        TreasureMapData tmd = GameMgr.Instance.Database.FindData<TreasureMapData>(stageCode);

        int stageNo = tmd.GetAttribute(TreasureMapData.eShort.ResourceNumber);
        int subNo = tmd.GetAttribute(TreasureMapData.eShort.SubResourceNumber);

        string effFileName = tmd.GetAttribute(TreasureMapData.eStr.Eff_Env);
        string effAddress = tmd.GetAttribute(TreasureMapData.eStr.Eff_Add);

        // Stage number 7, for example, gives "DA-007".
        string bundleName = string.Format("DA-{0}", stageNo.ToString("D3"));

        GenerateStage(stageNo);
        StageDataInit(stageNo, subNo);
        CreateStageEnv(bundleName, effFileName);  
        CreateStageEffect(bundleName, effAddress);
        GenerateFloatingObject();
        GenerateBoxObject();
        GenerateReefObject();
    }
    
    /// <summary>
    /// Valid only after Generate, since stageInfo is built in StageDataInit.
    /// </summary>
    public int GetStepIndex(float x, float z)
    {
        return stageInfo.GetStepIndex(x, z);
    }
    
    /// <summary>
    /// index must be 0 to MAX_STEP-1.
    /// </summary>
    public Vector3 GetStepPosition(int index)
    {
        return m_stepPosition[index];
    }

    void GenerateStage(int stageNo)
    {
        // With stageNo 7 this tries "DA-007_5", "_4", "_3" and "_1", because i == 1 is skipped.
        // Names that do not load are skipped, and each loaded prefab is placed at the origin with
        // no rotation under this stage.
        for(int i=(maxStageResource-1) ; i>=0; i--)
        {
            if(i == 1) continue;
            string stageName = string.Format("DA-{0}_{1}", stageNo.ToString("D3"), (i+1).ToString());
            GameObject obj = AssetBundleMgr.LoadResource(stageName) as GameObject;
            if(obj == null) continue;
            GameObject stageSea = Instantiate(obj) as GameObject;
            stageSea.transform.parent = this.transform;
            stageSea.transform.position = new Vector3(0, 0, 0);
            stageSea.transform.rotation = Quaternion.identity;
        }

        // Runs after the prefabs are instantiated, so the tag lookups can see objects they added.
        StageObjectInit();
    }

    void GenerateFloatingObject()
    {
        LoadAllDataScript db = GameMgr.Instance.Database;
        // Fetched once and passed down, so all 20 picks reuse the same list of this stage's
        // position rows.
        int[] treasureCodeList = db.GetCodeArray<TreasurePositionData>(
                (int)ClientTable.eTableID.Client_TreasurePosition, obj => {
                            
             return obj.GetAttribute(TreasurePositionData.eInt.StageCode) == stageCode;
        });

        for (int i = 0; i < MAX_FLOATINGOBJ; i++)
        {
            string objName = string.Format(FLOATING_OBJ_NAME_FORMAT, i.ToString());
            int tableIndex;

            // Slots before i are already filled, so their rows are excluded from this pick and no
            // two pickups share a row.
            GameObject obj = GenerateBaseTreasureObject(out tableIndex, treasureCodeList, objName);

            // The slot number i is the id handed back to the enter callback, so
            // OnEnterFloatingObject can index this array with it.
            floatingObjectArray[i] = FloatingObject.Create(obj, i, tableIndex, sceneController.TmPlayer.yacht.transform, 
				delegate(int id) {
					OnEnterFloatingObject(id);
				});
        }
    }

    void GenerateBoxObject()
    {
        LoadAllDataScript db = GameMgr.Instance.Database;
        int[] treasureCodeList = db.GetCodeArray<TreasurePositionData>(
                (int)ClientTable.eTableID.Client_TreasurePosition, obj => {
                            
                    return obj.GetAttribute(TreasurePositionData.eInt.StageCode) == stageCode;
        });

        for (int i = 0; i < MAX_TREASURE_BOX; i++)
        {
            string objName = string.Format(BOX_OBJ_NAME_FORMAT, i.ToString());
            int tableIndex;

            GameObject obj = GenerateBaseTreasureObject(out tableIndex, treasureCodeList, objName);

            treasureBoxObjectArray[i] = TreasureBoxObject.Create(obj, i, tableIndex, sceneController.TmPlayer.yacht.transform, 
				delegate(int id) {
					OnEnterTreasureBoxObject(id);
				});

            //맵 인디케이터에 등록
            _mapIndicate.AddIndicate(i, MapIndicate.type.TREASUREBOX, obj.transform.position);
        }
    }
    
    void RegenerateFloatingObject(int index)
    {
        string objName = string.Format(FLOATING_OBJ_NAME_FORMAT, index.ToString());
        int tableIndex;

        // Passing null makes the helper refetch the stage's row list. The old object is still in
        // the slot during the pick, so its row is excluded and the pickup reappears somewhere
        // else. Only then is the old object destroyed.
        GameObject obj = GenerateBaseTreasureObject(out tableIndex, null, objName);
        DestroyImmediate(floatingObjectArray[index].gameObject);
        
        floatingObjectArray[index] = FloatingObject.Create(obj, index, tableIndex, sceneController.TmPlayer.yacht.transform,
			delegate(int id) {
				OnEnterFloatingObject(id);
			});

    }
    
    void RegenerateBoxObject(int index)
    {
        string objName = string.Format(BOX_OBJ_NAME_FORMAT, index.ToString());
        int tableIndex;

		GameObject obj = GenerateBaseTreasureObject(out tableIndex, null, objName);
		DestroyImmediate(treasureBoxObjectArray[index].gameObject);
		
		treasureBoxObjectArray[index] = TreasureBoxObject.Create(obj, index, tableIndex, sceneController.TmPlayer.yacht.transform,
			delegate(int id) {
				OnEnterTreasureBoxObject(id);
			});
    }

    /// <summary>
    /// Returns an empty object under this stage, placed at a randomly chosen free row. rTableIndex
    /// is the position in treasureCodeList, not the row code, and it is what the overlap checks
    /// compare. Table coordinates are scaled by 0.01, so PosX 12345 becomes 123.45.
    /// </summary>
    GameObject GenerateBaseTreasureObject(out int rTableIndex, int[] treasureCodeList, string name)
    {
        LoadAllDataScript db = GameMgr.Instance.Database;
        if (treasureCodeList == null)
        {
            treasureCodeList = db.GetCodeArray<TreasurePositionData>(
                (int)ClientTable.eTableID.Client_TreasurePosition, obj => {

                    return obj.GetAttribute(TreasurePositionData.eInt.StageCode) == stageCode;
                });
        }

        rTableIndex = GetRandomPosTableIndex(treasureCodeList);
        TreasurePositionData posData = db.FindData<TreasurePositionData>(treasureCodeList[rTableIndex]);
        if (posData == null)
        {
            Myutility.Log("해당 TreasurePositionData가 없음");
        }

        GameObject obj = new GameObject(name);
        obj.transform.parent = this.transform;

        Vector3 vPos = new Vector3(
            posData.GetAttribute(TreasurePositionData.eInt.PosX),
            posData.GetAttribute(TreasurePositionData.eInt.PosY),
            posData.GetAttribute(TreasurePositionData.eInt.PosZ));
        obj.transform.position = vPos * 0.01f;

        return obj;
    }

    /// <summary>
    /// Places one object per reef row of this stage. Rows that cannot be found are skipped, while
    /// the name index i still counts them.
    /// </summary>
    void GenerateReefObject()
    {
        LoadAllDataScript db = GameMgr.Instance.Database;
        int[] reefCodeList = db.GetCodeArray<ReefObjectData>(
                (int)ClientTable.eTableID.Client_ReefObject, obj =>
                {
                    return obj.GetAttribute(ReefObjectData.eInt.StageCode) == stageCode;
                });

        for (int i = 0; i < reefCodeList.Length; i++)
        {
            ReefObjectData reefData = db.FindData<ReefObjectData>(reefCodeList[i]);
            if(reefData == null)
            {
                continue;
            }

            GameObject obj = new GameObject(string.Format("ReefObj_{0}", i.ToString()));
            obj.transform.parent = this.transform;

            Vector3 vPos = new Vector3((float)reefData.GetAttribute(ReefObjectData.eInt.posX),
                (float)reefData.GetAttribute(ReefObjectData.eInt.posY),
                (float)reefData.GetAttribute(ReefObjectData.eInt.posZ));

            Vector3 vRot = new Vector3((float)reefData.GetAttribute(ReefObjectData.eInt.rotX),
                (float)reefData.GetAttribute(ReefObjectData.eInt.rotY),
                (float)reefData.GetAttribute(ReefObjectData.eInt.rotZ));

            Vector3 vScale = new Vector3((float)reefData.GetAttribute(ReefObjectData.eInt.scaleX),
                (float)reefData.GetAttribute(ReefObjectData.eInt.scaleY),
                (float)reefData.GetAttribute(ReefObjectData.eInt.scaleZ));

            // Position, Euler angles and scale are all stored ×100 in the table, e.g. a scale
            // value of 150 becomes 1.5.
            obj.transform.position = vPos * 0.01f;
            obj.transform.eulerAngles = vRot * 0.01f;
            obj.transform.localScale = vScale * 0.01f;

            // The created reef is not kept; only its enter callback, which reports a reef
            // collision, matters afterwards.
            ReefObject.Create(obj, i, reefData.GetAttribute(ReefObjectData.eInt.ObjNumber), sceneController.TmPlayer.yacht.transform,
				delegate(int id) {
					OnEnterReefObject(id);
				});
        }
    }

    /// <summary>
    /// Works in two passes. The first counts rows not held by any pickup or box, then a uniform
    /// pick k in [0, count) is walked to the k-th free row. Example: 5 rows with rows 1 and 3 taken
    /// leaves free rows {0, 2, 4}, so count is 3, and a pick of 2 returns 4. If every row is taken,
    /// the second loop finds nothing and 0 is returned.
    /// </summary>
    int GetRandomPosTableIndex(int[] treasureCodeList)
    {
        int count = 0;
        for (int i = 0; i < treasureCodeList.Length; i++)
        {
            if (!IsEquialsFloatingTableIndex(i) &&
                !IsEquialsTreasureBoxTableIndex(i))
            {
                count++;
            }
        }

        int randomPick = UnityEngine.Random.Range(0, count);
        for (int i = 0; i < treasureCodeList.Length; i++)
        {
            if (!IsEquialsFloatingTableIndex(i) && 
                !IsEquialsTreasureBoxTableIndex(i))
            {
                if(randomPick == 0)
                {
                    return i;
                }
                randomPick--;
            }
        }

        return 0;
    }

    /// <summary>
    /// Linear scan of all slots, skipping empty ones; it compares positions in the row list, not
    /// row codes.
    /// </summary>
    bool IsEquialsFloatingTableIndex(int targetIndex)
    {
        for (int i = 0; i < floatingObjectArray.Length; i++)
        {
            if (floatingObjectArray[i] == null)
            {
                continue;
            }

            if (floatingObjectArray[i].TableIndex == targetIndex)
            {
                return true;
            }
        }

        return false;
    }

    bool IsEquialsTreasureBoxTableIndex(int targetIndex)
    {
        for (int i = 0; i < treasureBoxObjectArray.Length; i++)
        {
            if (treasureBoxObjectArray[i] == null)
            {
                continue;
            }

            if (treasureBoxObjectArray[i].TableIndex == targetIndex)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the tagged sea, under-sea, camera-animation, start-point and step-info objects. It
    /// then leaves the sea visible and the under-sea hidden.
    /// </summary>
    void StageObjectInit()
    {
        stageSeaObject = GameObject.FindGameObjectWithTag("Stage");
        underSeaObject = GameObject.FindGameObjectWithTag("UnderSea");
        stageCamera_T = GameObject.FindGameObjectWithTag("CameraAni_T").transform;
        startPoint = GameObject.FindGameObjectWithTag("StartPoint").transform;
        ChangeStartPoint();
        
        GameObject stepInfo = GameObject.FindGameObjectWithTag("StepInfo");
        InitStepPosition(stepInfo);

        underSeaObject.SetActive(false);
        stageSeaObject.SetActive(true);

        // Set here, part-way through Generate; because Generate runs synchronously, the remaining
        // steps finish before it returns.
        isGenerate = true;
    }

    void ChangeStartPoint()
    {
        startPoint.localPosition = new Vector3(START_POS[sceneController.StartPointTypeIndex].x, START_POS[sceneController.StartPointTypeIndex].y, START_POS[sceneController.StartPointTypeIndex].z);
        startPoint.localRotation = Quaternion.Euler(START_ROT[sceneController.StartPointTypeIndex].x, START_ROT[sceneController.StartPointTypeIndex].y, START_ROT[sceneController.StartPointTypeIndex].z);
    }

    /// <summary>
    /// The effect is parented to the scene camera so it moves with the view; a prefab that fails to
    /// load adds no effect.
    /// </summary>
    void CreateStageEffect(string bundleName, string effName)
    {
        // 효과 생성
        GameObject obj = AssetBundleMgr.LoadResource(bundleName, effName) as GameObject;

        if (obj != null)
        {
            GameObject eff = Instantiate(obj) as GameObject;
            Myutility.SetTransformByParent(eff.transform, sceneController.cameraObject.transform, false);
        }
    }

    /// <summary>
    /// The instantiated environment is parented to this stage and bound to the scene camera, then
    /// kept in _envSea for the EnvSea getter.
    /// </summary>
    void CreateStageEnv(string bundleName, string envName)
    {
        // Map EnvironmentSetting Sea 부모 
        GameObject obj = AssetBundleMgr.LoadResource(bundleName, envName) as GameObject;

        GameObject env = Instantiate(obj) as GameObject;
        env.transform.parent = this.transform;

        EnvironmentRenderSetting envSea = env.GetComponent<EnvironmentRenderSetting>();

        // Map EnvironmentSetting UnderSea 부모 
        EnvironmentRenderSetting envUnderSea = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(underSeaObject, "EnvironmentRenderSetting");
        if (envUnderSea == null)
        {
            envUnderSea = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(underSeaObject, "EnvironmentRenderSetting");
        }
        envSea._cam = sceneController.cameraObject.camera;
        envSea.SetEnvirentRenderSetting();

        // 참조할 수 있게 필드에 간직해둔다.
        this._envSea = envSea;
        // Runs last because it needs stageSeaObject from StageObjectInit.
        SetWaterReflection();
    }

    /// <summary>
    /// The hidden "Coordinate" object's "Plane" child defines the stage area. Its world x/z
    /// position is the origin and lossyScale × 10 is its width and depth, so a scale of 5 gives 50.
    /// </summary>
    void StageDataInit(int stageNo, int subNo)
    {
        GameObject obj = Myutility.FindChildrenByPath<Transform>(stageSeaObject, "Coordinate").gameObject;
        obj.SetActive(false);

        Transform temp = Myutility.FindChildrenByPath<Transform>(obj, "Plane");
        
        stageInfo = new StageInfo(stageNo, subNo, temp.position.x, temp.position.z, temp.lossyScale.x * 10, temp.lossyScale.z * 10);
    }

    void InitStepPosition(GameObject g)
    {
        for (int i = 0; i < MAX_STEP; i++)
        {
            Transform temp = Myutility.FindChildrenByPath<Transform>(g, i.ToString());
            m_stepPosition[i] = temp.position;
        }
    }

    void SetWaterReflection()
    {
        Water water = Myutility.FindChildrenByPath<Water>(stageSeaObject, WaterName);
        // Reflections render only the Fish and YachtPlayer layers, and refraction renders no
        // layers.
        water.m_ReflectLayers = (1 << LayerMask.NameToLayer("Fish") | 1 << LayerMask.NameToLayer("YachtPlayer"));
        water.m_RefractLayers = 0; 
    }

    /// <summary>
    /// Only deactivates the box; it stays in its slot, so its row stays excluded and
    /// GetEnterTreasureBoxIndex skips it.
    /// </summary>
    public void HideTreasureBox(int index)
    {
        treasureBoxObjectArray[index].SetActive(false);
    }

	private void OnEnterFloatingObject(int id)
	{
        SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.RACING_ITEMGET_1), gameObject.GetInstanceID());

        // A uniform roll of 0 to 9 gives a treasure for 0–2 (3 in 10) and a repair item for 3–9 (7
        // in 10). The pickup is then respawned in the same slot.
        int group = UnityEngine.Random.Range(0, MAX_TREASURE_BOX);
        if (group < 3)
        {
            sceneController.GetTreasureObject(id);
        }
        else
        {
            sceneController.GetRepairObject(id);
		}
		RegenerateFloatingObject(id);
	}

	private void OnEnterTreasureBoxObject(int id)
	{
		Myutility.Log("보물 상자 충돌 : " + id + " / " + GetEnterTreasureBoxIndex());
	}
	
	private void OnEnterReefObject(int id)
	{
        sceneController.CollideReef();
	}

	/// <summary>
	/// Returns the first active box whose IsEnterPlayer is true, or -1 if there is none; inactive
	/// and empty slots are skipped.
	/// </summary>
	public int GetEnterTreasureBoxIndex()
	{
		for (int i = 0; i < treasureBoxObjectArray.Length; i++)
		{
			if (treasureBoxObjectArray[i] == null)
			{
				continue;
			}

			if (!treasureBoxObjectArray[i].gameObject.activeSelf)
			{
				continue;
			}

			TreasureBoxObject treasureBoxObject = treasureBoxObjectArray[i].GetComponent<TreasureBoxObject>();
			if (treasureBoxObject != null && treasureBoxObject.IsEnterPlayer)
			{
				return i;
			}
		}

		return -1;
	}
}
