/*
 * Fills the notice from the achievement table and plays it in; when the forward animation ends it
 * plays back out and hides, so the notice removes itself without another call.
 */
using UnityEngine;

// The notice of a completed achievement: its title, its text, its count and its reward; it goes once its animation has played.
public class UI2_AchievementCompleteViewController : MonoBehaviour
{
	[SerializeField] UI2_QuestAchievementCompleteView m_view;

	public bool IsShow()
	{
		return m_view.gameObject.activeSelf;
	}

	public void Init()
	{
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public void ShowView(int achieveCode)
	{
		LoadAllDataScript db = GameMgr.Instance.Database;
		AchievementData data = db.FindData<AchievementData>(achieveCode);
		// An unknown code shows nothing.
		if (data == null)
			return;

		string title = db.FindData<TextData>(data.GetAttribute(AchievementData.eInt.HeadTextCode)).GetAttribute(TextData.eStr.Text1);
		string body = db.FindData<TextData>(data.GetAttribute(AchievementData.eInt.BodyTextCode)).GetAttribute(TextData.eStr.Text1);
		// The complete count goes in as both the current and the needed count, so the notice shows
		// a full tally.
		int count = data.GetAttribute(AchievementData.eShort.CompleteCount);

		RewardStruct reward = new RewardStruct();
		reward.rewardCode = data.GetAttribute(AchievementData.eInt.RewardCode);
		reward.rewardCount = data.GetAttribute(AchievementData.eInt.RewardValue);

		m_view.SetViewData(title, body, count, count, reward);

		Myutility.SafeActive(m_view.gameObject, true);
		// Hide is this animation's finish callback; it chains the reverse play, whose end calls
		// DeActive.
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, Hide);
	}

	void Hide(ActiveAnimation anim)
	{
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	void DeActive(ActiveAnimation anim)
	{
		Myutility.SafeActive(m_view.gameObject, false);
	}
}
