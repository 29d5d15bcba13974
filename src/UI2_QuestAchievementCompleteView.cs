/*
 * Fills a completion panel with a title, body text, one reward icon and a progress bar. The reward
 * code is looked up in the item database to get its type, icon and grade. The bar shows
 * "current/max" and is set to current divided by max, so 3 and 4 give "3/4" and 0.75. With max 0
 * the float division gives Infinity, or NaN when current is also 0, and throws no exception.
 */
using UnityEngine;

public class UI2_QuestAchievementCompleteView : MonoBehaviour 
{
	[SerializeField] UILabel m_labelTitle;
	public UILabel LabelTitle   { get { return m_labelTitle;  }  set { m_labelTitle = value;  } }

	[SerializeField] UILabel m_labelText;
	public UILabel LabelText   { get { return m_labelText;  }  set { m_labelText = value;  } }

	[SerializeField] UI2_Reward m_reward;
	public UI2_Reward Reward   { get { return m_reward;  }  set { m_reward = value;  } }

	[SerializeField] UI2_ProgressBar m_progressBar;
	public UI2_ProgressBar ProgressBar   { get { return m_progressBar;  }  set { m_progressBar = value;  } }

    public void SetViewData(string title, string bodyText, int current, int max, RewardStruct reward)
    {
        m_labelTitle.text = title;
        m_labelText.text = bodyText;

        BasicItemData data = new BasicItemData(GameMgr.Instance.Database, reward.rewardCode);
        m_reward.SetReward(data.itemType, data.iconCode, data.grade, reward.rewardCount);
		
		m_progressBar.LabelNumber.text = string.Format("{0}/{1}", current.ToString(), max.ToString());
		float percent = (float)current / (float)max;
        m_progressBar.SliderProgressBar.Set(percent, true);
    }
}
