/*
 * Builds the list each time the view is shown or refreshed: the mission manager gives the indexes
 * of the held achievements, and the drag panel makes a cell for each and fills it through
 * SetCellData. The close button and Back both go through Act, which does nothing while
 * IsActiveAble is false.
 */
using UnityEngine;

// The achievement list (the menu's achievement button): each achievement the player holds, its title, its count and its
// reward (a mission cell a line), and how many of them are completed.
public class UI2_AchievementViewController : MonoUI2, UI2_Move
{
	[SerializeField] UI2_Quest_AchievementTabView m_view;
	[SerializeField] GameObject m_btnClose;
	[SerializeField] UILabel m_labelCompleteCount;

	/// <summary>
	/// Maps a cell index to the mission manager's index of the achievement that cell shows; rebuilt
	/// by SetData.
	/// </summary>
	int[] m_indexList;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.ACHIEVEMENT;
		UIEventListener.Get(m_btnClose).onClick = Act;
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf { get { return m_view.gameObject.activeSelf; } }

	void Act(GameObject g)
	{
		if (!IsActiveAble) return;

		if (g == m_btnClose)
		{
			Uimgr.HideUI(ViewCode);
		}
	}

	void SetData()
	{
		SYSMgr_Mission mission = GameMgr.Instance.Mission;
		m_indexList = mission.GetListIndexHaveAchievement();
		// Completed over held, such as 3/10 when three of ten held achievements are complete.
		m_labelCompleteCount.text = string.Format("{0}/{1}", mission.GetCountCompleteAchievement(), m_indexList.Length);
		// No tap callback is given, so the cells only show data.
		m_view.DragPanel.Init2(m_indexList.Length, SetCellData, null);
	}

	void SetCellData(GameObject item, int index)
	{
		LoadAllDataScript db = GameMgr.Instance.Database;
		MyMissionData achieve = GameMgr.Instance.Mission.GetMyAchieveDataByIndex(m_indexList[index]);
		AchievementData data = db.FindData<AchievementData>(achieve.GetCode());
		BasicItemData reward = new BasicItemData(db, data.GetAttribute(AchievementData.eInt.RewardCode));
		// Where isComplete holds, the cell shows the complete button and mark, otherwise the
		// no-reward button; the get-reward button is always hidden here.
		bool isComplete = achieve.Complete != MyMissionData.MissonComplete.DONE;

		UI2_OtherMissionCellView cellView = item.GetComponent<UI2_OtherMissionCellViewController>().View;
		cellView._lbText.text = db.FindData<TextData>(data.GetAttribute(AchievementData.eInt.HeadTextCode)).GetAttribute(TextData.eStr.Text1);
		cellView._lbCount.text = string.Format("{0}/{1}", achieve.CurrentCompleteCount, achieve.CompleteCount);
		cellView._reward.SetReward(reward.itemType, reward.iconCode, reward.grade, data.GetAttribute(AchievementData.eInt.RewardValue));
		cellView._btnNonReward.SetActive(!isComplete);
		cellView._btnGetReward.SetActive(false);
		cellView._btnCompleteReward.SetActive(isComplete);
		Myutility.SafeActive(cellView._isComplte, isComplete);
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf) return;

		// SetData runs after the view is made active, so the list is filled before the forward
		// animation starts.
		m_view.gameObject.SetActive(true);
		SetData();
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide()
	{
		if (!m_view.gameObject.activeSelf) return;

		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void UIRefresh()
	{
		SetData();
	}

	public override void Back() { Act(m_btnClose); }
}
