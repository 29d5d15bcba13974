/*
 * Drives the on-screen HUD for a salvage mode. It shows repair and treasure counters, repair and
 * salvage progress effects, a minimap with the player and indicator marks, and rotating tips. Init
 * caches the UI objects, Set builds the minimap for a stage and target, and Show subscribes to
 * value notifications on GameMgr.Instance.GameDataTreasureMode. Each notification stores its value
 * in a field and raises a dirty flag, and Update pushes all cached values to the widgets and the
 * top bar at most once per frame. Hide unsubscribes. Repair and salvage button presses, boat-mode
 * and return clicks go out through public events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI2_TMSalvageModeViewController : MonoUI2, UI2_Move
{
        /// <summary>
        /// Animation clip names for the repair particles; ShowRepairEffect plays one of them at
        /// random each time a particle is spawned.
        /// </summary>
        private static readonly string[] ANINAME_REPAIREFF = { "fix", "fix 1", "fix 2", "fix 3" };

        /// <summary>
        /// Number of counter slots in tmResourceList: slot 0 shows repair items, slot 1 ancient
        /// items and slot 2 the treasure box count.
        /// </summary>
        private const int MAX_RESOURCE = 3;
        private const int TREASURBOXINDEX = 2;
        /// <summary>
        /// Number of repair particle objects, so at most this many repair effects can be playing at
        /// once.
        /// </summary>
        private const int MAX_EFFOBJ = 2;

        /// <summary>
        /// Index into tipTextCode of the next tip to show; SetTipText wraps it back to 0 after the
        /// last code.
        /// </summary>
        private int currentTip;
        /// <summary>
        /// Time.time when the tip last changed; IsChangeTip compares against it.
        /// </summary>
        private float lastTipTime;
        
        private GameObject view;
        private UI2_TopBattleViewController topViewController;
        private UI2_TMTopBattleViewController tmTopViewController;
        private UI2_TMResource[] tmResourceList;
        private GameObject btnSalvage, btnRepair;
        private GameObject btnBoatMode;
        //Repair
        private GameObject rpEff_Obj;
        private UILabel rpEff_lbRepairValue;
        private UISlider rpEff_sdRepair;
        private GameObject[] rpEff_effRepairSpend;
        //Salvage
        private GameObject sdEff_Obj;
        private UILabel sdEff_lbSalvageValue;
        private UISlider sdEff_sdSalvage;
        private GameObject sdEff_effSalvageDoing;
        private GameObject scEff_completeObj;
        private UILabel scEff_label;

        private GameObject btnReturn;
        private StageInfo stageInfo;
        private Transform indicateTarget;
        private GameObject miniMap;
        
        /// <summary>
        /// True while the repair button is held down, as set by the onPress handler; it gates the
        /// repair progress bar and the repair particle effect.
        /// </summary>
        private bool isRepair;
        /// <summary>
        /// True while the salvage button is held down; it gates SetDoSalvageInfo in Update and the
        /// salvage-complete popup.
        /// </summary>
        private bool isSalvage;

        private int _acientItemCount;
        private int _repairItemCount;
        private int _maxbuffTimeSpeedUp;
        private int _maxbuffTimeSalvageUp;
        private int _maxbuffTimeHide;
        private int _maxbuffDelayTimeSpeedUp;
        private int _maxbuffDelayTimeSalvageUp;
        private int _maxbuffDelayTimeHide;
        private int _buffTimeSalvageUp;
        private int _buffTimeArmor;
        private int _buffTimeDetected;
        private int _buffTimeHide;
        private int _buffTimeSpeedUp;
        private int _buffDelayTimeSalvageUp;
        private int _buffDelayTimeHide;
        private int _buffDelayTimeSpeedUp;
        /// <summary>
        /// Boxes salvaged so far, as last notified; shown over _maxBoxCount.
        /// </summary>
        private int _currentboxCount;
        /// <summary>
        /// Box capacity, fixed at 10 in Init; it also sizes the per-box arrays, so box indexes from
        /// indicators or salvageBoxIndex must stay within 0 to 9.
        /// </summary>
        private int _maxBoxCount;
        private int _maxHP;
        private int _currentHP;
        private int _currentDist;
        private int _maxDist;
        private int _gameTime;
        /// <summary>
        /// Stays -1 until the first look-state notification arrives, and is then passed to the top
        /// bar as is.
        /// </summary>
        private int _lookState;
        /// <summary>
        /// Scale of the minimap's Map child, used as the destination size when converting world x/z
        /// into minimap coordinates.
        /// </summary>
        private Vector2 _miniMapSize;
        /// <summary>
        /// Local position of the Map child, used as the destination offset for the same conversion.
        /// </summary>
        private Vector2 _miniMapOffset;
        /// <summary>
        /// One handler per box slot, built once in Init so the same delegate instances can be
        /// removed in DetachValueListener; a fresh lambda passed to -= would not match and would
        /// leave the handler attached.
        /// </summary>
        private System.Action<float>[] delegateUpdateProgress;
        /// <summary>
        /// Salvage progress per box on a 0 to 100 scale: UpdateMark hides a box's mark at 100 and
        /// SetDoSalvageInfo scales it by 0.01 for the slider.
        /// </summary>
        private float[] _treasureBoxProgress;
        private Vector2[] _boxCoordPosition;

        /// <summary>
        /// Not assigned in Init, yet Set, Release and UpdateMark iterate it, so it has to be filled
        /// before Set is called.
        /// </summary>
        public MarkWithText[] _markList;
        /// <summary>
        /// Indicator list obtained from GameMgr; UpdateMark reads it on every refresh to place
        /// marks by type and code.
        /// </summary>
        private List<MapIndicate> m_indicateList;

        private Transform _target;

        /// <summary>
        /// Five area selectors, Area1 to Area5, found in the minimap prefab; SetStepArea highlights
        /// the one that matches the player's step.
        /// </summary>
        private UIObjectSelect[] _stepArea;

        /// <summary>
        /// Localization codes that SetTipText cycles through, one every five seconds.
        /// </summary>
        private int[] tipTextCode = {1970, 1971, 1972};
        private UILabel _tip;
        /// <summary>
        /// Dirty flag: Refresh sets it and Update clears it after redrawing, so many notifications
        /// in one frame cost one redraw.
        /// </summary>
        private bool isRefresh;

        /// <summary>
        /// Raised when the return button is clicked while the controller is active.
        /// </summary>
        public event Action evt_ActReturn;
        public event Action evt_ActBoatMode;
        
        /// <summary>
        /// Raised with true when the repair button is pressed and false when it is released.
        /// </summary>
        public event Action<bool> evt_ActRepair;
        public event Action<bool> evt_ActSalvage;

        public UI2_TMSalvageModeViewController()
        {
        }

        public override void Init()
        {
            base.Init();

            {
                // The list is fetched only once; later Init calls keep the existing reference.
                if (null == m_indicateList)
                {
                    m_indicateList = GameMgr.Instance.MapIndicate.GetIndicateListRef();
                }
            }

            view = GetUI("View");
            // The top bar controller takes this view's code; the treasure-mode top controller
            // below gets the buff, HP, distance, time and look-state values.
            topViewController = new UI2_TopBattleViewController(GetUI<UI2_TopStateView_Battle>("TopView"), this.ViewCode);
            tmTopViewController = new UI2_TMTopBattleViewController(GetUI<UI2_TMTopAddStateView>("TM_TopView"));

            // The slot order here must match SetResourceValue and SetTreasureBoxValue: repair,
            // treasure, box.
            tmResourceList = new UI2_TMResource[MAX_RESOURCE];
            tmResourceList[0] = new UI2_TMResource();
            tmResourceList[0]._root = GetUI("Resource_Repair");
            tmResourceList[0].Init();

            tmResourceList[1] = new UI2_TMResource();
            tmResourceList[1]._root = GetUI("Resource_Treasure");
            tmResourceList[1].Init();

            tmResourceList[2] = new UI2_TMResource();
            tmResourceList[2]._root = GetUI("Resource_Box");
            tmResourceList[2].Init();

            _tip = this.GetUI<UILabel>("Lb_Tip");

            btnSalvage = GetUI("Btn_Salvage");
            btnRepair = GetUI("Btn_Repair");
            btnBoatMode = GetUI("Btn_BoatMode");
            
            //Repair
            rpEff_Obj = GetUI("Eff_Repair");
            rpEff_lbRepairValue = Myutility.FindChildrenByPath<UILabel>(rpEff_Obj, "Guage/PREFAB_PROGRESS_BAR_1/NUMBER");
            rpEff_sdRepair = Myutility.FindChildrenByPath<UISlider>(rpEff_Obj, "Guage/PREFAB_PROGRESS_BAR_1/PROGRESS_BAR");
            rpEff_effRepairSpend = new GameObject[MAX_EFFOBJ];
            rpEff_effRepairSpend[0] = Myutility.FindChildrenByPath(rpEff_Obj, "PARTICLE_1");
            rpEff_effRepairSpend[1] = Myutility.FindChildrenByPath(rpEff_Obj, "PARTICLE_2");
            sdEff_Obj = GetUI("Eff_DoSalvage");
            sdEff_lbSalvageValue = Myutility.FindChildrenByPath<UILabel>(sdEff_Obj, "Guage/PREFAB_PROGRESS_BAR_1/NUMBER");
            sdEff_sdSalvage = Myutility.FindChildrenByPath<UISlider>(sdEff_Obj, "Guage/PREFAB_PROGRESS_BAR_1/PROGRESS_BAR");
            sdEff_effSalvageDoing = Myutility.FindChildrenByPath(sdEff_Obj, "Crane");
            scEff_completeObj = GetUI("Eff_CompleteSalvage");
            scEff_label = Myutility.FindChildrenByPath<UILabel>(scEff_completeObj, "number");
            btnReturn = GetUI("Btn_Return");
            indicateTarget = this.GetUI<Transform>("IndicateTarget");

            // Boat mode, return and the completion popup use onClick and reach Act(GameObject).
            // Repair and salvage use onPress and reach Act(GameObject, bool) with the held state,
            // so they act on both press and release.
            UIEventListener.Get(btnBoatMode).onClick = Act;
            UIEventListener.Get(btnRepair).onPress = Act;
            UIEventListener.Get(btnSalvage).onPress = Act;
            UIEventListener.Get(btnReturn).onClick = Act;
            UIEventListener.Get(scEff_completeObj).onClick = Act;

            _acientItemCount = 0;
            _repairItemCount = 0;
            _maxbuffTimeSpeedUp = 0;
            _maxbuffTimeSalvageUp = 0;
            _maxbuffTimeHide = 0;
            _maxbuffDelayTimeSpeedUp = 0;
            _maxbuffDelayTimeSalvageUp = 0;
            _maxbuffDelayTimeHide = 0;
            _buffTimeSalvageUp = 0;
            _buffTimeArmor = 0;
            _buffTimeDetected = 0;
            _buffTimeHide = 0;
            _buffTimeSpeedUp = 0;
            _buffDelayTimeSalvageUp = 0;
            _buffDelayTimeHide = 0;
            _buffDelayTimeSpeedUp = 0;
            _currentboxCount = 0;
            // Capacity is fixed here, before the arrays below are sized from it.
            _maxBoxCount = 10;
            _maxHP = 0;
            _currentHP = 0;
            _currentDist = 0;
            _maxDist = 0;
            _gameTime = 0;
            _lookState = -1;
            _treasureBoxProgress = new float[_maxBoxCount];
            _boxCoordPosition = new Vector2[_maxBoxCount];
            delegateUpdateProgress = new Action<float>[_maxBoxCount];

            for (int i = 0; i < _treasureBoxProgress.Length; i++)
            {
                _treasureBoxProgress[i] = 0f;
                _boxCoordPosition[i] = Vector2.zero;
                // The copy is needed because a for-loop variable is shared by every closure;
                // without it each handler would see the final value 10 and index past the array.
                int index = i;
                delegateUpdateProgress[i] = (data) =>
                    {
                        UpdateTreasureProgress(index, data);
                    };
            }
            _miniMapSize = Vector2.one;
            _miniMapOffset = Vector2.zero;

            isRepair = false;
            isSalvage = false;
            // The view starts hidden; Show turns it on and plays the intro animation.
            view.SetActive(false);
        }

        public override bool ViewActiveSelf
        {
            get { return this.view.activeSelf; }
        }

        /// <summary>
        /// Must run before Show: ShowReady calls SetStepArea, which needs the _stepArea built by
        /// InitMap, and the refresh path reads stageInfo and _target.
        /// </summary>
        public void Set(Transform target, StageInfo stageInfo)
        {
            this.stageInfo = stageInfo;
            _target = target;

            InitMap();
            MarkInit();
        }

        private void MarkInit()
        {
            for (int i = 0; i < _markList.Length; i++)
            {
                _markList[i].Init();
            }
        }

        /// <summary>
        /// Destroys the minimap and clears the stage. SetStepArea and UpdateMark read these, so Set
        /// has to run again before the view is shown or refreshed.
        /// </summary>
        public void Release()
        {
            this.stageInfo = null;

            ReleaseMap();
            MarkRelease();
        }

        private void MarkRelease()
        {
            for (int i = 0; i < _markList.Length; i++)
            {
                _markList[i].Release();
            }
        }

        /// <summary>
        /// Marks are bracketed by ActiveStart and ActiveEnd; between them each indicator calls
        /// ActiveMark or DeactiveMark on every mark of its type, not just the first one found. The
        /// direction-mark flag is always false here and the direction is zero.
        /// </summary>
        private void UpdateMark()
        {
            if (null == m_indicateList)
            {
                return;
            }

            int iCount = m_indicateList.Count;

            for (int i = 0; i < _markList.Length; i++)
            {
                _markList[i].ActiveStart();
            }
            for (int i = 0; i < iCount; i++)
            {
                var refIndicate = m_indicateList[i];
                // World x and z become minimap x and y; the height is dropped.
                var tIndicatePos = new Vector2(refIndicate.Position.x, refIndicate.Position.z);

                // Maps the point from the stage rectangle (Offset, Size) into the minimap
                // rectangle cached by InitMap.
                Vector2 newPosition = Myutility.ConvertSourcePositionToDestPosition(
                    tIndicatePos, stageInfo.Offset, stageInfo.Size,
                    _miniMapOffset, _miniMapSize);
                bool bDrawDironalMark = false;
                Vector3 tDirValue = Vector3.zero;

                for (int j = 0; j < _markList.Length; j++)
                {
                    if (_markList[j].type == m_indicateList[i].Type)
                    {
                        int code = m_indicateList[i].Code;
                        // The indicator's Code is used directly as a box index, so it must lie in
                        // 0 to 9 or this line throws.
                        float treasureBoxProgress = _treasureBoxProgress[code];
                        var percentText = string.Empty;

                        // Example: progress 100 hides the mark; 0.5 shows it with no text; 42.7
                        // shows "43%", because F0 rounds.
                        if (treasureBoxProgress >= 100f)
                        {
                            _markList[j].DeactiveMark();
                        }
                        else
                        {
                            if (treasureBoxProgress < 1f)
                            {
                                percentText = string.Empty;
                            }
                            else
                            {
                                percentText = string.Format("{0}%", treasureBoxProgress.ToString("F0"));
                            }

                            _markList[j].ActiveMark(bDrawDironalMark, tDirValue, newPosition, percentText);
                        }
                    }
                }

            }
            for (int i = 0; i < _markList.Length; i++)
            {
                _markList[i].ActiveEnd();
            }
        }

        private void SetPlayerMark()
        {
            // Uses the target's world x/z, converted the same way as the indicator marks.
            Vector2 oldPosition = new Vector2(_target.position.x, _target.position.z);
            Vector2 newPosition = Myutility.ConvertSourcePositionToDestPosition(oldPosition
                , stageInfo.Offset, stageInfo.Size, _miniMapOffset, _miniMapSize);

            // z is set to -5 so the player marker sits at a different depth from the map and marks
            // on the UI layer.
            indicateTarget.localPosition = new Vector3(newPosition.x, newPosition.y, -5f);

            // World yaw turns about Y, while the 2D marker turns about Z in the opposite visual
            // sense, so the angle is negated to keep the heading matching on the map.
            indicateTarget.localEulerAngles = new Vector3(0f, 0f, -1f * _target.eulerAngles.y);
        }

        private void InitMap()
        {
            GameObject targetPrefab = stageInfo.MinimapUI;
            // Instantiates the stage's minimap prefab under RootMiniMap; ReleaseMap destroys this
            // instance.
            miniMap = NGUITools.AddChild(GetUI("RootMiniMap"), targetPrefab);
            targetPrefab = null;

            var mapBg = Myutility.FindChildrenByPath<Transform>(miniMap, "Map");

            // The Map child's scale and position define the destination rectangle for all
            // coordinate conversions.
            _miniMapSize = new Vector2(mapBg.localScale.x, mapBg.localScale.y);
            _miniMapOffset = new Vector2(mapBg.localPosition.x, mapBg.localPosition.y);

            UITexture mapTexture = mapBg.GetComponent<UITexture>();

            // The stage texture is applied only when Map has a UITexture; otherwise the prefab's
            // own look is kept.
            if (null != mapTexture)
            {
                mapTexture.mainTexture = stageInfo.MiniMapTex;
            }

            // Exactly five areas are looked up, Area1 to Area5; ReleaseMap assumes the same count.
            _stepArea = new UIObjectSelect[5];
            for (int i = 0; i < 5; i++)
            {
                _stepArea[i] = Myutility.FindChildrenByPath<UIObjectSelect>(miniMap, string.Format("Area{0}", (i + 1).ToString()));
            }
        }

        private void ReleaseMap()
        {
            for (int i = 0; i < 5; i++)
            {
                _stepArea[i] = null;
            }
            _stepArea = null;

            GameObject.Destroy(miniMap);
            miniMap = null;

            // Resets the conversion rectangle to the same defaults Init uses.
            _miniMapSize = Vector2.one;
            _miniMapOffset = Vector2.zero;
        }

        private void SetStepArea()
        {
            Vector3 position = _target.transform.position;
            // If the stage returns an index outside 0 to 4, no area is selected.
            int stepIndex = stageInfo.GetStepIndex(position.x, position.z);

            for (int i = 0, cachedLength = _stepArea.Length; i < cachedLength; i++)
            {
                _stepArea[i].SetSelect(stepIndex == i ? 1 : 0);
            }

        }

        public void Show()
        {
            // Showing twice is a no-op, so listeners are never attached twice.
            if (this.view.gameObject.activeSelf)
            {
                return;
            }

            this.view.gameObject.SetActive(true);

            // Active runs when the forward animation finishes and starts a guide.
            ActiveAnimation.Play(this.view.animation, AnimationOrTween.Direction.Forward
                , new ActiveAnimation.OnFinished(this.Active));

            AttachValueListener();
            // Notify is called after the listeners are attached, so anything it sends reaches the
            // handlers just added.
            GameMgr.Instance.GameDataTreasureMode.Notify();

            // Enabling the component lets Update run the refresh, tip and salvage logic.
            base.enabled = true;
            IsActiveAble = true;

            // Resets all effects to hidden and marks the view dirty before the first Update.
            ShowReady();
            SetData();
        }

        private void Active(ActiveAnimation anim)
        {
            GameMgr.Instance.Guide.StartGuid ( 13100190 );
        }

        public void Hide()
        {
            // Hiding an already hidden view is a no-op, which also keeps DetachValueListener from
            // running twice.
            if (!this.view.gameObject.activeSelf)
            {
                return;
            }

            // Update stops at once and listeners are removed before the reverse animation, so no
            // values are pushed while the view fades out.
            enabled = false;
            DetachValueListener();
            IsActiveAble = false;

            ActiveAnimation.Play(this.view.animation, AnimationOrTween.Direction.Reverse
                , new ActiveAnimation.OnFinished(this.DeActive));
        }

        private void DeActive(ActiveAnimation anim)
        {
            // The view is deactivated only after the reverse animation ends, and Uimgr is told the
            // hide is complete.
            Uimgr.HideComplete(ViewCode);
            this.view.gameObject.SetActive(false);
        }

        private void Act(UnityEngine.GameObject g)
        {
            // Clicks are ignored while the controller is inactive; this also covers Back, which
            // goes through here.
            if (!this.ActiveSelf)
            {
                return;
            }

            if (btnBoatMode == g)
            {
                if (null != evt_ActBoatMode)
                {
                    evt_ActBoatMode();
                }
            }
            else if (btnReturn == g)
            {
                if (null != evt_ActReturn)
                {
                    evt_ActReturn();
                }
            }
            else if (scEff_completeObj == g)
            {
                // Clicking the completion popup closes it; ShowSalvageCompleteEffect opens it
                // again.
                scEff_completeObj.SetActive(false);
            }
        }

        private void Act(UnityEngine.GameObject g, bool state)
        {
            // state is true when the button goes down and false when it comes up, so repair and
            // salvage run only while held.
            if (btnRepair == g)
            {
                this.isRepair = state;
                Debug.Log("Repair:" + state);
                evt_ActRepair(state);
            }
            else if (btnSalvage == g)
            {
                isSalvage = state;
                evt_ActSalvage(state);
            }
        }

        //Animation
        public bool IsRairAnimation()
        {
            // The repair effect counts as playing whenever its root object is active.
            bool IsRepairAnimation = false;

            if (rpEff_Obj.activeSelf)
            {
                IsRepairAnimation = true;
            }

            return IsRepairAnimation;
        }

        public void StartRepairAnimation()
        {
            this.rpEff_Obj.SetActive(true);
            this.rpEff_sdRepair.gameObject.SetActive(true);
            this.rpEff_lbRepairValue.gameObject.SetActive(true);
        }

        public void StopRepairAnimation()
        {
            this.rpEff_Obj.SetActive(false);
            this.rpEff_sdRepair.gameObject.SetActive(false);
            this.rpEff_lbRepairValue.gameObject.SetActive(false);

            // Particles that are already inactive are skipped; the active ones are turned off.
            for (int i = 0, cachedLength = rpEff_effRepairSpend.Length; i < cachedLength; i++)
            {
                if (false == rpEff_effRepairSpend[i].activeSelf)
                {
                    continue;
                }

                rpEff_effRepairSpend[i].SetActive(false);
            }
        }

        /// <summary>
        /// Turns on the first idle particle and plays a random clip on it (Random.Range with ints
        /// excludes the upper bound, so the index is 0 to 3). If both particles are busy, nothing
        /// is spawned.
        /// </summary>
        public void ShowRepairEffect()
        {
            for (int i = 0, cachedLength = rpEff_effRepairSpend.Length; i < cachedLength; i++ )
            {
                if (rpEff_effRepairSpend[i].activeSelf)
                {
                    continue;
                }

                int radomIndex = UnityEngine.Random.Range(0, ANINAME_REPAIREFF.Length);
                rpEff_effRepairSpend[i].SetActive(true);
                rpEff_effRepairSpend[i].animation.Play(ANINAME_REPAIREFF[radomIndex]);
                break;
            }
        }

        public void StartSalvageAnimation()
        {
            this.sdEff_Obj.SetActive(true);
            this.sdEff_sdSalvage.gameObject.SetActive(true);
            this.sdEff_lbSalvageValue.gameObject.SetActive(true);
            this.sdEff_effSalvageDoing.SetActive(true);
        }

        public void StopSalvageAnimation()
        {
            this.sdEff_Obj.SetActive(false);
            this.sdEff_sdSalvage.gameObject.SetActive(false);
            this.sdEff_lbSalvageValue.gameObject.SetActive(false);
            this.sdEff_effSalvageDoing.SetActive(false);
        }

        public void ShowSalvageCompleteEffect(int curr, int max)
        {
            // Example: curr 3 and max 10 show "3/10". The popup stays until it is clicked.
            this.scEff_completeObj.SetActive(true);
            this.scEff_label.text = string.Format("{0}/{1}", curr, max).ToString();
        }

        /// <summary>
        /// Hides every repair and salvage effect, leaves the popup label on but its popup closed,
        /// highlights the current area and requests a redraw.
        /// </summary>
        private void ShowReady()
        {
            rpEff_Obj.SetActive(false);
            rpEff_sdRepair.gameObject.SetActive(false);
            rpEff_lbRepairValue.gameObject.SetActive(false);
            for (int i = 0, cachedLength = rpEff_effRepairSpend.Length; i < cachedLength; i++ )
            {
                rpEff_effRepairSpend[i].SetActive(false);
            }
            
            this.sdEff_Obj.SetActive(false);
            this.sdEff_sdSalvage.gameObject.SetActive(false);
            this.sdEff_lbSalvageValue.gameObject.SetActive(false);
            this.sdEff_effSalvageDoing.SetActive(false);
            
            scEff_label.gameObject.SetActive(true);
            this.scEff_completeObj.SetActive(false);

            SetStepArea();

            Refresh();
        }

        private void SetData()
        {
        }

        /// <summary>
        /// Each += here has a matching -= in DetachValueListener; a new value source must be added
        /// to both, or its handler stays attached after Hide.
        /// </summary>
        private void AttachValueListener()
        {
            var refConcreteData = GameMgr.Instance.GameDataTreasureMode;

            refConcreteData.maxbuffSalvageUp.EvtNotify += UpdateMaxBuffSalvageUp;
            refConcreteData.maxbuffHide.EvtNotify += UpdateMaxBuffHide;
            refConcreteData.maxbuffSpeedUp.EvtNotify += UpdateMaxBuffSpeedUp;
            refConcreteData.maxbuffSalvageUpDelay.EvtNotify += UpdateMaxBuffSalvageUpDelay;
            refConcreteData.maxbuffHideDelay.EvtNotify += UpdateMaxBuffHideDelay;
            refConcreteData.maxbuffSpeedUpDelay.EvtNotify += UpdateMaxBuffSpeedUpDelay;
            refConcreteData.buffSalvageUpTime.EvtNotify += UpdateBuffSalvageUpTime;
            refConcreteData.buffSuperArmorTime.EvtNotify += UpdateBuffSuperArmorTime;
            refConcreteData.buffdetectedTime.EvtNotify += UpdateBuffDetectedTime;
            refConcreteData.buffHideTime.EvtNotify += UpdateBuffHideTime;
            refConcreteData.buffSpeedUpTime.EvtNotify += UpdateBuffSpeedUpTime;
            refConcreteData.buffSalvageUpDelay.EvtNotify += UpdateBuffSalvageUpDelay;
            refConcreteData.buffHideDelay.EvtNotify += UpdateBuffHideDelay;
            refConcreteData.buffSpeedUpDelay.EvtNotify += UpdateBuffSpeedUpDelay;
            refConcreteData.acientItemCount.EvtNotify += UpdateAcientItemCount;
            refConcreteData.repairItemCount.EvtNotify += UpdateRepairItemCount;
            refConcreteData.treasureBoxCount.EvtNotify += UpdateTreasureBoxCount;
            refConcreteData.maxBoatHP.EvtNotify += UpdateMaxBoatHP;
            refConcreteData.currBoatHP.EvtNotify += UpdateCurrBoatHP;
            refConcreteData.currKrakenDist.EvtNotify += UpdateCurrKrakenDist;
            refConcreteData.maxKrakenDist.EvtNotify += UpdateMaxKrakenDist;
            refConcreteData.gameTime.EvtNotify += UpdateGameTime;
            refConcreteData.krakenLookState.EvtNotify += UpdateLookState;

            // Loops over the data's array length while indexing delegateUpdateProgress, which has
            // 10 entries, so the data array must not be longer than that.
            for (int i = 0, cachedLength = refConcreteData.treasureProgress.Length; i < cachedLength; i++ )
            {
                refConcreteData.treasureProgress[i].EvtNotify += delegateUpdateProgress[i];
            }
        }

        private void DetachValueListener()
        {
            var refConcreteData = GameMgr.Instance.GameDataTreasureMode;

            refConcreteData.maxbuffSalvageUp.EvtNotify -= UpdateMaxBuffSalvageUp;
            refConcreteData.maxbuffHide.EvtNotify -= UpdateMaxBuffHide;
            refConcreteData.maxbuffSpeedUp.EvtNotify -= UpdateMaxBuffSpeedUp;
            refConcreteData.maxbuffSalvageUpDelay.EvtNotify -= UpdateMaxBuffSalvageUpDelay;
            refConcreteData.maxbuffHideDelay.EvtNotify -= UpdateMaxBuffHideDelay;
            refConcreteData.maxbuffSpeedUpDelay.EvtNotify -= UpdateMaxBuffSpeedUpDelay;
            refConcreteData.buffSalvageUpTime.EvtNotify -= UpdateBuffSalvageUpTime;
            refConcreteData.buffSuperArmorTime.EvtNotify -= UpdateBuffSuperArmorTime;
            refConcreteData.buffdetectedTime.EvtNotify -= UpdateBuffDetectedTime;
            refConcreteData.buffHideTime.EvtNotify -= UpdateBuffHideTime;
            refConcreteData.buffSpeedUpTime.EvtNotify -= UpdateBuffSpeedUpTime;
            refConcreteData.buffSalvageUpDelay.EvtNotify -= UpdateBuffSalvageUpDelay;
            refConcreteData.buffHideDelay.EvtNotify -= UpdateBuffHideDelay;
            refConcreteData.buffSpeedUpDelay.EvtNotify -= UpdateBuffSpeedUpDelay;
            refConcreteData.acientItemCount.EvtNotify -= UpdateAcientItemCount;
            refConcreteData.repairItemCount.EvtNotify -= UpdateRepairItemCount;
            refConcreteData.treasureBoxCount.EvtNotify -= UpdateTreasureBoxCount;
            refConcreteData.maxBoatHP.EvtNotify -= UpdateMaxBoatHP;
            refConcreteData.currBoatHP.EvtNotify -= UpdateCurrBoatHP;
            refConcreteData.currKrakenDist.EvtNotify -= UpdateCurrKrakenDist;
            refConcreteData.maxKrakenDist.EvtNotify -= UpdateMaxKrakenDist;
            refConcreteData.gameTime.EvtNotify -= UpdateGameTime;
            refConcreteData.krakenLookState.EvtNotify -= UpdateLookState;

            for (int i = 0, cachedLength = refConcreteData.treasureProgress.Length; i < cachedLength; i++)
            {
                refConcreteData.treasureProgress[i].EvtNotify -= delegateUpdateProgress[i];
            }
        }

        /// <summary>
        /// All value handlers follow this pattern: cache the value and mark the view dirty. Update
        /// draws the change on the next frame.
        /// </summary>
        private void UpdateMaxBuffSalvageUp(int data)
        {
            _maxbuffTimeSalvageUp = data;
            Refresh();
        }

        private void UpdateMaxBuffHide(int data)
        {
            _maxbuffTimeHide = data;
            Refresh();
        }

        private void UpdateMaxBuffSpeedUp(int data)
        {
            _maxbuffTimeSpeedUp = data;
            Refresh();
        }

        private void UpdateMaxBuffSalvageUpDelay(int data)
        {
            _maxbuffDelayTimeSalvageUp = data;
            Refresh();
        }

        private void UpdateMaxBuffHideDelay(int data)
        {
            _maxbuffDelayTimeHide = data;
            Refresh();
        }

        private void UpdateMaxBuffSpeedUpDelay(int data)
        {
            _maxbuffDelayTimeSpeedUp = data;
            Refresh();
        }

        private void UpdateBuffSalvageUpTime(int data)
        {
            _buffTimeSalvageUp = data;
            Refresh();
        }

        private void UpdateBuffSuperArmorTime(int data)
        {
            _buffTimeArmor = data;
            Refresh();
        }

        private void UpdateBuffDetectedTime(int data)
        {
            _buffTimeDetected = data;
            Refresh();
        }

        private void UpdateBuffHideTime(int data)
        {
            _buffTimeHide = data;
            Refresh();
        }

        private void UpdateBuffSpeedUpTime(int data)
        {
            _buffTimeSpeedUp = data;
            Refresh();
        }

        private void UpdateBuffSalvageUpDelay(int data)
        {
            _buffDelayTimeSalvageUp = data;
            Refresh();
        }

        private void UpdateBuffHideDelay(int data)
        {
            _buffDelayTimeHide = data;
            Refresh();
        }

        private void UpdateBuffSpeedUpDelay(int data)
        {
            _buffDelayTimeSpeedUp = data;
            Refresh();
        }

        private void UpdateAcientItemCount(int data)
        {
            _acientItemCount = data;
            Refresh();
        }

        private void UpdateRepairItemCount(int data)
        {
            // The old count is compared before it is overwritten: a drop from 5 to 4 while repair
            // is held spawns a particle; drops while not repairing and rises show nothing.
            if (isRepair)
            {
                if (_repairItemCount > data)
                {
                    ShowRepairEffect();
                }
            }
            _repairItemCount = data;
            Refresh();
        }

        private void UpdateTreasureBoxCount(int data)
        {
            // A rise while salvage is held, for example 2 to 3, opens the popup with "3/10";
            // changes while not salvaging only update the counter.
            if (isSalvage)
            {
                if (data > _currentboxCount)
                {
                    ShowSalvageCompleteEffect(data, _maxBoxCount);
                }
            }
            _currentboxCount = data;
            Refresh();
        }

        private void UpdateMaxBoatHP(int data)
        {
            _maxHP = data;
            Refresh();
        }

        private void UpdateCurrBoatHP(int data)
        {
            _currentHP = data;
            Refresh();
        }

        private void UpdateCurrKrakenDist(int data)
        {
            _currentDist = data;
            Refresh();
        }

        private void UpdateMaxKrakenDist(int data)
        {
            _maxDist = data;
            Refresh();
        }

        private void UpdateGameTime(int data)
        {
            _gameTime = data;
            Refresh();
        }

        /// <summary>
        /// Reached through the per-box closures built in Init, with index fixed at creation.
        /// </summary>
        private void UpdateTreasureProgress(int index, float obj)
        {
            _treasureBoxProgress[index] = obj;
            Refresh();
        }

        private void UpdateBoxPosition(int index, Vector2 obj)
        {
            _boxCoordPosition[index] = obj;
            Refresh();
        }

        private void UpdateLookState(int obj)
        {
            _lookState = obj;
            Refresh();
        }

        private void Update()
        {
            // Clearing the flag before redrawing means a Refresh raised during the redraw
            // schedules one more pass on the next frame.
            if (isRefresh)
            {
                isRefresh = false;

                SetResourceValue();
                SetTreasureBoxValue();
                BroadCastUpdateBuffTime();
                BroadCastUpdateBoatHP();
                BroadCastUpdateKraken();
                BroadCastUpdateTime();
                BroadCastUpdateLookState();

                UpdateMark();
                // The player marker is placed only on refresh frames, so it moves when some value
                // notification arrives, not on every frame.
                SetPlayerMark();
            }

            // Tips rotate only while the view object is active.
            if (ViewActiveSelf)
            {
                if (IsChangeTip())
                {
                    SetTipText();
                }
            }

            // The salvage bar is updated every frame while held, reading salvageBoxIndex straight
            // from the data rather than through a notification.
            if (isSalvage)
            {
                SetDoSalvageInfo();
            }
        }

        private void Refresh()
        {
            // Only raises the flag; all drawing waits for Update.
            if (false == isRefresh)
            {
                isRefresh = true;
            }
        }

        private void SetResourceValue()
        {
            this.tmResourceList[0].lbCount.text = _repairItemCount.ToString();
            this.tmResourceList[1].lbCount.text = _acientItemCount.ToString();
        }

        private void SetTreasureBoxValue()
        {
            // Example: 3 boxes with capacity 10 show "3/10".
            this.tmResourceList[2].lbCount.text = string.Format("{0}/{1}", _currentboxCount.ToString(), _maxBoxCount.ToString()).ToString();
        }

        private void BroadCastUpdateBuffTime()
        {
            // Top bar slots: 0 speed-up, 1 salvage-up, 2 hide, each given as current time and
            // maximum.
            tmTopViewController.SetBuffTime(0, _buffTimeSpeedUp, _maxbuffTimeSpeedUp);
            tmTopViewController.SetBuffTime(1, _buffTimeSalvageUp, _maxbuffTimeSalvageUp);
            tmTopViewController.SetBuffTime(2, _buffTimeHide, _maxbuffTimeHide);
        }

        private void BroadCastUpdateBoatHP()
        {
            tmTopViewController.SetBoatHP(_currentHP, _maxHP);

            // The repair bar follows HP only while the repair button is held.
            if (isRepair)
            {
                UpdateRepairProgress(_currentHP, _maxHP);
            }
        }

        private void UpdateRepairProgress(int current, int max)
        {
            // Example: 30 of 120 HP gives 0.25, shown as "25%" with the slider at 0.25. The
            // division is in float, so max 0 does not throw; the result is NaN or infinity.
            float percent = ((float)current / (float)max);
            this.rpEff_lbRepairValue.text = string.Format("{0}%", (percent * 100f).ToString("F0"));
            this.rpEff_sdRepair.Set(percent, true);            
        }

        private void BroadCastUpdateKraken()
        {
            tmTopViewController.SetKrakenDist(_currentDist, _maxDist);
        }

        private void BroadCastUpdateTime()
        {
            tmTopViewController.SetTime(_gameTime);
        }

        private void BroadCastUpdateLookState()
        {
            tmTopViewController.SetKrakenLookState(_lookState);
        }

        private void SetDoSalvageInfo()
        {
            int salvageBoxIndx = GameMgr.Instance.GameDataTreasureMode.salvageBoxIndex;
            // Example: progress 64.4 shows "64%" and sets the slider to 0.644.
            this.sdEff_lbSalvageValue.text = string.Format("{0}%", _treasureBoxProgress[salvageBoxIndx].ToString("F0"));
            this.sdEff_sdSalvage.Set(_treasureBoxProgress[salvageBoxIndx] * 0.01f, true);
        }

        private void SetTipText()
        {
            // The wrap happens before the read, so currentTip 3 goes back to 0 and the first tip
            // shows again.
            if (currentTip >= tipTextCode.Length)
            {
                currentTip = 0;
            }

            _tip.text = SYSMgr_Localize.GetText(tipTextCode[currentTip]);
            currentTip++;

            // Recording the time restarts the five-second wait in IsChangeTip.
            lastTipTime = Time.time;
        }

        private bool IsChangeTip()
        {
            // lastTipTime starts at 0, so the first tip appears once Time.time passes 5 seconds
            // and then changes every 5 seconds.
            if (Time.time > lastTipTime + 5f)
            {
                return true;
            }
            return false;
        }

        public override void UIRefresh()
        {
            SetData();
        }

        /// <summary>
        /// Back acts like a boat-mode click, including the ActiveSelf check in Act.
        /// </summary>
        public override void Back()
        {
            Act(btnBoatMode);
        }
}
