using UnityEngine;

// The item info area that shows either an item's detail or a relic's detail: asking for one shows it and hides the other.
public class UI2_AllItemDetailInfo : MonoBehaviour
{
	[SerializeField]
	UI2_ItemDetailInfo m_itemInfo;
	[SerializeField]
	UI2_RelicItemDetailInfo m_relicItemInfo;

	public UI2_ItemDetailInfo GetItemInfoView()
	{
		Myutility.SafeActive(m_relicItemInfo, false);
		Myutility.SafeActive(m_itemInfo, true);
		return m_itemInfo;
	}

	public UI2_RelicItemDetailInfo GetRelicItemInfoView()
	{
		Myutility.SafeActive(m_itemInfo, false);
		Myutility.SafeActive(m_relicItemInfo, true);
		return m_relicItemInfo;
	}
}
