/*
 * Holds the world ranking tab's row widgets and rank-up image, which the ranking controller fills
 * and toggles through these plain properties.
 */
using UnityEngine;

public class UI2_BattleFishRank_WorldTabView : MonoBehaviour
{
	[SerializeField]
	private GameObject m_objectIamge;
	[SerializeField]
	private UI2_BattleFishRankListRank[] m_rankList;

	public GameObject ObjectIamge
	{
		get
		{
			return this.m_objectIamge;
		}
		set
		{
			this.m_objectIamge = value;
		}
	}

	public UI2_BattleFishRankListRank[] RankList
	{
		get
		{
			return this.m_rankList;
		}
		set
		{
			this.m_rankList = value;
		}
	}
}
