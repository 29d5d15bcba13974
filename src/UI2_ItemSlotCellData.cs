/*
 * Holds the values one item cell of a list shows: count, enchant, grade, icon, level, name, parts,
 * state, type and socket info.
 */
using UnityEngine;
using IUI2;

// What one item cell of a list shows.
public class UI2_ItemSlotCellData : IUI2_ItemSlotCellData
{
	/// <summary>
	/// Tells a plain item from a marble.
	/// </summary>
	public enum ITEMTYPE
	{
		ITEM,
		MARBLE,
	}

	public int itemCount{ get; set; }
	public int itemEnchant{ get; set; }
	public string itemEtc{ get; set; }
	public int itemGrade{ get; set; }
	public int itemIconCode{ get; set; }
	public int itemLevel{ get; set; }
	public string itemName{ get; set; }
	public string itemParts{ get; set; }
	public int itemState{ get; set; }
	public ITEMTYPE itemType{ get; set; }
	public bool showItemCellSocket{ get; set; }
	public SocketInfo socketInfo{ get; set; }
}
