using UnityEngine;

// The treasure map select screen: the maps, the items a map drops, the three items that help the treasure
// mode (with how many are kept and their price) and the enter button (on when a map is chosen).
public class UI2_TMMapSelectView : MonoBehaviour
{
	public UI2_TopStateView_AddBack topView;
	public UIDraggablePanel2 dragPanel;
	public UIDraggablePanel2 getItemDragPanel;
	public UI2_ItemSlotCellView[] useItemList;
	public UILabel[] useItemKeepList;
	public UILabel[] useItemPriceList;
	public UILabel lbTip;
	public GameObject btnOnEnterRoot;
	public GameObject btnOffEnterRoot;
	// The treasure mode's tips (text codes), as the salvage screen shows them.
	public int[] tipTextCodes = { 1970, 1971, 1972 };

	public UI2_ButtonView btnOnEnter { get; private set; }
	public UI2_ButtonView btnOffEnter { get; private set; }

	public void Init()
	{
		btnOnEnter = new UI2_ButtonView(btnOnEnterRoot);
		btnOffEnter = new UI2_ButtonView(btnOffEnterRoot);
	}

	public void SetDataTip()
	{
		if (tipTextCodes.Length == 0)
			return;
		lbTip.text = SYSMgr_Localize.GetText(tipTextCodes[Random.Range(0, tipTextCodes.Length)]);
	}
}
