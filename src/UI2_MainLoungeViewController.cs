/*
 * Runs the main lounge screen. Init wires every lounge button to one dispatcher, Act, and every
 * event button to Act_Event, then hides the view and the buttons that depend on the platform. Set
 * must supply the lounge controller and yacht before Show, because Show starts the IEShow
 * coroutine. IEShow rebuilds the character and yacht, pushes the view onto the UI stack, and then
 * either starts the tutorial or fetches raid, championship and guild data, before SetData
 * refreshes the widgets and the open animation plays. IsActiveAble becomes true only at the end of
 * IEShow and false at the start of Hide, so Act and Back ignore input while the view opens or
 * closes. Most handlers check a level or loading condition, hide this view through Uimgr and show
 * another.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The expected lifetime is Init once, then Set, then any number of Show/Hide pairs, then Release;
/// Show needs Set to be called again after Release.
/// </summary>
public class UI2_MainLoungeViewController : MonoUI2, UI2_Move
{
    /// <summary>
    /// Set overwrites this serialized value. IEShow and Hide both call it, so it must be non-null
    /// before either runs.
    /// </summary>
    [SerializeField]
    private LoungeController m_loungeController;

    /// <summary>
    /// Init replaces the Inspector value with the controller that Uimgr registers under
    /// DUAL_SELECT. The VS mode branch of Act_SelectMode shows it instead of hiding the lounge.
    /// </summary>
    [SerializeField]
    private UI2_DuelChoiceViewController m_VSModeSelectController;

    [SerializeField]
    private UI2_MainLoungeView m_view;

    /// <summary>
    /// Built in Init around the view's top bar, with this screen's view code.
    /// </summary>
    private UI2_TopViewController m_topViewController;

    /// <summary>
    /// Supplied by Set. IEShow calls ChangeYachtByEquipment on it only after the character has been
    /// regenerated.
    /// </summary>
    private YachtScript m_yachtScript;

    /// <summary>
    /// Created in Init over the event grid, the rank reward grid and the friend alert grid. Update
    /// advances it every frame while the view is active.
    /// </summary>
    private GridVerticalSort verticalSort;

    private const int MAX_ALERT_VERTICAL = 3;

    private const int INDEX_ALERT_VERTICAL_EVENT = 0;

    private const int INDEX_ALERT_VERTICAL_REWARD = 1;

    private const int INDEX_ALERT_VERTICAL_VS = 2;

    /// <summary>
    /// These are positions in m_view._eventList, not event ids. Act_Event and SetEventListUI index
    /// with them directly, so _eventList needs at least eight entries (highest index 7) or those
    /// lookups throw.
    /// </summary>
    private const int INDEX_EVENT_CATCH = 0;//물고기 잡이세일
    private const int INDEX_EVENT_CASH = 5;//캐시세일
    private const int INDEX_EVENT_CASH2 = 6;//열쇠or화폐세일공동(전체미션)
    private const int INDEX_EVENT_GOLD = 1;//골드업
    private const int INDEX_EVENT_CLEAN = 2;//청소보상업
    private const int INDEX_EVENT_SALE = 3;//아이템세일
    private const int INDEX_EVENT_EXP = 4;//경험치업
    private const int INDEX_EVENT_SHOP = 7;//수족관이벤트 상점 진입 버튼

    /// <summary>
    /// SetEventSprite assigns one of these names to the Background sprite of the INDEX_EVENT_CASH2
    /// button, chosen by GameMgr.LoginAPI.
    /// </summary>
    private const string SPRITE_GF_EVENTCASH2 = "018.psd";    //경비원 이벤트 스프라이트(검)
    private const string SPRITE_VELROVO_EVENTCASH2 = "019.psd";    //경비원 이벤트 스프라이트(보)

    public UI2_MainLoungeViewController()
    {
    }

    /// <summary>
    /// Runs once to register listeners and set the initial visibility. It does not fill any data;
    /// SetData does that on Show.
    /// </summary>
    public override void Init()
    {
        // ViewCode is set first because every later HideUI and PushUIStack call identifies this
        // screen by it.
        ViewCode = UI2_ViewCode.MainLoungeView;
        m_topViewController = new UI2_TopViewController(m_view.TopView, UI2_ViewCode.MainLoungeView);

        #region set_button_listener

        // Each main button shares the single Act dispatcher, which works out the button by
        // comparing GameObject references. Assigning onClick with = replaces any earlier delegate,
        // so running Init twice does not register the handler twice.
        UIEventListener.Get(m_view.BtnNotice).onClick = Act;
        UIEventListener.Get(m_view.BtnQuest).onClick = Act;
        UIEventListener.Get(m_view.BtnRank).onClick = Act;
        UIEventListener.Get(m_view.BtnInventory).onClick = Act;
        UIEventListener.Get(m_view.BtnFreind).onClick = Act;
        UIEventListener.Get(m_view.BtnGuild).onClick = Act;
        UIEventListener.Get(m_view.BtnLotto).onClick = Act;
        UIEventListener.Get(m_view.BtnShop).onClick = Act;
        UIEventListener.Get(m_view.BtnAquarium).onClick = Act;
        UIEventListener.Get(m_view.BtnSingleMode).onClick = Act;
        UIEventListener.Get(m_view.BtnVSMode).onClick = Act;
        UIEventListener.Get(m_view.BtnRacingMode).onClick = Act;
        UIEventListener.Get(m_view.BtnVSAlert).onClick = Act;

        // Exactly four rank reward buttons are wired. Their list indices 0 to 3 become the
        // rankType that Act_AlertRank passes to GetRankingReward.
        UIEventListener.Get(m_view.BtnRankRewardList[0]).onClick = Act;
        UIEventListener.Get(m_view.BtnRankRewardList[1]).onClick = Act;
        UIEventListener.Get(m_view.BtnRankRewardList[2]).onClick = Act;
        UIEventListener.Get(m_view.BtnRankRewardList[3]).onClick = Act;

        UIEventListener.Get(m_view.BtnRaid).onClick = Act;
        UIEventListener.Get(m_view.BtnRaidAlert).onClick = Act;
        #region SNS 버튼 리스너
        UIEventListener.Get(m_view._btnShare).onClick = Act;
        UIEventListener.Get(m_view._btnFacebookConnect).onClick = Act;
        #endregion

        #region 트레져 모드

        UIEventListener.Get(m_view.m_btnTreasureMode).onClick = Act; 
        #endregion

        #region Velrovo Banner

        UIEventListener.Get(m_view.m_btnVelrovo).onClick = Act;

        #endregion

        #region Google Startup Ads

        UIEventListener.Get(m_view.m_btnGoogleToggle).onClick = Act;

        UIEventListener.Get(m_view.m_googleToggle).onClick = Act;

        UIEventListener.Get(m_view.m_btnGoogleSub1).onClick = Act;

        UIEventListener.Get(m_view.m_btnGoogleSub2).onClick = Act;
        #endregion
        
        // Event buttons go to Act_Event instead of Act. Act_Event matches them against the
        // INDEX_EVENT_* positions.
        for (int i = 0, iend = m_view._eventList.Length; i < iend; i++)
        {
            UIEventListener.Get(m_view._eventList[i]).onClick = Act_Event;
        }
        #endregion

        // The lookup replaces the serialized reference, so what is wired in the Inspector has no
        // effect after Init.
        m_VSModeSelectController = Uimgr.GetUIController<UI2_DuelChoiceViewController>(UI2_ViewCode.DUAL_SELECT);
        // The view starts inactive. Show returns early when the view is already active, so this is
        // what lets the first Show go ahead.
        Myutility.SafeActive(m_view.gameObject, false);


        #region SNS Setting per server code

        // Only one social button is ever visible: iOS gets the connect button and every other
        // market gets the share button.
        if (GameMgr.Market != GameMgr.eMarket.IOS)//iOS가 아니라면 공유버튼 보여주고 SNS 연동 버튼을 숨긴다.
        {
            m_view._btnShare.SetActive(true);
            m_view._btnFacebookConnect.SetActive(false);
        }
        else//iOS라면 연동버튼 보여주고 공유버튼은 숨긴다.
        {
            m_view._btnShare.SetActive(false);
            m_view._btnFacebookConnect.SetActive(true);
        }

        //배너,광고 버튼 비활성화

        m_view.m_btnVelrovo.SetActive(false);

        // All Google ad buttons start hidden, and nothing in this class shows them again.
        // Act_GoogleToggle flips only m_googleToggle.
        m_view.m_btnGoogleToggle.SetActive(false);

        m_view.m_googleToggle.SetActive(false);

        m_view.m_btnGoogleSub1.SetActive(false);

        m_view.m_btnGoogleSub2.SetActive(false);
        #endregion

        // The sorter is built only after the grids it arranges exist in the view; the first
        // argument is passed through unchanged.
        verticalSort = new GridVerticalSort(100, m_view._eventGrid, m_view.GridRankReward, m_view._freindAlertGrid);

        // This button is wired to the same Act dispatcher as the main buttons.
        UIEventListener.Get(m_view._otherMission).onClick = Act;
    }

    /// <summary>
    /// Reports the view GameObject's own active flag, not this component's enabled state. Update
    /// uses it to skip sorting while the view is hidden.
    /// </summary>
    public override bool ViewActiveSelf
    {
        get
        {
            return m_view.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Stores the scene objects that IEShow, Hide and Release use. It must be called before the
    /// first Show.
    /// </summary>
    public void Set(LoungeController loungeController, YachtScript yacht)
    {
        m_loungeController = loungeController;        
        m_yachtScript = yacht;
    }

    /// <summary>
    /// Clears the drag-rotation target first so it stops pointing at the lounge character. It then
    /// drops both scene references.
    /// </summary>
    public void Release()
    {
        GetComponent<RotateByDragScript>().target = null;
        m_loungeController = null;       
        m_yachtScript = null;
    }

    /// <summary>
    /// This is the single click dispatcher for everything except event buttons. The first matching
    /// reference wins, and a GameObject matching none of them does nothing.
    /// </summary>
    private void Act(GameObject g)
    {
        // Clicks during the open or close animation are dropped, because IsActiveAble is true only
        // between the end of IEShow and the start of Hide.
        if (IsActiveAble == false)
            return;

        // Every accepted click skips the dummy NPC's current activity before routing.
        GameMgr.Instance.DummyController.Skip();

        #region MainMenu Button
        if (g == m_view.BtnNotice)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnQuest)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnRank)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnInventory)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnFreind)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnGuild)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnLotto)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnShop)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnAquarium)
        {
            Act_MainMenu(g);
        }
        else if (g == m_view.BtnSingleMode)
        {
            Act_SelectMode(g);
        }
        else if (g == m_view.BtnVSMode)
        {
            Act_SelectMode(g);
        }
        else if (g == m_view.BtnRacingMode)
        {
            Act_SelectMode(g);
        }
        else if (g == m_view.BtnVSAlert)
        {
            Act_AlertVSInvite(g);
        }
        else if (g == m_view.BtnRankRewardList[0])
        {
            Act_AlertRank(g);
        }
        else if (g == m_view.BtnRankRewardList[1])
        {
            Act_AlertRank(g);
        }
        else if (g == m_view.BtnRankRewardList[2])
        {
            Act_AlertRank(g);
        }
        else if (g == m_view.BtnRankRewardList[3])
        {
            Act_AlertRank(g);
        }
        else if (g == m_view.BtnRaid)
        {
            Act_SelectMode(g);
        }
        else if (g == m_view.BtnRaidAlert)
        {
            Act_SelectMode(g);
        }
        else if (g == m_view._btnShare)
        {
            Act_ShowShare();
        }
        else if (g == m_view._btnFacebookConnect)
        {
            Act_FacebookConnect();
        }
        else if (g == m_view.m_btnTreasureMode)
        {
            Act_TreasureMode();
        }
        else if (g == m_view.m_btnVelrovo)
        {
            Act_Velrovo();
        }
        else if (g == m_view.m_btnGoogleToggle)
        {
            Act_GoogleToggle();
        }
        else if (g == m_view.m_btnGoogleSub1)
        {
            Act_GoogleSub1();
        }
        else if (g == m_view.m_btnGoogleSub2)
        {
            Act_GoogleSub2();
        }
        else if (g == m_view._otherMission)
        {
            Act_ShowOtherMission();
        }
        #endregion
    }

    /// <summary>
    /// Most branches hide this view with HideUI(ViewCode, false) before showing the target. Notice
    /// and Quest open on top without hiding the lounge. Notice and Quest use separate if
    /// statements, so after them the Rank/else-if chain is still checked, but it matches nothing
    /// for those buttons.
    /// </summary>
    private void Act_MainMenu(GameObject g)
    {
        if (g == m_view.BtnNotice)
        {
            GameMgr.Instance._noticeViewController.Show(SYSMgr_Notice.eNoticeType.NORMAL);
        }
        if (g == m_view.BtnQuest)
        {
            Uimgr.ShowUI(UI2_ViewCode.QUEST);
        }
        if (g == m_view.BtnRank)
        {
            Uimgr.ShowUI(UI2_ViewCode.RankList);
        }
        else if (g == m_view.BtnInventory)
        {
            //장비 로딩 체크
            if (GameMgr.Instance.IsCostumeResourceLoad())
                return;

            // Inventory opens only when IsCostumeResourceLoad returns false; a true result aborts
            // the click before anything is hidden.
            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.Inventory);
        }
        else if (g == m_view.BtnFreind)
        {
            Uimgr.HideUI(ViewCode, false);
            
            // The friend view's static index is reset to 0 before it opens.
            UI2_FriendViewController.ACTINDEX = 0;
            
            Uimgr.ShowUI(UI2_ViewCode.Friend);
        }
        else if (g == m_view.BtnGuild)
        {
            // Levels 1 to 4 get a warning popup and nothing else; level 5 and above reach the
            // guild view.
            if (GameMgr.Instance.Player.Level < 5)
            {
                UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), //주의
                    SYSMgr_Localize.GetText(5089), //레벨 5부터 길드를 만들 수 있어요!
                    0);
                return;
            }

            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.Guild);
        }
        else if (g == m_view.BtnAquarium)
        {
            //수족관 로딩 체크
            if (GameMgr.Instance.Aquarium.ResourceDownLoad(GameMgr.Instance.Player.MainAquariumID))
                return;

            // A true result from ResourceDownLoad for the main aquarium aborts the click.
            // Otherwise the visited account and aquarium are set to the player's own before the
            // aquarium view opens, so it always shows the player's main aquarium from here.
            Uimgr.HideUI(ViewCode, false);
            GameMgr.Instance.VisitUserAccID = GameMgr.Instance.Player.AccID;
            GameMgr.Instance.EnterAquID = GameMgr.Instance.Player.MainAquariumID;
            Uimgr.ShowUI(UI2_ViewCode.Aquarium);
        }
        else if (g == m_view.BtnLotto)
        {
            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.Lotto);
        }
        else if (g == m_view.BtnShop)
        {
            //상점 로딩 체크
            if (GameMgr.Instance.IsCostumeResourceLoad())
                return;

            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.Shop_Lounge);
            // The shop is pushed onto the UI stack right after it is shown, unlike the other menu
            // targets here.
            Uimgr.PushUIStack(UI2_ViewCode.Shop_Lounge);//이전으로 되돌아 갈 수 있도록 stack에 push.
        }
    }

    /// <summary>
    /// Each mode first passes its gates (level, fishing ability or membership) and returns with a
    /// popup on the first failure. Only then does it clear that mode's alert count and open the
    /// mode.
    /// </summary>
    private void Act_SelectMode(GameObject g)
    {
        if (g == m_view.BtnSingleMode)
        {
            // Failing CheckAbleFishing shows the same manual popup, texts 1121 and 1118, that the
            // raid branch and the racing membership check use.
            if (!MainLoungeSceneController.Instance.CheckAbleFishing())
            {
                UI_PopupMgr.ChangeManual(true, SYSMgr_Localize.GetText(1121), SYSMgr_Localize.GetText(1118));
                return;
            }

            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.FISHING);
            // Tutorial step 1 is checked off when single mode is entered.
            GameMgr.Instance.Tutorial.CompleteCheck(1);

            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.SingleMode);
        }
        else if (g == m_view.BtnVSMode)
        {
            //캐릭터 선정
            if (GameMgr.Instance.Player.Level < 15)
            {
                UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), //주의
                    SYSMgr_Localize.GetText(5091), //레벨 15부터 플레이 가능해요!
                    0);
                return;
            }

            if (!MainLoungeSceneController.Instance.CheckAbleFishing())
            {
                UI_PopupMgr.ChangeManual(true, SYSMgr_Localize.GetText(1121), SYSMgr_Localize.GetText(1118));
                return;
            }

            // The selection sound comes from the player's selected character and is played with
            // this component's instance id.
            DefineEnum.eCharacterType character = (DefineEnum.eCharacterType)GameMgr.Instance.Player.SelectCharacter;
            int soundID = AudioConstants.GetSelectCharacterSoundID(character);
            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.VSMODE);
            SYSMgr_Audio.Instance.PlaySound(soundID, gameObject.GetInstanceID());

            // VS mode stays on the lounge and opens the duel choice view on top, without hiding
            // this view.
            m_VSModeSelectController.ShowView();
        }
        else if (g == m_view.BtnRacingMode)
        {
            // The racing threshold of 10 must match LockContents. Levels 10 to 14 can race but not
            // duel.
            if (GameMgr.Instance.Player.Level < 10)
            {
                UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), //주의
                    SYSMgr_Localize.GetText(5090), //레벨 10부터 플레이 가능해요!
                    0);
                return;
            }

            // An item id of 0 in parts slot 7 counts as having no membership card and blocks
            // racing.
            long memberShip = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(7).itemID;//멤버쉽 파츠
            //멤버쉽 카드 체크
            if (memberShip == 0)
            {
                UI_PopupMgr.ChangeManual(true, SYSMgr_Localize.GetText(1121), SYSMgr_Localize.GetText(1118));
                return;
            }

            DefineEnum.eCharacterType character = (DefineEnum.eCharacterType)GameMgr.Instance.Player.SelectCharacter;
            int soundID = AudioConstants.GetSelectCharacterSoundID(character);
            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.RACE);
            SYSMgr_Audio.Instance.PlaySound(soundID, gameObject.GetInstanceID());

            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.RacingMode);
        }
        else if (g == m_view.BtnRaid || g == m_view.BtnRaidAlert)
        {
            if (!MainLoungeSceneController.Instance.CheckAbleFishing())
            {
                UI_PopupMgr.ChangeManual(true, SYSMgr_Localize.GetText(1121), SYSMgr_Localize.GetText(1118));
                return;
            }

            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.RAID);

            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.RaidList);
        }
    }

    /// <summary>
    /// 트레져 모드
    /// </summary>
    private void Act_TreasureMode()
    {
        // Opens treasure map selection after hiding the lounge, with no level or resource check.
        Uimgr.HideUI(ViewCode, false);
        Uimgr.ShowUI(UI2_ViewCode.TM_MapSelect);
    }

    /// <summary>
    /// Mobrix Banner
    /// </summary>
    private void Act_Velrovo()
    {

    }

    /// <summary>
    /// Google Startup Ads 토글
    /// </summary>
    private void Act_GoogleToggle()
    {
        // Flips the sub-menu's visibility on each click.
        if (m_view.m_googleToggle.activeSelf)
            m_view.m_googleToggle.SetActive(false);
        else
            m_view.m_googleToggle.SetActive(true);
    }

    /// <summary>
    /// Google Ads Btn 1
    /// </summary>
    private void Act_GoogleSub1()
    {

    }

    /// <summary>
    /// Google Ads Btn 2
    /// </summary>
    private void Act_GoogleSub2()
    {

    }

    /// <summary>
    /// 랭킹보상알림버튼
    /// </summary>
    /// <param name="g"></param>
    private void Act_AlertRank(GameObject g)
    {
        // Maps the clicked button's list index to a rankType and starts the claim through
        // TaskCoroutine, which is given ActComplete as its completion callback.
        if (m_view.BtnRankRewardList[0] == g)
            TaskCoroutine.StartCoroutine(this, ActComplete, GetRankingReward(0));

        if (m_view.BtnRankRewardList[1] == g)
            TaskCoroutine.StartCoroutine(this, ActComplete, GetRankingReward(1));

        if (m_view.BtnRankRewardList[2] == g)
            TaskCoroutine.StartCoroutine(this, ActComplete, GetRankingReward(2));

        if (m_view.BtnRankRewardList[3] == g)
            TaskCoroutine.StartCoroutine(this, ActComplete, GetRankingReward(3));
    }

    /// <summary>
    /// Each rankType, 0 to 3, sends its own claim request and waits for it. It then zeroes the
    /// matching UserBasicInfo reward flag and resets the matching alert count. The final
    /// SetRankReward re-lays out the reward grid in every case, including an out-of-range rankType.
    /// </summary>
    private IEnumerator GetRankingReward(int rankType)
    {
        if (rankType == 0)
        {
            //vs모드 랭킹 보상 받기
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestVsModeRankReward())
            {
                // The using block disposes the request once the wait and the result read are done.
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)
                {

                }
            }

            GameMgr.Instance.Player.UserBasicInfo.m_isVSRankReward = 0;
            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.DUELREWARD);
        }

        if (rankType == 1)
        {
            //스테이지 랭킹 보상 받기
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestStageRankReward())
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)
                {

                }
            }

            GameMgr.Instance.Player.UserBasicInfo.m_isStageRankReward = 0;
            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.STAGEREWARD);
        }

        if (rankType == 2)
        {
            //스피드전 랭킹 보상 받기
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestRacingRankReward())
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)
                {

                }
            }

            GameMgr.Instance.Player.UserBasicInfo.m_isRacingRankReward = 0;
            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.RACEREWARD);
        }

        if (rankType == 3)
        {
            //월드레이드 랭킹 보상 받기
            using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestWorldRaidRankReward())
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)
                {

                }
            }

            GameMgr.Instance.Player.UserBasicInfo.m_isWorldRaidRankReward = 0;
            NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.WORLDRAIDREWARD);
        }

        SetRankReward();
        yield break;
    }

    /// <summary>
    /// vs모드 초대 수락/거절
    /// </summary>
    /// <param name="g"></param>
    private void Act_AlertVSInvite(GameObject g)
    {
        // Nothing happens while IsCostumeResourceLoad returns true.
        if (GameMgr.Instance.IsCostumeResourceLoad())
            return;

        // The invite is read once here. Both InviteRoutine calls only create iterators, and C#
        // runs none of their body until the popup starts one. So the invite is cleared and the
        // accept or reject request is sent only after the player picks a button.
        VSInviteStruct vs = GameMgr.Instance.Vsmode.InviteData;
        //수락하겠습니까?
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),  //주의 
            string.Format(SYSMgr_Localize.GetText(2021), vs.nickName)//%s님의 1:1 대결 초대입니다.
            , string.Empty, SYSMgr_Localize.GetText(1279)//초대받음
            , SYSMgr_Localize.GetText(1038)//거부하기
            , InviteRoutine(true, vs.roomID, vs.accID),
            InviteRoutine(false, vs.roomID, vs.accID));
    }

    /// <summary>
    /// The invite data and its alert count are cleared before the request. The invite is therefore
    /// consumed whichever button is chosen, even if the request does not succeed.
    /// </summary>
    private IEnumerator InviteRoutine(bool isAccept, long roomNo, int accID)
    {
        GameMgr.Instance.Vsmode.ResetInviteData();
        NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.FRMATCHINVEITE);
        if (isAccept)
        {           
            using (RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestAcceptInvite(roomNo, accID))
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                // If accepting does not succeed, the coroutine ends here, without changing the
                // game mode or leaving the lounge.
                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)                
                    yield break;
            }

            // The game mode is set before VSMode is shown so that the VS view opens in
            // friend-match mode.
            GameMgr.Instance.GameMode = DefineEnum.eGameMode.VSMODE_FRIEND;
            Uimgr.HideUI(ViewCode, false);
            Uimgr.ShowUI(UI2_ViewCode.VSMode);
        }
        else
        {           
            using (RequestAsync reqAsync = GameMgr.Instance.Vsmode.RequestRejectInvite(roomNo, accID))            
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)                               
                    yield break;                                
            }
        }
        yield break;
    }

    /// <summary>
    /// 공유 리스트 보여주기
    /// </summary>
    private void Act_ShowShare()
    {
        Uimgr.ShowUI(UI2_ViewCode.ShareList);
    }

    /// <summary>
    /// 페이스북 연동 시키기
    /// </summary>
    private void Act_FacebookConnect()
    {
        // Starts the account-binding flow through the login module. The view's state is not
        // changed here.
        GameMgr.Instance.ILogin.CallBindingModule();
    }

    /// <summary>
    /// 이벤트 진입
    /// </summary>
    /// <param name="g"></param>
    private void Act_Event(GameObject g)
    {
        // Compares against fixed positions and returns on the first match. CATCH goes through the
        // event-period check, SHOP opens the event shop, and the rest show an information popup
        // with their own localized text.
        if (g == m_view._eventList[INDEX_EVENT_CATCH])//물고기 잡이 세일
        {
            Act_EventMission(g);
            return;
        }

        if (g == m_view._eventList[INDEX_EVENT_GOLD])//골드업
        {
            Act_DetailPopup(SYSMgr_Localize.GetText(1775));
            return;
        }

        if (g == m_view._eventList[INDEX_EVENT_CLEAN])//청소보상업
        {
            Act_DetailPopup(SYSMgr_Localize.GetText(1776));
            return;
        }

        if (g == m_view._eventList[INDEX_EVENT_SALE])//아이템세일
        {
            Act_DetailPopup(SYSMgr_Localize.GetText(1774));
            return;
        }

        if (g == m_view._eventList[INDEX_EVENT_EXP])//경험치업
        {
            Act_DetailPopup(SYSMgr_Localize.GetText(1777));
            return;
        }

        if (g == m_view._eventList[INDEX_EVENT_CASH])//캐시 세일
        {
            Act_DetailPopup(SYSMgr_Localize.GetText(1772));
            return;
        }

        if (g == m_view._eventList[INDEX_EVENT_CASH2])//열쇠or화폐세일공동(전체미션)
        {
            Act_DetailPopup(SYSMgr_Localize.GetText(5114));
            return;
        }

        if (g == m_view._eventList[INDEX_EVENT_SHOP])//수족관이벤트 상점 진입 버튼
        {
            Uimgr.ShowUI(UI2_ViewCode.EVENT_SHOP);
            return;
        }
    }

    /// <summary>
    /// Always uses text 1316 as the title and the given string as the body.
    /// </summary>
    private void Act_DetailPopup(string text)
    {
        UI_PopupMgr.CreatePopup(
            SYSMgr_Localize.GetText(1316), //주의
            text
            , 0);
    }

    /// <summary>
    /// 이벤트 미션 진입
    /// </summary>
    private void Act_EventMission(GameObject g)
    {
        // Uses the same condition, event 2 or 8, that SetEventListUI uses to show this button. A
        // click after the event ends but before the next refresh gets the "not in event period"
        // popup.
        if (GameMgr.Instance.GameEvent.IsExsitEvent(2)
            || GameMgr.Instance.GameEvent.IsExsitEvent(8))
            Uimgr.ShowUI(UI2_ViewCode.EventMission);
        else
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), //주의
                SYSMgr_Localize.GetText(1743) //이벤트 기간이 아닙니다.
                , 0);
            return;
        }
    }

    /// <summary>
    /// 기타 미션 진입
    /// </summary>
    private void Act_ShowOtherMission()
    {
        Uimgr.ShowUI(UI2_ViewCode.OTHER_MISSION);
    }

    /// <summary>
    /// Called by IEShow before the view is activated and again by every UIRefresh, so each step
    /// here must be safe to repeat. Rank reward and event visibility are recalculated each time
    /// because event periods can change while the lounge is open.
    /// </summary>
    public void SetData()
    {
        m_view.TopView.SetView();
        SetRankReward(); //계속 갱신해준다. 이벤트시간 ㅑㄱ용
        SetRaid();
        SetSocialIcon();
        SetEventListUI(); //계속 갱신해준다. 이벤트시간 ㅑㄱ용
        LockContents();

        // Hide disables the top view again, so it runs only while the lounge is shown.
        m_view.TopView.enabled = true;
    }

    /// <summary>
    /// 모드 잠금 관련 처리 (레벨 처리)
    /// </summary>
    private void LockContents()
    {
        // Each mode button's "Lock" child is shown below that mode's level gate. Example: at level
        // 12 the racing lock is hidden (12 ≥ 10) and the VS lock is shown (12 < 15). A button
        // without that child is left alone.
        int _playerLv = GameMgr.Instance.Player.Level;
        //스피드전 잠기
        GameObject _lock = Myutility.FindChildrenByPath(m_view.BtnRacingMode, "Lock");
        if (_lock != null)
        {
            _lock.SetActive(_playerLv < 10);
        }

        //대결전 잠금
        _lock = Myutility.FindChildrenByPath(m_view.BtnVSMode, "Lock");
        if (_lock != null)
        {
            _lock.SetActive(_playerLv < 15);
        }
    }

    /// <summary>
    /// 랭킹보상 여부
    /// </summary>
    private void SetRankReward()
    {
        // Sets the grid's flag to lay out its children again.
        m_view.GridRankReward.repositionNow = true;
    }

    /// <summary>
    /// 월드레이드 준비상태 여부
    /// </summary>
    private void SetRaid()
    {
    }

    /// <summary>
    /// 페이스북 / 공유 구분
    /// </summary>
    private void SetSocialIcon()
    {
    }

    /// <summary>
    /// Unity calls this every frame while the component is enabled. Show enables it and DeActive
    /// disables it, and the ViewActiveSelf check also skips the sort while the view object is
    /// inactive.
    /// </summary>
    private void Update()
    {
        if (ViewActiveSelf == false)
            return;

        verticalSort.Update();
    }
    /// <summary>
    /// 이벤트 버튼 처리
    /// </summary>
    private void SetEventListUI()
    {
        // The CASH2 button's sprite is set before the visibility pass.
        SetEventSprite();
        SYSMgr_GameEvent _gameEventMgr = GameMgr.Instance.GameEvent;

        // The catch-sale button is shown if either event 2 or event 8 exists, the same test
        // Act_EventMission applies on click.
        bool _isEventMissionTime = _gameEventMgr.IsExsitEvent(2)
            || _gameEventMgr.IsExsitEvent(8);//이벤트 미션 or 이벤트 캐시 미션 이벤트

        // Each event button's visibility follows whether its own event, or the cash-event check,
        // is currently active.
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_CATCH], _isEventMissionTime);//물고기 잡이 세일
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_GOLD], _gameEventMgr.IsExsitEvent(10));//골드업
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_CLEAN], _gameEventMgr.IsExsitEvent(13));//청소보상업
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_SALE], _gameEventMgr.IsExsitEvent(9));//아이템세일
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_EXP], _gameEventMgr.IsExsitEvent(14));//경험치업
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_CASH], _gameEventMgr.IsCashEvent());//캐시 세일
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_CASH2], _gameEventMgr.IsExsitEvent(12));//열쇠or화폐세일공동(전체미션)
        Myutility.SetActiveParent(m_view._eventList[INDEX_EVENT_SHOP], _gameEventMgr.IsExsitEvent(19));//수족관이벤트 상점 진입 버튼

        // The event grid is re-laid out after all visibility changes so the positions reflect the
        // new set of buttons.
        m_view._eventGrid.Reposition();

    }

    private void SetEventSprite()
    {
        // If the CASH2 button has no Background UISprite child, the sprite is left unchanged.
        UISprite _eventSprite = Myutility.FindChildrenByPath<UISprite>(m_view._eventList[INDEX_EVENT_CASH2], "Background");
        if (_eventSprite == null)
        {
            return;
        }

        // Only the GF login API gets the first sprite; VELROVO and every other login API get the
        // second.
        if (GameMgr.LoginAPI == GameMgr.eLoginAPI.GF)
        {
            _eventSprite.spriteName = SPRITE_GF_EVENTCASH2;
        }
        else if (GameMgr.LoginAPI == GameMgr.eLoginAPI.VELROVO)
        {
            _eventSprite.spriteName = SPRITE_VELROVO_EVENTCASH2;
        }
        else
        {
            _eventSprite.spriteName = SPRITE_VELROVO_EVENTCASH2;
        }
    }

    /// <summary>
    /// 얼럿 순서 배치하
    /// </summary>
    private void SetAlertListSort()
    {
    }

    #region Actions

    /// <summary>
    /// Polls once per frame while the Notice or DAILYCHECK view is active, and shows the dummy NPC
    /// only after both are closed.
    /// </summary>
    private IEnumerator ShowDummyNPC()
    {
        while (Uimgr.IsActiveSelf(UI2_ViewCode.Notice) || Uimgr.IsActiveSelf(UI2_ViewCode.DAILYCHECK))
        {
            yield return null;
        }
        GameMgr.Instance.DummyController.ShowDummyNPC();
    }

    /// <summary>
    /// 보여주기
    /// </summary>
    public void Show()
    {
        // A second Show while the view is already active is ignored, so IEShow never runs twice
        // for one opening.
        if (m_view.gameObject.activeSelf)
            return;

        // Enabling the component lets Update run the vertical sort. DeActive turns it back off.
        enabled = true;
        StartCoroutine(IEShow());
    }

    /// <summary>
    /// Prepares the scene, then the data, then the UI, in that order. The view becomes visible and
    /// interactive only at the very end, after every awaited step has finished.
    /// </summary>
    private IEnumerator IEShow()
    {
        GameMgr gm = GameMgr.Instance;
        // The character type is read once and used for both character generation and shop data
        // selection.
        byte characterType = gm.Player.SelectCharacter;

        m_loungeController.SetActive(true);
        MainLoungeSceneController.Instance.ChangeBasicBGCamera();

        #region RoateController

        RotateByDragScript rotScript = GetComponent<RotateByDragScript>();

        // The rotation is reset and given its speed before the target exists; the target is set
        // once the character is rebuilt.
        rotScript.Reset();
        rotScript.angSpeed = 0.5f;

        #endregion RoateController

        //캐릭터 갱신
        int[] partsCode = gm.Inventory.GetListPartsCodes();
        // Waits for character generation to finish. The yacht change and the rotation target both
        // need the newly generated character.
        yield return StartCoroutine(m_loungeController.Character.NewCharacterGenerate(characterType, partsCode));

        //코스튬을 반영하여 요트를 보여준다.
        m_yachtScript.ChangeYachtByEquipment();
        rotScript.target = m_loungeController.Character.Character;
        m_loungeController.SetCamera();

        gm.Shop.SelectShopDataByCharacterType(characterType);
        SYSMgr_Billing.init();
        // The lounge is pushed onto the UI stack on every Show.
        Uimgr.PushUIStack(this.ViewCode);//uistack에 담기

        #region Check alert count

        //튜토리얼 체크
        if (GameMgr.Instance.Mission.GetCurrentMainQuestCode() == 11200010)
        {
            bool result = GameMgr.Instance.Tutorial.StartTutorial(1);//메인라운지 튜토리얼
        }
        else
        {
            //월드 레이드 정보 RequestRaidBattleList
            using (RequestAsync reqAsync = gm.Raid.RequestRaidBattleList())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)
                {

                }
            }

            //챔피언십 정보 요청
            using (RequestAsync reqAsync = GameMgr.Instance.Championship.RequestChampionShipInfo())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)
                {

                }
            }

            //길드 스킬 정보 요청
            using (RequestAsync reqAsync = gm.Player.RequestGuildSkill())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult != (int)DefineEnum.ReceiveType.SUCCESS)
                {

                }
            }

            //GuildPoint_isGuildDataChange
            using (RequestAsync reqAsync = gm.Player.RequestIsChangeGuildData())
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult == (int)DefineEnum.ReceiveType.SUCCESS)
                {
                }
            }

            // Mode alerts are checked only after the raid, championship and guild requests have
            // completed.
            GameMgr.Instance.CheckModeAlert();
            //Dummy 로드 타이밍 체크
            StartCoroutine(ShowDummyNPC());
        }

        #endregion Check alert count

        // Data is filled in before activation so the view does not appear with stale values.
        SetData();
        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        // Set last, so Act and Back start accepting input only after the whole sequence has
        // finished.
        IsActiveAble = true;
    }

    /// <summary>
    /// 숨기기
    /// </summary>
    public void Hide()
    {
        if (!m_view.gameObject.activeSelf)
            return;

        IsActiveAble = false;
        GetComponent<RotateByDragScript>().target = null;

        m_loungeController.SetActive(false);

        m_view.TopView.enabled = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
        GameMgr.Instance.DummyController.Skip();
    }

    /// <summary>
    /// Runs as the reverse animation's callback. It disables Update, deactivates the view and tells
    /// Uimgr the hide is complete for this ViewCode.
    /// </summary>
    private void DeActive(ActiveAnimation anim)
    {
        enabled = false;
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }

    /// <summary>
    /// A refresh repeats the whole SetData pass, including event visibility and the lock icons.
    /// </summary>
    public override void UIRefresh()
    {
        SetData();
    }

    #endregion Actions

    /// <summary>
    /// Back input is ignored until IEShow finishes and after Hide begins. Otherwise it is passed to
    /// GameMgr's escape handling.
    /// </summary>
    public override void Back()
    {
        if (!IsActiveAble)
            return;

        GameMgr.Instance.EscapeKey();
    }
}
