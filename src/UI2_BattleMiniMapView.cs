/*
 * Holds the minimap popup's widgets: the zone name label, the close and fast-move buttons, the
 * fish list rows, and the anchor the map prefab is added under. The minimap controller fills the
 * label through SetViewData and the rows through FlshList.
 */
using UnityEngine;

public class UI2_BattleMiniMapView : MonoBehaviour
{
	private const int MAXFISHLIST = 9;
	private const string PATHFORMAT_FISHLIST = "POPUP/FISHLIST/PANEL/GRID/{0}";
	[SerializeField]
	private UILabel m_labelZoneName;
	[SerializeField]
	private GameObject m_btnClose;
	[SerializeField]
	private GameObject m_btnFastMove;
	[SerializeField]
	private UI2_BattleMiniMapFishList[] m_flshList;
	[SerializeField]
	private GameObject m_mapPosition;

	public UILabel LabelZoneName
	{
		get
		{
			return this.m_labelZoneName;
		}
		set
		{
			this.m_labelZoneName = value;
		}
	}

	public GameObject BtnClose
	{
		get
		{
			return this.m_btnClose;
		}
		set
		{
			this.m_btnClose = value;
		}
	}

	public GameObject BtnFastMove
	{
		get
		{
			return this.m_btnFastMove;
		}
		set
		{
			this.m_btnFastMove = value;
		}
	}

	public UI2_BattleMiniMapFishList[] FlshList
	{
		get
		{
			// When no rows were assigned, the first access builds a 9-slot array and finds each
			// row by child path, numbered from 1: slot 0 uses GRID/1 and slot 8 uses GRID/9. A
			// non-empty assigned array is returned unchanged.
			if (this.m_flshList == null || this.m_flshList.Length == 0)
			{
				this.m_flshList = new UI2_BattleMiniMapFishList[9];
				for (int i = 0; i < this.m_flshList.Length; i++)
				{
					this.m_flshList[i] = Myutility.FindChildrenByPath<UI2_BattleMiniMapFishList>(base.gameObject, string.Format("POPUP/FISHLIST/PANEL/GRID/{0}", (i + 1).ToString()));
				}
			}
			return this.m_flshList;
		}
		set
		{
			this.m_flshList = value;
		}
	}

	public GameObject MapPosition
	{
		get
		{
			return this.m_mapPosition;
		}
		set
		{
			this.m_mapPosition = value;
		}
	}

	public void SetViewData(string stepName)
	{
		this.m_labelZoneName.text = stepName;
	}
}
