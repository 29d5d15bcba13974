/*
 * Runs the boat-driving HUD and routes every button and event icon to one click handler, Act,
 * which finds the action by comparing the clicked object with each view reference. Set binds the
 * minimap, yacht and gear joypad to a boat, and Release undoes those bindings. Show calls SetData,
 * which turns view parts on or off for the current game mode and refreshes the event icons, then
 * pushes the view onto the UI stack and plays the open animation. Hide plays it in reverse, and
 * DeActive then deactivates the view and reports to the UI manager. Clicks count only while
 * IsActiveAble is true, which Show sets and Hide clears.
 */
using UnityEngine;
using System;
/// <summary>
/// 배 컨트롤 화면 컨트롤러
/// </summary>
public class UI2_BattleBoatViewController : MonoUI2, UI2_Move
{
    /// <summary>
    /// Values are indexes into m_view._eventList, not a display order: CASH is element 5 and SHOP
    /// element 7, so that list needs at least eight entries in this order.
    /// </summary>
    enum EVENT_INDEX
    {
        CATCH = 0,
        CASH = 5,
        CASH2 = 6,
        GOLD = 1,
        CLEAN = 2,
        EXP = 4,
        SALE = 3,
        SHOP = 7
    }

    /// <summary>
    /// SetEventSprite picks one of these for the CASH2 icon background, based on the login API.
    /// </summary>
    const string SPRITE_GF_EVENTCASH2 = "018.psd";
    const string SPRITE_VELROVO_EVENTCASH2 = "019.psd";

    /// <summary>
    /// Set assigns this boat and Release clears it. CheckCastingMode reads it, so Set must run
    /// before a casting check.
    /// </summary>
    [SerializeField]
    private YachtControlScript m_yacht;

    [SerializeField]
    private UI2_BattleBoatView m_view;

    /// <summary>
    /// Serialized, but Init replaces it with the controller the UI manager holds for MINIMAP.
    /// </summary>
    [SerializeField]
    private UI2_BattleMiniMapViewController m_miniampViewController;

    private UI2_TopBattleViewController m_topViewController;

    /// <summary>
    /// Holds only the StageObject layer bit, for CheckCastingMode's raycast.
    /// </summary>
    private LayerMask objectColliderLayerMask;

    private int m_currentQuestCode = 0;

    /// <summary>
    /// Gates Update's syncing of the catch-event alert. Init and Hide set it to false.
    /// </summary>
    private bool _isEventUpdate;
   
    /// <summary>
    /// 초기화
    /// </summary>
    public override void Init()
    {
        ViewCode = UI2_ViewCode.BattleBoat;

        // Shifting 1 left by the layer index turns a layer number into a mask bit, e.g. layer 9
        // gives 512.
        objectColliderLayerMask = 1 << LayerMask.NameToLayer("StageObject");

        m_topViewController = new UI2_TopBattleViewController(m_view.TopView, ViewCode);

        // All buttons share Act, which picks the action by the identity of the clicked GameObject.
        UIEventListener.Get(m_view.BtnFishingMode).onClick = Act;
        UIEventListener.Get(m_view.Minimap.gameObject).onClick = Act;
        UIEventListener.Get(m_view.BtnQuest).onClick = Act;
        UIEventListener.Get(m_view.BtnRank).onClick = Act;
        UIEventListener.Get(m_view.BtnVSRule).onClick = Act;
        
        // Each event icon also routes to Act, which checks this list before the named buttons.
        for(int i=0, icount = m_view._eventList.Length ; i < icount ; ++i)
            UIEventListener.Get(m_view._eventList[i]).onClick = Act;
        
        _isEventUpdate = false;

        m_view.Gear.Init();

        // Replaces the serialized reference with the controller the UI manager has registered.
        m_miniampViewController = Uimgr.GetUIController<UI2_BattleMiniMapViewController>(UI2_ViewCode.MINIMAP);

        m_view.Minimap.Init();

        UIEventListener.Get(m_view._btnOtherMission).onClick = Act;

        // Starts hidden, because Show only runs its setup when the view is inactive.
        m_view.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reports the view object's active state, not whether this component is enabled.
    /// </summary>
    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }

