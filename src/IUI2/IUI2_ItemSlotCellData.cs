/*
 * Item slot cell contract with read-write count, enchant, grade, icon code, level, state, name,
 * parts and extra text, plus item type, socket info and a socket display flag.
 */
using UnityEngine;
using DefineEnum;
using IUI2;

namespace IUI2
{
	public interface IUI2_ItemSlotCellData
	{
		int itemCount{ get; set; }
		int itemEnchant{ get; set; }
		string itemEtc{ get; set; }
		int itemGrade{ get; set; }
		int itemIconCode{ get; set; }
		int itemLevel{ get; set; }
		string itemName{ get; set; }
		string itemParts{ get; set; }
		int itemState{ get; set; }
		UI2_ItemSlotCellData.ITEMTYPE itemType{ get; set; }
		bool showItemCellSocket{ get; set; }
		SocketInfo socketInfo{ get; set; }
	}
}
