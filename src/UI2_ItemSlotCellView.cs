/*
 * Fills an item slot cell with an icon, a graded name, a level, a parts text, up to three socket
 * indicators and an equipped marker. Init finds the child widgets by path once, then SetData
 * writes the item's values into them.
 */
using UnityEngine;


public class UI2_ItemSlotCellView : MonoBehaviour 
{
	public UI2_ItemSlotView _itemSlotView{ get; private set;}
	public UI2_ItemNameView _itemNameView{ get; private set;}
	public UILabel _lbLevel { get; private set; }
	public UILabel _lbParts { get; private set; }
	
	public const int MAXSOCKET = 3; 
	const string FORMAT_SOCKETPATH		= "BASIC/SOCKET/{0}";
	private bool isViewInit = false;

	/// <summary>
	/// Set to null when any of the SOCKET/1 to SOCKET/3 children is missing. That turns socket
	/// display off entirely.
	/// </summary>
	private ItemSocket[] socketList { get; set; }

	public UILabel _lbItemState { get; set; }
	public UISprite _spItemState { get; set; }
	


	/// <summary>
	/// Runs only once because of isViewInit. SetItemState calls it, but SetData does not, so Init
	/// must run before SetData's own lookups are used.
	/// </summary>
	public void Init()
	{
		if( isViewInit )
			return;

		_itemSlotView = Myutility.FindChildrenByPath<UI2_ItemSlotView> (gameObject, "ICON/PREFAB_ITEM_ICON_1");
		_itemNameView = Myutility.FindChildrenByPath<UI2_ItemNameView> (gameObject, "NAME/PREFAB_ITEM_NAME_1");
		
		_lbLevel = Myutility.FindChildrenByPath<UILabel> (gameObject, "BASIC/A_LEVEL/LEVEL");
		_lbParts = Myutility.FindChildrenByPath<UILabel> (gameObject, "BASIC/B_EQUIP/EQUIP");

		_lbItemState = Myutility.FindChildrenByPath<UILabel> (gameObject, "BACKGROUND/Label");
		_spItemState = Myutility.FindChildrenByPath<UISprite> (gameObject, "BACKGROUND/Sprite (498.psd)");

		SocketInit ();
		isViewInit = true;
	}

	private void SocketInit()
	{		
		socketList = new ItemSocket[MAXSOCKET];
		for (int i = 0, cnt = socketList.Length; i < cnt; ++i) 
		{
			GameObject socketObj = Myutility.FindChildrenByPath(gameObject, string.Format(FORMAT_SOCKETPATH, (i+1).ToString() ));
			if (socketObj != null)
			{
				socketList[i] = new ItemSocket(socketObj);
			}
			else
			{
				socketList = null;
				break;
			}
		}

		// Starts every socket in the empty state (-1).
		SetSocketData (null);
	}

	public void SetItemState(bool isEquip)
	{
		Init ();
		_spItemState.enabled = isEquip;
		_lbItemState.enabled = isEquip;
	    
	}

	public void SetSocketData( SocketInfo info )
	{
		if( socketList == null )
			return;

		// A null info shows all three sockets as -1. Otherwise the first three entries of
		// _socketState are used.
		if( info == null)
		{ 
			socketList[0].SetSocket( -1 );
			socketList[1].SetSocket( -1 );
			socketList[2].SetSocket( -1 );
			return;
		}

		if( socketList[0] != null )
		{
			socketList[0].SetSocket( (int) info._socketState[0] );
			socketList[1].SetSocket( (int) info._socketState[1] );
			socketList[2].SetSocket( (int) info._socketState[2] );
		}


	}




	/// <summary>
	/// Marbles use the marble icon style and other items use the normal one. An itemState of 1
	/// shows the equipped marker.
	/// </summary>
	public void SetData(IUI2.IUI2_ItemSlotCellData data)
	{
		if(data.itemType == UI2_ItemSlotCellData.ITEMTYPE.MARBLE)
		{
		    _itemSlotView.SetMarbleViewData(data.itemIconCode , data.itemGrade , data.itemEnchant , data.itemCount);
		}
		else
			_itemSlotView.SetViewData(data.itemIconCode , data.itemGrade , data.itemEnchant , data.itemCount);



		_itemNameView.SetNameWithGrade( data.itemName  , data.itemGrade);

		_lbLevel.text = data.itemLevel.ToString();
		_lbParts.text = data.itemParts;

		SetSocketData( data.socketInfo );
		SetItemState(data.itemState == 1);
	

	


	}



	


}
