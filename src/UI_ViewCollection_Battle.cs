/*
 * Builds three battle screens: the result panel shown after a catch, the versus-mode rule popup,
 * and the live 1vs1 scoreboard. Each controller's Init wires buttons to one Act dispatcher and
 * hides its view. Show then reads shared state from GameMgr.Instance, fills the passive view, and
 * plays its forward animation. Buttons are ignored until IsActiveAble is set, which happens on
 * show and is cleared by Hide before the reverse animation calls DeActive. Selling runs as a
 * coroutine that settles jackpot savings, gold, missions and a user sync before the screen hides
 * and fishing returns to casting. The scoreboard polls the versus-mode state every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MissionInfo;
using UserInfo;

/// <summary>
/// Passive result panel: holds the widget references and only writes values handed in by
/// UI2_BattleResultViewController; it reads no game state itself.
/// </summary>
public class UI2_BattleResultView : MonoBehaviour
{
    [SerializeField] private UI2_TopStateView_Battle m_topView;

    [SerializeField] private UI2_BattleFishRankListRank m_friendBestRecord;
    [SerializeField] private UI2_BattleFishRankListRank m_worldBestRecord;

    [SerializeField] private UILabel m_labelName;
    [SerializeField] private UILabel m_labelSize;
    [SerializeField] private UILabel m_labelScore;
    [SerializeField] private UILabel m_labelGoodNumber;
    [SerializeField] private UILabel m_labelMissNumber;
    [SerializeField] private UILabel m_labelPerfectNumber;

    /// <summary>
    /// One object per possible star; SetViewData shows as many as the fish grade.
    /// </summary>
    [SerializeField] private GameObject[] m_star;

    /// <summary>
    /// Slots the visible medals are packed into, in the order new fish, new record, boss; it needs
    /// as many entries as medals that can be shown at once.
    /// </summary>
    [SerializeField] private Transform[] m_medalPosition;
    [SerializeField] private GameObject m_medalBoss;
    [SerializeField] private GameObject m_medalFish;
    [SerializeField] private GameObject m_medalRecord;

    [SerializeField] private GameObject m_btnRank;
    [SerializeField] private GameObject m_btnSell;
    [SerializeField] private UI2_Price m_price;
    [SerializeField] private GameObject m_btnKeep;
    [SerializeField] private GameObject m_btnVSModeOK;

    /// <summary>
    /// Bonus tail for the summed skill, luck, marble and VIP price bonus, shown only when that sum
    /// is positive.
    /// </summary>
    [SerializeField] private GameObject m_objAddSellPrice;
    /// <summary>
    /// Second bonus tail, for the event gold bonus, shown only when that bonus is positive.
    /// </summary>
    [SerializeField] private GameObject m_objAddSellPrice2;

    [SerializeField]
    private UILabel m_labelFeverGold;

    public UI2_TopStateView_Battle TopView
    {
        get { return m_topView; } set { m_topView = value; }
    }

    public UI2_BattleFishRankListRank FriendBestRecord
    {
        get { return m_friendBestRecord; }set { m_friendBestRecord = value; }
    }

    public UI2_BattleFishRankListRank WorldBestRecord
    {
        get { return m_worldBestRecord; }set { m_worldBestRecord = value; }
    }

    public UILabel LabelName
    {
        get { return m_labelName; }set { m_labelName = value; }
    }

    public UILabel LabelSize
    {
        get { return m_labelSize; }set { m_labelSize = value; }
    }

    public UILabel LabelScore
    {
        get { return m_labelScore; }set { m_labelScore = value; }
    }

    public UILabel LabelGoodNumber
    {
        get { return m_labelGoodNumber; }set { m_labelGoodNumber = value; }
    }

    public UILabel LabelMissNumber
    {
        get { return m_labelMissNumber; } set { m_labelMissNumber = value; }
    }

    public UILabel LabelPerfectNumber
    {
        get { return m_labelPerfectNumber; }set { m_labelPerfectNumber = value; }
    }

    public GameObject[] Star
    {
        get { return m_star; } set { m_star = value; }
    }

    public GameObject MedalBoss
    {
        get { return m_medalBoss; } set { m_medalBoss = value; }
    }

    public GameObject MedalFish
    {
        get { return m_medalFish; } set { m_medalFish = value; }
    }

    public GameObject MedalRecord
    {
        get { return m_medalRecord; } set { m_medalRecord = value; }
    }

    public GameObject BtnRank
    {
        get { return m_btnRank; }set { m_btnRank = value; }
    }

    public GameObject BtnSell
    {
        get { return m_btnSell; }set { m_btnSell = value; }
    }

    public GameObject BtnKeep
    {
        get { return m_btnKeep; }set { m_btnKeep = value; }
    }

    public GameObject BtnVSModeOK
    {
        get { return m_btnVSModeOK; }set { m_btnVSModeOK = value; }
    }

    /// <summary>
    /// Fills the labels, stars and medals. Medals are placed in sequence so there are no gaps. For
    /// example, with isNewFish false, isNewRecord true and isBoss true, the record medal goes to
    /// slot 0 and the boss medal to slot 1. The boss medal reads medalCount without incrementing it
    /// because it is always placed last.
    /// </summary>
    public void SetViewData(int state, string fishName, int grade, int length, int weight, int score, int perfactCount, int goodCount, int missCount, bool isNewFish, bool isNewRecord, bool isBoss)
    {
        m_labelName.text = fishName;
        // Example: grade 3 with five star objects activates stars 0 to 2 and deactivates 3 and 4.
        // A grade of 0 or less hides all of them.
        for (int i = 0, j = m_star.Length; i < j; i++)
        {
            if (i < grade)
            {
                Myutility.SafeActive(m_star[i], true);
            }
            else
            {
                Myutility.SafeActive(m_star[i], false);
            }
        }
        // Length and weight go through the shared Define formatters, so units match the rest of
        // the game.
        m_labelSize.text = string.Format("{0} / {1}",Define.GetFishLengthText(length),Define.GetFishWeightText(weight));
        // The "#,0" format adds group separators, so 12345 shows as "12,345" under the current
        // culture.
        m_labelScore.text = score.ToString("#,0");
        m_labelPerfectNumber.text = perfactCount.ToString();
        m_labelGoodNumber.text = goodCount.ToString();
        m_labelMissNumber.text = missCount.ToString();
        int medalCount = 0;
        Myutility.SafeActive(m_medalFish, isNewFish);
        Myutility.SafeActive(m_medalRecord, isNewRecord);
        Myutility.SafeActive(m_medalBoss, isBoss);
        if (isNewFish)
        {
            m_medalFish.transform.localPosition = m_medalPosition[medalCount++].localPosition;
        }
        if (isNewRecord)
        {
            m_medalRecord.transform.localPosition = m_medalPosition[medalCount++].localPosition;
        }
        if (isBoss)
        {
            m_medalBoss.transform.localPosition = m_medalPosition[medalCount].localPosition;
        }
        // Only Single and Multi are handled; any other state value leaves the score row, rank
        // button and JACKPOT child at their previous visibility.
        if (state == (int)DefineEnum.eBattleResult.Single)
        {
            Myutility.SafeActive(m_labelScore.transform.parent.gameObject, true);
            Myutility.SafeActive(m_btnRank, true);            
            // Looks up the child at path "JACKPOT" under the sell button on every call, so that
            // child must exist or the lookup result is dereferenced as null.
            Myutility.SafeActive(Myutility.FindChildrenByPath<Transform>(BtnSell, "JACKPOT").gameObject, true);
        }
        else if (state == (int)DefineEnum.eBattleResult.Multi)
        {
            Myutility.SafeActive(m_labelScore.transform.parent.gameObject, false);
            Myutility.SafeActive(m_btnRank, false);
            Myutility.SafeActive(Myutility.FindChildrenByPath<Transform>(BtnSell, "JACKPOT").gameObject, false);
        }
    }

    /// <summary>
    /// Each bonus tail is toggled on its own value. When the tail object lacks a Widget2_WordTail,
    /// it is still activated but its text is left unchanged. The localized strings 2049 and 2063
    /// are used as format strings with the amount as argument {0}.
    /// </summary>
    public void SetViewSellData(int sellprice, int addprice,int eventAddgold)
    {
        if (addprice <= 0)
        {
            m_objAddSellPrice.SetActive(false);
        }
        else
        {
            m_objAddSellPrice.SetActive(true);
            var widget_WordTail = m_objAddSellPrice.GetComponent<Widget2_WordTail>();
            if (widget_WordTail != null)
                widget_WordTail.SetData(string.Format(SYSMgr_Localize.GetText(2049), addprice));
        }

        if (eventAddgold <= 0)
        {
            m_objAddSellPrice2.SetActive(false);
        }
        else
        {
            m_objAddSellPrice2.SetActive(true);
            var widget_WordTail = m_objAddSellPrice2.GetComponent<Widget2_WordTail>();
            if (widget_WordTail != null)
                widget_WordTail.SetData(string.Format(SYSMgr_Localize.GetText(2063), eventAddgold));   
        }
        
        // The base sell price is always written, even when both bonuses are hidden; versus mode
        // passes 0 here.
        m_price.SetPrice(0, sellprice);
    }

    /// <summary>
    /// Shows the fever-time gold with group separators, in the same format as the score.
    /// </summary>
    public void SetFeverGold(int fevergolde)
    {
        m_labelFeverGold.text = fevergolde.ToString("#,0");
    }
}

/// <summary>
/// Controls the result screen. It reads GameMgr.Instance.BattleResultData on show and on refresh,
/// and it runs the sell, keep and close actions. Input is gated by IsActiveAble so clicks during
/// animations or event popups are dropped.
/// </summary>
public class UI2_BattleResultViewController : MonoUI2,UI2_Move
{
    #region member
    [SerializeField]
    private UI2_BattleResultView m_view;
    /// <summary>
    /// Built in Init rather than serialized, because it needs the view's top bar and this screen's
    /// ViewCode.
    /// </summary>
    private UI2_TopBattleViewController m_topViewController;
    [SerializeField]
    private UI2_AquariumListViewController m_aquariumListController;
    [SerializeField]
    private UI2_BattleFishRankViewController m_fishRankViewController;

    #endregion member

    #region interface

    /// <summary>
    /// ViewCode must be assigned before the top controller is constructed, because the constructor
    /// receives it. The view is deactivated last so that Show's activeSelf guard lets the first
    /// Show through.
    /// </summary>
    public override void Init()
    {
        ViewCode = UI2_ViewCode.BattleResult;
        m_topViewController = new UI2_TopBattleViewController(m_view.TopView, ViewCode);

        UIEventListener.Get(m_view.BtnRank).onClick = Act;
        UIEventListener.Get(m_view.BtnSell).onClick = Act;
        UIEventListener.Get(m_view.BtnKeep).onClick = Act;
        UIEventListener.Get(m_view.BtnVSModeOK).onClick = Act;
        m_aquariumListController = Uimgr.GetUIController<UI2_AquariumListViewController>(UI2_ViewCode.AQUARIUMLIST);
        m_fishRankViewController = Uimgr.GetUIController<UI2_BattleFishRankViewController>(UI2_ViewCode.RANK_FISH);
        Myutility.SafeActive(m_view.gameObject, false);
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }

    #endregion interface

    #region Act
    /// <summary>
    /// Every button routes here. IsActiveAble is false until ShowRoutin finishes and again from the
    /// start of Hide, so clicks during the show animation, the event-result wait or the hide
    /// animation do nothing.
    /// </summary>
    void Act(GameObject g)
    {
        if (!IsActiveAble)
            return;

        if (g == m_view.BtnRank)
        {
            Act_ShowRank(g);
        }
        else if (g == m_view.BtnSell)
        {
            Act_Sell(g);
        }
        else if (g == m_view.BtnKeep)
        {
            Act_Keep(g);
        }
        else if (g == m_view.BtnVSModeOK)
        {
            Act_Close(g);
        }
    }

    void Act_ShowRank(GameObject g)
    {
        Uimgr.ShowUI(UI2_ViewCode.RANK_STAGE, null);
    }

    void Act_Sell(GameObject g)
    {
        TaskCoroutine.StartCoroutine(this, ActComplete, iE_SellRoutine());
    }

    /// <summary>
    /// Sell sequence: in single mode, part of the fish price is moved into the stage jackpot first
    /// and the jackpot routine runs. The remaining price is then credited as gold, the FISH_SELL
    /// mission is reported, and user info is synced with the server. Only after that is the view
    /// hidden and fishing set back to casting. Each step waits on the previous one.
    /// </summary>
    IEnumerator iE_SellRoutine()
    {
        Myutility.SetStartTime(Myutility.TIMELIST.CASTING);
        BattleResultStruct battleResult = GameMgr.Instance.BattleResultData;
        FishSellPriceResult priceResult = GameMgr.Instance.GetFishSellResult(battleResult.fishData.fishBasecode, battleResult.fishData.grade);

        //세이빙 머니를 저장하는 과정.다른 머니로 대체될 수 있으니, 이 위치 유지
        int savingMoney = 0;
        if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.SINGLE)
        {
            // Only single mode diverts money; in every other mode savingMoney stays 0 and the full
            // total is paid.
            savingMoney = GameMgr.Instance.Jackpot.GetSavingMoneyInStage(priceResult._fishPrice);
            using(RequestAsync reqAsync = GameMgr.Instance.Jackpot.RequestMoneySavingInStage(savingMoney))
            {
                yield return NetworkManager.WaitRequest(reqAsync);
                int reqResult = reqAsync.GetResult();
                if (reqResult != (int)eNetworkResult.OK)
                {
                }
            }
            // The jackpot routine runs only after the saving request has completed.
            yield return StartCoroutine(GameMgr.Instance.Jackpot.JackpotRoutine());
        }
        
        // Example: a total price of 1000 with a saving of 50 credits 950 gold.
        int price = priceResult._totalPrice - savingMoney;   

        SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.SELL), gameObject.GetInstanceID());

	    // When this check fails, the routine ends here. The view stays open and the fishing state
	    // is not changed.
	    if (!GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, price))
			yield break;

        yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.FISH_SELL, DefineEnum.eCashType.GOLD, price));

        // The mission is keyed by a main code built from the FISH_SELL type with the NORMAL fish
        // subcode, and by the fish base code as subcode.
        int mission_mainCode = Myutility.ConvertCodeToInt((int)eMissionType.FISH_SELL,(int)eMissionType_SubCode_FISH.NORMAL);
        int mission_subCode = battleResult.fishData.fishBasecode;
        yield return StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(mission_mainCode, mission_subCode));

		//유저돈 동기화 
		using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			int reqResult = reqAsync.GetResult();
			if (reqResult != (int)eNetworkResult.OK)
			{
			}
		}

        // The view is hidden before the state change so the casting mode starts with the result
        // screen already closing.
        Uimgr.HideUI(ViewCode, false);
        FishingSceneController.Instance.FishingState = eFishingState.CastingMode;

        Myutility.SetEndTime(Myutility.TIMELIST.CASTING);

        yield break;
    }

    /// <summary>
    /// Tutorial step 9 is checked before the aquarium list opens in FISHKEEP mode with this object
    /// as the caller. The result screen itself stays open here.
    /// </summary>
    void Act_Keep(GameObject g)
    {
        GameMgr.Instance.Tutorial.CompleteCheck(9);//tut_fish_keep
        m_aquariumListController.ShowView(gameObject, UI2_AquariumListCellView.UITYPE.FISHKEEP);
    }

    /// <summary>
    /// Finishes a keep: it closes the screen like Act_Close, and also checks tutorial step 10.
    /// </summary>
    void KeepComplete()
    {
        Uimgr.HideUI(ViewCode, false);
        GameMgr.Instance.Tutorial.CompleteCheck(10);//tut_fish_show
        FishingSceneController.Instance.FishingState = eFishingState.CastingMode;
    }

    /// <summary>
    /// Used by the versus-mode OK button; it closes the screen without selling or keeping.
    /// </summary>
    void Act_Close(GameObject g)
    {
        Uimgr.HideUI(ViewCode, false);
        FishingSceneController.Instance.FishingState = eFishingState.CastingMode;
    }

    #endregion Act

    #region internal method
    /// <summary>
    /// Collects the fish record and sell price for the caught fish and pushes everything into the
    /// view. Only SINGLE mode maps to the Single layout; every other mode, including both versus
    /// modes, uses Multi.
    /// </summary>
    void SetViewData()
    {
        BattleResultStruct battleResult = GameMgr.Instance.BattleResultData;
        LoadAllDataScript saveData = GameMgr.Instance.Database;
        FishBaseData fishData = saveData.FindData<FishBaseData>(battleResult.fishData.fishBasecode);
        FishSellPriceResult fishPriceResult = GameMgr.Instance.GetFishSellResult(battleResult.fishData.fishBasecode, battleResult.fishData.grade);
        
        string fishName = fishData.GetTextData();

        int battleState = (int)(GameMgr.Instance.GameMode == DefineEnum.eGameMode.SINGLE ? DefineEnum.eBattleResult.Single : DefineEnum.eBattleResult.Multi);

        // Versus modes show only the OK button and hide both best-record panels. Passing zeros to
        // SetViewSellData hides both bonus tails.
        if (GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_FRIEND
            || GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_MATCHING)
        {
            m_view.BtnVSModeOK.SetActive(true);
            m_view.BtnSell.SetActive(false);
            m_view.BtnKeep.SetActive(false);
            m_view.WorldBestRecord.gameObject.SetActive(false);
            m_view.FriendBestRecord.gameObject.SetActive(false);
            m_view.SetViewSellData(0,0,0);
        }
        else
        {
            m_view.BtnVSModeOK.SetActive(false);
            m_view.BtnSell.SetActive(true);
            m_view.BtnKeep.SetActive(true);
            m_view.WorldBestRecord.gameObject.SetActive(true);
            m_view.FriendBestRecord.gameObject.SetActive(true);
            // Example: _skill_1 10, _luck 5, _marbleSkill 0 and _vip 20 give a first bonus tail of
            // 35. _event is shown separately in the second tail.
            m_view.SetViewSellData(fishPriceResult._totalPrice,fishPriceResult._skill_1+fishPriceResult._luck+fishPriceResult._marbleSkill+fishPriceResult._vip,  fishPriceResult._event);
        }
        

        m_view.SetViewData(battleState, fishName, battleResult.fishData.grade, battleResult.fishData.length, battleResult.fishData.weight, battleResult.score, battleResult.perfactCount, battleResult.goodCount, battleResult.MissCount, battleResult.isNewGet, battleResult.isNewRecord, battleResult.isBoss);
        
        //피버타임 가격.
        m_view.SetFeverGold(battleResult.feverGold);

        // Entry 0 of the friend and world fish rank data is written even in versus modes, where
        // both panels were just hidden.
        FishRankStruct friendBestData = GameMgr.Instance.FishBook.GetFriendFishRankData(0);
        FishRankStruct worldBestData = GameMgr.Instance.FishBook.GetWorldFishRankData(0);
        m_view.FriendBestRecord.SetViewData(friendBestData.NickName, friendBestData.Date, friendBestData.Length, friendBestData.Weight);
        m_view.FriendBestRecord.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(friendBestData.AccID));

        m_view.WorldBestRecord.SetViewData(worldBestData.NickName, worldBestData.Date, worldBestData.Length, worldBestData.Weight);
        m_view.WorldBestRecord.SetProfileImange(ProfileImangeManager.GetProfileImgUrl(worldBestData.AccID));
    }
    #endregion internal method

    #region InterfaceMethod

    /// <summary>
    /// The repeat-show guard relies on Init having deactivated the view. Data is filled before
    /// activation so the first visible frame already shows it. Input is enabled later, in
    /// ShowRoutin.
    /// </summary>
    public void Show()
    {
        if (m_view.gameObject.activeSelf)
        {
            return;
        }

        SetViewData();
        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, ShowComplete);
    }

    void ShowComplete(ActiveAnimation anim)
    {
        StartCoroutine(ShowRoutin());
    }

    /// <summary>
    /// Runs after the forward animation. While an event result exists, it shows the event progress
    /// UI and polls once per frame until doShowGameEventResult clears. A new record then plays its
    /// sound, waits 0.3 seconds and checks for a rank-up. The guide starts last, and buttons are
    /// enabled only at the end.
    /// </summary>
    IEnumerator ShowRoutin()
    {
        BattleResultStruct battleResult = GameMgr.Instance.BattleResultData;
        if(SYSMgr_GameEvent.ExistEventResult())
        {
            GameMgr.Instance.ShowGameEventProgressUI();
            while (GameMgr.Instance.doShowGameEventResult)
            {
                yield return null;
            }
        }

        if (battleResult.isNewRecord)
        {
            SYSMgr_Audio.Instance.PlaySound(AudioConstants.GetSoundID(AudioConstants.eEffect.NEW_RECORD_MARK), gameObject.GetInstanceID());
            yield return new WaitForSeconds(0.3f);
            RankUpEvent();
        }

        GameMgr.Instance.Guide.StartGuid((int)DefineEnum.AchievementCode.Try_To_Cast);
        IsActiveAble = true;
        yield break;
    }

    /// <summary>
    /// Opens the fish rank view when the caught fish triggers either a friend or a world rank-up;
    /// if neither, nothing happens.
    /// </summary>
    void RankUpEvent()
    {
        int fishCode = GameMgr.Instance.BattleResultData.fishData.fishBasecode;
        if (GameMgr.Instance.FishBook.IsFishFriendRankUpEvent(fishCode) || GameMgr.Instance.FishBook.IsFishWorldRankUpEvent(fishCode))
            m_fishRankViewController.ShowView(GameMgr.Instance.BattleResultData.fishData.fishBasecode);
    }

    /// <summary>
    /// Input is disabled before the reverse animation starts, so no button can fire while the view
    /// closes. DeActive then deactivates the view and reports completion to Uimgr.
    /// </summary>
    public void Hide()
    {
        if (!m_view.gameObject.activeSelf)
        {
            return;
        }
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }

    /// <summary>
    /// Re-reads all battle result data; ShowRoutin and the medals' animation state are not
    /// replayed.
    /// </summary>
    public override void UIRefresh()
    {
        SetViewData();
    }

    /// <summary>
    /// Empty, so the back input has no effect on this screen; it is closed only through its
    /// buttons.
    /// </summary>
    public override void Back()
    {
    }
    #endregion InterfaceMethod
}

/// <summary>
/// One player's row in the rule popup, serialized inline in UI2_BattleRuleView. It shows a nickname
/// and a row of target slots whose look depends on the rule type.
/// </summary>
[Serializable]
public class BattleRulePlayer
{
    [SerializeField]
    private UILabel m_labelNickname;
    [SerializeField]
    private GameObject[] m_targetList;

    public UILabel LabelNickname
    {
        get { return m_labelNickname; } set { m_labelNickname = value; }
    }

    public GameObject[] TargetList
    {
        get { return m_targetList; } set { m_targetList = value; }
    }

    /// <summary>
    /// Maps the rule type to one of five layouts. A rule type outside the listed cases only updates
    /// the nickname and leaves the target slots as they were.
    /// </summary>
    public void SetViewData(int ruleType, VSData playerData)
    {
        m_labelNickname.text = playerData.Nickname;
        DefineEnum.VSRuleType vsRuletype = (DefineEnum.VSRuleType)ruleType;
        switch (vsRuletype)
        {
            case DefineEnum.VSRuleType.FAST_TARGET:
                SetViewData_Rule1(playerData.Score);
                break;
            case DefineEnum.VSRuleType.FAST_TARGEGRADE:
                SetViewData_Rule2(playerData.Score);
                break;
            case DefineEnum.VSRuleType.BIGFISH:
                SetViewData_Rule3(playerData.Score);
                break;
            case DefineEnum.VSRuleType.ONLYMANY:
                SetViewData_Rule4(playerData.Score);
                break;
            case DefineEnum.VSRuleType.FAST_COUNTING:
                SetViewData_Rule5(playerData.Score);
                break;

        }
    }

    /// <summary>
    /// Marks the first record targets as caught. Example: record 2 with three targets gives
    /// checked, checked, unchecked. A record of 0 or less leaves all unchecked, and a record at or
    /// above the slot count checks all.
    /// </summary>
    private void SetViewData_Rule1(int record)
    {
        for (int i = 0, j = m_targetList.Length; i < j; i++)
        {
            if (i < record)
            {
                SetState(i, (int)DefineEnum.eVSModeRule1TargetStaet.checkFish, string.Empty);
            }
            else
            {
                SetState(i, (int)DefineEnum.eVSModeRule1TargetStaet.NoneCheckFish, string.Empty);
            }
        }
    }

    /// <summary>
    /// Same fill rule as Rule1, using the Rule2 state values.
    /// </summary>
    private void SetViewData_Rule2(int record)
    {
        for (int i = 0, j = m_targetList.Length; i < j; i++)
        {
            if (i < record)
            {
                SetState(i, (int)DefineEnum.eVSModeRule2TargetStaet.checkFish, string.Empty);
            }
            else
            {
                SetState(i, (int)DefineEnum.eVSModeRule2TargetStaet.NoneCheckFish, string.Empty);
            }
        }
    }

    /// <summary>
    /// Slot 0 shows the best length as text, and every other slot is locked. The target list needs
    /// at least one entry.
    /// </summary>
    private void SetViewData_Rule3(int record)
    {
        SetState(0, (int)DefineEnum.eVSModeRule3TargetStaet.Size, Define.GetFishLengthText(record));
        for (int i = 1, j = m_targetList.Length;i < j; i++)
        {
            SetState(i, (int)DefineEnum.eVSModeRule3TargetStaet.Lock, string.Empty);
        }
    }

    /// <summary>
    /// Uses the Rule3 state values: slot 0 shows the raw count, and the rest are locked.
    /// </summary>
    private void SetViewData_Rule4(int record)
    {
        SetState(0, (int)DefineEnum.eVSModeRule3TargetStaet.Size, record.ToString());
        for (int i = 1, j = m_targetList.Length; i < j; i++)
        {
            SetState(i, (int)DefineEnum.eVSModeRule3TargetStaet.Lock, string.Empty);
        }
    }

    /// <summary>
    /// Same layout as Rule4: the raw number goes in slot 0, and the other slots are locked.
    /// </summary>
    private void SetViewData_Rule5(int record)
    {
        SetState(0, (int)DefineEnum.eVSModeRule3TargetStaet.Size, record.ToString());
        for (int i = 1, j = m_targetList.Length; i < j; i++)
        {
            SetState(i, (int)DefineEnum.eVSModeRule3TargetStaet.Lock, string.Empty);
        }
    }
    

    /// <summary>
    /// Switches the slot's UIObjectSelect to the given state. Only the Size state writes text, into
    /// the UILabel on the object selected for that state. The index must be inside m_targetList,
    /// and each slot needs a UIObjectSelect.
    /// </summary>
    private void SetState(int index, int state, string value)
    {
        UIObjectSelect uiObjectSelect = m_targetList[index].GetComponent<UIObjectSelect>();
        uiObjectSelect.SetSelect(state);

        if(state == (int)DefineEnum.eVSModeRule3TargetStaet.Size)
        {
            UILabel labelSize = uiObjectSelect.GetObject(state).GetComponent<UILabel>();
            labelSize.text = value;
        }
        
    }
    
}

/// <summary>
/// Rule popup view: shows the rule name, one label per target fish, and one BattleRulePlayer row
/// per player.
/// </summary>
public class UI2_BattleRuleView : MonoBehaviour
{
    [SerializeField]
    private GameObject m_btnClose;

    [SerializeField]
    private UILabel m_labelRule;                        //게임 룰

    [SerializeField]
    private UILabel[] m_labelTarget;                    //게임 목표

    [SerializeField]
    private BattleRulePlayer[] m_player;

    public GameObject BtnClose
    {
        get { return m_btnClose; } set { m_btnClose = value; }
    }

    public UILabel LabelRule
    {
        get { return m_labelRule; } set { m_labelRule = value; }
    }

    public UILabel[] LabelTarget
    {
        get { return m_labelTarget; } set { m_labelTarget = value; }
    }

    public BattleRulePlayer[] Player
    {
        get { return m_player; } set { m_player = value; }
    }

    /// <summary>
    /// The ruleInfo fish code and grade arrays are indexed by label slot, so they must be at least
    /// as long as m_labelTarget. A code of 0 shows the generic text 1328, and slot 0 is overridden
    /// for BIGFISH (1450) and FAST_COUNTING (1369). A non-zero code shows the fish name alone when
    /// the grade is 0. Otherwise the name and grade are passed into the GameType9Text format.
    /// </summary>
    public void SetViewData(VSModeRuleInfo ruleInfo,VSData player, VSData otherPlayer)
    {
        int ruleType =  ruleInfo.m_ruleType;
        m_labelRule.text = Define.ConvetRuleTypeToText((DefineEnum.VSRuleType)ruleType);
        for(int i = 0, j = m_labelTarget.Length; i < j; i++)
        {
            if(ruleInfo.m_fishCode[i] == 0)
            {
                m_labelTarget[i].text = SYSMgr_Localize.GetText(1328);
                if (i == 0)
                {
                    if (ruleType == (int)DefineEnum.VSRuleType.BIGFISH)
                    {
                        m_labelTarget[i].text = SYSMgr_Localize.GetText(1450);
                    }
                    if (ruleType == (int)DefineEnum.VSRuleType.FAST_COUNTING)
                    {
                        m_labelTarget[i].text = SYSMgr_Localize.GetText(1369);
                    }
                }
            }
            else
            {
                FishBaseData fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(ruleInfo.m_fishCode[i]);
                if (ruleInfo.m_fishGrade[i] == 0)
                {
                    m_labelTarget[i].text = string.Format("{0}", fishBaseData.GetTextData());
                }
                else
                {
                    m_labelTarget[i].text = string.Format(SYSMgr_Localize.GetText((int)DefineEnum.eLocalizeNameSort.GameType9Text), fishBaseData.GetTextData(), ruleInfo.m_fishGrade[i].ToString());
                }
            }
        }

        for(int i = 0, j = m_player.Length; i < j; i++)
        {
            // Row 0 gets player and every later row gets otherPlayer.
            VSData playerData = i == 0 ? player : otherPlayer;
            m_player[i].SetViewData(ruleType, playerData);
        }

    }
}
/// <summary>
/// Controls the versus-mode rule popup. It reads player 0, player 1 and the rule info from
/// GameMgr.Instance.Vsmode each time it is shown or refreshed.
/// </summary>
public class UI2_BattleRuleViewController : MonoUI2, UI2_Move
{
    [SerializeField]
    private UI2_BattleRuleView m_view;

    private SYSMgr_VSMode sysVSmode;

    public override void Init()
    {
        sysVSmode = GameMgr.Instance.Vsmode;
        ViewCode = UI2_ViewCode.VSMODE_RULE;
        UIEventListener.Get(m_view.BtnClose).onClick = Act;
        Myutility.SafeActive(m_view.gameObject, false);
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }

    /// <summary>
    /// While the match is still READY, closing is refused: a popup with texts 1316 and 1255 is
    /// shown instead, and the rule view stays open. Back goes through here too, so the same rule
    /// applies to it.
    /// </summary>
    void Act(GameObject g)
    {
        if (!IsActiveAble)
            return;

        if(sysVSmode.PlayState == SYSMgr_VSMode.eVSMODPLAYSTATE.READY)
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1255), (int)DefineEnum.eUI_PUPTUP_TYPE.PUPUP_OK);
            return;
        }
        Uimgr.HideUI(ViewCode, false);
    }

    void SetData()
    {
        VSData player    = GameMgr.Instance.Vsmode.GetVSDataByPlayer(0);
        VSData otherPlayer  = GameMgr.Instance.Vsmode.GetVSDataByPlayer(1);
        VSModeRuleInfo ruleInfo = GameMgr.Instance.Vsmode.RuleInfo;
        m_view.SetViewData(ruleInfo, player, otherPlayer);
    }

    /// <summary>
    /// Unlike the result screen, input is enabled as soon as the forward animation starts, with no
    /// completion callback.
    /// </summary>
    public void Show()
    {
        if (m_view.gameObject.activeSelf)
        {
            return;
        }
        SetData();
        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
        IsActiveAble = true;
    }

    public void Hide()
    {
        if (!m_view.gameObject.activeSelf)
        {
            return;
        }
        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    private void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }

    public override void UIRefresh()
    {
        SetData();
    }

    public override void Back()
    {
        Act(m_view.BtnClose);
    }
}
/// <summary>
/// Live 1vs1 scoreboard. It snapshots both scores when enabled, then each frame updates the
/// countdown. It also refreshes progress text and the rows' order whenever either score changes.
/// </summary>
public class UI2_Battle_1vs1Info : MonoBehaviour
{
    public UILabel m_labelRemainTimeMinute;
    public UILabel m_labelRemainTimeSecondes;
    public UI2_VSModePlayInfo[] m_playerInfo;
    /// <summary>
    /// x and y place the leading row. The second row sits at (x + z, y - w).
    /// </summary>
    public Vector4 m_rect;

    /// <summary>
    /// Last displayed second, so the timer labels are rewritten only when the value changes.
    /// </summary>
    private int m_currentRemainSec;

    private int m_ruleType;
    private int m_myScore;
    private int m_otherScore;

    /// <summary>
    /// Rank labels start as 1 and 2 by player index. SetPosition then reorders them and the row
    /// positions by current score.
    /// </summary>
    void OnEnable()
    {
        SYSMgr_VSMode sysVSmode = GameMgr.Instance.Vsmode;
        m_ruleType = sysVSmode.RuleInfo.m_ruleType;

        VSData player = sysVSmode.GetVSDataByPlayer(0);
        VSData otherPlayer = sysVSmode.GetVSDataByPlayer(1);
        m_myScore = player.Score;
        m_otherScore = otherPlayer.Score;
        m_playerInfo[0].SetViewData(1, player.Nickname, SetProgressByRuleType(m_ruleType,m_myScore));
        m_playerInfo[1].SetViewData(2, otherPlayer.Nickname, SetProgressByRuleType(m_ruleType,m_otherScore));
        SetPosition();
    }

    /// <summary>
    /// Turns a score into progress text for the rule. The ConnectWait sentinel shows "Connect..."
    /// instead of a score. Example: FAST_TARGET with score 2 gives "2/3". BIGFISH uses length
    /// formatting, and the count rules use group separators. Unknown rule types give an empty
    /// string.
    /// </summary>
    private string SetProgressByRuleType(int ruleType,int score)
    {
        if (score == (int)DefineEnum.eVSMODEWAITERROR.ConnectWait)
        {
            return string.Format("{0}", "Connect...");
        }

        DefineEnum.VSRuleType vsruletype = (DefineEnum.VSRuleType)ruleType;
        switch (vsruletype)
        {
            case DefineEnum.VSRuleType.FAST_TARGET:
                return string.Format("{0}/{1}", score, 3);               
            case DefineEnum.VSRuleType.FAST_TARGEGRADE:
                return string.Format("{0}/{1}", score, 3);
            case DefineEnum.VSRuleType.BIGFISH:
                return string.Format("{0}", Define.ConvertRecordToTextByRecordType(DefineEnum.eRecordType.LENGTH, score));
            case DefineEnum.VSRuleType.ONLYMANY:
                return string.Format("{0}", score.ToString("#,0"));
            case DefineEnum.VSRuleType.FAST_COUNTING:                
                return string.Format("{0}", score.ToString("#,0"));
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// A tie keeps player 0 in the leading position with rank 1.
    /// </summary>
    void SetPosition()
    {
        if (m_myScore >= m_otherScore)
        {
            m_playerInfo[0].m_object.transform.localPosition = new Vector3(m_rect.x, m_rect.y);
            m_playerInfo[0].SetRank(1);
            m_playerInfo[1].m_object.transform.localPosition = new Vector3(m_rect.x + m_rect.z, m_rect.y - m_rect.w);
            m_playerInfo[1].SetRank(2);
        }
        else
        {
            m_playerInfo[1].m_object.transform.localPosition = new Vector3(m_rect.x, m_rect.y);
            m_playerInfo[1].SetRank(1);
            m_playerInfo[0].m_object.transform.localPosition = new Vector3(m_rect.x + m_rect.z, m_rect.y - m_rect.w);
            m_playerInfo[0].SetRank(2);
        }       
    }

    /// <summary>
    /// In READY the timer shows 00:00. Otherwise the remaining time is TIMEOVERSEC minus the
    /// seconds elapsed since StartTime, clamped at 0. Example: 125 seconds remaining shows "2" and
    /// "05", because minutes are not zero-padded.
    /// </summary>
    void Update()
    {
        SYSMgr_VSMode sysVSmode = GameMgr.Instance.Vsmode;
        if(sysVSmode.PlayState == SYSMgr_VSMode.eVSMODPLAYSTATE.READY)
        {
            m_labelRemainTimeMinute.text = string.Format("{0}", 0.ToString("D2"));
            m_labelRemainTimeSecondes.text = string.Format("{0}", 0.ToString("D2"));
        }
        else
        {
            int remainSec = (int)DefineEnum.eVSMODEINFO.TIMEOVERSEC - (int)(Define.GetCurrentTime() - sysVSmode.StartTime).TotalSeconds;
            if (remainSec != m_currentRemainSec)
            {
                if (remainSec < 0)
                {
                    remainSec = 0;
                }
                m_labelRemainTimeMinute.text = string.Format("{0}", (remainSec / 60).ToString());
                m_labelRemainTimeSecondes.text = string.Format("{0}", (remainSec % 60).ToString("D2"));
                m_currentRemainSec = remainSec;
            }
        }

        // Scores are compared with the cached pair. Only progress text and order are refreshed;
        // nicknames set in OnEnable are kept.
        int myScore = sysVSmode.GetVSDataByPlayer(0).Score;
        int otherScore = sysVSmode.GetVSDataByPlayer(1).Score;
        if (myScore != m_myScore || otherScore != m_otherScore)
        {
            m_myScore = myScore;
            m_otherScore = otherScore;
            m_playerInfo[0].SetViewData(SetProgressByRuleType(m_ruleType,m_myScore));
            m_playerInfo[1].SetViewData(SetProgressByRuleType(m_ruleType,m_otherScore));            
            SetPosition();
        }
    }
}
/// <summary>
/// One scoreboard row, serialized inline. The full SetViewData sets rank, nickname and progress,
/// the short overload updates progress only, and SetRank updates the rank label alone.
/// </summary>
[Serializable]
public class UI2_VSModePlayInfo
{
    public GameObject m_object;
    public UILabel m_labelRank;
    public UILabel m_labelNicnName;
    public UILabel m_labelProgress;

    public void SetViewData(int rank, string nickName, string progress)
    {
        m_labelRank.text = rank.ToString();
        m_labelNicnName.text = nickName;
        m_labelProgress.text = progress;
    }

    public void SetViewData(string progress)
    {
        m_labelProgress.text = progress;
    }

    public void SetRank(int rank)
    {
        m_labelRank.text = rank.ToString();
    }

}
