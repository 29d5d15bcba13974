/*
 * Runs the racing-mode entry screen, where the player picks a yacht and pays to start a race. Show
 * first awaits three server requests and then calls SetData, which builds the yacht list and fills
 * the labels. Only after that does it enable input through IsActiveAble. The left and right
 * buttons run SelectYacht, which swaps the equipped yacht, syncs it with the server and updates
 * the model held in _yacht. The start button leads to GoRacingRoutin, either directly when free or
 * through a gold popup; that routine spends gold, updates counts and missions, and then
 * StartRacing changes the scene. Hide clears the list and plays the reverse animation, and
 * DeActive reports completion to Uimgr.
 */
using System;
using System.Collections;
using UnityEngine;

public class UI2_RacingMoveViewController : MonoUI2, UI2_Move
{
    [SerializeField]
    private UI2_RacingModeView m_view;
    private UI2_TopBackAddViewController m_topViewController;
    /// <summary>
    /// Set assigns this and Release clears it; SelectYacht calls ChangeYacht on it, so Set must
    /// come before the yacht is switched.
    /// </summary>
    private YachtScript _yacht;
    /// <summary>
    /// Index into _yachtIDList of the yacht being shown; SetData resets it to 0.
    /// </summary>
    private int m_selectedIndex;
    /// <summary>
    /// Inventory item IDs the player can cycle through; when a yacht is equipped, its ID sits at
    /// index 0. Hide clears the list.
    /// </summary>
    private System.Collections.Generic.List<long> _yachtIDList = new System.Collections.Generic.List<long>();

    public override void Init()
    {
        // ViewCode must be assigned before it is passed to the top bar controller below.
        this.ViewCode = UI2_ViewCode.RacingMode;

        // Starts hidden, because Show uses activeSelf to decide whether to run.
        Myutility.SafeActive(m_view.gameObject, false);
        m_topViewController = new UI2_TopBackAddViewController(m_view.TopView, this.ViewCode);
        m_topViewController.onBackCallback = this.BackCallback;

        // All four buttons share one handler, and Act tells them apart by comparing the clicked
        // object.
        UIEventListener.Get(m_view.BtnLeft).onClick = Act;
        UIEventListener.Get(m_view.BtnRight).onClick = Act;
        UIEventListener.Get(m_view.BtnRank).onClick = Act;
        UIEventListener.Get(m_view.BtnStart).onClick = Act;
    }

    public override bool ViewActiveSelf
    {
        get
        {
            return m_view.gameObject.activeSelf;
        }
    }

    public void Set(YachtScript yacht)
    {
        _yacht = yacht;
    }

    public void Release()
    {
        _yacht = null;
    }

