/*
 * Fills the story quest tab. SetEmpty hides the content and the go button and shows the empty
 * placeholder. SetViewData shows the content, writes the three labels and fills every reward slot.
 */
using UnityEngine;

// The story quest tab: the quest's title, objective, story and rewards, and the button that goes to the quest's place.
public class UI2_Quest_QuestTabView : MonoBehaviour 
{
	[SerializeField] GameObject m_content;
	[SerializeField] GameObject m_empty;

	[SerializeField] UILabel m_labelTitle;
	[SerializeField] UILabel m_labelObject;
	[SerializeField] UILabel m_labelStory;

	[SerializeField] UI2_Reward[] m_reward;

	[SerializeField] GameObject m_btnGoQuestPosition;
	public GameObject BtnGoQuestPosition   { get { return m_btnGoQuestPosition;  }  set { m_btnGoQuestPosition = value;  } }

	public void SetEmpty()
	{
		Myutility.SafeActive(m_content, false);
		Myutility.SafeActive(m_empty, true);
		// SetViewData leaves this button's state as it is.
		Myutility.SafeActive(m_btnGoQuestPosition, false);
	}

	public void SetViewData(string headText, string objectText, string storyText, RewardStruct[] rewardData)
	{
		Myutility.SafeActive(m_content, true);
		Myutility.SafeActive(m_empty, false);

		m_labelTitle.text = headText;
		m_labelObject.text = objectText;
		m_labelStory.text = storyText;

		// Slot i gets reward i, looked up in the database. Slots beyond rewardData's length get
		// GOLD with icon, grade and count 0. For example, 2 rewards and 4 slots leave slots 2 and
		// 3 at zero.
		for (int i = 0, cnt = m_reward.Length; i < cnt; ++i)
		{
			if (i < rewardData.Length)
			{
				BasicItemData data = new BasicItemData(GameMgr.Instance.Database, rewardData[i].rewardCode);
				m_reward[i].SetReward(data.itemType, data.iconCode, data.grade, rewardData[i].rewardCount);
			}
			else
			{
				m_reward[i].SetReward(DefineEnum.eRewardItemType.GOLD, 0, 0, 0);
			}
		}
	}
}
