/*
 * Runs a Unity fishing scene as a state machine. Start waits for event, jackpot, rank or
 * championship requests and loads the stage prefabs. Init and WaitResourceLoad then set up the
 * yacht, avatar and camera before UpdateRoutine starts. UpdateRoutine keeps running the coroutine
 * named "State_" plus FishingState; each state coroutine prepares its phase and loops until
 * another caller changes FishingState. SetCastingInfo spends stamina and bait, picks a fish and
 * grade from per-step tables, then enters Casting; Win and Lose settle score, rewards and server
 * records. ReleaseScene tears down the UI, stage and bundles, then reports completion to the scene
 * loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishingSceneController : MonoBehaviour, IF_SceneRelease
{
   /// <summary>
   /// Number of stage prefab parts StageLoad instantiates for one stage, loaded from part 5 down to
   /// part 1.
   /// </summary>
   private int maxStageResource = 5;



   /// <summary>
   /// Compared against GetStageType, which reads the map's Type attribute. SetFishPosition uses it
   /// to choose the river or the sea depth.
   /// </summary>
   private const int TYPE_RIVER = 1;
   private const int TYPE_SEA = 2;
   /// <summary>
   /// SetFishPosition adds BASIC_DEPTH to the river or sea depth, so a river fish starts at y = -7
   /// and a sea fish at y = -15.
   /// </summary>
   private const float RIVER_DEPTH = -2f;
   private const float SEA_DEPTH = -10f;
   private const float BASIC_DEPTH = -5f;


   /// <summary>
   /// Cached singleton. OnDestroy and the private Destroy clear it, so the next Instance access
   /// searches the scene again.
   /// </summary>
   private static FishingSceneController instance;
   public bool testMode = false;

   private GameMgr gm;



   /// <summary>
   /// Assigned from GameMgr.Instance.Player in Init and read for marble passive values such as
   /// luck, EXP rate, boss and raid chance. Nothing that reads it may run before Init.
   /// </summary>
   private ISkillSystem _marbleSkillMgr;

   #region Member Variables



   [SerializeField]
   private int m_stageCode = 0;

   [SerializeField]
   private DefineEnum.eGameMode m_gameMode;


   Animation m_introAni = null;
   [SerializeField]
   private SYSMgr_FishTypeZone m_fishingTypeZoneController = null;

   public GameObject Player = null;
   public GameObject fish;
   public GameObject bait;
   public GameObject yacht;
 
   public Camera[] cameras;

   private GameObject stage = null;
   private GameObject underSea = null;

   public Transform fish_parent;



   public DrawCurvLine rodLine;

   /// <summary>
   /// Filled lazily from GameMgr.Instance.WhiteBlur on the first win, then reused by later wins.
   /// </summary>
   private GameObject m_blurEffect_plane = null;          // blur 효과...효과가 거의 2~3개 가까이 붙기때문에 인스턴스객체사용 x....

   private PlayerAvataController m_player;
   private FishScript m_fishObjectData;           //물고기
   private CsRunFishMovements m_fishMovement;
   private Bait m_bait;
   private YachtControlScript m_yacht;
   private StageInfo m_stageInfo;


   /// <summary>
   /// Set true when DrivingMode starts and false when CastingMode starts.
   /// ChangeCameraTargetPlayerFromQuestNpc uses it to choose between the yacht camera and the
   /// player camera.
   /// </summary>
   private bool m_isDriving = false;

   /// <summary>
   /// fishingPoint is the anchor the player stands on while fishing; seatPoint is the per-character
   /// seat on the boat. Both are found in WaitResourceLoad.
   /// </summary>
   private Transform fishingPoint;
   private Transform startPoint;
   private Transform seatPoint;

   private Transform stageCamera_T;

   [SerializeField]
   private CleanPointGnerator m_cleanPointGenerator;

   /// <summary>
   /// Four localized failure texts indexed by (int)eFishingFail: TENTIONOVER 0, LONGDIST 1, HOOK 2,
   /// TIMEOVER 3. State_Lose sends GIVEUP (4) to RunFish_GiveUp instead of the fail popup, so index
   /// 4 is not read.
   /// </summary>
   private string[] m_txt;

   [SerializeField]
   private eFishingState fishingState = eFishingState.Start;

   /// <summary>
   /// Map's fever fish code, set by SetFeverFishCode after loading and again when raid fish data is
   /// set up.
   /// </summary>
   public int m_feverFishCode = 0;

   /// <summary>
   /// Set by RegistQuestEvent. The next DrivingMode or CastingMode entry plays the mission success
   /// talk once, then clears it.
   /// </summary>
   private bool m_questEvent = false;
   /// <summary>
   /// Set by VSModeGameEnd. While true, every CastingMode entry shows the VS result instead of the
   /// casting UI.
   /// </summary>
   private bool m_vsModeResult = false;

   public GameObject m_raidStage = null;
   private AudioSource m_loopSound = null;
   public eBattleType m_battleType;

   public GameObject _sparkEffect;

   /// <summary>
   /// Written by the FishingState setter only on a real change. State_CastingMode uses it to tell a
   /// return from the fishing arena apart from a start out of DrivingMode.
   /// </summary>
   private eFishingState previouseState;
   /// <summary>
   /// Bait position when it reaches the surface. State_Win moves the fish here if the main stage is
   /// hidden.
   /// </summary>
   private Vector3 currPos;
   /// <summary>
   /// Yacht pose on the main stage, stored by RunFish_SaveYachtpos before the yacht is moved to the
   /// arena anchor and restored by RunFish_ReturnMap.
   /// </summary>
   private Vector3 m_vSaveYachtPos;
   private Vector3 m_vSaveYachtRot;

   /// <summary>
   /// Toggled by EnterFishTypeZone. State_Casting reports a mission code when a cast begins inside
   /// a fish type zone.
   /// </summary>
   private bool m_bTypeZoneEnter = false;

   /// <summary>
   /// Editor overrides: SetFishData applies the fish code, grade and HP flags, and OnGUI edits the
   /// values while in CastingMode.
   /// </summary>
   public bool m_EditorMode = false;
   public bool m_isEditorFishCode = false;
   public bool m_isEditGrade = false;
   public bool m_isEditHP = false;
   public bool m_TestScene = false;
   public int m_edit_fishCode = 0;
   public int m_edit_fishHP = 0;
   public int m_edit_fishGrade = 5;
   private string m_edit_PattenCodeNumber = "6";

   /// <summary>
   /// Probabilities are set in Init. GetResultItemRoutine draws the reward items with the caught
   /// fish's level.
   /// </summary>
   private ResultItemSelector resultItemSelector = new ResultItemSelector();
   /// <summary>
   /// Reset in Init and again in GoLounge.
   /// </summary>
   public UsingItemState usingItemState = new UsingItemState();
   /// <summary>
   /// In State_Win the catch motion starts bt seconds before the first blur clip ends, and the blur
   /// is hidden bt seconds later.
   /// </summary>
   public float bt = 0.2f;

   #endregion


   #region RunFishMode
   //--------------------//

   private GameObject o_RunFishStage = null;  //번들
   /// <summary>
   /// Arena anchor: during a fight the yacht is placed at its position and rotation.
   /// </summary>
   private Transform t_RunFishPos = null;
   public GameObject ui_Note = null;
   public GameObject o_NoteMgr = null;
   /// <summary>
   /// Taken from o_NoteMgr in ScriptInit and initialized there. Every fight, retry and scoring call
   /// goes through it.
   /// </summary>
   private CsNoteManager cs_NoteMgr = null;
   //--------------------//
   #endregion END



   #region Member Method


   #region 초기화/해제

   void IF_SceneRelease.SceneRelease()
   { 
      // Scene release callback registered through GameMgr.SetCurrentSceneRelease at the end of
      // WaitResourceLoad.
      ReleaseScene();
   }

   /// <summary>
   /// Lazy lookup: the cached instance first, then any controller in the scene, and only if none
   /// exists a new GameObject named "SceneController" with a fresh controller.
   /// </summary>
   public static FishingSceneController Instance
   {
      get
      {
         if (instance == null)
         {
            instance = FindObjectOfType(typeof(FishingSceneController)) as FishingSceneController;

            if (instance == null)
            {
               instance = new GameObject("SceneController").AddComponent<FishingSceneController>();
            }
         }

         return instance;
      }
   } // Instance

   /// <summary>
   /// Clears the static cache so a destroyed controller is not returned after a scene change.
   /// </summary>
   public void OnDestroy()
   {
      instance = null;
   } // OnDestroy

   /// <summary>
   /// Unity runs Start as a coroutine. The order matters: StageLoad finds underSea and builds
   /// m_stageInfo before Init, ScriptInit needs underSea, and UISetup needs m_player from
   /// ScriptInit.
   /// </summary>
   private IEnumerator Start()
   {
      {
         ui_Note.SetActive(false);

         gm = GameMgr.Instance;

         // Both event requests start together; the loop below polls them each frame and stops
         // checking at the first one not yet done.
         List<RequestAsyncTask> taskList = new List<RequestAsyncTask>();
         taskList.Add(RequestAsyncTask.Task(gm.GameEvent.RequestEventList(), this));
         taskList.Add(RequestAsyncTask.Task(gm.GameEvent.RequestEventProgress(), this));

         bool result = false;
         while (!result)
         {
            result = true;
            for (int i = 0, imax = taskList.Count; i < imax; i++)
            {
               if (!taskList[i].isDone)
               {
                  result = false;
                  break;
               }
            }

            if (!result)
               yield return null;
         }
         taskList.Clear();

         // Clears the chosen bait, so outside the tutorial CheckBait refuses to cast until a bait
         // is picked in this scene.
         GameMgr.Instance.Player._setBaitCode = 0;

         m_stageCode = GameMgr.Instance.StageCode;
         m_gameMode = GameMgr.Instance.GameMode;

         MapData mapData = GameMgr.Instance.Database.FindData<MapData>(m_stageCode);
         int stageSceneIndex = mapData.GetAttribute(MapData.eShort.SceneIndex);

         // Fish rank data for this stage is loaded before the stage prefabs.
         yield return StartCoroutine(GameMgr.Instance.FishBook.InitMyFishRankInStage(StageCode));


         // The stage sub-index is handed to jackpot and rank in single mode. GoLounge sets both
         // back to 0.
         int stageIndex = Myutility.GetSubCodeIndexByCode(m_stageCode);
         if (m_gameMode == DefineEnum.eGameMode.SINGLE)
         {
            GameMgr.Instance.Jackpot.SetStageIndex(stageIndex);
            // The request is disposed by the using block. Loading goes on whatever code the
            // request returns.
            using (RequestAsync reqAsync = GameMgr.Instance.Jackpot.RequestSavingTotalMoneyInStage(stageIndex))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }

            GameMgr.Instance.Rank.SetStageIndex(stageIndex);
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestStageRank(stageIndex))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }
         }
         else if(m_gameMode == DefineEnum.eGameMode.CHAMPIONSHIP)
         {
            // Championship mode fetches the best record for the entered match and the player's own
            // record instead of jackpot and rank.
            using (RequestAsync reqAsync = GameMgr.Instance.Championship.RequestMatchGameBestRecord(GameMgr.Instance.Championship.EnterMatchGameID))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }

            using (RequestAsync reqAsync = GameMgr.Instance.Championship.RequestMatchGameMyRecord())
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }
         }
         
         // StageLoad runs before Init because Init and ScriptInit use objects it finds by tag.
         yield return StartCoroutine(StageLoad(m_stageCode));

         Init();
         UISetup();

      }
   }

   /// <summary>
   /// Hands the yacht, the minimap zone controller, StageInfo and the costume controller to the
   /// battle, minimap, inventory and shop views.
   /// </summary>
   private void UISetup()
   {
      UI2_UIManager uiMgr = UI2_UIManager.Instance;
      uiMgr.GetUIController<UI2_BattleBoatViewController>(UI2_ViewCode.BattleBoat).Set(yacht, this.StageInfo);
      uiMgr.GetUIController(UI2_ViewCode.BattleCasting);
      uiMgr.GetUIController<UI2_BattleMiniMapViewController>(UI2_ViewCode.MINIMAP).Set(m_fishingTypeZoneController, yacht.transform, this.StageInfo);
      uiMgr.GetUIController<UI2_InventoryViewController>(UI2_ViewCode.Inventory).Set(m_player.CharacterCostumController);
      uiMgr.GetUIController<UI2_ShopViewController>(UI2_ViewCode.Shop_Gear).Set(m_player.CharacterCostumController);
      uiMgr.GetUIController<UI2_ShopViewController>(UI2_ViewCode.Shop_Cloth).Set(m_player.CharacterCostumController);
   }
   /// <summary>
   /// Mirrors UISetup for the views given data there. ReleaseData calls it after its first delay.
   /// </summary>
   private void UIRelease()
   {
      UI2_UIManager uiMgr = UI2_UIManager.Instance;
      uiMgr.GetUIController<UI2_BattleBoatViewController>(UI2_ViewCode.BattleBoat).Release();
      uiMgr.GetUIController<UI2_BattleMiniMapViewController>(UI2_ViewCode.MINIMAP).Release();
      uiMgr.GetUIController<UI2_InventoryViewController>(UI2_ViewCode.Inventory).Release();
      uiMgr.GetUIController<UI2_ShopViewController>(UI2_ViewCode.Shop_Gear).Release();
      uiMgr.GetUIController<UI2_ShopViewController>(UI2_ViewCode.Shop_Cloth).Release();
   }

   /// <summary>
   /// Polls every frame while the player is in a match game. It exits when the match ends or the
   /// joined match becomes null, then pauses the game behind a popup whose confirm resumes time and
   /// goes to the lounge.
   /// </summary>
   private IEnumerator ChampionShipEndCheck()
   {
      SYSMgr_ChampionShip championshipMgr = GameMgr.Instance.Championship;

      while(championshipMgr.CurrentJoinMatchGame != null)
      {
         System.TimeSpan remain = championshipMgr.CurrentJoinMatchGame.EndTime - Define.GetCurrentTime().ToLocalTime();
         // One second of grace: with EndTime 12:00:00, at 12:00:00.5 remainSec is 0.5 and polling
         // continues; at 12:00:01.2 it is -0.2 and the loop exits.
         double remainSec = remain.TotalSeconds + 1.0;
         if (remainSec < 0.0)
         {
            break;
         }

         yield return null;
      }

      // timeScale 0 freezes scaled time while the popup is open; the popup callback restores 1
      // before leaving.
      Time.timeScale = 0;
      UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1050),
         () =>
         {
            Time.timeScale = 1;
            GoLounge();
         }, false);
      
   }

   /// <summary>
   /// Instantiates stage parts named "DA-" + three-digit stage index + "_" + part number, from part
   /// maxStageResource down to 1. Stage index 3 gives "DA-003_5" through "DA-003_1". Each part is
   /// parented to this controller at the origin.
   /// </summary>
   private IEnumerator StageLoad(int stageCode)
   {

      int i = maxStageResource - 1;
      int imin = 0;
      while(i >= imin)
      {
         int index = Myutility.GetSubCodeIndexByCode(stageCode);
         // Part numbers are i + 1, so the loop over i = 4..0 loads parts 5..1.
         string resourceName = string.Format("DA-{0}_{1}", index.ToString("D3"), (i + 1).ToString());
         GameObject resource = AssetBundleMgr.LoadResource(resourceName) as GameObject;
         GameObject g = Instantiate(resource) as GameObject;
         g.transform.parent = this.transform;
         g.transform.position = new Vector3(0, 0, 0);
         g.transform.rotation = Quaternion.identity;

         i--;
      }
      
      StageObjectInit();
      StageDataInit();


      // Moves the fishing arena far from the main stage so the two never overlap while one is
      // shown.
      o_RunFishStage.transform.position = new Vector3(3000, 0, 3000);

      // The intro clip can sit on the camera anchor or on its parent; the anchor is checked first.
      if (stageCamera_T.gameObject.animation != null)
      {
         m_introAni = stageCamera_T.gameObject.animation;
      }
      else if (stageCamera_T.parent.gameObject.animation != null)
      {
         m_introAni = stageCamera_T.parent.gameObject.animation;
      }

      // The intro clip only plays when StageIntroCameraMove starts it.
      m_introAni.playAutomatically = false;

      // No yield comes before this point, so the whole load runs in the frame the coroutine is
      // started.
      yield break;
   }

   /// <summary>
   /// Loads the raid stage once and reuses it afterwards. The raid part number is 0, e.g. index 12
   /// gives "DA-012_0". It then switches the camera and fish movement to the raid stage and hides
   /// the normal under-sea.
   /// </summary>
   private IEnumerator RaidStageLoad( int stageIndex)
   {
      if (m_raidStage == null)
      {
         string resourceName = string.Format("DA-{0}_{1}", stageIndex.ToString("D3"), 0.ToString());
         GameObject resource = AssetBundleMgr.LoadResource(resourceName) as GameObject;
         GameObject g = Instantiate(resource) as GameObject;
         g.transform.parent = this.transform;
         g.transform.position = new Vector3(0, 0, 0);
         g.transform.rotation = Quaternion.identity;
         m_raidStage = g;
      }
      m_raidStage.SetActive(true);

      EnvironmentRenderSetting env = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(m_raidStage, "EnvironmentRenderSetting");
      // Same placement as RunFish_SetUnderSea: 3.5 units ahead of the yacht, just under the water
      // at y = -0.1.
      Vector3 pos = m_yacht.transform.position + m_yacht.transform.forward * 3.5f;
      pos.y = -0.1f;
      m_raidStage.transform.position = pos;



      cameras[0].GetComponent<ThirdPersonCamera_Sea>().ChangeSetting(1, m_raidStage, env);
      m_fishMovement.UnderSea = m_raidStage.transform;
      underSea.SetActive(false);

      yield break;
   }

   /// <summary>
   /// Removes the clean shop map marker, destroys the stage and under-sea objects, then unloads the
   /// stage bundle named "DA-" + three-digit index.
   /// </summary>
   private void ReleaseStage(int stageCode)
   {
      GameMgr.Instance.MapIndicate.RemoveIndicate(GameMgr.eFieldType.WATER, MapIndicate.type.CLEANSHOP);


      Destroy(stage);
      stage = null;
      Destroy(underSea);
      underSea = null;


      int index = Myutility.GetSubCodeIndexByCode(stageCode);
      // All parts "DA-xxx_n" are loaded through AssetBundleMgr, and only the bundle name "DA-xxx"
      // is passed to the unload call.
      string bundleName = string.Format("DA-{0}", index.ToString("D3"));
      AssetBundleMgr.UnLoadAssetBundle(bundleName);
   }

   /// <summary>
   /// Unloads the model bundle "CA-" + three-digit Obj_Firtst for every normal and boss fish of the
   /// stage.
   /// </summary>
   private void ReleaseFish()
   {
      LoadAllDataScript loadData = GameMgr.Instance.Database;
      FishBaseData fishData;
      for (int i = 0, imax = m_fishCodeList.GetLength(0); i < imax; i++)
      {
         for (int j = 0, jmax = m_fishCodeList.GetLength(1); j < jmax; j++)
         {
            if (m_fishCodeList[i, j] == null)
               continue;

            fishData = m_fishCodeList[i, j];
            string bundleName = string.Format("CA-{0}", fishData.GetAttribute(FishBaseData.eShort.Obj_Firtst).ToString("D3"));
            AssetBundleMgr.UnLoadAssetBundle(bundleName);
         }
      }


      for (int i = 0, imax = m_bossFishCode.Length; i < imax; i++)
      {
         if (m_bossFishCode[i] == null)
            continue;

         fishData = m_bossFishCode[i];
         string bundleName = string.Format("CA-{0}", fishData.GetAttribute(FishBaseData.eShort.Obj_Firtst).ToString("D3"));
         AssetBundleMgr.UnLoadAssetBundle(bundleName);
      }

      // Only the normal fish table is dropped here; boss entries stay in m_bossFishCode.
      m_fishCodeList = null;

   }

   #endregion



   public StageInfo StageInfo { get { return m_stageInfo; } }
   public int StageCode { get { return m_stageCode; } }


   /// <summary>
   /// The setter ignores a write of the current value, so previouseState keeps the last real
   /// transition. UpdateRoutine notices the change when the running State_ coroutine sees it and
   /// returns.
   /// </summary>
   public eFishingState FishingState
   {
      get
      {
         return fishingState;
      }
      set
      {
         // Setting the same state again does nothing here, so it cannot restart the current state
         // coroutine.
         if (fishingState != value)
         {
            previouseState = fishingState;
            fishingState = value;
         }
      }
   }

   public CsNoteManager Cs_NoteMgr
   {
      get { return cs_NoteMgr; }
       set { cs_NoteMgr = value; }
   }

   [SerializeField]
   private bool m_autoFishing = false;

   public bool AutoFishing
   {
      get { return m_autoFishing; }
      set { m_autoFishing = value; }
   }

   /// <summary>
   /// Caches the skill source and texts, reads today's fish, wires components in ScriptInit, builds
   /// the per-step fish tables and reward probabilities, then starts WaitResourceLoad.
   /// </summary>
   private void Init()
   {
      _marbleSkillMgr = GameMgr.Instance.Player;
      usingItemState.Reset();

      m_txt = new string[4];
      m_txt[0] = SYSMgr_Localize.GetText(1386);
      m_txt[1] = SYSMgr_Localize.GetText(1042);
      m_txt[2] = SYSMgr_Localize.GetText(1500);
      m_txt[3] = SYSMgr_Localize.GetText(1302);

      m_bTypeZoneEnter = false;

      m_questEvent = false;


      // Today's fish row is keyed by the current local day of the month through ConvertCodeToInt,
      // so the choice changes each day.
      TodayFishData todayFish_data = GameMgr.Instance.Database.FindData<TodayFishData>(Myutility.ConvertCodeToInt(234, Define.GetCurrentTime().ToLocalTime().Day));

      int index = Myutility.GetSubCodeIndexByCode( m_stageCode );
      // The enum offset 1 + (index - 1) equals the stage sub-index: stage 1 reads column 1, stage
      // 4 reads column 4.
      m_todayFishCode = todayFish_data.GetAttribute((TodayFishData.eInt)(1+(index - 1)));


      ui_Note.SetActive(false);


      ScriptInit();

      SetFishCodeList(m_stageCode);


      // Two weights when the treasure map patch flag is off, six when it is on. ResultItemSelector
      // decides how the weights map to items.
      List<int> probablityList = new List<int>();
      if (!GameMgr.PATCH_TREASURE_MAP)
      {
         probablityList.Add(300);
         probablityList.Add(650);
      }
      else
      {
         probablityList.Add(0);
         probablityList.Add(425);
         probablityList.Add(0);
         probablityList.Add(425);
         probablityList.Add(0);
         probablityList.Add(150);
      }

      // Reward probability setup is the same for every stage; only the first list depends on the
      // patch flag.
      resultItemSelector.SetProbablity(probablityList, new int[] { 500, 500, 0, 0, 0, 0 });

      // Runs on its own coroutine; Start does not wait for it, so UISetup runs before the yacht
      // and avatar are generated.
      StartCoroutine(WaitResourceLoad());
   }

   /// <summary>
   /// 
   /// </summary>
   /// <param name="stageCode"></param>
   private void SetFishCodeList(int stageCode)
   {
      // Map attributes eInt 3..7 name the five steps, and each step's eInt 3..12 hold up to ten
      // fish codes. Step 2, slot 4 is read from StepData eInt 7 of the step named by MapData eInt
      // 5.
      LoadAllDataScript loadData = GameMgr.Instance.Database;

      MapData mapData = loadData.FindData<MapData>(stageCode);
      for (int i = 0, imax = 5; i < imax; i++)
      {
         // Steps are 0-based here; (MapData.eInt)(3 + i) is the step column for step i.
         StepData stepData = loadData.FindData<StepData>(mapData.GetAttribute((MapData.eInt)(3 + i)));
         for (int j = 0, jmax = 10; j < jmax; j++)
         {
            int fishBaseCode = stepData.GetAttribute((StepData.eInt)(3 + j));
            if (fishBaseCode != 0)
            {
               FishBaseData fishData = loadData.FindData<FishBaseData>(fishBaseCode);
               if (fishData.GetAttribute(FishBaseData.eShort.Type) == 1)
               {
                  // A Type 1 fish becomes the step boss, and a later boss in the same step
                  // replaces an earlier one. Its slot in m_fishCodeList is not written, so it
                  // stays null on the fresh array.
                  m_bossFishCode[i] = fishData;
               }
               else
               {
                  m_fishCodeList[i, j] = fishData;
               }

            }
            else
            {
               m_fishCodeList[i, j] = null;
            }
         }
      }
   }

   /// <summary>
   /// Only clears the static cache; the GameObject is left as is.
   /// </summary>
   private void Destroy()
   {
      instance = null;
   }

   /// <summary>
   /// script 참조에 걸리는 리소스들
   /// 참조갯수가 늘어나면 스크립트 나눌예정
   /// 지금은 다 통합.
   /// </summary>
   private void ScriptInit()
   {
      // Resolves components on the assigned scene objects. underSea must already be found, which
      // StageObjectInit does during StageLoad.
      m_player = Player.GetComponent<PlayerAvataController>();

      m_fishObjectData = fish.GetComponent<FishScript>();
      m_fishMovement = fish.GetComponent<CsRunFishMovements>();


      m_yacht = yacht.GetComponent<YachtControlScript>();
      // Yacht TimeSpeed is set to 0.5 before the yacht model is generated in WaitResourceLoad.
      m_yacht.TimeSpeed = 0.5f;

      m_bait = bait.GetComponent<Bait>();


      cs_NoteMgr = o_NoteMgr.GetComponent<CsNoteManager>();
      cs_NoteMgr.Init();

      // Fish movement uses the normal under-sea until a raid stage replaces it.
      m_fishMovement.UnderSea = underSea.transform;

   }

   /***************************************************************************
       Stage Setting
   ***************************************************************************/
   private void StageObjectInit()
   {
      // Finds the loaded stage by tag. NPCs and the clean shop are set up only in single mode.
      // RunFish_SetMode must run before the camera SetSea call and SetWaterReflection, which both
      // use o_RunFishStage.
      stage = GameObject.FindGameObjectWithTag("Stage");
      GameObject go = Myutility.FindChildrenByPath(stage, "*/NPC");
      // In other modes the NPCs get no NpcScript and no clean shop marker is added.
      if (m_gameMode == DefineEnum.eGameMode.SINGLE)
      {
         if (go != null)
         {
            SetNpcComponent(go.transform);
         }


         Transform cleanShopNPC = Myutility.FindChildrenByPath<Transform>(stage, "SHOP NPC");
         if (cleanShopNPC != null)
         {
            // The shop NPC tracks the yacht, and its position is registered as a water-map marker
            // that ReleaseStage removes.
            CSNPCShop cleanShopNPCScript = cleanShopNPC.gameObject.AddComponent<CSNPCShop>();
            cleanShopNPCScript.Target = yacht.transform;
            GameMgr.Instance.MapIndicate.AddIndicate(GameMgr.eFieldType.WATER, MapIndicate.type.CLEANSHOP, cleanShopNPC.transform.position);
         }
      }

      underSea = GameObject.FindGameObjectWithTag("UnderSea");
      stageCamera_T = GameObject.FindGameObjectWithTag("CameraAni_T").transform;
      startPoint = GameObject.FindGameObjectWithTag("StartPoint").transform;

      EnvironmentRenderSetting surfaceEnv = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(stage, "EnvironmentRenderSetting");
      EnvironmentRenderSetting undersealEnv = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(underSea, "EnvironmentRenderSetting");

      if (undersealEnv == null)
      {
         undersealEnv = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(underSea, "EnvironmentRenderSetting");
      }

      // Finds and hides the arena; the camera and water setup below need it.
      RunFish_SetMode();

      cameras[0].GetComponent<ThirdPersonCamera_Sea>().SetSea(o_RunFishStage, surfaceEnv, underSea, undersealEnv);
      SetWaterReflection();
      underSea.SetActive(false);
      stage.SetActive(true);






   }


   private const string WaterName = "Daylight Water";

   /// <summary>
   /// Main-stage and arena water both reflect only the Fish and YachtPlayer layers and do no
   /// refraction. If Fish were layer 8 and YachtPlayer layer 9, the mask would be 256 | 512 = 768.
   /// </summary>
   private void SetWaterReflection()
   {

      Water water_main = Myutility.FindChildrenByPath<Water>(stage, WaterName);
      // Each layer index is turned into a single bit, and the bits are ORed into one mask.
      water_main.m_ReflectLayers =
         (1 << LayerMask.NameToLayer("Fish")) |
         (1 << LayerMask.NameToLayer("YachtPlayer"));
      water_main.m_RefractLayers = 0;

      Water water_subwater = Myutility.FindChildrenByPath<Water>(o_RunFishStage, WaterName);
      water_subwater.m_ReflectLayers =
         (1 << LayerMask.NameToLayer("Fish")) |
         (1 << LayerMask.NameToLayer("YachtPlayer"));
      water_subwater.m_RefractLayers = 0;
   }

   /// <summary>
   /// Loads grade weights, then builds StageInfo from the hidden "Coordinate/Plane" object and
   /// reads the five step anchors.
   /// </summary>
   private void StageDataInit()
   {


      InitGradeRate();

      GameObject map = Myutility.FindChildrenByPath<Transform>(stage, "Coordinate").gameObject;
      map.SetActive(false);
      Transform plane = Myutility.FindChildrenByPath<Transform>(map, "Plane");
      MapData mapData = GameMgr.Instance.Database.FindData<MapData>(m_stageCode);
      // Unity's built-in plane mesh is 10 units across, so lossyScale × 10 gives the world size; a
      // plane scaled 50 covers 500 × 500 units.
      m_stageInfo = new StageInfo(mapData.GetAttribute(MapData.eShort.SceneIndex), 0, plane.position.x, plane.position.z, plane.lossyScale.x * 10, plane.lossyScale.z * 10);

      int index = Myutility.GetSubCodeIndexByCode(m_stageCode);



      // The "StepInfo" object must have children named "0" to "4"; InitStepPosition reads them.
      GameObject step = GameObject.FindGameObjectWithTag( "StepInfo" );
      InitStepPosition( step );
   }


   /// <summary>
   /// Places the yacht at the start point, generates the yacht from equipment slot 7 and the
   /// avatar, seats the player, enables the camera and hooks the back event. It then starts either
   /// the raid flow or the intro camera and driving.
   /// </summary>
   private IEnumerator WaitResourceLoad()
   {
      ResetPlayerPosition();

      // Equipment slot 7 is the yacht; its item code selects the model.
      int code = GameMgr.Instance.Inventory.FindPartsItemByparsIndex( 7 ).item_code;
      yield return StartCoroutine( m_yacht.Generator( code ) );


      fishingPoint = GameObject.FindGameObjectWithTag("FishingPos").transform;

      Transform seatPoint = GameObject.FindGameObjectWithTag("SeatPoint").transform;
      // The seat is chosen by the selected character's name and moved under "BoatObj", so the
      // player follows the boat model.
      this.seatPoint = Myutility.FindChildrenByPath<Transform>(seatPoint.gameObject, GameMgr.Instance.Player.SelectCharacter.ToString());
      this.seatPoint.parent = Myutility.FindChildrenByPath<Transform>(seatPoint.parent.gameObject, "BoatObj");

      yield return StartCoroutine(m_player.AvataGenerator(GameMgr.Instance.Player.SelectCharacter, GameMgr.Instance.Inventory.GetListPartsCodes()));

      Player.transform.parent = this.seatPoint;
      Player.transform.localPosition = Vector3.zero;
      Player.transform.forward = this.seatPoint.forward;
      InventoryItemData yachtData = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(7);
      ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(yachtData.item_code);
      // Item Etc value 1 makes the avatar drive facing backward.
      bool backward = itemData.GetAttribute(ItemData.eShort.Etc) == 1 ? true : false;
      m_player.Driving(backward);

      cameras[0].enabled = true;

      // Removed again in ReleaseScene; _isBackAct keeps repeated presses from stacking popups.
      GameMgr.eventBack += GameMgr_eventBack;

      // Tells the scene loader that loading is finished before the gameplay flow begins.
      GameMgr.Instance.Sceneloader.CompleteInitialize();

      // Raid mode skips the intro and driving: the raid stage is loaded and the state jumps
      // straight to FightRaid.
      if (m_gameMode == DefineEnum.eGameMode.RAID)
      {
         m_battleType = eBattleType.RAID;
         int raidCode = GameMgr.Instance.Raid.CurrentRaid.RaidCode;
         int raidStageIndex = GameMgr.Instance.Database.FindData<RaidData>(raidCode).GetAttribute(RaidData.eInt.UnderSeaIndex);
         SetupRaidFishData();

         yield return StartCoroutine(RaidStageLoad(raidStageIndex));
         SetRaidSetting();


         FishingState = eFishingState.FightRaid;

      }
      else
      {
         // Other modes: loop sound, intro camera, then DrivingMode. The yield below gives
         // UpdateRoutine a frame before fish zones start.
         SetLoopBgm( m_stageCode );
         yield return StartCoroutine(StageIntroCameraMove(m_introAni));
         FishingState = eFishingState.DrivingMode;
         // UpdateRoutine is not started yet at this point; FishingState is only stored here and is
         // read when the routine starts.
         yield return null;

         m_fishingTypeZoneController.InitFishingZone();

         if (m_gameMode == DefineEnum.eGameMode.SINGLE)
         {
            GameMgr.Instance.Mission.DoQuest(m_stageCode);
            m_cleanPointGenerator.Init(StageCode);
         }
         else if (m_gameMode == DefineEnum.eGameMode.VSMODE_MATCHING || m_gameMode == DefineEnum.eGameMode.VSMODE_FRIEND)
         {
            VSModeGameStart();
            StartCoroutine(CheckVsModeRoutine());
         }
         else if (m_gameMode == DefineEnum.eGameMode.CHAMPIONSHIP)
         {
            StartCoroutine(ChampionShipEndCheck());
         }
      }

      // UpdateRoutine starts last, so its first State_ coroutine runs with everything above in
      // place.
      SetFeverFishCode();
      StartCoroutine(UpdateRoutine());

      GameMgr.Instance.Guide.StartGuid(13100010);

      GameMgr.Instance.SetCurrentSceneRelease(this);
   }

   /// <summary>
   /// True while the leave popup is open. It is cleared by cancel, by finishing EventBack, and by
   /// ReleaseScene.
   /// </summary>
   private bool _isBackAct = false;
   void GameMgr_eventBack()
   {
      if (_isBackAct)
         return;
      _isBackAct = true;

      // EventBack() and EventCancle() only create iterators here; their bodies run only when the
      // popup starts them.
      UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1174), string.Empty, SYSMgr_Localize.GetText(1495), SYSMgr_Localize.GetText(1424),
            EventBack(), EventCancle(), 0);
   }

   IEnumerator EventCancle()
   {
      _isBackAct = false;
      yield break;
   }

   /// <summary>
   /// VS modes tell the server the player left before going back to the lounge.
   /// </summary>
   IEnumerator EventBack()
   {
      if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_MATCHING || GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_FRIEND)
      {
         using (RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestVSModeOutGame())
         {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == Defs.API_RESULT_OK)
            {

            }
         }
      }
      GoLounge();

      _isBackAct = false;

      yield break;
   }

   /// <summary>
   /// Map indexes 2, 4, 6, 7 and 8 use WATER_BG_01, indexes 3 and 5 use WATER_BG_02, and any other
   /// index gets no loop sound. For index 1 the method returns with m_loopSound still null.
   /// </summary>
   private void SetLoopBgm(int stageCode)
   {
      int mapIndex = Myutility.GetSubCodeIndexByCode(stageCode);
      if (mapIndex == 2 || mapIndex == 4 || mapIndex == 6 || mapIndex == 7 || mapIndex == 8)
      {
         m_loopSound = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.WATER_BG_01), gameObject.GetInstanceID());
      }
      else if (mapIndex == 3 || mapIndex == 5)
      {
         m_loopSound = SYSMgr_Audio.Instance.GetLoopSound(AudioConstants.GetSoundID(AudioConstants.eEffect.WATER_BG_02), gameObject.GetInstanceID());
      }

      // Leaves m_loopSound null when the map has no loop sound, which ReleaseLoopBgm also checks.
      if (m_loopSound == null)
         return;

      m_loopSound.Play();
      m_loopSound.volume = 1f;
   }

   /// <summary>
   /// Mutes and stops the loop source, then stops all effect sounds keyed by this object's instance
   /// id.
   /// </summary>
   private void ReleaseLoopBgm()
   {
      if (m_loopSound == null)
         return;

      m_loopSound.volume = 0f;
      m_loopSound.Stop();
      m_loopSound = null;

      SYSMgr_Audio.Instance.StopEffectSound(gameObject.GetInstanceID());
   }

   /// <summary>
   /// Plays the map's BGM on each DrivingMode and CastingMode entry; State_Casting stops it.
   /// </summary>
   private void SettingBGM()
   {
      MapData mapData = gm.Database.FindData<MapData>(m_stageCode);
      SYSMgr_Audio.Instance.PlayBGMSound(mapData.GetAttribute(MapData.eInt.BGM), this.gameObject.GetInstanceID());
   }

   private void ReleaseBGM()
   { 

   }

   /// <summary>
   /// Five weights from the stage's difficulty data, StageDifficultData eShort 1..5, read by
   /// SelectGrade.
   /// </summary>
   private int[] m_gradeRate = new int[5];
   private void InitGradeRate()
   {
      int difficultCode = GameMgr.Instance.Database.FindData<MapData>(this.StageCode).GetAttribute(MapData.eInt.DifficultCode);
      StageDifficultData dataStageDifficult = GameMgr.Instance.Database.FindData<StageDifficultData>(difficultCode);
      int length = m_gradeRate.Length;
      for (int i = 0; i < length; i++)
      {
         m_gradeRate[i] = dataStageDifficult.GetAttribute( (StageDifficultData.eShort)(i + 1) );
      }
   }

   public Score m_score = new Score();

   public FishData m_fishData = new FishData();

   /// <summary>
   /// Five steps by ten slots of normal fish, plus one boss per step. Empty slots are null and are
   /// skipped.
   /// </summary>
   private FishBaseData[,] m_fishCodeList = new FishBaseData[5, 10];
   private FishBaseData[] m_bossFishCode = new FishBaseData[5];

   /// <summary>
   /// Starts at -1 so the first cast always builds the selector for its step.
   /// </summary>
   private int m_stepIndex = -1;
   private FishSelector m_fishSelector = new FishSelector();

	/// <summary>
	/// Rebuilds the selector for one step: the raid entry first, then the step boss, then each
	/// non-null normal fish. The boss entry for stepIndex must be set.
	/// </summary>
	private void SetFishDataInStep( int stepIndex)
	{
      m_fishSelector.StartAddFishCode();

      // The raid entry carries no taste or species values (both 0).
      m_fishSelector.AddFishCode(Define.RAID_FISHCODE, 0, 0, eBattleType.RAID);

      FishBaseData fishData = m_bossFishCode[stepIndex];
      m_fishSelector.AddFishCode(fishData.GetAttribute(FishBaseData.eInt.Code), fishData.GetAttribute(FishBaseData.eInt.Taste), fishData.GetAttribute(FishBaseData.eInt.Species), eBattleType.BOSS);
      for (int i = 0, imax = m_fishCodeList.GetLength(1); i < imax; i++)
		{
         if (m_fishCodeList[stepIndex, i] == null)
            continue;

         fishData = m_fishCodeList[stepIndex, i];
         m_fishSelector.AddFishCode(fishData.GetAttribute(FishBaseData.eInt.Code), fishData.GetAttribute(FishBaseData.eInt.Taste), fishData.GetAttribute(FishBaseData.eInt.Species), eBattleType.NORMAL);
      }

      m_fishSelector.EndAddFishCode();
	}


   /// <summary>
   /// Read from the map, not from the step; the same code applies in every step of the stage.
   /// </summary>
   private void SetFeverFishCode()
   {
      m_feverFishCode = GameMgr.Instance.Database.FindData<MapData>(this.StageCode).GetAttribute( MapData.eInt.FEVERFISHCODE );
   }
   private void ReleaseFeverFishCode()
   {
      m_feverFishCode = 0;
   }
   // 튜토리얼 관련 코루틴 --
   private IEnumerator InvokeTutorial(int reciveCode, float time)
   {
      yield return new WaitForSeconds(time);
   }

   /// <summary>
   /// Polls each frame until the VS result leaves NONE, then ends the VS game once.
   /// </summary>
   private IEnumerator CheckVsModeRoutine()
   {
      while (!CheckIsVsEndGame())
      {
         yield return null;
      }
      VSModeGameEnd();
   }

   /// <summary>
   /// Starts the coroutine whose name is "State_" plus the enum name: CastingMode runs
   /// State_CastingMode. Every eFishingState value needs a matching State_ method. The next state
   /// starts only after the current coroutine returns.
   /// </summary>
   private IEnumerator UpdateRoutine()
   {
      while (true)
      {
         // The state name is read when each coroutine starts, so the state that follows is
         // whatever FishingState holds at that moment.
         yield return base.StartCoroutine(string.Format("State_{0}", FishingState.ToString()));
      }
   }

   /// <summary>
   /// Holds until another caller sets the first real state.
   /// </summary>
   private IEnumerator State_Start()
   {
      while (FishingState == eFishingState.Start)
      {
         yield return null;
      }
   }


   /// <summary>
   /// Sets up boat driving: hides the fish, seats the player, resets the yacht, shows the boat UI
   /// and checks the step under the yacht every 0.1 s. The loop handles forced returns to the
   /// lounge and pending event results.
   /// </summary>
   private IEnumerator State_DrivingMode()
   {
      SettingBGM();

		if (fish.activeSelf)
		{
			fish.SetActive(false);
		}

      m_isDriving = true;

		Myutility.SetTransformByParent( Player.transform, seatPoint, false );

		m_yacht.Reset();

      InventoryItemData yachtData = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(7);
      ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(yachtData.item_code);
      bool backward = itemData.GetAttribute(ItemData.eShort.Etc) == 1 ? true : false;
      m_player.Driving(backward);

      UI2_UIManager.Instance.ShowUI(UI2_ViewCode.BattleBoat);
      // CancelInvoke in State_CastingMode stops this repeating check.
      InvokeRepeating("InvokeCheckStep", 0f,0.1f);

      if (m_questEvent)
      {
         GameMgr.Instance.Mission.SucessTalk();
         m_questEvent = false;
      }

		while (FishingState == eFishingState.DrivingMode)
		{
         if (GameMgr.Instance.IsForceMoveToLounge)
         {
            GameMgr.Instance.IsForceMoveToLounge = false;
            UI2_UIManager.Instance.ClearUI();

            GoLounge();
         }

			// Event progress UI is shown only while results exist and no level-up or licence-up
			// event is pending.
			if(SYSMgr_GameEvent.ExistEventResult() && 
            !GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LEVELUP) && 
            !GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LICENCEUP) )
			{
            GameMgr.Instance.ShowGameEventProgressUI();
			}
			yield return null;
		}
   }

   /// <summary>
   /// Stops the yacht and moves the player onto the fishing anchor.
   /// </summary>
   public void FishingModeTransformSetup()
   	{
		m_yacht.ForceChangeVelocity(0);
		m_yacht.StopDriving();
      Myutility.SetTransformByParent( Player.transform, fishingPoint, false );
   }


   /// <summary>
   /// arg 1 = 단계 
   /// </summary>
   /// <param name="step"></param>
	void SetFishingReadyWithStep(int step)
	{ 

	}

   /// <summary>
   /// Rate passed to SetCastingResult; GetBigFishRate adds it directly to the big-fish bonus.
   /// </summary>
   private int m_castingResult = 0;
   private int m_todayFishCode = 0;
   private int m_fishingZoneFishCode = 0;
   private int _questAddRate = 0;
   /// <summary>
   /// Back on the main stage, ready to cast. A return from a fight restores the yacht from the
   /// arena, and a raid fight also switches camera and fish movement back to the normal under-sea.
   /// The loop handles forced returns to the lounge and pending event results.
   /// </summary>
   private IEnumerator State_CastingMode()
   {
      SettingBGM();

		m_isDriving = false;
      isCastingBlock = false;
      GameMgr.Instance.Player.ResetUsingItemState();

		// Only a start from DrivingMode skips this; after a fight, win or loss the yacht is still
		// at the arena anchor.
		if (previouseState != eFishingState.DrivingMode)
		{
			RunFish_ReturnMap();
		}


      // The last raid time is refreshed on every entry; the code goes on whatever the request
      // returns.
      using (RequestAsync reqAsync = gm.Player.RequestLastRaidTime())
      {
         yield return NetworkManager.WaitRequest(reqAsync);
         int reqResult = reqAsync.GetResult();
         if (reqResult == Defs.API_RESULT_OK)
         {

         }
      }


		// Stops the 0.1 s step check started in DrivingMode.
		CancelInvoke("InvokeCheckStep");
      FishingModeTransformSetup();

      // Detaches the fish from any parent used during the fight.
      fish.transform.parent = null;

      m_score.Clear();

      // Restores normal time after a pause from a loss or result popup.
      Time.timeScale = 1;
      m_yacht.PlayAni();

      m_player.Reset();
      m_player.SetPlayerCamera();

      fish.SetActive(false);



      if (m_questEvent)
      {
         GameMgr.Instance.Mission.SucessTalk();
         m_questEvent = false;
      }

      // After a VS game ends every CastingMode entry shows the result screen instead of the
      // casting UI.
      if (m_vsModeResult)
      {
         ShowVSResult();
      }
      else
      {
         UI2_UIManager.Instance.ShowUI(UI2_ViewCode.BattleCasting);
      }


      // Raid cleanup: the normal under-sea comes back and m_battleType returns to NORMAL.
      if (m_battleType == eBattleType.RAID)
      {
         EnvironmentRenderSetting env = Myutility.FindChildrenByPath<EnvironmentRenderSetting>(underSea, "EnvironmentRenderSetting");
         cameras[0].GetComponent<ThirdPersonCamera_Sea>().ChangeSetting(1, underSea, env);
         m_raidStage.SetActive(false);
         m_fishMovement.UnderSea = underSea.transform;

         m_battleType = eBattleType.NORMAL;
      }
      // Fish movement reads the map type again, which the raid block may have changed.
      m_fishMovement.StageType = GetStageType();


      while (FishingState == eFishingState.CastingMode)
      {
         if (GameMgr.Instance.IsForceMoveToLounge)
         {
            GameMgr.Instance.IsForceMoveToLounge = false;
            UI2_UIManager.Instance.ClearUI();

            GoLounge();
         }


         if (SYSMgr_GameEvent.ExistEventResult() &&
            !GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LEVELUP) &&
            !GameEventHandler.IsExistEvent(GameEventHandler.eEvent.LICENCEUP))
         {
            GameMgr.Instance.ShowGameEventProgressUI();
         }


         yield return null;
      }
   }

   /// <summary>
   /// Saves the yacht pose, then moves it to the arena. Bait and under-sea go 3.5 units ahead of
   /// the new position. The saved pose is what RunFish_ReturnMap restores later.
   /// </summary>
   private IEnumerator State_Casting()
   {
      // Must come before RunFish_SetStartFihsingPoint, or the arena anchor pose would be saved
      // instead.
      RunFish_SaveYachtpos();
      RunFish_SetStartFihsingPoint();
      RunFish_SetBaitPosition();
      RunFish_SetUnderSea();

      SYSMgr_Audio.Instance.StopBgm();
      UI2_UIManager.Instance.HideUI(UI2_ViewCode.BattleCasting, false);

      // A cast started inside a fish type zone reports a mission completion code.
      if (m_bTypeZoneEnter)
      {
         int completeCode = Myutility.ConvertCodeToInt(9, 1);    //물고기 구역 미니맵 들어가 보기.
         yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(completeCode));
      }

      m_player.SetCastState();
      while (FishingState == eFishingState.Casting)
      {
         yield return null;
      }

      // Clears the cast guard here too, so the next SetCastingResult can run.
      isCastingBlock = false;
   }


   /// <summary>
   /// Points the rod line at the bait, saves the bait position for State_Win and turns the bait
   /// toward the player. The bait then sinks by stage type.
   /// </summary>
   private IEnumerator State_NearWaterSurface()
   {

      rodLine.SetEndPoint(m_bait.baitObj.transform);
      currPos = bait.transform.position;
      // The bait faces opposite to the player's forward, toward the player.
      bait.transform.forward = Player.transform.forward * -1;
      fish.SetActive(true);

      m_bait.StartDownBait(GetStageType());
      SetFishPosition(GetStageType());
      while (FishingState == eFishingState.NearWaterSurface)
      {
         yield return null;
      }
   }

   /// <summary>
   /// Picks a random point 5 to 10 units from the yacht, then sets its height by stage type: river
   /// -2 + -5 = -7, sea -10 + -5 = -15. The fish is left inactive.
   /// </summary>
   private void SetFishPosition(int stageType)
   {
      // onUnitSphere gives a direction in all three axes; the y part is overwritten below, so only
      // the horizontal spread remains.
      Vector3 vecPos = Random.onUnitSphere * Random.Range(5.0f, 10.0f) + yacht.transform.position;
      vecPos.y = stageType == TYPE_RIVER ? RIVER_DEPTH : SEA_DEPTH;
      vecPos.y += BASIC_DEPTH;
      fish.transform.position = vecPos;
      fish.transform.rotation = Quaternion.identity;
      fish.SetActive(false);
   }


   /// <summary>
   /// Test scenes jump straight to Win. Otherwise the player targets the fish and the state goes to
   /// FightRaid for raids or to Fight for boss and normal fish.
   /// </summary>
   private IEnumerator State_CastComplet()
   {
      if (m_TestScene)
      {
         FishingState = eFishingState.Win;
         yield break;
      }


      if(GetTutoNumber() == 1)
      {
         GameMgr.Instance.Tutorial.StartTutorial(3);       
      }
      m_player.Target = fish;


      // Boss and normal catches both go to Fight; only the raid takes a different path.
      if (m_battleType == eBattleType.RAID)
      {
         FishingState = eFishingState.FightRaid;
      }
      else if (m_battleType == eBattleType.BOSS)
      {
         FishingState = eFishingState.Fight;
      }
      else
      {
         FishingState = eFishingState.Fight;
      }


      while(FishingState == eFishingState.CastComplet)
      { yield return null; }
   }

   /// <summary>
   /// Starts the note fight with the fish's start HP and the player's attack state and luck.
   /// Network state handling is set to IGNORE until the fight state ends.
   /// </summary>
   private IEnumerator State_Fight()
   {
      // Set back to NONE after the loop, once FishingState leaves Fight.
      NetworkManager.IgnoreState = NetworkIgnoreState.IGNORE;

      m_fishObjectData.SetStartHP();
      // Luck is the marble passive plus the all-passive luck skill; GetBigFishRate adds the same
      // sum.
      cs_NoteMgr.SetupPlayerState(m_player.GetAttackState(), 
      _marbleSkillMgr.GetPassiveValue(eNewState.LUCK) + GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.ALL_PASSIVE_LUCK_CONS));
      cs_NoteMgr.StartHook();
      RunFish_SetStartFihsingPoint();


      while (FishingState == eFishingState.Fight)
      {

         yield return null;
      }
      NetworkManager.IgnoreState = NetworkIgnoreState.NONE;
   }

   /// <summary>
   /// Shows the raid alert and waits 0.5 s before starting raid notes. After the fight it sends the
   /// stacked damage, leaves the raid and loads its rank list.
   /// </summary>
   private IEnumerator State_FightRaid()
   {
      GameMgr.Instance.ShowRaidApearAlert();
      yield return new WaitForSeconds(0.5f);

      cs_NoteMgr.SetupPlayerState(m_player.GetAttackState(),
      _marbleSkillMgr.GetPassiveValue(eNewState.LUCK) + GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.ALL_PASSIVE_LUCK_CONS));
      cs_NoteMgr.StartRaid();
      RunFish_SetStartFihsingPoint();


      while (FishingState == eFishingState.FightRaid)
      {
         // A forced lounge move during a raid rejoin tries to join again; any result other than 1
         // clears the UI and leaves.
         if (GameMgr.Instance.IsRejoinRaid &&
             GameMgr.Instance.IsForceMoveToLounge)
         {
            GameMgr.Instance.IsForceMoveToLounge = false;
            using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidJoin(GameMgr.Instance.Raid.CurrentRaid.RaidID))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == 1)
               {
                  GameMgr.Instance.IsRejoinRaid = false;
               }
               else
               {
                  UI2_UIManager.Instance.ClearUI();
                  GoLounge();
               }
            }
         }

         yield return null;
      }


      // Damage stacked by the note manager over the whole raid fight.
      int dmg = cs_NoteMgr.StackDmg;
      // Read before the damage and leave requests, so the rank request uses the raid id as it was
      // when the fight ended.
      long raidID = GameMgr.Instance.Raid.CurrentRaid.RaidID;
      using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidSendDamage(dmg))
      {
         yield return NetworkManager.WaitRequest(reqAsync);
         int reqResult = reqAsync.GetResult();
         if (reqResult == Defs.API_RESULT_OK)
         {

         }
      }
      
      using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidOut())
      {
         yield return NetworkManager.WaitRequest(reqAsync);
         int reqResult = reqAsync.GetResult();
         if (reqResult == Defs.API_RESULT_OK)
         {

         }
      }

      using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidBattleRankList(raidID))
      {
         yield return NetworkManager.WaitRequest(reqAsync);
         int reqResult = reqAsync.GetResult();
         if (reqResult == Defs.API_RESULT_OK)
         {

         }
      }
   }

   /// <summary>
   /// Plays the catch presentation, then records the catch: fish book, world records, events,
   /// missions, EXP, gold, rank, championship or VS records, guild contribution, random items, and
   /// the result UI.
   /// </summary>
   private IEnumerator State_Win()
   {
      // Tutorial - Complete
      if (GetTutoNumber() == 1)
      {
         GameMgr.Instance.Tutorial.SaveFirstTutorial(3);       // 일단 여기에서 튜토리얼이 저장되므로..
      }
      // -- Tutorial

      Myutility.SetStartTime(Myutility.TIMELIST.CATCH);
      
      // A hidden main stage means the catch happened in the arena; the fish is shown where the
      // bait surfaced.
      if (!stage.activeSelf)
      {
         fish.transform.position = currPos;
         fish.transform.forward = Player.transform.forward;
      }
      rodLine.SetEndPoint(null);
      Time.timeScale = 1;

      PlayVoice_CatchTheFish(m_fishData.grade);


      m_player.SetPlayerCamera();
      yield return new WaitForSeconds(0.5f);

      // The first blur clip with length t = 1.0 and bt = 0.2: wait 0.8 s, show the catch motion,
      // wait 0.2 s, hide. After 2 s a second blur plays for 1.0 s.
      if (m_blurEffect_plane == null)
         m_blurEffect_plane = GameMgr.Instance.WhiteBlur;
      // Clip length is read once and used for both blur passes.
      float t = m_blurEffect_plane.animation.clip.length;
      m_blurEffect_plane.animation["Effect_Blur2"].speed = 1;
      m_blurEffect_plane.SetActive(true);
      m_blurEffect_plane.animation.Play();

      // The catch motion starts just before the blur ends so it is hidden by the effect.
      yield return new WaitForSeconds(t - bt);

      m_player.ShowCatchMotion(m_battleType);
      m_fishObjectData.ShowResult(m_battleType);

      yield return new WaitForSeconds(bt);
      m_blurEffect_plane.SetActive(false);

      float waitFishShow = 2f;
      yield return new WaitForSeconds(waitFishShow);      // 생선 모델주변의 파티클애니를 보여주고 

      m_blurEffect_plane.animation["Effect_Blur2"].speed = 1;
      m_blurEffect_plane.SetActive(true);
      m_blurEffect_plane.animation.Play();

      yield return new WaitForSeconds(t);
      m_blurEffect_plane.SetActive(false);

      // 0 means nothing new. ADDCard's result is stored: 1 marks a new fish and a new record, any
      // other nonzero value only a new record. VS modes skip ADDCard and keep 0.
      int isRecord = 0;
      
      if (!IsVsMode())
      {
         isRecord = GameMgr.Instance.FishBook.ADDCard(m_fishData);
      }
      // SetScore(bool, bool) here is a different call from SetScore(int) below, which maps 2 to a
      // new record.
      m_score.SetScore(isRecord == 1 ? true : false, isRecord != 0 ? true : false);

      SetScore();



      // Fish book and world record updates are sent only for a new fish or record.
      if (isRecord != 0)
      {
         using (RequestAsync reqAsync = GameMgr.Instance.FishBook.RequestFishBookUpdate(m_fishData))
         {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == Defs.API_RESULT_OK)
            {

            }
         }

         using (RequestAsync reqAsync = GameMgr.Instance.FishBook.RequestWorldRecordUpdate(m_fishData))
         {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == Defs.API_RESULT_OK)
            {

            }
         }
      }
      // Non-VS catches fire the catch event, load world and friend records, fetch profile images
      // for accounts gathered between AccID_PushStart and AccID_PushEnd, and advance missions.
      if (!IsVsMode())
      {
         yield return StartCoroutine(GameMgr.Instance.GameEvent.RequestFishCatchEvent(m_fishData.fishBasecode, m_fishData.grade));

         // Account ids collected after this call are returned by AccID_PushEnd for the profile
         // image request below.
         Myutility.AccID_PushStart();

         using (RequestAsync reqAsync = GameMgr.Instance.FishBook.RequestWorldRecordList(m_fishData.fishBasecode))
         {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == Defs.API_RESULT_OK)
            {

            }
         }


         using (RequestAsync reqAsync = GameMgr.Instance.FishBook.RequestFriendRecordList(m_fishData.fishBasecode))
         {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == Defs.API_RESULT_OK)
            {

            }
         }


         yield return StartCoroutine(ProfileImangeManager.RequestProfileImageUrl(Myutility.AccID_PushEnd()));

         // Mission codes combine a base code with the grade through ConvertCodeToInt; the fish
         // code is the sub code.
         int mission_mainCode = Myutility.ConvertCodeToInt(0, m_fishData.grade);
         int mission_subCode = m_fishData.fishBasecode;

         yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(mission_mainCode, mission_subCode));

         mission_mainCode = Myutility.ConvertCodeToInt(17, m_fishData.grade);
         yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(mission_mainCode, mission_subCode));


         if (m_fishData.grade >= 5)
         {
            yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Catch_Grade_five, 1));
         }
      }
      PlayerMgrScript playerMgr = GameMgr.Instance.Player;

      // EXP example: base 100 with a 10% skill and a 5 marble rate gives +ceil(15) = 115. A 20%
      // event adds +ceil(23) for 138. Raid catches give 0.
      int exp = GameMgr.Instance.Database.FindData<FishBaseData>(m_fishData.fishBasecode).GetAttribute(FishBaseData.eInt.GetEXP);

      // The marble EXP rate is added only while the EXP skill applies.
      if (playerMgr.MySkillMgr.IsSkillApply(eSkill.FISHING_PASSIVE_GETFISH_EXPUP_RATE))
         exp += Mathf.CeilToInt((float)exp * (0.01f * (playerMgr.MySkillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GETFISH_EXPUP_RATE) + _marbleSkillMgr.GetPassiveValue(eNewState.EXP_INCRATE))));

      // The event bonus is applied to the EXP already raised by skills, so the two bonuses
      // compound.
      exp += Mathf.CeilToInt((float)exp * (GameMgr.Instance.GameEvent.GetExpEventValue() * 0.01f));

      // Raids give no EXP, which also sets the guild EXP below to 0; the guild block itself is
      // skipped for raids.
      if (m_battleType == eBattleType.RAID)
         exp = 0;

      // Gold earned from fever notes during the fight, added as a bonus action.
      if (playerMgr.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, cs_NoteMgr.Gold))
      {
         yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.BONUS, DefineEnum.eCashType.GOLD, cs_NoteMgr.Gold));
      }

      if (playerMgr.IsCheckAddExp(exp))
      {
         yield return StartCoroutine(playerMgr.AddExp(exp));
      }

      if (!IsVsMode())
      {
         playerMgr.SetBigestFish(m_fishData);
      }
      // The stage rank score is sent only when this catch beats the stored one.
      if (m_gameMode == DefineEnum.eGameMode.SINGLE)
      {
         int myScore = (int)GameMgr.Instance.Rank.GetMyRankDataWithStageCode(m_stageCode).m_score;
         if (myScore < m_score.m_totalFishScore)
         {
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestStageUpdateScore(Myutility.GetSubCodeIndexByCode(m_stageCode), m_score.m_totalFishScore))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }
         }
      }

      // Every mode other than CHAMPIONSHIP, single and raid included, goes through VSRecordUpdate.
      if (m_gameMode == DefineEnum.eGameMode.CHAMPIONSHIP)
      {
         yield return StartCoroutine(GameMgr.Instance.Championship.RecordUpdate(m_fishData));
      }
      else
      {
         yield return StartCoroutine(GameMgr.Instance.Vsmode.VSRecordUpdate(m_fishData));
      }



      if (!IsVsMode())
      {
         yield return StartCoroutine( GameMgr.Instance.FishBook.CheckFishBonusListComplete(m_stageCode, m_fishData) );
      }

      // Guild members get 1 contribution and guild EXP equal to this catch's player EXP.
      if (m_battleType != eBattleType.RAID)
      {
         if (GameMgr.Instance.Player.GuildID != 0)
         {
            int guildExp = exp;
            using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestAddContribution(1))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }

            using (RequestAsync reqAsync = GameMgr.Instance.Guild.RequestGuildExpAdd(guildExp))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }
         }
       }


      // Random reward items are drawn only when IsGetItem passes.
      if (IsGetItem())
      {
         yield return StartCoroutine(GetResultItemRoutine());
      }
      SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.SHOW_RESULT), gameObject.GetInstanceID());

      // Raids show the raid result view; every other battle type shows the normal result.
      UI2_ViewCode code = UI2_ViewCode.NONE;
      if (m_battleType == eBattleType.RAID)
      {
         code = UI2_ViewCode.RaidResult;
      }
      else
      {
         code = UI2_ViewCode.BattleResult;
      }

      UI2_UIManager.Instance.ShowUI(code);
      m_fishMovement.EState = CsRunFishMovements.eFishMoveState.NONE;
      Myutility.SetEndTime(Myutility.TIMELIST.CATCH);

		while (FishingState == eFishingState.Win)
		{
			yield return null;
		}
   }


   /// <summary>
   /// Public entry for a failed fight: stores the reason and switches to Lose, whose coroutine
   /// reads mTxt.
   /// </summary>
   public void RunFish_FishFailed(eFishingFail ntxt)
   {
      mTxt = ntxt;
      FishingState = eFishingState.Lose;
   }

   /// <summary>
   /// Plays the miss voice, scores the attempt and sends the fish away or ends the raid. It then
   /// waits 3 s and 1 s of real time, unaffected by timeScale, before choosing the raid result, the
   /// fail popup, or a return to casting for GIVEUP.
   /// </summary>
   private IEnumerator State_Lose()
   {
      PlayVoice_MissTherFish();

      SetScore();
      rodLine.SetEndPoint(null);

      if (m_battleType == eBattleType.RAID)
      {
         m_fishMovement.EState = CsRunFishMovements.eFishMoveState.RAIDWIN;
      }
      else
      {
         m_fishMovement.EState = CsRunFishMovements.eFishMoveState.UNDER;
      }

      // Real time keeps these waits running even while the game is paused.
      float time = Time.realtimeSinceStartup;
      float endTime = time + 3f;

      while (time < endTime)
      {
         time = Time.realtimeSinceStartup;
         yield return null;
      }

      time = Time.realtimeSinceStartup;
      endTime = time + 1f;

      while (time < endTime)
      {
         time = Time.realtimeSinceStartup;
         yield return null;
      }

      // Raids end on the raid result with no catch; other failures except GIVEUP pause behind the
      // retry popup.
      if (m_battleType == eBattleType.RAID)
      {
         GameMgr.Instance.Player.ResetUsingItemState();
         GameMgr.Instance.PauseGame();
         m_score.SetScore(false, false);
         UI2_UIManager.Instance.ShowUI(UI2_ViewCode.RaidResult);
      }
      else if (mTxt != eFishingFail.GIVEUP)
      {
         GameMgr.Instance.PauseGame();
         RunFish_ShowFailPopup(mTxt);
      }
      else
      {
         SetPlayerPos();
         FishingState = eFishingState.CastingMode;
      }

      m_fishMovement.EState = CsRunFishMovements.eFishMoveState.NONE;
      
      while (FishingState == eFishingState.Lose)
      {
         yield return null;
      }
   }


   /// <summary>
   /// Draws reward items by the fish level stored in SetGameStateValue. If the inventory is full
   /// the item goes by mail; otherwise it is stored as an EXP marble, a treasure map piece or a
   /// marble, and a log line is sent. Afterwards each item is shown in turn.
   /// </summary>
   private IEnumerator GetResultItemRoutine()
   { 
      // _fishLevel comes from the last SetGameStateValue call, made when the cast was set up.
      ResultItem[] itemList =  resultItemSelector.GetResultItem(_fishLevel);
      

      for (int i = 0, imax = itemList.Length; i < imax; i++)
      {
         // A full inventory sends the item by mail and skips the log request below.
         if (GameMgr.Instance.Player.IsFullInvenAndPopup(itemList[i].code, itemList[i].count))
         {
            yield return StartCoroutine( GameMgr.Instance.Mail.RegistItemMail(DefineEnum.eRegistItemType.FISHING, itemList[i].code, itemList[i].count, true) );
         }
         else
         {
            if (itemList[i].code == 3000010)
            {
               int count = GameMgr.Instance.SysMarble.AddExpMarbleItem(itemList[i].count);
               using (RequestAsync reqAsync = GameMgr.Instance.SysMarble.RequestExpMarbleUpdate(count))
               {
                  yield return NetworkManager.WaitRequest(reqAsync);
                  int reqResult = reqAsync.GetResult();
                  if (reqResult == Defs.API_RESULT_OK)
                  {

                  }
               }

            }
            else if (itemList[i].code == GameMgr.Instance.SysTreasureMapPiece.GetTreasureMapPieceCode())
            {
               GameMgr.Instance.SysTreasureMapPiece.AddTreasureMapPiece(itemList[i].code, itemList[i].count);
               using (RequestAsync reqAsync = GameMgr.Instance.SysTreasureMapPiece.RequestUpateTreasureMapPease())
               {
                  yield return NetworkManager.WaitRequest(reqAsync);
                  int reqResult = reqAsync.GetResult();
                  if (reqResult == Defs.API_RESULT_OK)
                  {

                  }
               }

            }
            else
            {
               long id = GameMgr.Instance.SysMarble.AddMarble(itemList[i].code);
               using (RequestAsync reqAsync = GameMgr.Instance.SysMarble.RequestMarbleAdd(id))
               {
                  yield return NetworkManager.WaitRequest(reqAsync);
                  int reqResult = reqAsync.GetResult();
                  if (reqResult == Defs.API_RESULT_OK)
                  {

                  }
               }
            }

            using (RequestAsync reqAsync = PlayerMgrScript.RequestCommonLog_Item(PlayerMgrScript.ItemType.GET,
                                                                   PlayerMgrScript.ItemAction.FISHINGREWARD,
                                                                   itemList[i].code, itemList[i].count,
                                                                   PlayerMgrScript.GoodsSort.NONE, 0, 0, 0))
            {
               yield return NetworkManager.WaitRequest(reqAsync);
               int reqResult = reqAsync.GetResult();
               if (reqResult == Defs.API_RESULT_OK)
               {

               }
            }
         }
      }




      //여기서 UI 보여주기.
      for (int i = 0, imax = itemList.Length; i < imax; i++)
      {
         // Each item view must be closed before the next one opens.
         int itemCode = itemList[i].code;
         int itemCount = itemList[i].count;
         UI2_ItemInfoViewController itemInfoView = UI2_UIManager.Instance.GetUIController<UI2_ItemInfoViewController>(UI2_ViewCode.ITEMINFO);
         itemInfoView.ShowView(itemCode, itemCount, true);

         while (itemInfoView.ViewActiveSelf)
         {
            yield return null;
         }
      }


   }


   /// <summary>
   /// Reads the rod from equipment slot 5 and the caught fish. It takes item level and grade from
   /// relic or normal item data, then passes the level difference and rod grade to the player and
   /// note manager.
   /// </summary>
   private void SetGameStateValue()
   {
      InventoryItemData rod = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(5);
      FishBaseData dataFish = GameMgr.Instance.Database.FindData<FishBaseData>(m_fishData.fishBasecode);

      int itemLevel = 0;
      int itemGrade = 0;

      // Logs and returns before any setup when no rod is equipped or the fish has no data.
      if (rod.item_code == 0 || dataFish == null)
      {
         Debug.LogError("Null RefenceException");
         return;
      }

      if (Define.IsRelicItem(rod.item_code))
      {
         RelicItemData relicItemData = GameMgr.Instance.Database.FindData<RelicItemData>(rod.item_code);
         RelicItemInfo relicItemInfo = GameMgr.Instance.SysRelic.FindRelicItemInfo(rod.itemID);
         itemLevel = relicItemInfo.level;
         itemGrade = relicItemData.GetAttribute(RelicItemData.eInt.Grade);
      }
      else
      {
         ItemData dataItem = GameMgr.Instance.Database.FindData<ItemData>(rod.item_code);
         itemLevel = dataItem.GetAttribute(ItemData.eShort.Level);
         itemGrade = dataItem.GetAttribute(ItemData.eShort.Grade);
      }

      _fishLevel = dataFish.GetAttribute(FishBaseData.eInt.Level);
      // The gap between rod level and fish level drives both player state and note settings.
      int diffLevel = Define.GetLevelDifferent(itemLevel, _fishLevel);


      m_player.SetPlayerState(diffLevel, itemGrade);

      cs_NoteMgr.SetFishInfo(m_fishData.fishBasecode, m_fishData.grade, m_battleType);
      cs_NoteMgr.SetSwingGuid( GameMgr.Instance.Player.Level );
      cs_NoteMgr.SetRodGrad(itemGrade, diffLevel);
      

   }

   /// <summary>
   /// Builds the final score from the fight's note counts and the bonus multiplier, then publishes
   /// a result struct for the result views.
   /// </summary>
   private void SetScore()
   {
      // 48 is passed as the maximum note count; the shown count is perfect + good + miss.
      m_score.SetFishingTotalScore(
         CalculatScore(m_fishObjectData.StartHP, 48, m_score.m_perfactCount, m_score.m_goodCount, m_score.m_perfactCount + m_score.m_goodCount + m_score.m_missCount, m_fishData.grade),
           CalculatOtherScore((m_fishData.fishBasecode == m_todayFishCode) ? true : false, GameMgr.Instance.Player.Level, GameMgr.Instance.Player.GetLicence()));

      BattleResultStruct function = new BattleResultStruct();
      function.fishData = this.m_fishData;
      function.score = this.m_score.m_totalFishScore;
      function.perfactCount = this.m_score.m_perfactCount;
      function.goodCount = this.m_score.m_goodCount;
      function.MissCount = this.m_score.m_missCount;
      function.isNewGet = this.m_score.m_isNewFish;
      function.isNewRecord = this.m_score.m_isNewRecord;
      function.isBoss = m_battleType == eBattleType.BOSS || m_battleType == eBattleType.RAID ? true : false;
      function.feverGold = this.cs_NoteMgr.Gold;

      GameMgr.Instance.BattleResultData = function;
   }



   #region RunFishGame
   // 낚시모드.... -- START  //-----------------
	void RunFish_SetMode ()
   { //번들 로드 //-----------------
      // The arena and its anchor are found by tag in the loaded stage parts; the arena stays
      // hidden until a cast.
      o_RunFishStage = GameObject.FindGameObjectWithTag("RunFish_Stage");
      t_RunFishPos = GameObject.FindGameObjectWithTag("RunFish_Pos").transform;
      o_RunFishStage.SetActive(false);
   }

   void RunFish_SetFishPos()
   {  //물고기 위치 ........ [플레이어 앞으로 8f 에서 초기화 ]
      // Eight units along world +z from the arena anchor, facing the player's forward.
      Vector3 vecPos = t_RunFishPos.transform.position;
      vecPos.z += 8.0f;

      fish.transform.position = vecPos;
      fish.transform.forward = Player.transform.forward;
   }

	/// <summary>
	/// Puts the yacht on the arena anchor and swaps the main stage for the arena. It can run again
	/// harmlessly, as Fight and retry paths do.
	/// </summary>
	public void RunFish_SetStartFihsingPoint()
	{
      //낚시 배치 초기화 //-----------------
		yacht.transform.position = t_RunFishPos.transform.position;
		yacht.transform.rotation = t_RunFishPos.transform.rotation;
      
      o_RunFishStage.SetActive(true);
      stage.SetActive(false);

      //-----------------


	}
	/// <summary>
	/// Restores the pose saved by RunFish_SaveYachtpos and shows the main stage again.
	/// </summary>
	public void RunFish_ReturnMap()
	{
		yacht.transform.position = m_vSaveYachtPos;
		yacht.transform.eulerAngles = m_vSaveYachtRot;
      
      o_RunFishStage.SetActive(false);
      stage.SetActive(true);
	}
	/// <summary>
	/// Overwritten on every save, so it must run while the yacht is still on the main stage.
	/// </summary>
	public void RunFish_SaveYachtpos()
	{
      m_vSaveYachtPos = yacht.transform.position;
      m_vSaveYachtRot = yacht.transform.eulerAngles;
	}

   /// <summary>
   /// Bait goes 3.5 units ahead of the yacht, matching where the under-sea is placed.
   /// </summary>
   void RunFish_SetBaitPosition()
   {
      Vector3 nextPos = m_yacht.transform.position + m_yacht.transform.forward * 3.5f;
      bait.transform.position = nextPos;
   }


   private void RunFish_SetUnderSea()
   {
      // Same spot as the bait but just below the water line. Raids move the raid stage instead of
      // the normal under-sea.
      Vector3 underSeaPos = m_yacht.transform.position + m_yacht.transform.forward * 3.5f;
      underSeaPos.y = -0.1f;

      if (m_battleType == eBattleType.RAID)
      {
         m_raidStage.transform.position = underSeaPos;
      }
      else
      {
         underSea.transform.position = underSeaPos;
      }
   }

   /// <summary>
   /// 재시도 버튼 연계 함수 낚시 실패후 재 시도할경우
   /// 새롭게 스코어등 관련된 다수 Restart해야함.
   /// </summary>
   public void RunFish_Retry()
   {
      // Retries the same fish after a paid retry: arena, player spot, notes, rod line, under-sea
      // and fish position are reset. The fish data is not picked again.
      GameMgr.Instance.ResumeGame();

      if( !IsVsMode() )
      {
         StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Fishing, 1));
      }
		RunFish_SetStartFihsingPoint();		
      SetPlayerPos();
      cs_NoteMgr.RetryNote();
      rodLine.SetEndPoint( m_fishObjectData.gameObject.transform );
      RunFish_SetUnderSea();
      SetFishPosition(GetStageType());
      Instance.bait.GetComponent<Bait>().ReVisuable();

      // Goes straight to Fight, skipping casting and CastComplet.
      FishingState = eFishingState.Fight;
   }

   /// <summary>
   /// Used as the popup's give-up callback; resumes the game and returns to casting.
   /// </summary>
   private IEnumerator RunFish_GiveUp()
   {
      GameMgr.Instance.ResumeGame();

		SetPlayerPos();

      FishingState = eFishingState.CastingMode;
      yield break;
   }

   /// <summary>
   /// Parents the player to the fishing anchor and aligns it with the anchor's forward.
   /// </summary>
   public void SetPlayerPos()
   { 
      Player.transform.parent = fishingPoint;
      Player.transform.localPosition = Vector3.zero;
      Player.transform.forward = fishingPoint.forward;
   }

   /// <summary>
   /// In raid game mode giving up leaves the scene; a raid reached by casting returns to casting.
   /// </summary>
   public void RunFish_RaidGiveUp()
   {
      GameMgr.Instance.ResumeGame();

      if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.RAID)
      {
         GoLounge();
      }
      else
      {
         FishingState = eFishingState.CastingMode;
      }
   }

   /// <summary>
   /// Retries a raid: resets the arena and notes and reloads the raid fish data, which reads the
   /// raid's current HP.
   /// </summary>
   public void SetRetryRaid()
   {
      GameMgr.Instance.ResumeGame();
        RunFish_SetStartFihsingPoint();      
      	SetPlayerPos();
      cs_NoteMgr.RetryNote();
      rodLine.SetEndPoint( m_fishObjectData.gameObject.transform );
      // Stage type 2 (sea) is used for raids, whatever the map type is.
      SetFishPosition(2);
        SetupRaidFishData();

      StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Raid, 1));
      
      FishingState = eFishingState.FightRaid;
   }

	/// <summary>
	/// Raid-mode setup from WaitResourceLoad: it mirrors CastingMode and Casting preparation in one
	/// call, saving the yacht pose before the arena move.
	/// </summary>
	private void SetRaidSetting()
	{
      m_score.Clear();
      FishingModeTransformSetup();
      m_yacht.PlayAni();

      m_player.Reset();
      m_player.SetPlayerCamera();
      // Saved before RunFish_SetStartFihsingPoint so RunFish_ReturnMap can bring the yacht back.
      RunFish_SaveYachtpos();
      RunFish_SetStartFihsingPoint();
      RunFish_SetBaitPosition();
      SetGameStateValue();
      RunFish_SetUnderSea();
	}
   /// <summary>
   /// HOOK failures get a simple popup that gives up. Other reasons play a line-fail sound and
   /// offer a retry for 10 cash. Both callbacks are iterators that run only when the popup starts
   /// them.
   /// </summary>
   private void RunFish_ShowFailPopup(eFishingFail mText)
   {
      FishBaseData fishData = GameMgr.Instance.Database.FindData<FishBaseData>( m_fishData.fishBasecode );
      TextData textData = GameMgr.Instance.Database.FindData<TextData>(fishData.GetAttribute(FishBaseData.eInt.TextCode));
      // HOOK uses m_txt[2]; the other reasons use their own index into m_txt.
      if (mText == eFishingFail.HOOK)
      {
         UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1304), m_txt[(int)mText], RunFish_GiveUp());
      }
      else
      {
         int Sound_ID = 0;

         if (mText == eFishingFail.TIMEOVER)
         {
            Sound_ID = AudioConstants.GetSoundID(AudioConstants.eEffect.STRETCH_LINE_FAIL);
         }
         else if (mText == eFishingFail.LONGDIST || mText == eFishingFail.TENTIONOVER)
         {
            Sound_ID = AudioConstants.GetSoundID(AudioConstants.eEffect.BROKEN_LINE_FAIL);
         }

         if (Sound_ID != 0)
         {
            SYSMgr_Audio.Instance.PlaySound(Sound_ID, gameObject.GetInstanceID());
         }

         // Retry price in CASH; Act_Retry checks and deducts it.
         int price = 10;
         UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1304), textData.GetAttribute(TextData.eStr.Text1), m_txt[(int)mText], 
            SYSMgr_Localize.GetText(1374), SYSMgr_Localize.GetText(1470), price, DefineEnum.eCashType.CASH, Act_Retry(price), RunFish_GiveUp());
      }
   }

   /// <summary>
   /// Without 10 cash the retry turns into a give-up; otherwise it deducts the cash, syncs user
   /// info and calls RunFish_Retry.
   /// </summary>
   private IEnumerator Act_Retry(int price)
   {
      // Checks the deduction first so nothing is spent when the balance is too low.
      if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.CASH, -price))
      {
         StartCoroutine(RunFish_GiveUp());
         yield break;
      }

      yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.RETRY, DefineEnum.eCashType.CASH, -price));
      using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
      {
         yield return NetworkManager.WaitRequest(reqAsync);
         int reqResult = reqAsync.GetResult();
         if (reqResult == Defs.API_RESULT_OK)
         {

         }
      }

      RunFish_Retry();
      yield break;
   }

   #endregion

	// 낚시모드 END ----------

   public void SetScore(int isRecord)
	{
		// Maps 1 to a new fish and 2 to a new record; any other value sets neither flag.
		bool newFish = false;
		bool newRecord = false;

		if (isRecord == 1)
		{
			newFish = true;
		}
		else if (isRecord == 2)
		{
			newRecord = true;
		}

      m_score.SetScore(newFish, newRecord);
	}

   /// <summary>
   /// Leaves for the lounge: resumes a paused game, exits a championship match, resets item,
   /// jackpot and rank state, clears quests, zones and markers, and clears GameMgr's mode and stage
   /// before moving scenes.
   /// </summary>
   public void GoLounge()
	{
      if (Time.timeScale == 0)
      {
         GameMgr.Instance.ResumeGame();
      }

      if (m_gameMode == DefineEnum.eGameMode.CHAMPIONSHIP)
      {
         GameMgr.Instance.RequestWait(null, GameMgr.Instance.Championship.RequestMatchGameExit());
      }

      usingItemState.Reset();
      GameMgr.Instance.Player.ResetUsingItemState();
      GameMgr.Instance.Jackpot.SetStageIndex(0);
      GameMgr.Instance.Rank.SetStageIndex(0);

      
      if (m_gameMode == DefineEnum.eGameMode.SINGLE)
      {
         GameMgr.Instance.Mission.ClearQuest();

         int level = GameMgr.Instance.Player.Level;
         // Players at level 15 or above get a VS mode alert after a single-mode session.
         if (level >= 15)
            NewAlertHandler.AddAlertCount(NewAlertHandler.eAlert.VSMODE, 1);
      }

      m_fishingTypeZoneController.AllAppearTypeZone(false, false);
      _marbleSkillMgr.StackActiveClear();
      GameMgr.Instance.MapIndicate.ClearIndicate();


      // 게임모드 초기화........
      GameMgr.Instance.GameMode = DefineEnum.eGameMode.NONE;
      // Stage code 0 with mode NONE marks that no fishing session is active.
      GameMgr.Instance.StageCode = 0;
      GameMgr.Instance.EndPlayTimeLog();
      GameMgr.Instance.MoveToLoungeScene();

   }


   /// <summary>
   /// Unhooks the back event and clears the UI at once; the rest of the release runs in
   /// ReleaseData.
   /// </summary>
   private void ReleaseScene()
   {
      _isBackAct = false;
      GameMgr.eventBack -= GameMgr_eventBack;


      UI2_UIManager.Instance.ClearUI();
      StartCoroutine(ReleaseData());

   }
   /// <summary>
   /// Waits 1.5 s before releasing UI, guide, notes, stage and fish bundles, then reports
   /// completion. WaitForSeconds counts scaled time; GoLounge resumes a paused game first.
   /// </summary>
   private IEnumerator ReleaseData()
   {

      ReleaseLoopBgm();

      // The loop sound is stopped before this wait; the other release steps come after it.
      yield return new WaitForSeconds(1.5f);

      UIRelease();
      GameMgr.Instance.Guide.ReleaseGuideScreen();

      cs_NoteMgr.Release();
      ReleaseStage(m_stageCode);
      ReleaseFish();

      UI2_UIManager.Instance.DestroyUI();


      yield return new WaitForSeconds(0.1f);

      GameMgr.Instance.Sceneloader.CompleteRelease();
   }


   /// <summary>
   /// immediate true calls ChangeTarget, false calls ChangeTargetSmooth, both with the same smooth
   /// value.
   /// </summary>
   public void ChangeCameraTargetOfMainCamera(Transform t, float smooth, bool immediate)
   {
      ThirdPersonCamera_Mode tpCamComp = cameras[0].gameObject.GetComponent<ThirdPersonCamera_Mode>();

      if (immediate)
         tpCamComp.ChangeTarget(t, smooth);
      else
         tpCamComp.ChangeTargetSmooth(t, smooth);

      return;
   }   //End of ChangeCameraTarget()


   /// <summary>
   /// Returns the camera to the yacht while driving and to the player otherwise.
   /// </summary>
   public void ChangeCameraTargetPlayerFromQuestNpc()
   {
      if (m_isDriving)
      {
         m_yacht.SetCamera();
      }
      else
      {
         m_player.SetPlayerCamera();
      }
   }

   /// <summary>
   /// Blocks touches for 0.5 s. A new call cancels the pending release first, so rapid calls extend
   /// the block.
   /// </summary>
   public void ActTouchBlock()
   {
      TouchBlockController.Instance.isEnabled = true;
      if (IsInvoking("ReleaseTouchBlock"))
      {
         CancelInvoke("ReleaseTouchBlock");
      }
      Invoke("ReleaseTouchBlock", 0.5f);
   }

   public void ReleaseTouchBlock()
   {
      TouchBlockController.Instance.isEnabled = false;
   }


   #endregion

   /// <summary>
   /// Changes FishingState after a delay in scaled seconds.
   /// </summary>
   public void InvokeStateFunction(float time, eFishingState state)
   {
      StartCoroutine(StateFunctionCall(time, state));

   }

   /// <summary>
   /// Assigns through the property, so previouseState is updated as usual.
   /// </summary>
   public IEnumerator StateFunctionCall(float time, eFishingState state)
   {
      yield return new WaitForSeconds(time);
      FishingState = state;
   }


   public enum eFightState
   {
      MoveUnderSea, MoveSurfaceSea, TurnYacht, Reeling, Landing
   }

   /// <summary>
   /// Runs every 0.1 s while driving and shows a step message when the yacht enters a new step.
   /// m_currentStep starts at 0, so starting in step 0 shows no message.
   /// </summary>
   private void InvokeCheckStep()
   {
      Vector2 currentDataPos = PlayerPositionInMinimap();
      int index = GetStepIndex(currentDataPos.x, currentDataPos.y);

      // The message text comes from the step data's TextCode, formatted into a localized template.
      if (index != m_currentStep)
      {
         LoadAllDataScript loadData = GameMgr.Instance.Database;
         StepData stepData = loadData.FindData<StepData>(loadData.FindData<MapData>(Instance.StageCode).GetAttribute((MapData.eInt)(3 + index)));
         string msg = loadData.FindData<TextData>(stepData.GetAttribute(StepData.eInt.TextCode)).GetAttribute(TextData.eStr.Text1);

         UI_PopupMgr.ChangeManual(true, string.Format(SYSMgr_Localize.GetText(2019), msg));
         m_currentStep = index;
      }
   }

   /**********************************************************************************************
      Function			: GetYachtPositionInMinimap()
      Description		:
   *********************************************************************************************/
   public Vector2 PlayerPositionInMinimap()
   {
      // Only the yacht's x and z are used; the result is read as a pixel position in the step map.
      Vector2 curr_pos				= new Vector2(yacht.transform.position.x, yacht.transform.position.z);
      Vector2 relative_pos			= Myutility.ConvertSourcePositionToDestPosition(curr_pos, m_stageInfo.Offset, m_stageInfo.Size, new Vector2(64f, 64f), new Vector2(128f, 128f));

      return relative_pos;
   }   //End of GetYachtPositionInMinimap()



   /**********************************************************************************************
      Function			: GetStageType()
      Description		:
   *********************************************************************************************/
   public int GetStageType()
   {
      // Reads the map Type attribute, compared against TYPE_RIVER (1) and TYPE_SEA (2).
      return GameMgr.Instance.Database.FindData<MapData>(StageCode).GetAttribute(MapData.eShort.Type);
   }
   /**********************************************************************************************
      Function			: GetStepIndex()
      Description		:
   *********************************************************************************************/
   public int GetStepIndex(float x, float z)
   {
      // Reads the step from the red channel of the step map texture.
      int stepIndex = 0;

      Color32 color = (Color32)m_stageInfo.StepMapTex.GetPixel((int)x, (int)z);
      // Each 50 red values form one step band: red 26 gives 4 - 0 = 4, red 76 gives 3, red 126
      // gives 2, and red 226 gives 4 - 4 = 0.
      stepIndex = 4- (int)((color.r-1) * 0.02f);
      if (stepIndex == 5)
      {
         DebugMsg.ErrorLog("mapDataError");
         return 0;
      }

      return stepIndex;

   }   //End of GetStepIndex()


   /**********************************************************************************************
      Function			: IsFishing()
      Description		:
   *********************************************************************************************/
   public bool IsFishing(float x, float z)
   {
      // Fishing is allowed where the step map's blue channel is above 50.
      bool fishing = false;

      Color32 color = (Color32)m_stageInfo.StepMapTex.GetPixel((int)x, (int)z);
      int alphaValue = color.b;

      // The variable reads the blue channel despite its name; 51 or more returns true.
      if (alphaValue > 50)
      {
         fishing = true;
      }

      return fishing;

   }   //End of IsFishing()

   /// <summary>
   /// 
   /// </summary>
   /// <param name="g"> 조정할 맵을 보낸다. </param>
   public void InitStepPosition(GameObject g )
   {
      // Children "0" to "4" of the given object give the five step jump targets.
      for (int i = 0; i < 5; i++)
      {
         Transform tran = Myutility.FindChildrenByPath<Transform>(g, i.ToString() );
         m_stepPosition[i] = tran.position;
      }
   }

   /// <summary>
   /// Filled by InitStepPosition during StageDataInit.
   /// </summary>
   private Vector3[] m_stepPosition = new Vector3[5];

   /// <summary>
   /// 
   /// </summary>
   /// <param name="stepIndex"></param>
   /// <returns></returns>
   public Vector3 GetStepPosition(int stepIndex)
   {
      // stepIndex must be 0 to 4.
      return m_stepPosition[stepIndex];
   }


   /// <summary>
   /// 
   /// </summary>
   /// <param name="stepIndex"></param>
   public void JumpStep(int stepIndex)
   {
      // Jumps to a stored step anchor behind a blur transition.
      StartCoroutine(JumpRoutne(GetStepPosition(stepIndex)));
   }
   /// <summary>
   /// Plays the dark blur from the start, moves the yacht after 0.4 s under cover of the effect,
   /// then hides the blur when its animation ends.
   /// </summary>
   private IEnumerator JumpRoutne(Vector3 position)
   {
      GameObject blur = GameMgr.Instance._darkBlur;
      AnimationState aniState = blur.animation["Effect_Blur2"];
      aniState.time = 0;
      blur.SetActive(true);
      blur.animation.Play(aniState.name);

      // 0.4 s is scaled time, so a paused game delays the move.
      yield return new WaitForSeconds(0.4f);
      yacht.transform.position = position;
      while (blur.animation.isPlaying) { yield return null; }
      blur.SetActive(false);
   }
   /// <summary>
   /// Lands 2 units behind the target along the yacht's facing, at water level y = 0.
   /// </summary>
   public void JumpPosition(Vector3 pos)
   {
      Vector3 posVec = pos - yacht.transform.forward * 2f;
      posVec.y = 0f;
      StartCoroutine(JumpRoutne(posVec));
   }


   /// <summary>
   /// Picks a grade from 1 to 5 by weighted roll. bigFishRate is added to grade 4 and half of it to
   /// grade 5. Players below level 5 are capped at grade 3.
   /// </summary>
   public short SelectGrade(int bigFishRate)
   {
      int[] grades = new int[5];
      int fullProb = 0;
      int grade = 0;

      int length = m_gradeRate.Length;
      for (int i = 0; i < length; i++)
      {
         // Weights [500,300,150,40,10] with bigFishRate 100 become [500,300,150,140,60], total
         // 1150.
         if (i == 3)
         {
            grades[i] = m_gradeRate[i] + bigFishRate;
         }
         else if (i == 4)
         {
            grades[i] = m_gradeRate[i] + (bigFishRate / 2);
         }
         else
         {
            grades[i] = m_gradeRate[i];
         }
         fullProb += grades[i];
      }

      // Random.Range with ints excludes the upper bound, so val is 0..1149 in the example. With
      // val 960 the running sums 500, 800, 950, 1090 give grade 4.
      int val = Random.Range(0, fullProb);
      int selector = 0;

      for (int i = 0; i < length; i++)
      {
         selector += grades[i];

         if (val < selector)
         {
            grade = i + 1;  //인덱스 보정값.
            break;
         }
      }

      // When all weights are zero no bucket matches and the grade stays 0.
      if (GameMgr.Instance.Player.Level < 5 && grade >= 4)
      {
         grade = 3;
      }

      return (short)grade;
   }

   /// <summary>
   /// Sums the big-fish bonuses: today's fish +2000, zone fish +2000 plus the zone skill ×100, the
   /// casting rate, skill bonuses and the marble big-fish chance.
   /// </summary>
   public int GetBigFishRate(int selectFishCode, int castingResult)
   {
      int bigFishRate = 0;
      SkillManager skillMgr = GameMgr.Instance.Player.MySkillMgr;

      if (selectFishCode == m_todayFishCode)
      {
         bigFishRate += 2000;
      }

      if (selectFishCode == m_fishingZoneFishCode)
      {
         bigFishRate += 2000 + skillMgr.GetSkillValue(eSkill.CASTING_PASSIVE_ZONEBIGFISHUP_RATE) * 100;
      }

      bigFishRate += castingResult;
      bigFishRate += skillMgr.GetSkillValue(eSkill.CASTING_PASSIVE_BIGFISHUP_RATE) * 100;
      // Luck uses integer division and a clamp: luck 9 gives 9/4 = 2, ×120 = 240; luck 10 gives
      // 300, clamped to 255.
      bigFishRate += Mathf.Clamp((_marbleSkillMgr.GetPassiveValue(eNewState.LUCK) + skillMgr.GetSkillValue(eSkill.ALL_PASSIVE_LUCK_CONS)) / 4 * 120, 0, 255);
      bigFishRate += skillMgr.GetSkillValue(eSkill.USING_PASSIVE_BIGFISHUP_CONS) * 100;
      bigFishRate += _marbleSkillMgr.GetPassiveValue(eNewState.BIGFISH_CHANCE);

      return bigFishRate;
   }

   /// <summary>
   /// Chooses battle type, fish and grade for a cast. Single mode checks raid skill, boss skill,
   /// type zone, tutorial quest fish, then the selector; other modes skip raid and quest. Each
   /// branch returns once it sets the fish.
   /// </summary>
   private void GetSelectedBattleInfo()
   {
      int stepIndex = m_stepIndex;
      SkillManager skillMgr = GameMgr.Instance.Player.MySkillMgr;

      // A skill value of 100 or more means the appear skill is active.
      bool isRaidAppear = skillMgr.GetSkillValue(eSkill.FISHING_ACTIVE_RAID_APPEAR) >= 100 ? true : false;
      bool isBossAppear = skillMgr.GetSkillValue(eSkill.FISHING_ACTIVE_BOSS_APPEAR) >= 100 ? true : false;

      if (m_gameMode == DefineEnum.eGameMode.SINGLE)
      {
         int selectTaste = skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GETFISHUP_SOMETASTE_RATE);
         int selectSpecies = skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GETFISHUP_SOMESPECIES_RATE);
         int recommendRate = skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GETFISHUP_SOMESPECIES_RATE, eSkillValueType.Constant_02);
         int questFishCode = GameMgr.Instance.Mission.QuestFishCode;

         // A raid needs both the skill and IsAbleSpawnRaid; the real raid fish is set later in
         // SetCastingInfo.
         if (isRaidAppear && GameMgr.Instance.Player.IsAbleSpawnRaid())
         {
            m_battleType = eBattleType.RAID;
            m_fishData.fishBasecode = Define.RAID_FISHCODE;
            m_fishData.grade = 1;
            return;
         }

         if (isBossAppear)
         {
            m_battleType = eBattleType.BOSS;
            m_fishData.fishBasecode = m_bossFishCode[stepIndex].GetAttribute(FishBaseData.eInt.Code);
            m_fishData.grade = SelectGrade(GetBigFishRate(m_fishData.fishBasecode, m_castingResult));
            return;
         }

         if (m_fishingZoneFishCode != 0)
         {
            if (m_fishingZoneFishCode == m_bossFishCode[stepIndex].GetAttribute(FishBaseData.eInt.Code))
            {
               m_battleType = eBattleType.BOSS;
            }
            else
            {
               m_battleType = eBattleType.NORMAL;
            }
            m_fishData.fishBasecode = m_fishingZoneFishCode;
            m_fishData.grade = SelectGrade(GetBigFishRate(m_fishData.fishBasecode, m_castingResult));
            return;
         }

         // During a tutorial quest the quest fish is caught at grade 1.
         if (GetTutoNumber() != 0)
         {
            m_battleType = eBattleType.NORMAL;
            m_fishData.fishBasecode = questFishCode;
            m_fishData.grade = 1;
            return;
         }

         // The raid chance passed to the selector is 0 when the player cannot spawn a raid.
         m_fishSelector.SetFishProbability(2000, 1, _marbleSkillMgr.GetPassiveValue(eNewState.BOSS_CHANCE) * 10,
            GameMgr.Instance.Player.IsAbleSpawnRaid() ? _marbleSkillMgr.GetPassiveValue(eNewState.RAIDBOSS_CHANCE) * 10 : 0, 2000);
         FishSelectStruct selected = m_fishSelector.SelectFishCode(selectTaste, selectSpecies, recommendRate, m_todayFishCode, questFishCode, _questAddRate, IsOnlyQuestFish());
         m_battleType = selected.battleType;
         m_fishData.fishBasecode = selected.fishcode;
         m_fishData.grade = SelectGrade(GetBigFishRate(m_fishData.fishBasecode, m_castingResult));

         // The quest bonus changes only if the quest fish can appear in the current step with a
         // matching taste.
         if (IsAddableQuestAddRate(questFishCode, m_currentStep, selectTaste))
         {
            SetQuestAddRate(m_fishData.fishBasecode == questFishCode ? true : false);
         }
         return;
      }

      if (isBossAppear)
      {
         m_battleType = eBattleType.BOSS;
         m_fishData.fishBasecode = m_bossFishCode[stepIndex].GetAttribute(FishBaseData.eInt.Code);
         m_fishData.grade = SelectGrade(GetBigFishRate(m_fishData.fishBasecode, m_castingResult));
         return;
      }

      if (m_fishingZoneFishCode != 0)
      {
         if (m_fishingZoneFishCode == m_bossFishCode[stepIndex].GetAttribute(FishBaseData.eInt.Code))
         {
            m_battleType = eBattleType.BOSS;
         }
         else
         {
            m_battleType = eBattleType.NORMAL;
         }
         m_fishData.fishBasecode = m_fishingZoneFishCode;
         m_fishData.grade = SelectGrade(GetBigFishRate(m_fishData.fishBasecode, m_castingResult));
         return;
      }

      int taste = skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GETFISHUP_SOMETASTE_RATE);
      int species = skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GETFISHUP_SOMESPECIES_RATE);
      int recommend = skillMgr.GetSkillValue(eSkill.FISHING_PASSIVE_GETFISHUP_SOMESPECIES_RATE, eSkillValueType.Constant_02);
      int noQuestFishCode = 0;

      m_fishSelector.SetFishProbability(2000, 1, _marbleSkillMgr.GetPassiveValue(eNewState.BOSS_CHANCE) * 10, 0, 2000);
      FishSelectStruct selectedFish = m_fishSelector.SelectFishCode(taste, species, recommend, m_todayFishCode, noQuestFishCode, 0, false);
      m_battleType = selectedFish.battleType;
      m_fishData.fishBasecode = selectedFish.fishcode;
      m_fishData.grade = SelectGrade(GetBigFishRate(m_fishData.fishBasecode, m_castingResult));
   }


   /// <summary>
   /// 관심물고기 확률보너스
   /// 물고기에 대한 rate 
   /// 기본공갈치기 Ldp 20%
   /// 첫번째 캐스팅 20% 
   /// 그 이후 33% 
   /// 그이후 서버에서 access호출시 33%
   /// </summary>
   /// <param name="rate"></param>
   public void SetCastingResult(int rate)
   {

      // The rate is the casting result; SetCastingInfo stores it as m_castingResult.
      StartCoroutine(SetCastingInfo(rate));
   }

   /// <summary>
   /// Guards against overlapping casts. It is set when SetCastingInfo starts and cleared on early
   /// exits, in CastingMode and at the end of Casting.
   /// </summary>
   private bool isCastingBlock = false;
   /// <summary>
   /// Validates and prepares a cast: options, auto fishing, stamina and bait checks, then the step,
   /// fish and battle type. A raid is looked up and loaded first if needed. Stamina and items are
   /// spent after that, and the state moves to Casting.
   /// </summary>
   private IEnumerator SetCastingInfo(int rate)
   {

      if (isCastingBlock)
         yield break;
      else
         isCastingBlock = true;


      GameMgr.Instance.Player.SetAllOptionSetup();

      // Auto fishing is on only when the skill value equals exactly 100.
      m_autoFishing = GameMgr.Instance.Player.MySkillMgr.GetSkillValue(eSkill.FISHING_AUTOFISH) == 100 ? true : false;


      // VS modes cost no stamina.
      int useStamina = GetSpendStamina();
      if (IsVsMode())     // 대전모드는 스테미너 소모량 계산안함 0으로 
         useStamina = 0;


      if (!GameMgr.Instance.Player.IsCheckingStaminaWithAddValue(-useStamina))
      {
         isCastingBlock = false;
         yield break;
      }


      if(!CheckBait())
      {
         isCastingBlock = false;
         yield break;
      }

      m_castingResult = rate;

      Vector2 currentDataPos = PlayerPositionInMinimap();
      // Rebuilds the step selector only when the yacht is in a different step than the previous
      // cast.
      int index = GetStepIndex(currentDataPos.x, currentDataPos.y);

      if (m_stepIndex != index)
      {
         SetFishDataInStep(index);
         m_stepIndex = index;
      }
		GetSelectedBattleInfo();


      if (m_battleType == eBattleType.RAID)
      {
         // Players without a guild always get raid type 0; guild members get 0 or 1, since the int
         // range excludes 2.
         int raidType;
         if (GameMgr.Instance.Player.GuildID == 0)
         {
            raidType = 0;
         }
         else
         {
            raidType = Random.Range(0, 2);
         }

         using (RequestAsync reqAsync = GameMgr.Instance.Raid.RequestRaidFind(raidType))
         {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == Defs.API_RESULT_OK)
            {

            }
         }

         using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestLastRaidTime())
         {
            yield return NetworkManager.WaitRequest(reqAsync);
            int reqResult = reqAsync.GetResult();
            if (reqResult == Defs.API_RESULT_OK)
            {

            }
         }




         // Waits frame by frame until the raid request has filled in a raid code.
         while (GameMgr.Instance.Raid.CurrentRaid.RaidCode == 0)
         {
            yield return null;
         }

         int raidCode = GameMgr.Instance.Raid.CurrentRaid.RaidCode;
         int raidStageIndex = GameMgr.Instance.Database.FindData<RaidData>(raidCode).GetAttribute(RaidData.eInt.UnderSeaIndex);
         m_fishData.fishBasecode = SYSMgr_Raid.GetRaidFishCode(raidCode, raidType);
         m_fishData.grade = 1;

         yield return StartCoroutine(RaidStageLoad(raidStageIndex));
         underSea.SetActive(false);
      }

		// Sets length, weight, HP and model for the chosen fish, then rod and note setup.
		SetFishData();

      SetGameStateValue();

      // Stamina is deducted only after every check and selection has passed, then synced to the
      // server.
      GameMgr.Instance.Player.ProcessStaminaWithAddValue(-useStamina);
      using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
      {
         yield return NetworkManager.WaitRequest(reqAsync);
         int reqResult = reqAsync.GetResult();
         if (reqResult == Defs.API_RESULT_OK)
         {

         }
      }

      yield return StartCoroutine(UseBaitItem());
      yield return StartCoroutine(UseUsingItem());
      GameMgr.Instance.Tutorial.CompleteCheck(3);

      if( !IsVsMode() )
      {
         yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Fishing, 1));
      }

      if(m_battleType == eBattleType.RAID)
      {
         yield return StartCoroutine(GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Raid, 1));
      }
     
      Instance.FishingState = eFishingState.Casting;
   }

   private int _fishLevel = 0;
   /// <summary>
   /// Spends each casting item in Define.CASTING_USING_ITEMCODE that the player has switched on,
   /// one at a time.
   /// </summary>
   private IEnumerator UseUsingItem()
   {
      PlayerMgrScript pm = GameMgr.Instance.Player;
      for (int i = 0, imax = Define.CASTING_USING_ITEMCODE.Length; i < imax; i++)
      {
         int itemCode = Define.CASTING_USING_ITEMCODE[i];
         if (!pm.GetUsingItemState(itemCode))
            continue;

         yield return StartCoroutine(GameMgr.Instance.Inventory.SpendUsingItem(itemCode));
      }
   }

   private IEnumerator UseBaitItem()
   {
      // Spends one unit of the bait chosen for this session.
      yield return StartCoroutine(GameMgr.Instance.Inventory.SpendUsingItem(GameMgr.Instance.Player._setBaitCode));
   }

   /// <summary>
   /// CheckBait() : Returns false if marble is not set 
   /// </summary>
   /// <returns></returns>
   private bool CheckBait()
   {
      // Tutorials skip the bait checks and keep the current bait.
      if (GameMgr.Instance.Tutorial.State != SYSMgr_Tutorial.eTutorialState.NONE)
      {
         return true;
      }

      // A bait code of 0 means none was chosen; an existing bait also needs a count above 0 in the
      // inventory.
      int baitCode = GameMgr.Instance.Player._setBaitCode;

      if (baitCode == 0)
      {
         UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1226));
         return false;
      }

      int marbleID = (GameMgr.Instance.Player._setBaitCode);
      if (GameMgr.Instance.Inventory.GetCountUseItemByCode(marbleID) <= 0)
      {
         UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316)+"11111111", SYSMgr_Localize.GetText(1226));
         return false;
      }

      m_player.ChangeBait(baitCode);

      return true;
   }

   /// <summary>
   /// 
   /// </summary>
   /// <returns></returns>
   private int GetSpendStamina()
   {
      // Tutorials cost no stamina. Otherwise the map cost is reduced by the stamina skill, with a
      // floor of 1: cost 5 with a skill value of 7 becomes 1.
      if (GameMgr.Instance.Tutorial.State != SYSMgr_Tutorial.eTutorialState.NONE)
      {
         return 0;
      }

      MapData stage = GameMgr.Instance.Database.FindData<MapData>(Instance.StageCode);
      int useStamina = stage.GetAttribute(MapData.eShort.UseStamina);

      SkillManager skillMgr = GameMgr.Instance.Player.MySkillMgr;
      // Without the skill the map cost is used as is, even 0.
      if (skillMgr.IsSkillApply(eSkill.STAMINA_PASSIVE_USEDIC_RATE))
      {
         useStamina -= skillMgr.GetSkillValue(eSkill.STAMINA_PASSIVE_USEDIC_RATE);
         if (useStamina <= 0)
         {
            useStamina = 1;
         }
      }
      return useStamina;
   }


   /// <summary>
   /// Uses the current raid's code and type for the fish, at grade 1, then refreshes fish data,
   /// fever code and note info for a raid battle.
   /// </summary>
   private void SetupRaidFishData()
   {

      int raidCode = GameMgr.Instance.Raid.CurrentRaid.RaidCode;
      int raidType = GameMgr.Instance.Raid.CurrentRaid.RaidType;
      m_fishData.fishBasecode = SYSMgr_Raid.GetRaidFishCode(raidCode, raidType);


      m_fishData.grade = 1;
      SetFishData();

      SetFeverFishCode();
      cs_NoteMgr.SetFishInfo(m_fishData.fishBasecode, m_fishData.grade, eBattleType.RAID);
      cs_NoteMgr.SetSwingGuid(GameMgr.Instance.Player.Level);
   }

   /// <summary>
   /// Builds the fish for the fight: length, weight, HP and model. Raids take max and current HP
   /// from the server raid; others scale base HP by grade.
   /// </summary>
   public void SetFishData()
   {
      int hp = 0;
      int startHp = 0;

      // Editor mode can override code, grade and HP. A nonzero edited HP skips the HP calculation
      // below.
      if (m_EditorMode)
      {
         if (m_isEditorFishCode)
         {
            m_fishData.fishBasecode = Myutility.ConvertCodeToInt(32, m_edit_fishCode);
         }
         if (m_isEditGrade)
         {
            m_fishData.grade = (short)m_edit_fishGrade;
         }
         if (m_isEditHP)
         {
            hp = m_edit_fishHP == 0 ? 1 : m_edit_fishHP;
         }
      }

      FishBaseData data = GameMgr.Instance.Database.FindData<FishBaseData>(m_fishData.fishBasecode);
      // Length range runs from this grade's value up to the next grade's value.
      int basic = (short)Define.CalculateValueByGrade(m_fishData.grade, data.GetAttribute(FishBaseData.eShort.BasicLength), data.GetAttribute(FishBaseData.eShort.IncreaseLength));
      int min = (short)Define.CalculateValueByGrade(m_fishData.grade + 1, data.GetAttribute(FishBaseData.eShort.BasicLength), data.GetAttribute(FishBaseData.eShort.IncreaseLength));

      // The int Random.Range excludes its upper bound, so the length is basic to min - 1.
      m_fishData.length = Random.Range(basic, min);
      m_fishData.weight = Define.CalculateWeightByLength(m_fishData.length);


      short objFirst = data.GetAttribute(FishBaseData.eShort.Obj_Firtst);
      short objSecond = data.GetAttribute(FishBaseData.eShort.Obj_Second);



      int basicHp = data.GetAttribute(FishBaseData.eInt.HP);

      // startHp stays 0 when the editor HP override is used.
      if (hp == 0)
      {
         if (m_battleType == eBattleType.RAID)
         {
            hp = GameMgr.Instance.Raid.CurrentRaid.MaxHP;
            startHp = GameMgr.Instance.Raid.CurrentRaid.CurrentHP;
         }
         else if (m_battleType == eBattleType.BOSS)
         {
            // Grade must be 1 to the table length. Base HP 1000 with a grade rate of 0.25 gives
            // 1000 + 250 = 1250.
            hp = basicHp + Mathf.CeilToInt(basicHp * Define.FISH_ADDHPRATE_GRADE[m_fishData.grade - 1]);
            startHp = hp;
         }
         else
         {
            hp = basicHp + Mathf.CeilToInt(basicHp * Define.FISH_ADDHPRATE_GRADE[m_fishData.grade - 1]);
            startHp = hp;
         }
      }

      float size = Define.GetFishObjectSizeWithLength(m_fishData.length);

      m_fishObjectData.Setup(m_fishData, objFirst, objSecond, startHp, hp, size);
   }

   /// <summary>
   /// Targets the camera at the intro anchor, plays the intro clip, and waits its length in real
   /// time or until the screen is touched, then stops it.
   /// </summary>
   private IEnumerator StageIntroCameraMove(Animation ani)
   {
      float t = ani.clip.length;
      AnimationState aniState = ani[ani.clip.name];
      aniState.time = 0;

      cameras[0].gameObject.GetComponent<ThirdPersonCamera_Mode>().ChangeTarget(stageCamera_T, -1f);

      if (ani != null)
      {
         ani.Play();
      }

      // Real time makes the intro length independent of timeScale.
      float currentT = Time.realtimeSinceStartup;
      t += currentT;

      bool isSkip = false;
      while (currentT < t && !isSkip)
      {
         yield return null;
         currentT = Time.realtimeSinceStartup;

         // Any touch ends the intro early.
         if (Input.touchCount > 0)
         {
            isSkip = true;
         }
      }

      if (ani != null)
      {
         ani.Stop();
      }
   }

   public void VSModeGameStart()
   {
   }

   /// <summary>
   /// Flags the VS result and gives matching players their win points. It shows the result at once
   /// when casting or driving; in any other state only a notice is shown, and the next CastingMode
   /// shows the result.
   /// </summary>
   private void VSModeGameEnd()
   {
      m_vsModeResult = true;
      if (m_gameMode == DefineEnum.eGameMode.VSMODE_MATCHING)
         GameMgr.Instance.Player.VSModeGetWinPoint(GameMgr.Instance.Vsmode.VSResult);

      // fishingState is read directly, without the property.
      if (fishingState == eFishingState.CastingMode)
      {
         ShowVSResult();
      }
      else if (fishingState == eFishingState.DrivingMode)
      {
         FishingModeTransformSetup();
         m_player.SetPlayerCamera();
         ShowVSResult();
      }
      else
      {
         UI_PopupMgr.ChangeManual(true, SYSMgr_Localize.GetText(1149), SYSMgr_Localize.GetText(1115));
      }
   }

   /// <summary>
   /// Clears the UI, shows the VS result view and plays the win or lose motion.
   /// </summary>
   private void ShowVSResult()
   {
      UI2_UIManager.Instance.ClearUI();
      UI2_UIManager.Instance.ShowUI(UI2_ViewCode.VSMODEResult);

      if (GameMgr.Instance.Vsmode.VSResult == DefineEnum.eVSMODEWINSTATE.WIN)
      {
         m_player.ShowWinMotion();
      }
      else
      {
         m_player.ShowLoseMotion();
      }
   }

   /// <summary>
   /// Queues the mission success talk for the next driving or casting state.
   /// </summary>
   public void RegistQuestEvent()
   {
      m_questEvent = true;
   }

   /// <summary>
   /// Entering a zone sets its fish as the zone fish, which GetSelectedBattleInfo picks first.
   /// Leaving clears it to 0.
   /// </summary>
   public void EnterFishTypeZone(int fishcode, bool enter)
   {
      if (enter)
      {
         m_fishingZoneFishCode = fishcode;
         m_bTypeZoneEnter = true;
      }
      else
      {
         m_fishingZoneFishCode = 0;
         m_bTypeZoneEnter = false;
      }
   }

   /// <summary>
   /// Score = notePoint × remainRate + hitScore × (0.8 + 0.1 × grade). HP 4800, 48 notes, 20
   /// perfect, 8 good, 30 shown and grade 2 give notePoint 100, hitScore 2600, remainRate 37, score
   /// 6300.
   /// </summary>
   private int CalculatScore(int HP, int maxNoteCount, int perfatCount, int goodCount, int showNoteCount, int fishGrade)
   {
      // HP below 100 is raised to 100, so notePoint is never below 2 with 48 notes.
      HP = Mathf.Max(HP, 100);

      int notePoint = (int)((float)HP / (float)maxNoteCount);
      int hitScore = (int)(notePoint * (perfatCount * 1f + goodCount * 0.75f));
      // Integer cast truncates: 18 of 48 notes left is 37.5, which becomes 37.
      int remainRate = (int)(100f * (maxNoteCount - showNoteCount) / maxNoteCount);

      return (int)(notePoint * remainRate + hitScore * (0.8f + 0.1f * fishGrade));
   }

   /// <summary>
   /// Multiplier from today's fish and equipment. Level 20, licence 3, seven items worth 100000 in
   /// total give 1 + 0.02 × 0.03 × (1.05 + 1.0) ≈ 1.00123; today's fish starts from 1.25 instead.
   /// </summary>
   private float CalculatOtherScore(bool isTodayFish, int level, int licence)
   {
      int partsCount = 7;
      int equipCount = 0;
      int totalPrice = 0;

      SYSMgr_Inventory inventory = GameMgr.Instance.Inventory;
      LoadAllDataScript loadData = GameMgr.Instance.Database;

      for (int i = 0; i < partsCount; i++)
      {
         InventoryItemData invenItem = inventory.FindPartsItemByparsIndex(i);
         if (invenItem.itemID != 0)
         {
            int price = 0;
            if (Define.IsRelicItem(invenItem.item_code))
            {
               RelicItemInfo relicItemInfo = GameMgr.Instance.SysRelic.FindRelicItemInfo(invenItem.itemID);
               price = Define.ScoreRelicItem(relicItemInfo.level);
            }
            else
            {
               ItemData itemData = loadData.FindData<ItemData>(invenItem.item_code);
               DefineEnum.eCashType moneyType = (DefineEnum.eCashType)itemData.GetAttribute(ItemData.eShort.MoneyType);
               price = itemData.GetAttribute(ItemData.eInt.Price);
               if (moneyType == DefineEnum.eCashType.CASH)
               {
                  // Cash-priced items count 3000 times their price; relics are valued by their
                  // level.
                  price *= 3000;
               }
            }

            totalPrice += price;
            equipCount++;
         }
      }

      float todayRate = isTodayFish ? 1.25f : 1f;
      // Level and licence scale the equipment bonus by 0.001 and 0.01 each.
      return todayRate + level * 0.001f * licence * 0.01f * (equipCount * 0.15f + totalPrice * 0.00001f);
   }

   /// <summary>
   /// Adds an NpcScript to each direct child of the NPC root and gives it the main camera.
   /// </summary>
   private void SetNpcComponent(Transform parent)
   {
      for (int count = parent.childCount, i = 0; i < count; i++)
      {
         GameObject child = parent.GetChild(i).gameObject;
         NpcScript npc = Myutility.SafeAddComponent<NpcScript>(child);
         npc.Camera = cameras[0];
      }
   }

   /// <summary>
   /// Puts the yacht at the stage start point with its rotation.
   /// </summary>
   public void ResetPlayerPosition()
   {
      yacht.transform.position = startPoint.transform.position;
      yacht.transform.rotation = startPoint.transform.rotation;
   }

   //--------------------------------
	// 추후 미니게임 삽입시 확장을 용의하게 하기위해 Enum으로 관리.
	int m_currentStep = 0;

	/// <summary>
	/// The order sets the m_txt index, 0 to 3, for the failure texts; GIVEUP is 4.
	/// </summary>
	public enum eFishingFail
	{
		TENTIONOVER, LONGDIST, HOOK, TIMEOVER, GIVEUP
	}

   /// <summary>
   /// Failure reason set by RunFish_FishFailed and read in State_Lose.
   /// </summary>
   private eFishingFail mTxt;


   public void SetEquipCostume()
   { 
   }

   /// <summary>
   /// Clears the accumulated quest fish bonus.
   /// </summary>
   private void ResetQuestAddRate()
   {
      _questAddRate = 0;
   }
   /// <summary>
   /// Catching the quest fish resets the bonus. Missing it adds 10000 on step 0 of the first
   /// fishing stage, and 1000 elsewhere.
   /// </summary>
   private void SetQuestAddRate(bool isQuestFish)
   {
      if (isQuestFish)
      {
         ResetQuestAddRate();
      }
      else
      {
         if (m_stageCode == GameMgr.Instance.Stage.GetFishingStageCode(0) && m_stepIndex == 0)
         {
            _questAddRate += 10000;
         }
         else
         {
            _questAddRate += 1000;
         }
      }
   }
   /// <summary>
   /// The quest bonus applies only if a quest fish exists and has data, its taste fits the selected
   /// one, and it is in the step last reported by InvokeCheckStep.
   /// </summary>
   private bool IsAddableQuestAddRate(int questFishCode, int currentStep, int selectedTast)
   {
      if (questFishCode == 0)     //questfish 없음.
         return false;

      FishBaseData fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(questFishCode);
      if (fishBaseData == null)
         return false;           // 리스트상에 존재하지않음 에러...

      int questFishTast = fishBaseData.GetAttribute(FishBaseData.eInt.Taste);
      // MIX on either side matches any taste; otherwise the tastes must be equal.
      if (questFishTast != (int)GameMgr.eFishingStyle.MIX && selectedTast != (int)GameMgr.eFishingStyle.MIX && questFishTast != selectedTast)
         return false;           //체크...

      //퀘스트 관련 물고기 추가 가능...
      //Step에 해당하는 fishdata에 대한 데이터 셋은 [3~12에 구루프에 대해서 구성]
      FishBaseData tempFishBaseData;
      // Scans the ten slots of that step's normal fish list; bosses are not in it.
      for (int i = 0, imax = 10; i < imax; i++)
      {
         tempFishBaseData = m_fishCodeList[currentStep, i];
         if (tempFishBaseData == null)
            continue;
         int fishCode = tempFishBaseData.GetAttribute(FishBaseData.eInt.Code);
         if (questFishCode == fishCode)
         {
            return true;
         }
      }
      return false;
   }

   /// <summary>
   /// True once the VS mode has any result other than NONE.
   /// </summary>
   private bool CheckIsVsEndGame()
   {
      if (GameMgr.Instance.Vsmode.VSResult != DefineEnum.eVSMODEWINSTATE.NONE)
         return true;
      return false;
   }

   /// <summary>
   /// True for both VS matching and VS friend modes.
   /// </summary>
   private bool IsVsMode()
   {
      if (m_gameMode == DefineEnum.eGameMode.VSMODE_FRIEND || m_gameMode == DefineEnum.eGameMode.VSMODE_MATCHING)
         return true;
      return false;
   }

   /// <summary>
   /// Editor-only overlay shown in CastingMode with m_EditorMode set: fish code field and toggle,
   /// note pattern code field and toggle. The layout is recalculated when the screen width changes.
   /// </summary>
   void OnGUI()
   {


      // Cell size is a twentieth of the screen width; rows stack upward from the bottom edge.
      if (m_edit_width != Screen.width)
      {
         m_edit_width = Screen.width;
         m_edit_height = Screen.height;
         m_edit_basicSize = m_edit_width / 20.0f;
         m_edit_startPoint = new Vector2(0.0f, m_edit_height - m_edit_basicSize);
      }



      if (FishingState == eFishingState.CastingMode && m_EditorMode == true)
      {
         m_eidt_centerlabel = GUI.skin.GetStyle("Label");
         m_eidt_centerlabel.alignment = TextAnchor.MiddleCenter;
         float x = m_edit_startPoint.x;
         float y = m_edit_startPoint.y;

         GUI.Label(
            new Rect(x, y, m_edit_basicSize, m_edit_basicSize),
            "FishCode:", m_eidt_centerlabel);
         x += m_edit_basicSize;

         string str = GUI.TextField(new Rect(x, y, 3 * m_edit_basicSize, m_edit_basicSize), m_edit_fishCode.ToString());
         x += 3 * m_edit_basicSize;
         int parsedFishCode;
         // Unparsable or non-positive fish codes fall back to 1.
         m_edit_fishCode = int.TryParse(str, out parsedFishCode) ? parsedFishCode : 1;
         if (m_edit_fishCode <= 0)
            m_edit_fishCode = 1;

         if (GUI.Button(
            new Rect(x, y, m_edit_basicSize, m_edit_basicSize),
            m_isEditorFishCode ? "V" : string.Empty))
         {
            m_isEditorFishCode = !m_isEditorFishCode;
         }

         x = m_edit_startPoint.x;
         y -= m_edit_basicSize + 10.0f;

         GUI.Label(
            new Rect(x, y, m_edit_basicSize, m_edit_basicSize),
            "패턴코드번호\n(No):", m_eidt_centerlabel);
         x += m_edit_basicSize;

         m_edit_PattenCodeNumber = GUI.TextField(
            new Rect(x, y, m_edit_basicSize * 2.0f, m_edit_basicSize),
            m_edit_PattenCodeNumber.ToString());

         if (string.IsNullOrEmpty(m_edit_PattenCodeNumber))
         {
            m_edit_PattenCodeNumber = "1";
         }


         NoteSectionController.g_Eidt_SetPatternCode = Myutility.ConvertCodeToInt(126, System.Convert.ToInt32(m_edit_PattenCodeNumber));
         x += m_edit_basicSize * 2.0f;

         if (GUI.Button(
            new Rect(x, y, m_edit_basicSize, m_edit_basicSize),
            NoteSectionController.g_Edit_bMode ? "V" : string.Empty))
         {
            NoteSectionController.g_Edit_bMode = !NoteSectionController.g_Edit_bMode;
         }
      }
   }

   GUIStyle m_eidt_centerlabel = null;

   private float m_edit_width;
   private float m_edit_height;
   private float m_edit_basicSize;
   private Vector2 m_edit_startPoint;