    /// <summary>
    /// 배가 바뀌었을때 다시 detail을 설정
    /// </summary>
    /// <param name="target">Target</param>
    public void Set(GameObject target, StageInfo stageInfo)
    {
        // The minimap follows the boat's transform.
        m_view.Minimap.Set(target.transform, stageInfo);
        m_yacht = target.GetComponent<YachtControlScript>();

        YachtControlScript yacht = target.GetComponent<YachtControlScript>();
        // The boat's joypad is swapped for this view's gear. A MissingReferenceException from that
        // assignment is logged instead of propagating.
        try
        {
            yacht._joypad = m_view.Gear;
        }
        catch(MissingReferenceException e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 레이싱 컨트롤러 설정
    /// </summary>
    /// <param name="racingController">Racing controller.</param>
    public void Set(RacingController racingController)
    {
        // The racing info object needs a UI2_RacingAlert component to receive the controller.
        m_view.RacingInfo.GetComponent<UI2_RacingAlert>().RacingController = racingController;
    }

    /// <summary>
    /// Reverses both Set overloads: the minimap target, the yacht reference and the racing alert's
    /// controller are all cleared.
    /// </summary>
    public void Release()
    {
        m_view.Minimap.target = null;
        m_yacht = null;
        m_view.Minimap.Release();
        m_view.RacingInfo.GetComponent<UI2_RacingAlert>().RacingController = null;
    }

    /// <summary>
    /// 캐스팅 모드로 변경 가능상태인지 체크 
    /// </summary>
    /// <returns><c>true</c>, if casting mode was checked, <c>false</c> otherwise.</returns>
    public bool CheckCastingMode()
    {
        // Casting needs the boat to be stopped first. After that, a 4-unit ray is cast straight
        // ahead from the boat, hitting only the StageObject layer.
        if (!m_yacht.IsStopDriving())
            return false;

        float distance = 4.0f;

        //레이캐스트 설정
        Ray ray = new Ray(m_yacht.gameObject.transform.position, m_yacht.gameObject.transform.forward);

        // 레이캐스트 출력
        if (Physics.Raycast(ray, distance, objectColliderLayerMask))
        {
            // A hit means a stage object lies within 4 units in front, so a localized manual
            // message is shown and casting is refused.
            UI_PopupMgr.ChangeManual(true, new string[]{ SYSMgr_Localize.GetText((int)Table.LOCALIZE.TOWARD_EXCEPTION) });

            return false;
        }

        return true;
    }

    #region Event

    /// <summary>
    /// Event icons are tested before the named buttons, and the first match returns, so one click
    /// runs one action.
    /// </summary>
    private void Act(GameObject g)
    {
        // Ignores clicks while the view is not open. Hide clears this flag before its closing
        // animation begins.
        if (!IsActiveAble)
            return;

        for (int i = 0, icount = m_view._eventList.Length; i < icount; ++i)
        {
            if (m_view._eventList[i] == g)
            {
                Act_Event(g);
                return;
            }
        }

        if (m_view.BtnFishingMode == g)
        {
            Act_CastingMode(g);
            return;
        }

        if (m_view.Minimap.gameObject == g)
        {
            Act_ShowMinimap(g);
            return;
        }

        if (m_view.BtnQuest == g)
        {
            Act_Quest(g);
            return;
        }

        if (m_view.BtnRank == g)
        {
            Act_Rank(g);
            return;
        }

        if (m_view.BtnVSRule == g)
        {
            Act_Rule(g);
            return;
        }

        if (m_view._btnOtherMission == g)
        {
            Act_OtherMission();
            return;
        }
    }

    private void Act_Quest(GameObject g)
    {
        Uimgr.ShowUI(UI2_ViewCode.QUEST);
    }

    private void Act_CastingMode(GameObject g)
    {
        // Only when CheckCastingMode passes: the tutorial step is checked, the view is hidden and
        // passed to Uimgr.MovePopUI, and the fishing scene enters casting mode.
        if (CheckCastingMode())
        {
            GameMgr.Instance.Tutorial.CompleteCheck(Table.GDEFINE.GUIDE_OPEN_TACKLE_BOX);
            Uimgr.HideUI(ViewCode);
            Uimgr.MovePopUI(ViewCode);
            FishingSceneController.Instance.FishingState = eFishingState.CastingMode;
        }
    }

    private void Act_ShowMinimap(GameObject g)
    {
        // In racing mode the minimap popup does not open.
        if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.RACING)
            return;

        m_miniampViewController.ShowView(this.gameObject, GameMgr.Instance.StageCode);
    }

    private void Act_Rank(GameObject g)
    {
        // SINGLE mode opens the stage ranking; every other mode opens the racing ranking.
        if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.SINGLE)
            Uimgr.ShowUI(UI2_ViewCode.RANK_STAGE);
        else
            Uimgr.ShowUI(UI2_ViewCode.RANK_RACING);
    }

    private void Act_Rule(GameObject g)
    {
        Uimgr.ShowUI(UI2_ViewCode.VSMODE_RULE);
    }

