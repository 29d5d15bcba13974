/*
 * Lists the weekly missions in a draggable panel, one cell per code from SysOtherMission, each
 * showing the mission's text, progress, reward and the button for its state. Show and UIRefresh
 * both fetch a fresh code list and rebuild the panel, and Hide does nothing. A cell's action code
 * 0 shows the reward item's info, and code 1 claims the reward. Claiming switches the cell to its
 * claimed look at once, sends the request, and rebuilds the list when the request completes. Back
 * hides the OTHER_MISSION screen, not just this tab.
 */
using System;
using UnityEngine;

public class UI2_WeeklyMissionTabViewController : MonoUI2,UI2_Move
{
	UIDraggablePanel2 _dragPanel = null;
	/// <summary>
	/// The codes in cell order; a cell index looks up its mission here, so an index is valid only
	/// until the next SetData.
	/// </summary>
	int[] _codeList = null;

	public override void Init ()
	{
		base.Init ();
		// The panel is found by its child's name, so Init must run before Show.
		_dragPanel = GetUI<UIDraggablePanel2>("DragPanel");
	}

	public override bool ViewActiveSelf { get { return gameObject.activeSelf; } }
	public override void Back()
	{
		Uimgr.HideUI(UI2_ViewCode.OTHER_MISSION);
	}

	public override void UIRefresh ()
	{
		Show();
	}

	public void Show()
	{
		SetData();
	}

	public void Hide()
	{}

	void SetData()
	{
		_codeList = GameMgr.Instance.SysOtherMission.GetWeeklyMissionCodeList();
		// The panel is given the cell count, the fill callback and the action callback.
		_dragPanel.Init2(_codeList.Length, SetCellData, ActCell);
	}

	void SetCellData(GameObject item, int index)
	{
		UI2_OtherMissionCellViewController otherMissionCell = item.GetComponent<UI2_OtherMissionCellViewController>();
		otherMissionCell.CellIndex = index;
		UI2_OtherMissionCellView cellView = otherMissionCell.View;
		LoadAllDataScript db = GameMgr.Instance.Database;
		OtherMyMissionData myMissionData = GameMgr.Instance.SysOtherMission.FindWeeklyMyMission(_codeList[index]);
		OtherMissionBaseData data = db.FindData<OtherMissionBaseData>(myMissionData.Code);
		BasicItemData itemData = new BasicItemData(db, myMissionData.RewardCode);
		OtherMyMissionData.MissonComplete state = myMissionData.State;
		// Each "$x" in the mission text becomes the target count, so with MaxCount 10 the text
		// reads 10 there.
		string text = data.GetText().Replace("$x", myMissionData.MaxCount.ToString());
		cellView._lbText.text = text;
		cellView._lbCount.text = string.Format("{0}/{1}", myMissionData.CurrentCount, myMissionData.MaxCount);
		cellView._reward.SetReward(itemData.itemType, itemData.iconCode, itemData.grade, myMissionData.RewardCount);

		// One button shows per state: DONE shows the non-reward button, COMPLETE the get-reward
		// button, and REWARD the completed one. REWARD also swaps the count for the complete mark.
		cellView._btnNonReward.SetActive(state == OtherMyMissionData.MissonComplete.DONE);
		cellView._btnGetReward.SetActive(state == OtherMyMissionData.MissonComplete.COMPLETE);
		cellView._btnCompleteReward.SetActive(state == OtherMyMissionData.MissonComplete.REWARD);
		Myutility.SafeActive(cellView._lbCount.gameObject, state != OtherMyMissionData.MissonComplete.REWARD);
		Myutility.SafeActive(cellView._isComplte, state == OtherMyMissionData.MissonComplete.REWARD);
	}

	void ActCell(int cellIndex, int code)
	{
		OtherMyMissionData myMissionData = GameMgr.Instance.SysOtherMission.FindWeeklyMyMission(_codeList[cellIndex]);
		if (code == 0)
		{
			DefineEnum.eRewardItemType rewardType = Define.ConvertRewardCodeToEnum(myMissionData.RewardCode);
			// These reward types open no item info.
			if (rewardType == DefineEnum.eRewardItemType.NONE || rewardType == DefineEnum.eRewardItemType.CASH
				|| rewardType == DefineEnum.eRewardItemType.EXP || rewardType == DefineEnum.eRewardItemType.LICENCE
				|| rewardType == DefineEnum.eRewardItemType.CLEANPOINT || rewardType == DefineEnum.eRewardItemType.STAMINA)
				return;

			UI2_ItemInfoViewController controller = UI2_UIManager.Instance.GetUIController<UI2_ItemInfoViewController>(UI2_ViewCode.ITEMINFO);
			if (controller != null)
			{
				controller.ShowView(myMissionData.RewardCode, myMissionData.RewardCount);
			}
		}
		else if (code == 1)
		{
			// The cell is switched to its claimed look before the request is sent; UIRefresh
			// rebuilds it from the data afterwards.
			UI2_OtherMissionCellView cellView = _dragPanel.GetCellViewController<UI2_OtherMissionCellViewController>(cellIndex).View;
			cellView._btnNonReward.SetActive(false);
			cellView._btnGetReward.SetActive(false);
			cellView._btnCompleteReward.SetActive(true);
			Myutility.SafeActive(cellView._lbCount.gameObject, false);
			Myutility.SafeActive(cellView._isComplte, true);
			cellView._isComplte.GetComponent<Animation>().Play("Complete");

			// When the weekly reward request completes, a popup with text 1644 shows and the list
			// is rebuilt.
			StaticCoroutine.StartRoutine(GameMgr.Instance.SysOtherMission.SendWeeklyRewardRoutine(_codeList[cellIndex], null, () =>
			{
				UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(1644), 0);
				UIRefresh();
			}));
		}
	}
}
