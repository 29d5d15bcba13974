/*
 * Fills the quest-complete panel with a heading, objective text and a fixed set of reward slots.
 * Each slot that has a matching reward is filled through the item database. The remaining slots
 * are cleared with a gold reward of zero, and rewards beyond the slot count are ignored. With
 * three slots and two rewards, slot 2 gets the zero entry.
 */
using UnityEngine;

public class UI2_QuestCompleteView : MonoBehaviour 
{
	[SerializeField] UILabel m_labelTitle;
	public UILabel LabelTitle   { get { return m_labelTitle;  }  set { m_labelTitle = value;  } }

	[SerializeField] UILabel m_labelTarget;
	public UILabel LabelTarget   { get { return m_labelTarget;  }  set { m_labelTarget = value;  } }

	[SerializeField] GameObject m_btnOK;
	public GameObject BtnOK   { get { return m_btnOK;  }  set { m_btnOK = value;  } }

	[SerializeField] UI2_Reward[] m_reward;
	public UI2_Reward[] Reward   { get { return m_reward;  }  set { m_reward = value;  } }

	[SerializeField] GameObject m_tutoFInger;
	public GameObject TutoFInger   { get { return m_tutoFInger;  }  }
	
	public void SetViewData(string headText, string objectText, RewardStruct[] rewardData)
    {
        m_labelTitle.text = headText;
        m_labelTarget.text = objectText;

        int rewardAmount = rewardData.Length;

        for (int i = 0, cnt = m_reward.Length; i < cnt; ++i)
        {
            if (i < rewardAmount)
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
