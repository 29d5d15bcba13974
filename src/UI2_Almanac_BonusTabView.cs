using UnityEngine;

// The fish book's bonus tab: the list of the maps and the list of the chosen map's collection bonuses.
public class UI2_Almanac_BonusTabView : MonoBehaviour
{
	[SerializeField] UIDraggablePanel2 m_mapDragPanel;
	public UIDraggablePanel2 MapDragPanel   { get { return m_mapDragPanel;  }  set { m_mapDragPanel = value;  } }

	[SerializeField] UIDraggablePanel2 m_bonusDragPanel;
	public UIDraggablePanel2 BonusDragPanel   { get { return m_bonusDragPanel;  }  set { m_bonusDragPanel = value;  } }
}
