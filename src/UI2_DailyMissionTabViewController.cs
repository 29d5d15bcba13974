/*
 * Lists the daily missions in a scrolling panel and handles taps on each row. Show fetches the
 * daily mission codes, then gives the panel the row count and two callbacks: SetCellData fills a
 * row from that mission's saved state, and ActCell reacts to a row's events. Both callbacks index
 * into the same code array, which is replaced on each Show, so row indexes refer to the list
 * fetched last. Claiming a reward starts a send routine whose completion rebuilds the whole list.
 */
using System;
using UnityEngine;

public class UI2_DailyMissionTabViewController : MonoUI2,UI2_Move
{
    GameObject _view = null;
	UIDraggablePanel2 _dragPanel = null;
	int[] _codeList = null;

	public UI2_DailyMissionTabViewController()
	{
	
	}

	public override void Init ()
	{
		base.Init ();
		_dragPanel = GetUI<UIDraggablePanel2>("DragPanel");
		// The tab's own object stands for its view, so ViewActiveSelf reports whether this tab is
		// shown.
		_view = gameObject;
	}
	
    public override bool ViewActiveSelf { get { return _view.activeSelf; } }
	public override void Back()
	{
		// Back closes the whole mission window through the UI manager, not just this tab.
		Uimgr.HideUI(UI2_ViewCode.OTHER_MISSION);
	}

	public override void UIRefresh ()
	{
		Show();
	}

	public void Show()
	{
		Debug.Log("Daily Show");
		SetData();
	}
	
	public void Hide()
	{}

	void SetData()
	{
		SetCodeListData();
		// SetCodeListData must run first, because the row count and both callbacks read _codeList.
		_dragPanel.Init2(_codeList.Length, SetCellData, ActCell);
	}

	void SetCodeListData()
	{
		_codeList = GameMgr.Instance.SysOtherMission.GetDailyMissionCodeList();
	}

	/// <summary>
	/// Fills one row. The mission text has its "$x" replaced by the target count, and the counter
	/// reads current/target, so 2 of 5 gives "2/5". The state below chooses which one of the three
	/// buttons is shown.
	/// </summary>
	void SetCellData(GameObject item, int index)
	{
		UI2_OtherMissionCellViewController otherMissionCell = item.GetComponent<UI2_OtherMissionCellViewController>();
		otherMissionCell.CellIndex = index;
		UI2_OtherMissionCellView cellView = otherMissionCell.View;
		LoadAllDataScript db = GameMgr.Instance.Database;
		OtherMyMissionData myMissionData = GameMgr.Instance.SysOtherMission.FindDailyMyMission(_codeList[index]);
		OtherMissionBaseData data = db.FindData<OtherMissionBaseData>(myMissionData.Code);
		int rewardCode = myMissionData.RewardCode;
		BasicItemData itemData = new BasicItemData(db, rewardCode);
		int rewardCount = myMissionData.RewardCount;
		OtherMyMissionData.MissonComplete state = myMissionData.State;
        string text = data.GetText();
        text = text.Replace("$x", myMissionData.MaxCount.ToString());
        string countText = string.Format("{0}/{1}", myMissionData.CurrentCount, myMissionData.MaxCount);
        cellView._lbText.text = text;
        cellView._lbCount.text = countText;
        cellView._reward.SetReward(itemData.itemType,itemData.iconCode,itemData.grade,rewardCount);
		
		// DONE shows the non-reward button with the counter. COMPLETE shows the claim button with
		// the counter. Any other state shows the completed button and the completion mark, and
		// hides the counter.
		if(state == OtherMyMissionData.MissonComplete.DONE)
		{
			cellView._btnNonReward.SetActive(true);
			cellView._btnGetReward.SetActive(false);
            cellView._btnCompleteReward.SetActive(false);
			Myutility.SafeActive(cellView._lbCount.gameObject,true);
			Myutility.SafeActive(cellView._isComplte,false);
		}
		else if(state == OtherMyMissionData.MissonComplete.COMPLETE)
        {
			cellView._btnNonReward.SetActive(false);
			cellView._btnGetReward.SetActive(true);
			cellView._btnCompleteReward.SetActive(false);
			Myutility.SafeActive(cellView._lbCount.gameObject,true);
			Myutility.SafeActive(cellView._isComplte,false);
        }
        else
        {
			cellView._btnNonReward.SetActive(false);
			cellView._btnGetReward.SetActive(false);
			cellView._btnCompleteReward.SetActive(true);
			Myutility.SafeActive(cellView._lbCount.gameObject,false);
			Myutility.SafeActive(cellView._isComplte,true);
        }
    }

    /// <summary>
    /// The row controller sends code 0 for a tap on the reward icon and code 1 for a tap on the
    /// claim button.
    /// </summary>
    void ActCell(int cellIndex, int code)
    {
        if (code == 0)
        {
            OtherMyMissionData myMissionData = GameMgr.Instance.SysOtherMission.FindDailyMyMission(_codeList[cellIndex]);
            DefineEnum.eRewardItemType rewardType = Define.ConvertRewardCodeToEnum(myMissionData.RewardCode);

            // These reward types open no item-info popup. Every other type opens it with the
            // reward code and count.
            if (rewardType == DefineEnum.eRewardItemType.NONE) return;
            if (rewardType == DefineEnum.eRewardItemType.CASH) return;
            if (rewardType == DefineEnum.eRewardItemType.EXP) return;
            if (rewardType == DefineEnum.eRewardItemType.LICENCE) return;
            if (rewardType == DefineEnum.eRewardItemType.CLEANPOINT) return;
            if (rewardType == DefineEnum.eRewardItemType.STAMINA) return;

            UI2_ItemInfoViewController controller = UI2_UIManager.Instance.GetUIController<UI2_ItemInfoViewController>(UI2_ViewCode.ITEMINFO);
            if (controller != null)
            {
                controller.ShowView(myMissionData.RewardCode, myMissionData.RewardCount);
            }
        }
        else if (code == 1)
        {
            // The row switches to its claimed look and animates before the server replies, so the
            // player sees the result at once.
            UI2_OtherMissionCellViewController otherMissionCell = this._dragPanel.GetCellViewController<UI2_OtherMissionCellViewController>(cellIndex);
            UI2_OtherMissionCellView cellView = otherMissionCell.View;
            cellView._btnNonReward.SetActive(false);
            cellView._btnGetReward.SetActive(false);
            cellView._btnCompleteReward.SetActive(true);
            Myutility.SafeActive(cellView._lbCount.gameObject, false);
            Myutility.SafeActive(cellView._isComplte, true);

            cellView._isComplte.GetComponent<Animation>().Play("Complete");

            // When the send routine finishes, a popup with localized text 1644 appears and
            // UIRefresh rebuilds every row from fresh data.
            StaticCoroutine.StartRoutine(GameMgr.Instance.SysOtherMission.SendDailyRewardRoutine(_codeList[cellIndex], null, () =>
            {
                UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(1644), 0);
                UIRefresh();
            }));
        }
    }

}