    private void Act(GameObject g)
    {
        // Clicks are dropped until ShowRoutine sets IsActiveAble, and again once Hide clears it.
        if (false == IsActiveAble) return;

        if (g == m_view.BtnLeft)
        {
            // The index is passed without bounds checks because SelectYacht wraps it; with 3
            // yachts and index 0, left asks for -1, which becomes 2.
            TaskCoroutine.StartCoroutine(this, ActComplete, SelectYacht(m_selectedIndex - 1));
        }

        if (g == m_view.BtnRight)
        {
            TaskCoroutine.StartCoroutine(this, ActComplete, SelectYacht(m_selectedIndex + 1));
        }

        if (g == m_view.BtnRank)
        {
            // Points the stage code at the first racing stage before the ranking screen opens.
            GameMgr.Instance.StageCode = GameMgr.Instance.Stage.GetRacingStageCode(0);
            Uimgr.ShowUI(UI2_ViewCode.RANK_RACING, null);
        }

        if (g == m_view.BtnStart)
        {
            // A true result from BaseRacingResourcesLoad ends the press here without starting
            // anything.
            if (GameMgr.Instance.BaseRacingResourcesLoad())
                return;

            // The gold key count chooses the path: 0 runs the routine at no cost, and any other
            // count prices the start with Define.GetKeyPrice and asks through a popup.
            int count = GameMgr.Instance.Player.GetGoldKeyCount();
            if (count == 0)
            {
                TaskCoroutine.StartCoroutine(this, ActComplete, GoRacingRoutin(0));
            }
            else
            {
                int price = Define.GetKeyPrice(count);
                string message = string.Format(SYSMgr_Localize.GetText(1820), price);
                // GoRacingRoutin(price) is only created here; as an iterator, its body, including
                // the gold charge, runs only when something iterates it.
                UI_PopupMgr.CreatePopup(
                    SYSMgr_Localize.GetText(1316),
                    message,
                    string.Empty,
                    SYSMgr_Localize.GetText(1495),
                    SYSMgr_Localize.GetText(1424),
                    price,
                    DefineEnum.eCashType.GOLD,
                    GoRacingRoutin(price));
            }

        }
    }

    
    /// <summary>
    /// Wraps the index, then swaps equipment in the fixed parts slot, sends the update and
    /// refreshes the model and labels. With 4 yachts, index 4 becomes 0. The list must be
    /// non-empty, because it is indexed directly.
    /// </summary>
    private IEnumerator SelectYacht(int index)
    {
        if (index < 0)
        {
            index = _yachtIDList.Count - 1;
        }
        else if (index >= _yachtIDList.Count)
        {
            index = 0;
        }

        // Also covers a one-item list, where left and right both wrap back to 0 and nothing
        // happens.
        if (m_selectedIndex == index)
        {
            yield break;
        }

        byte characterType = GameMgr.Instance.Player.SelectCharacter;
        SYSMgr_Inventory inven = GameMgr.Instance.Inventory;

        // 장착
        InventoryItemData invenItemData = GameMgr.Instance.Inventory.FindItemByID(_yachtIDList[index], SYSMgr_Inventory.eItemType.EQUIP);

        // 탈착
        InventoryItemData partsItemData = GameMgr.Instance.Inventory.FindItemByID(_yachtIDList[m_selectedIndex], SYSMgr_Inventory.eItemType.EQUIP);
        

        // The same parts index that SetData reads to find the equipped yacht.
        int parts = 7;
        
        // 기존 요트 장착 해제
        if (invenItemData.itemID != 0L)
        {
            inven.ReleaseEquipPartsItem(partsItemData.itemID, parts, characterType);
        }

        // 신규 아이템 장착
        inven.SetEquipPartsItem(invenItemData.itemID, parts, characterType);

        // The equipment change is made locally first; after the wait, the routine goes on to
        // change the model and labels.
        using (RequestAsync reqAsync = inven.RequestUpdatePartsItem(characterType))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();

            if (reqResult != 1)
            {

            }

        }



        // The index is updated only after the server wait, so during the request m_selectedIndex
        // still names the previous yacht.
        _yacht.ChangeYacht(invenItemData.item_code);
        m_selectedIndex = index;

