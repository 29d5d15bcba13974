/*
 * Builds the socket-editing tab's view from its root object. After the base Init, it finds the
 * scroll panel, the tip label and two empty-state objects (one for the info pane, one for the
 * list), plus the shop popup view.
 */
using UnityEngine;

public class UI2_HoleEditTabView : GeneralTabView
{
    public UIDraggablePanel2 _dragPanel { get; private set; }
    public UILabel _tipLabel { get; private set; }
    public GameObject _NoneInfo { get; private set; }
    public GameObject _NoneItemList { get; private set; }
    public UI2_ShopPopupView _itempoupView { get; private set; }

    public UI2_HoleEditTabView(GameObject root) : base() {
        gameObject = root;
        Init(gameObject);

        _dragPanel = Myutility.FindChildrenByPath(m_tabView, "Windows/Panel").GetComponent<UIDraggablePanel2>();

        _tipLabel = Myutility.FindChildrenByPath(m_tabView, "TIP/CONTENTS_Label").GetComponent<UILabel>();

        _NoneInfo = Myutility.FindChildrenByPath(m_tabView, "ITEMINFO_NONE");
        _NoneItemList = Myutility.FindChildrenByPath(m_tabView, "ITEMLIST_NONE");

        // This fetches UI2_ShopPopupView as a component on ITEMINFO; the enchant and equip tabs
        // instead construct a plain wrapper class around that object.
        _itempoupView = Myutility.FindChildrenByPath(m_tabView, "ITEMINFO").GetComponent<UI2_ShopPopupView>();
    }
}
