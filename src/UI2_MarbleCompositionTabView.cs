/*
 * Builds the marble composition tab's view. It finds two input slots (A and B) and one result
 * slot, plus the scroll panel, the combine button and a tip-label property. Each input slot has a
 * clickable root, a NONE placeholder, an item cell and a SELECTION object. The result slot has
 * only the placeholder and the cell.
 */
using UnityEngine;

public class UI2_MarbleCompositionTabView : GeneralTabView
{
    public UIDraggablePanel2 _dragPanel { get; private set; }

    public GameObject _noneMarble_A { get; private set; }
    public GameObject _noneMarble_B { get; private set; }
    public GameObject _noneResultMarble { get; private set; }

    public GameObject _btnMarbleA { get; private set; }
    public UI2_ItemSlotCellView _marbleA { get; private set; }
    public GameObject _marbleASelection { get; private set; }

    public GameObject _btnMarbleB { get; private set; }
    public UI2_ItemSlotCellView _marbleB { get; private set; }
    public GameObject _marbleBSelection { get; private set; }

    public UI2_ItemSlotCellView _marbleResult { get; private set; }

    public UILabel _tipLabel { get; private set; }

    /// <summary>
    /// The _tipLabel property is never assigned here, so it stays null unless set elsewhere in the
    /// class.
    /// </summary>
    public GameObject _btnComposition { get; private set; }

    public UI2_MarbleCompositionTabView(GameObject root) : base() {
        gameObject = root;
        Init(root);

        // The generic overload returns the component of that type on the child at the path, so no
        // GetComponent call follows.
        _dragPanel = Myutility.FindChildrenByPath<UIDraggablePanel2>(m_tabView, "Windows/Panel");

        _btnMarbleA = Myutility.FindChildrenByPath(m_tabView, "MARBLE_1");
        _noneMarble_A = Myutility.FindChildrenByPath(m_tabView, "MARBLE_1/NONE");
        _marbleA = Myutility.FindChildrenByPath<UI2_ItemSlotCellView>(m_tabView, "MARBLE_1/ITEMLIST");
        _marbleASelection = Myutility.FindChildrenByPath(m_tabView, "MARBLE_1/SELECTION");
        // Each slot cell gets its own Init right after lookup, so callers can use the three cells
        // as soon as the constructor returns.
        _marbleA.Init();

        _btnMarbleB = Myutility.FindChildrenByPath(m_tabView, "MARBLE_2");
        _noneMarble_B = Myutility.FindChildrenByPath(m_tabView, "MARBLE_2/NONE");
        _marbleB = Myutility.FindChildrenByPath<UI2_ItemSlotCellView>(m_tabView, "MARBLE_2/ITEMLIST");
        _marbleBSelection = Myutility.FindChildrenByPath(m_tabView, "MARBLE_2/SELECTION");
        _marbleB.Init();

        // The result slot has no button or SELECTION child, so it can only display a result, not
        // be picked.
        _noneResultMarble = Myutility.FindChildrenByPath(m_tabView, "MARBLE_RESULT/NONE");
        _marbleResult = Myutility.FindChildrenByPath<UI2_ItemSlotCellView>(m_tabView, "MARBLE_RESULT/ITEMLIST");
        _marbleResult.Init();

        _btnComposition = Myutility.FindChildrenByPath(m_tabView, "COMBINE/BUTTON_COMBINE");

    }
}