#region 튜토리얼 관련 수정
/// <summary>
/// Returns 1 or 2 only in single mode on the first fishing stage, when a given main quest is active
/// and the cast step matches; otherwise 0.
/// </summary>
public int GetTutoNumber()
    {
        if (m_gameMode != DefineEnum.eGameMode.SINGLE)
            return 0;

        if (m_stageCode != GameMgr.Instance.Stage.GetFishingStageCode(0))
            return 0;

        int num = GameMgr.Instance.Mission.GetCurrentMainQuestCode();

        // The tutorial number depends on m_stepIndex, the step of the last cast.
        if (num == 11200020 && m_stepIndex == 0)
            return 1;
        else if (num == 11200110 && m_stepIndex == 1)
            return 2;

        return 0;
    }
#endregion

   /// <summary>
   /// VS modes never give items. Otherwise the chance is ITEM_CHANCE out of 1000; a value of 50
   /// gives 5%.
   /// </summary>
   private bool IsGetItem()
   {
      if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_MATCHING ||
          GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_FRIEND)
         return false;

      // Range(0, 1000) returns 0..999, so a value of 1000 or more always passes.
      if (UnityEngine.Random.Range(0, 1000) < _marbleSkillMgr.GetPassiveValue(eNewState.ITEM_CHANCE))
         return true;
      return false;
   }

   /// <summary>
   /// Voice id tables for catches: grades 1–2 pick from the low list, 3–4 from the middle list, and
   /// any other grade from the high list.
   /// </summary>
   static readonly int[] ID_VOICE_CATCH_LOW_GRADE = new int[] { 4032, 4033, 4034, 4035, 4036, 4037 };
   static readonly int[] ID_VOICE_CATCH_MIDDLE_GRADE = new int[] { 4045 };
   static readonly int[] ID_VOICE_CATCH_HIGH_GRADE = new int[] { 4046 };

   private void PlayVoice_CatchTheFish(int grade)
   {
      if (GameMgr.LoginAPI != GameMgr.eLoginAPI.GF)
         return;

      SYSMgr_Audio.Instance.PlayVoiceSounde(GetVoiceIDCatchTherFish(grade));
   }

   private int GetVoiceIDCatchTherFish(int grade)
   {
      // Each pick is uniform over its list; the one-element lists always return their only id.
      if (grade == 1 || grade == 2)
         return ID_VOICE_CATCH_LOW_GRADE[UnityEngine.Random.Range(0, ID_VOICE_CATCH_LOW_GRADE.Length)];
      else if (grade == 3 || grade == 4)
         return ID_VOICE_CATCH_MIDDLE_GRADE[UnityEngine.Random.Range(0, ID_VOICE_CATCH_MIDDLE_GRADE.Length)];

      return ID_VOICE_CATCH_HIGH_GRADE[UnityEngine.Random.Range(0, ID_VOICE_CATCH_HIGH_GRADE.Length)];
   }

   /// <summary>
   /// Miss voices, one picked at random per loss, and played only for one login API value, as catch
   /// voices are.
   /// </summary>
   static readonly int[] ID_VOICE_MISS = new int[] { 4038, 4039, 4040, 4041, 4042, 4043 };

   private void PlayVoice_MissTherFish()
   {
      if (GameMgr.LoginAPI != GameMgr.eLoginAPI.GF)
         return;

      SYSMgr_Audio.Instance.PlayVoiceSounde(GetVoiceIDMissTherFish());
   }

   private int GetVoiceIDMissTherFish()
   {
      return ID_VOICE_MISS[UnityEngine.Random.Range(0, ID_VOICE_MISS.Length)];
   }

   /// <summary>
   /// Players at level 10 or below get only-quest-fish selection in the fish selector.
   /// </summary>
   private bool IsOnlyQuestFish()
   {
      int level = GameMgr.Instance.Player.Level;
      return level <= 10;//기획에서 요청
   }
}
