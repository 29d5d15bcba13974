/*
 * Holds references to the socket popup's widgets: close and equip buttons, the item detail widget
 * and the marble list panel. Its animation property reads the legacy Animation on the root.
 */
using UnityEngine;

public class UI2_MarbleSettingPopupView : IF_View<UI2_MarbleSettingPopupView>
{
    public GameObject gameObject { get; protected set; }
    /// <summary>
    /// Reads the component on each access, so it reflects whatever the root carries at that time.
    /// </summary>
    public Animation animation { get { return gameObject.animation; } }

    public GameObject btnClose { get; protected set; }
    public GameObject btnMarbleSet { get; protected set; }

    public UI2_ItemDetailInfo detailInfo { get; protected set; }

    public UIDraggablePanel2 marbleListWindow { get; protected set; }

    /// <summary>
    /// Returns this, so construction and Init can be chained in one expression, as the controller
    /// does.
    /// </summary>
    public UI2_MarbleSettingPopupView Init(GameObject root)
    {
        gameObject = root;

        btnClose = Myutility.FindChildrenByPath(gameObject, "POPUP/CLOSE/BUTTON_CLOSE");
        btnMarbleSet = Myutility.FindChildrenByPath(gameObject, "POPUP/EQUIP/BUTTON_EQUIP");

        detailInfo = Myutility.FindChildrenByPath<UI2_ItemDetailInfo>(gameObject, "POPUP/PREFAB_ITEM_INFO_1");

        marbleListWindow = Myutility.FindChildrenByPath<UIDraggablePanel2>(gameObject, "POPUP/Windows/Panel");

        return this;
    }
}
