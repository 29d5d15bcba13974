/*
 * Builds the marble equip tab's view. After the base Init, it finds the scroll panel and the
 * empty-list and empty-info objects. It wraps the ITEMINFO subtree in
 * UI2_ExEquipItemInfoViewforMarble, which exposes the item detail widget and the unequip and equip
 * buttons.
 */
using UnityEngine;

public class UI2_MarbleEquipTabView : GeneralTabView
{
    public UIDraggablePanel2 _dragPanel { get; private set; }
	public GameObject _NoneItemList { get; private set; }
    public GameObject _NoneInfo { get; private set; }
    public UI2_ExEquipItemInfoViewforMarble _itempoupView { get; private set; }

    public UI2_MarbleEquipTabView(GameObject root) : base() {
        gameObject = root;
        Init(gameObject);

        _dragPanel = Myutility.FindChildrenByPath(m_tabView, "Windows/Panel").GetComponent<UIDraggablePanel2>();
		_NoneItemList = Myutility.FindChildrenByPath(m_tabView, "ITEMLIST_NONE"); 
        _NoneInfo = Myutility.FindChildrenByPath(m_tabView, "ITEMINFO_NONE");
		_itempoupView = new UI2_ExEquipItemInfoViewforMarble (Myutility.FindChildrenByPath (m_tabView, "ITEMINFO"));
    }
}

/// <summary>
/// The two buttons share the name BUTTON_BUY_PRICE and differ only by parent (UNEQUIP or EQUIP).
/// Their paths must keep that parent to tell pull-out from insert.
/// </summary>
public class UI2_ExEquipItemInfoViewforMarble {
    public UI2_ExEquipItemInfoViewforMarble(GameObject root)
    {
        gameObject = root;
        _detailItemInfo = Myutility.FindChildrenByPath(gameObject, "POPUP/PREFAB_ITEM_INFO_1").GetComponent<UI2_ItemDetailInfo>();

		_btnPullOutMarble = Myutility.FindChildrenByPath (gameObject, "POPUP/UNEQUIP/BUTTON_BUY_PRICE");
		_btnInsertMarble = Myutility.FindChildrenByPath (gameObject, "POPUP/EQUIP/BUTTON_BUY_PRICE");
	}

	public GameObject gameObject { get; private set; }
    public UI2_ItemDetailInfo _detailItemInfo { get; private set; }
    public GameObject _btnPullOutMarble { get; private set; }
	public GameObject _btnInsertMarble { get; private set; }
}
