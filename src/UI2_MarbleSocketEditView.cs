/*
 * Builds the socket editing screen from its root. It finds the top bar and creates four tab views
 * under BOTTOM/BODY, each from a fixed child name. Other code can reach the root and its legacy
 * Animation through the gameObject and animation properties.
 */
using UnityEngine;

public class UI2_MarbleSocketEditView
{
    #region Properties
    GameObject root { get; set; }
    public UI2_MarbleTopStateView_AddBack _topView { get; private set; }
    #endregion
    public GameObject gameObject { get { return root; } }
    public Animation animation { get { return root.animation; } }

    const int MAXTAB = 4;
    public GeneralTabView[] tabList { get; private set; }

    public UI2_MarbleSocketEditView(GameObject root)
    {
        this.root = root;

        _topView = 
            Myutility.FindChildrenByPath<UI2_MarbleTopStateView_AddBack>(this.root, "TOP/PREFAB_TOP_BACK");

        // The array length is MAXTAB, so adding a tab means raising that constant. Slots are
        // ordered 0 hole, 1 equip, 2 enchant, 3 composition.
        tabList = new GeneralTabView[MAXTAB];
        // For example, "A_TAB_HOLE" becomes the path "BOTTOM/BODY/A_TAB_HOLE".
        string bodyFormat = "BOTTOM/BODY/{0}";

        tabList[0] = new UI2_HoleEditTabView(
            Myutility.FindChildrenByPath(this.root, string.Format(bodyFormat, "A_TAB_HOLE")));

        tabList[1] = new UI2_MarbleEquipTabView(
            Myutility.FindChildrenByPath(this.root, string.Format(bodyFormat, "B_TAB_EQUIP")));

        tabList[2] = new UI2_EnchantMarbleTabView(
            Myutility.FindChildrenByPath(this.root, string.Format(bodyFormat, "C_TAB_ENCHANT")));

        tabList[3] = new UI2_MarbleCompositionTabView(
            Myutility.FindChildrenByPath(this.root, string.Format(bodyFormat, "D_TAB_COMPOSITION")));




    }
}
