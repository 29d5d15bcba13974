/*
 * Shows the level-up reward slots and exposes the OK button.
 */
using UnityEngine;

public class UI2_LevelUpView : MonoBehaviour
{
	[SerializeField] private GameObject m_btnOK;

	public GameObject BtnOK {
		get {return m_btnOK;}
		set {m_btnOK = value;}
	}

	[SerializeField] private UI2_Reward[] m_rewardList;

	public void SetViewData (RewardStruct[] rewardData) {
		// A null array counts as zero rewards, and slots past the count are hidden. For example, 2
		// rewards in 3 slots show slots 0 and 1 and hide slot 2, and rewards beyond the slot count
		// are not shown.
		int count = rewardData == null ? 0 : rewardData.Length;

		for(int i = 0, max = m_rewardList.Length; i < max; ++i) {
			if(i < count) {
				Myutility.SafeActive(m_rewardList[i].gameObject, true);

				BasicItemData basicData = new BasicItemData(GameMgr.Instance.Database, rewardData[i].rewardCode, 0);

				m_rewardList[i].SetReward(basicData.itemType, basicData.iconCode, basicData.grade, rewardData[i].rewardCount);
			}
			else {
				Myutility.SafeActive(m_rewardList[i].gameObject, false);
			}	
		}
	}
}