    private void Act_Event(GameObject g)
    {
        // Maps the clicked icon to its EVENT_INDEX slot. CATCH opens the mission check and SHOP
        // opens the event shop; the others show a detail popup with that event's localized text.
        if (m_view._eventList[(int)EVENT_INDEX.CATCH] == g)
        {
            Act_EventMission(g);
            return;
        }
        else if (m_view._eventList[(int)EVENT_INDEX.GOLD] == g)
        {
            Act_DetailPopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.STRING_EVENT_GOLD));
            return;
        }
        else if (m_view._eventList[(int)EVENT_INDEX.CLEAN] == g)
        {
            Act_DetailPopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.STRING_EVENT_CLEAN));
            return;
        }
        else if (m_view._eventList[(int)EVENT_INDEX.SALE] == g)
        {
            Act_DetailPopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.STRING_EVENT_SALE));
            return;
        }
        else if (m_view._eventList[(int)EVENT_INDEX.EXP] == g)
        {
            Act_DetailPopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.STRING_EVENT_EXP));
            return;
        }
        else if (m_view._eventList[(int)EVENT_INDEX.CASH] == g)
        {
            Act_DetailPopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.STRING_EVENT_CASH));
            return;
        }
        else if (m_view._eventList[(int)EVENT_INDEX.CASH2] == g)
        {
            Act_DetailPopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.STRING_EVENT_CASH2));
            return;
        }
        else if (m_view._eventList[(int)EVENT_INDEX.SHOP] == g)
        {
            Uimgr.ShowUI(UI2_ViewCode.EVENT_SHOP);
            return;
        }
    }

    private void Act_DetailPopup(string text)
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.EVENT_DETAIL), text, POPUP_TYPE.OK);
    }

    private void Act_EventMission(GameObject g)
    {
        SYSMgr_GameEvent Event = GameMgr.Instance.GameEvent;

        // Either the fish-catch or the mission-catch event opens the mission view. With neither
        // present, an OK popup with the localized cannot-get message is shown.
        if (Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__FISH_CATCH) || Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__EVENT_MISSION_CATCH))
        {
            Uimgr.ShowUI(UI2_ViewCode.EventMission);
        }
        else
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)Table.LOCALIZE.EVENT_DETAIL),
                                    SYSMgr_Localize.GetText((int)Table.LOCALIZE.EVENT_MISSION_CANT_GET_MESSAGE), POPUP_TYPE.OK);
            return;
        }
    }

    private void Act_OtherMission()
    {
        Uimgr.ShowUI(UI2_ViewCode.OTHER_MISSION);
    }

    #endregion

    #region Data

    public void SetData()
    {
        // Each mode sets which HUD parts are visible. SINGLE shows quest, jackpot, rank and
        // ranking, and CHAMPIONSHIP shows its own view. RACING shows the racing info and is the
        // only mode that hides the fishing-mode button. Any other mode falls to default, which
        // shows the VS view.
        switch (GameMgr.Instance.GameMode)
        {
            case DefineEnum.eGameMode.SINGLE:
                m_view.BtnQuest.SetActive(true);
                m_view.ObjQuestInfo.SetActive(true);
                m_view.JackpotObject.SetActive(true);
                m_view.BtnRank.SetActive(true);
                m_view.VSModeObject.SetActive(false);
                m_view.ChampionShipObject.SetActive(false);
                m_view.RacingInfo.SetActive(false);
                m_view.BtnFishingMode.SetActive(true);
                m_view.BtnRanking.SetActive(true);
                break;
            case DefineEnum.eGameMode.CHAMPIONSHIP:
                m_view.BtnQuest.SetActive(false);
                m_view.ObjQuestInfo.SetActive(false);
                m_view.JackpotObject.SetActive(false);
                m_view.BtnRank.SetActive(false);
                m_view.VSModeObject.SetActive(false);
                m_view.ChampionShipObject.SetActive(true);
                m_view.RacingInfo.SetActive(false);
                m_view.BtnFishingMode.SetActive(true);
                m_view.BtnRanking.SetActive(false);
                break;
            case DefineEnum.eGameMode.RACING:
                m_view.BtnQuest.SetActive(false);
                m_view.ObjQuestInfo.SetActive(false);
                m_view.JackpotObject.SetActive(false);
                m_view.BtnRank.SetActive(false);
                m_view.VSModeObject.SetActive(false);
                m_view.ChampionShipObject.SetActive(false);
                m_view.RacingInfo.SetActive(true);
                m_view.BtnFishingMode.SetActive(false);
                m_view.BtnRanking.SetActive(false);
                break;
            default:
                m_view.BtnQuest.SetActive(false);
                m_view.ObjQuestInfo.SetActive(false);
                m_view.JackpotObject.SetActive(false);
                m_view.BtnRank.SetActive(false);
                m_view.VSModeObject.SetActive(true);
                m_view.ChampionShipObject.SetActive(false);
                m_view.RacingInfo.SetActive(false);
                m_view.BtnFishingMode.SetActive(true);
                m_view.BtnRanking.SetActive(false);
                break;
        }

        // Map data and event icons refresh after the mode layout on every call, including calls
        // from UIRefresh.
        m_view.Minimap.SetMapData();

        SetEventListUI();
    }

    private void SetEventListUI()
    {
        // Each icon is passed to Myutility.SetActiveParent with whether its event exists. CASH
        // uses IsCashEvent in place of a single event code, and CATCH accepts either of two catch
        // events.
        SetEventSprite();

        SYSMgr_GameEvent Event = GameMgr.Instance.GameEvent;

        bool isCatchEvent = Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__FISH_CATCH) 
            || Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__EVENT_MISSION_CATCH);

        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.CATCH], isCatchEvent);
        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.GOLD], Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__GOLD));
        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.CLEAN], Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__CLEAN));
        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.SALE], Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__SALE));
        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.EXP], Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__EXP));
        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.CASH], Event.IsCashEvent());
        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.CASH2], Event.IsExsitEvent((int)Table.GAME_EVENT.EVENT__CASH2));
        Myutility.SetActiveParent(m_view._eventList[(int)EVENT_INDEX.SHOP], Event.IsExsitEvent((int)Table.GAME_EVENT.EXCHANGE_EVENT_SHOP));

        // Repositioning runs last, so the grid lays out after all the visibility changes.
        m_view._eventGrid.Reposition();
    }

    private void SetEventSprite()
    {
        // If the CASH2 icon has no Background sprite, nothing changes.
        UISprite sprite = Myutility.FindChildrenByPath<UISprite>(m_view._eventList[(int)EVENT_INDEX.CASH2], "Background");

        if(sprite == null)
            return ;

        // One login API value gets its own sprite name, and every other value gets the other one.
        if (GameMgr.LoginAPI == GameMgr.eLoginAPI.GF)
            sprite.spriteName = SPRITE_GF_EVENTCASH2;
        else if (GameMgr.LoginAPI == GameMgr.eLoginAPI.VELROVO)
            sprite.spriteName = SPRITE_VELROVO_EVENTCASH2;
        else
            sprite.spriteName = SPRITE_VELROVO_EVENTCASH2;
    }

    #endregion

    /// <summary>
    /// Runs only while this component is enabled, which Show and Hide toggle. When _isEventUpdate
    /// is set, it copies the game manager's catch-icon flag onto the alert, calling SetActive only
    /// when the two differ.
    /// </summary>
    private void Update()
    {
        if (_isEventUpdate)
        {
            if (GameMgr.Instance.IsCatchEventIconEffect != m_view._catchEventAlert.activeSelf)
                m_view._catchEventAlert.SetActive(GameMgr.Instance.IsCatchEventIconEffect);
        }
    }

    #region Show / Hide

    /// <summary>
    /// 화면 나타내기 효과만 출력
    /// </summary>
    public void Show()
    {
        // Returns early if the view is already visible, so repeated calls don't push it onto the
        // stack twice.
        if(m_view.gameObject.activeSelf)
            return ;

        // Layout runs before activation, so the view appears already set up for the current mode.
        SetData();

        this.enabled = true;

        Uimgr.PushUIStack(ViewCode);

        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, ShowComplete);

        // Clicks are enabled once the open animation starts; the ShowComplete callback does
        // nothing.
        IsActiveAble = true;        
    }

    private void ShowComplete(ActiveAnimation anim)
    {
    }

    /// <summary>
    /// 화면 숨기기 및 update 제거
    /// </summary>
    public void Hide()
    {
        // Guarded like Show. Clicks and event syncing stop at once, but the view stays active
        // until DeActive runs after the closing animation.
        if(!m_view.gameObject.activeSelf)
            return ;

        IsActiveAble = false;

        _isEventUpdate = false;

        this.enabled = false;

        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    private void DeActive(ActiveAnimation anim)
    {
        // Deactivation waits for the animation to finish, and then the UI manager is told this
        // view is hidden.
        m_view.gameObject.SetActive(false);

        Uimgr.HideComplete(ViewCode);
    }
    #endregion
    
    public override void UIRefresh()
    {
        // A refresh re-runs the full mode layout and the event icons.
        SetData();
    }

    public override void Back()
    {
        // Back navigation goes to the top bar controller built in Init.
        m_topViewController.GoBack();
    }

}
