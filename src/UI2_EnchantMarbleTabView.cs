/*
 * Builds the enchant tab's view from its root object. After the base Init, it finds the scroll
 * panel, the empty-info object, the tip label and the ITEMINFO subtree, which it wraps in a
 * UI2_MarbleEnchantView.
 */
using UnityEngine;

public class UI2_EnchantMarbleTabView : GeneralTabView
{
    public UIDraggablePanel2 _dragPanel { get; private set; }
    public GameObject _noneItemInfo { get; private set; }
    public UI2_MarbleEnchantView _enchantView { get; private set; }
	public UILabel _tipLabel{ get; private set; }
	
    public UI2_EnchantMarbleTabView(GameObject root) : base(){
        gameObject = root;
        // Runs before the lookups below, which all search under m_tabView.
        Init(gameObject);
        _dragPanel = Myutility.FindChildrenByPath(m_tabView, "Windows/Panel").GetComponent<UIDraggablePanel2>();


        _noneItemInfo = Myutility.FindChildrenByPath(m_tabView, "ITEMINFO_NONE");
        _enchantView = new UI2_MarbleEnchantView(Myutility.FindChildrenByPath(m_tabView, "ITEMINFO"));

		_tipLabel =  Myutility.FindChildrenByPath(m_tabView, "TIP/CONTENTS_Label").GetComponent<UILabel>();

	}
}
