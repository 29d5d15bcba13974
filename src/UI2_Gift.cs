/*
 * Draws one invite reward entry: whether it is visible, its completed or not-completed marker, the
 * invite count label and the reward icon. Copy takes the serialized references from another
 * UI2_Gift.
 */
using UnityEngine;

public class UI2_Gift : UI_VersionPrefab {

	[SerializeField] UI2_Reward m_reward;
	[SerializeField] UILabel m_labelNumber;

	[SerializeField] GameObject m_completeObj;
	[SerializeField] GameObject m_nonCompleteObj;

	public void SetGift (bool isComplete, int inviteCount, int rewardCode, int rewardCount )
	{
		// Reward code 0 hides the entry, but the rest of the method still runs and builds item
		// data for code 0.
		if (rewardCode == 0) {
			Myutility.SafeActive(gameObject, false);
		}else{
			Myutility.SafeActive(gameObject, true);
		}

		Myutility.SafeActive(m_completeObj, isComplete);
		Myutility.SafeActive(m_nonCompleteObj, !isComplete);

		// Localized text 2077 is used as a format string with the invite count as {0}.
		m_labelNumber.text = string.Format( SYSMgr_Localize.GetText( 2077 ), inviteCount.ToString());
		
		BasicItemData rewardData = new BasicItemData(GameMgr.Instance.Database, rewardCode, 0);

		m_reward.SetReward(rewardData.itemType, rewardData.iconCode, rewardData.grade, rewardCount);
	}

	/// <summary>
	/// Changes only the two markers, leaving the reward and the label as they are.
	/// </summary>
	public void SetComplete (bool isComplete)
	{
		Myutility.SafeActive(m_completeObj, isComplete);
		Myutility.SafeActive(m_nonCompleteObj, !isComplete);
	}

	/// <summary>
	/// The base copy runs first. If the source is not a UI2_Gift, an error is logged and the fields
	/// keep their values.
	/// </summary>
	public override void Copy(UI_VersionPrefab a)
	{
		base.Copy(a);
		UI2_Gift b = a as UI2_Gift;
		if(b == null)
		{
			Debug.LogError("Don't Copy");
			return;
		}

		m_reward =b.m_reward;
		m_labelNumber =b.m_labelNumber;
		m_completeObj =b.m_completeObj;
		m_nonCompleteObj =b.m_nonCompleteObj;
	}
}