        SetYachtUIData(_yachtIDList[m_selectedIndex]);
    }

    /// <summary>
    /// Clears the stage code that the rank button or StartRacing may have set.
    /// </summary>
    private void BackCallback()
    {
        GameMgr.Instance.StageCode = 0;
    }


	/// <summary>
	/// For a price above 0, it checks and charges gold, then stops unless the user-info update
	/// returns 1. It then adds a key, and stops unless the race-count update returns 1. Finally it
	/// updates the racing mission and enters the race. A price of 0 skips all the gold steps.
	/// </summary>
	private IEnumerator GoRacingRoutin(int price)
	{
        if (price > 0)
        {
            // The cost is passed as a negative amount to both the check and the charge.
            if (GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.GOLD, -price))
            {
                yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(
                    PlayerMgrScript.ActionSort.RACE, DefineEnum.eCashType.GOLD, -price));
            }
            else
                yield break;

            // 연산으로 돈 빠져나와야 함.
            using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();

                if (reqResult == 1)
                {

                }
                else
                    yield break;
            }
        }

		// The key count is raised locally before the race-count request is sent.
		GameMgr.Instance.Player.AddKeyCount (1);

        using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateRaceCount())
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();

            
            if (reqResult == 1)
            {


            }
            else
                yield break;
        }

        // 미션 업뎃
        yield return StartCoroutine( GameMgr.Instance.SysOtherMission.UpdateMissionRoutine(SYSMgr_OtherMission.eCompleteCode.Racing, 1));

        // The state and mode must be set before StartRacing switches scenes.
        GameMgr.Instance.state = DefineEnum.eUserState.RACING;
        GameMgr.Instance.GameMode = DefineEnum.eGameMode.RACING;
        this.StartRacing();
    }

    /// <summary>
    /// Enters racing with the same state changes as the end of GoRacingRoutin, but with no gold,
    /// key or server steps.
    /// </summary>
    private void ExerciseRacingMode()
    {

        GameMgr.Instance.state = DefineEnum.eUserState.RACING;
        GameMgr.Instance.GameMode = DefineEnum.eGameMode.RACING;
        this.StartRacing();
    }

    /// <summary>
    /// Uses the first racing stage, starts its play-time log, hides this view and then moves the
    /// scene.
    /// </summary>
    private void StartRacing()
    {

        int ncode = GameMgr.Instance.Stage.GetRacingStageCode(0);
        GameMgr.Instance.StageCode = ncode;
        GameMgr.Instance.StartPlayTimeLog(GameMgr.ePlayLogType.RACING, ncode);
        Uimgr.HideUI(this.ViewCode, false);
        MainLoungeSceneController.Instance.MoveScene();
    }

    /// <summary>
    /// Rebuilds the list from the inventory yachts allowed for the player's level and character,
    /// then puts the equipped yacht first. For example, a list [A,B] with C equipped becomes
    /// [C,A,B].
    /// </summary>
    public void SetData()
    {
        _yachtIDList.Clear();
        _yachtIDList.AddRange(GameMgr.Instance.Inventory.GetYachtListInvenItemID(GameMgr.Instance.Player.Level, GameMgr.Instance.Player.SelectCharacter));

        long prevYachit = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(7).itemID;
        if (prevYachit != 0L)
        {
            _yachtIDList.Insert(0, prevYachit);
        }

        // Selection restarts at the first entry, which is the equipped yacht when there is one.
        m_selectedIndex = 0;

        SetRecordUIData();
        // 게임한 트라이 정보.
        SetGameCountData();
        SetYachtUIData(_yachtIDList[m_selectedIndex]);

    }


    /// <summary>
    /// Shows the player's own score on the first racing stage and the best rank score, both
    /// formatted as points.
    /// </summary>
    private void SetRecordUIData()
    {
        long myRecord = GameMgr.Instance.Rank.GetMyRankDataWithStageCode(GameMgr.Instance.Stage.GetRacingStageCode(0)).m_score;
        long bestRecord = GameMgr.Instance.Rank.GetBestRank().m_score;

        m_view.LabelMyRecord.text = Define.ConvertRecordToTextByRecordType(DefineEnum.eRecordType.POINT, myRecord);
        m_view.LabelWorldRecord.text = Define.ConvertRecordToTextByRecordType(DefineEnum.eRecordType.POINT, bestRecord);
    }

    /// <summary>
    /// Resolves the inventory item, then its item data, its yacht data through ConvertRefCode and
    /// its name text. An item code of 0 is logged, but the lookups still go ahead.
    /// </summary>
    private void SetYachtUIData(long id)
    {
        InventoryItemData inventoryData = GameMgr.Instance.Inventory.FindItemByID(id, SYSMgr_Inventory.eItemType.EQUIP);

        if (inventoryData.item_code == 0)
        {
            Myutility.LogError("ItemCode:0");
        }

        LoadAllDataScript db = GameMgr.Instance.Database;
        ItemData cData = db.FindData<ItemData>(inventoryData.item_code);
        YachtAddData aData = db.FindData<YachtAddData>(Myutility.ConvertRefCode(24, inventoryData.item_code));
        TextData tData = db.FindData<TextData>(cData.GetAttribute(ItemData.eInt.TextCode));


        int hp = aData.GetAttribute(YachtAddData.eInt.MaxHP);
        int speed = aData.GetAttribute(YachtAddData.eInt.MaxSpeed);


        m_view.LabelYachtName.text = tData.GetAttribute(TextData.eStr.Text1);
        m_view.LabelMaxSpeed.text = string.Format("{0}km/h", speed.ToString());
        // Current and maximum are both filled from hp, so 300 shows as "300/300".
        m_view.LabelHP.text = string.Format("{0}/{0}", hp.ToString());
    }

    private void SetTableData()
    {
        int count = GameMgr.Instance.Stage.GetCountRacingStage();
    }

	/// <summary>
	/// The VIP bonus is the VIP level halved with integer division, so level 5 shows "+2".
	/// </summary>
	private void SetGameCountData ()
	{
		int freeCount = GameMgr.Instance.Player.RemainFreeKeyCount;
        int vipBonusCount = GameMgr.Instance.Player.UserBasicInfo.m_vipLevel / 2;


		int max = GameMgr.Instance.Player.MaxKeyCount;

        m_view.LabelRemainCount.text = freeCount.ToString();
        m_view.LabelMaxCount.text = max.ToString();
        m_view.LabelVIPBonusCount.text = string.Format("+{0}", vipBonusCount.ToString());


	}

    /// <summary>
    /// Fills a list cell for the index-th racing stage with the name and icon code from its map
    /// data.
    /// </summary>
    private void SetCellData(GameObject item, int index)
    {
        UI2_StageImageCellViewController cell = item.GetComponent<UI2_StageImageCellViewController>();
        int stageCode = GameMgr.Instance.Stage.GetRacingStageCode(index);

        RacingMapData data = GameMgr.Instance.Database.FindData<RacingMapData>(stageCode);
        TextData textData = GameMgr.Instance.Database.FindData<TextData>(data.GetAttribute(RacingMapData.eInt.TextCode));
        int iconnameCode = data.GetAttribute(RacingMapData.eInt.Icon);
        string stageName = textData.GetAttribute(TextData.eStr.Text1);

        cell.View.SetStageView(stageName, iconnameCode);
        cell.CellIndex = index;
    }

    /// <summary>
    /// The early return keeps a second ShowRoutine from starting while the view is already open.
    /// </summary>
    public void Show()
    {
        if (m_view.gameObject.activeSelf) return;
        StartCoroutine(ShowRoutine());
    }

    /// <summary>
    /// Awaits the ranking, record and race-count requests in turn, so SetData reads the data after
    /// those exchanges. It then activates the view, pushes it on the UI stack, switches the
    /// background camera and plays the opening animation.
    /// </summary>
    private IEnumerator ShowRoutine()
    {
        using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestYachtRank(1))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();

            if (reqResult == 1)
            {
            }
        }

        using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestYachtListRecord(0, 1, 1, 1))
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();

            if (reqResult == 1)
            {

            }
        }


        using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestRaceCount())
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();


            if (reqResult == 1)
            {

            }
        }

        base.enabled = true;

        SetData();

        m_view.gameObject.SetActive(true);
        Uimgr.PushUIStack(ViewCode);

        MainLoungeSceneController.Instance.ChangeRaceBGCamera();

        ActiveAnimation.Play (m_view.animation, AnimationOrTween.Direction.Forward);
        // Input is enabled last, once the list and labels are in place.
        IsActiveAble = true;

		yield break;
    }

    /// <summary>
    /// Does nothing if already hidden; otherwise it blocks input and disables the component before
    /// the reverse animation.
    /// </summary>
    public void Hide()
    {
        if (!m_view.gameObject.activeSelf)
        {
            return;
        }

        _yachtIDList.Clear();
        IsActiveAble = false;

        base.enabled = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    /// <summary>
    /// Called when the reverse animation ends; it deactivates the view and tells Uimgr the hide is
    /// complete.
    /// </summary>
    private void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(this.ViewCode);
    }

    /// <summary>
    /// Refreshing goes through SetData, so the selection also resets to the first yacht.
    /// </summary>
    public override void UIRefresh()
    {
        SetData();
    }

    /// <summary>
    /// Sends the hardware back action through the top bar controller's back handling.
    /// </summary>
    public override void Back()
    { 
        m_topViewController.Act_Back(null);
    }
}
