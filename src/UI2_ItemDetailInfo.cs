/*
 * Shows one item's details: slot icon, name, level, wear parts, a column of stat rows, an option
 * row and up to three socket rows. Each public setter except SetSocket runs Init, directly or
 * through another setter. Init builds the row wrappers once, clones the extra stat rows and caches
 * the scroll panel. SetStatuse fills the rows and shows or hides them, then Reposition stacks the
 * visible ones by hand and fits the drag collider a frame later. SetStatuseWithEnchant adds a
 * second value per row as an enchant preview. SetData runs SetStatuse before SetSocket, so the
 * socket rows have already been found.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



/// <summary>

/// 내 인벤토리에 아이템을 클릭했을때 아이템 리스트.

/// </summary>

public class UI2_ItemDetailInfo : MonoBehaviour

{

	[SerializeField]
	UI2_ItemSlotView m_itemSlot;
	[SerializeField]
	UI2_ItemNameView m_itemName;

	[SerializeField]
	UILabel m_labelLevel;

	[SerializeField]
	UILabel m_labelWearParts;

	[SerializeField]
	UIGrid m_grid;

	[SerializeField]
	GameObject[] m_statuseInfoList;

	/// <summary>
	/// One row per entry of NameTextCodeList, so both must keep the same length of 14.
	/// </summary>
	const int MAX_STATE = 14;

	const int ENCHANTSTATE_MAX = 7;

	const int EncahntNameTextCode = 1036;

	const int OptionNameTextCode = 1459;
	public const int MAXSOCKET = 3;

	private const string SOCKETROOTNAME = "SOCKET";
	private const string FORMAT_SOKETPATH = "{0}_SOCKET";

	bool isInit = false;

	GameObject m_socketRoot;
	ExtentionItemSocket[] m_socketInfo;
	GameObject m_socketBg;

	UIItemState _enchant;
	UIItemState[] _stateList;
	UIItemOptionState _optionState;
	UIAfterState _afterEnchant;
	UIAfterState[] _afterStateList;

	UIPanel m_panel;
	UIDraggablePanel m_dragPanel;
	BoxCollider m_dragCollider;

	bool _isSocket = false;


	readonly Color32 COLOR_ATTRIBUTE = new Color32(76,146,210,0xFF);
	readonly Color32 COLOR_VALUE = new Color32(0xFE,0xFC,0x7D,0xFF);

	readonly Vector3 POS_PANEL = new Vector3(0.0f, 23.0f, 0.0f);
	/// <summary>
	/// NGUI clip ranges are center x, center y, width and height. The plain view is 240 tall around
	/// y -28; the socket view is only 140 tall around y 25.
	/// </summary>
	readonly Vector4 RECT_NONSOCKET_PANEL = new Vector4(0.0f,-28.0f,460.0f,240.0f);
	readonly Vector4 RECT_SOCKET_PANEL = new Vector4(0.0f,25.0f,460.0f,140.0f);

	readonly int[] NameTextCodeList = new int[]{1057,1904,1905,1907,1913,1909,1914,1656,1655,1652,1654,1651,1649,1650};

	public UI2_ItemSlotView ItemSlot
	{
		get
		{
			return this.m_itemSlot;
		}
	}


	public UI2_ItemNameView ItemName
	{
		get
		{
			return this.m_itemName;
		}
	}




	/// <summary>
	/// Runs only once. It moves and widens the option row's detail label (slot 3) and wraps the
	/// three socket rows if a SOCKET child exists. It then builds the stat rows and caches the
	/// DETAIL panel and its INFO collider for Reposition.
	/// </summary>
	void Init()
	{
		if(isInit)
		{
			return;
		}

		isInit = true;


		UILabel label = Myutility.FindChildrenByPath<UILabel>(m_statuseInfoList[3], "TEXT");

		label.transform.localPosition = new Vector3(0.0f,-20.0f,-10.0f);
		label.lineWidth = 430;

		
		m_socketRoot = Myutility.FindChildrenByPath(gameObject, SOCKETROOTNAME);
		// Without a SOCKET child m_socketInfo stays null, and SetSocket then only clears
		// _isSocket.
		if(m_socketRoot != null)
		{
			m_socketInfo = new ExtentionItemSocket[MAXSOCKET];

			m_socketInfo[0] = new ExtentionItemSocket(Myutility.FindChildrenByPath(m_socketRoot,string.Format(FORMAT_SOKETPATH,'A')));
			m_socketInfo[1] = new ExtentionItemSocket(Myutility.FindChildrenByPath(m_socketRoot,string.Format(FORMAT_SOKETPATH,'B')));
			m_socketInfo[2] = new ExtentionItemSocket(Myutility.FindChildrenByPath(m_socketRoot,string.Format(FORMAT_SOKETPATH,'C')));

			m_socketBg = Myutility.FindChildrenByPath(m_socketRoot,"BACKGROUND_2");

		}

	


		InitStateUI();

		m_dragPanel = Myutility.FindChildrenByPath<UIDraggablePanel>(this.gameObject, "DETAIL");
		m_dragCollider = Myutility.FindChildrenByPath<BoxCollider>(this.gameObject, "DETAIL/INFO");

		m_panel = Myutility.FindChildrenByPath<UIPanel>(this.gameObject,"DETAIL");

	}




	/// <summary>
	/// Slot 0 becomes the enchant row, slots 1 and 2 stat rows 0 and 1, slot 3 the option row and
	/// slot 4 stat row 2. Stat rows 3 to 13 are clones of slot 0, parented under the grid. All
	/// names are then written from text codes, with fixed name and value colors.
	/// </summary>
	void InitStateUI()
	{
		//OptionState
		_optionState = new UIItemOptionState().Init(m_statuseInfoList[3]);
		GameObject.Destroy(_optionState._name.GetComponent<UI2_LocalizeLabel>());

		_stateList = new UIItemState[MAX_STATE];
		_enchant = new UIItemState().Init(m_statuseInfoList[0]);
		GameObject.Destroy(_enchant._name.GetComponent<UI2_LocalizeLabel>());

		_stateList[0] = new UIItemState().Init(m_statuseInfoList[1]);
		GameObject.Destroy(_stateList[0]._name.GetComponent<UI2_LocalizeLabel>());

		_stateList[1] = new UIItemState().Init(m_statuseInfoList[2]);
		GameObject.Destroy(_stateList[1]._name.GetComponent<UI2_LocalizeLabel>());

		_stateList[2] = new UIItemState().Init(m_statuseInfoList[4]);
		GameObject.Destroy(_stateList[2]._name.GetComponent<UI2_LocalizeLabel>());

		for(int i = 3, cnt = MAX_STATE;i<cnt;i++)
		{
			GameObject obj = UnityEngine.Object.Instantiate(m_statuseInfoList[0].gameObject) as GameObject;
			Myutility.SetTransformByParent(obj.transform,m_grid.transform,true);
			_stateList[i] = new UIItemState().Init(obj);
		}

		_enchant._name.text = SYSMgr_Localize.GetText(EncahntNameTextCode);

		for(int i = 0, cnt = MAX_STATE;i<cnt;i++)
		{
			_stateList[i]._name.text = SYSMgr_Localize.GetText(NameTextCodeList[i]);
			_stateList[i]._name.color = COLOR_ATTRIBUTE;
			_stateList[i]._value.color = COLOR_VALUE;
		}

		_optionState._name.text = SYSMgr_Localize.GetText(OptionNameTextCode);
		_optionState._name.color = COLOR_ATTRIBUTE;
		_optionState._value.color = COLOR_VALUE;

		// UIGrid is turned off so it does not lay the rows out; Reposition sets every position
		// itself.
		m_grid.enabled = false;
	}




	/// <summary>
	/// Stacks the visible rows downward, one cellHeight apart, and puts the option row below them
	/// even when it is hidden. With cellHeight 40, the enchant row shown, stat row 0 hidden and
	/// stat row 1 shown, the two visible rows land at y 0 and -40 and the option row at -80.
	/// </summary>
	void Reposition()
	{
		int height = (int)m_grid.cellHeight;

		int parent = 0;

		if(_enchant.gameObject.activeSelf)
		{
			_enchant.gameObject.transform.localPosition = new Vector3(0.0f, -(parent * height),0.0f);
			parent++;
		}

		for(int i = 0, cnt = _stateList.Length;i<cnt;i++)
		{
		
			if(_stateList[i].gameObject.activeSelf == true)
			{
				_stateList[i].gameObject.transform.localPosition = new Vector3(0.0f, -(parent * height),0.0f);
            	parent++;
			}
		}
		
		_optionState.gameObject.transform.localPosition = new Vector3(0.0f, -(parent * height),0.0f);

		m_panel.transform.localPosition = POS_PANEL;

		if(_isSocket == true)
		{
			m_panel.clipRange = RECT_SOCKET_PANEL;
		}
		else
		{
			m_panel.clipRange = RECT_NONSOCKET_PANEL;
		}

		GameMgr.Instance.StartCoroutine(SetDragCollider());

	}

	/// <summary>
	/// Waits a frame so the panel bounds cover the rows just moved, then fits the INFO collider to
	/// those bounds. Dragging is on only when the content is taller than the clip height: 300-high
	/// content scrolls in the 140 socket clip, while 200 does not scroll in the 240 plain clip.
	/// </summary>
	IEnumerator SetDragCollider()
	{
		yield return null;

		m_dragPanel.UpdateScrollbars(true);

		m_dragCollider.size = m_dragPanel.bounds.size;
		m_dragCollider.center = m_dragPanel.bounds.center;

		m_dragCollider.enabled = (m_dragCollider.size.y > m_panel.clipRange.w);
		


		
	}




	public void SetLevel(int level)
	{
		Init();
		m_labelLevel.text = string.Format("Lv {0}",level.ToString());

	}

	public void SetWearParts(int parts)
	{
		Init();
		m_labelWearParts.text = Define.GetTextParts(parts);
	}

	public void SetWearParts(string partsText)
	{
		Init();
		m_labelWearParts.text = partsText;
	}

	/// <summary>
	/// Does not run Init, so it only clears _isSocket until Init has found the socket rows. A null
	/// info hides every socket row and the background. Otherwise each of the three rows is filled
	/// from the matching entry of _socketState and _soketSkillText, which need at least MAXSOCKET
	/// items.
	/// </summary>
	public void SetSocket(SocketInfo info)
	{
		

	    if(m_socketInfo == null)
		{
			_isSocket = false;

			return;
		}


		if(info == null)
		{
			for(int i = 0,cnt = m_socketInfo.Length;i < cnt;i++)
			{
				m_socketInfo[i].gameObject.SetActive(false);
				m_socketBg.SetActive(false);
			}

			_isSocket = false;

			m_panel.clipRange = RECT_NONSOCKET_PANEL;

			return;

		}

		for(int i = 0,cnt = m_socketInfo.Length;i < cnt;i++)
		{
			m_socketInfo[i].SetSocket(info._socketState[i],info._soketSkillText[i]);			
			m_socketBg.SetActive(true);
		}

		_isSocket = true;

		m_panel.clipRange = RECT_SOCKET_PANEL;

	}

	/// <summary>
	/// Row names are reset from their text codes on every call. A row is shown only when its text
	/// is not string.Empty, so a null text still shows the row; _valuesText needs MAX_STATE
	/// entries. The option row is shown if its value or detail text is non-empty, and its name is
	/// replaced by _detailOptionName.
	/// </summary>
	public void SetStatuse(ItemStateData stateData)
	{
		Init();

		_enchant._name.text = SYSMgr_Localize.GetText(EncahntNameTextCode);
		
		for(int i = 0, cnt = MAX_STATE;i<cnt;i++)
		{
			_stateList[i]._name.text = SYSMgr_Localize.GetText(NameTextCodeList[i]);
		}

		_optionState._name.text = SYSMgr_Localize.GetText(OptionNameTextCode);

		_enchant.gameObject.SetActive(stateData._enchant != string.Empty);
		_enchant._value.text = stateData._enchant;
		
		for(int i = 0, cnt = _stateList.Length;i<cnt;i++)
		{
			_stateList[i].gameObject.SetActive(stateData._valuesText[i] != string.Empty);
			_stateList[i]._value.text = stateData._valuesText[i];
		}

		_optionState.gameObject.SetActive((stateData._optionValueText != string.Empty) || (stateData._detailOptionText != string.Empty) );
		_optionState._name.text = stateData._detailOptionName;
		_optionState._value.text = stateData._optionValueText;
		_optionState._detailText.text = stateData._detailOptionText;

		
		Reposition();

	}


	/// <summary>
	/// In each preview value, every fefc7d (the same bytes as COLOR_VALUE) is replaced with 38e504.
	/// Only the first ENCHANTSTATE_MAX rows get a preview; the later rows have theirs turned off.
	/// </summary>
	void SetEnchantState(ItemStateData stateData)
	{
		_afterEnchant.SetActive(stateData._enchant != string.Empty);
		_afterEnchant._value.text = stateData._enchant.Replace("fefc7d","38e504");

		for(int i = 0, cnt = ENCHANTSTATE_MAX;i<cnt;i++)
		{
			_afterStateList[i].SetActive(stateData._valuesText[i] != string.Empty);
			_afterStateList[i]._value.text = stateData._valuesText[i].Replace("fefc7d","38e504");
		}

		for(int i = ENCHANTSTATE_MAX, cnt = _stateList.Length;i<cnt;i++)
		{
			_afterStateList[i].SetActive(false);
		}


	}
	
	
	/// <summary>
	/// The UIAfterState wrappers are made once, on the same row objects Init built, and are reused
	/// on later calls. Reposition runs again after the preview is set.
	/// </summary>
	public void SetStatuseWithEnchant(ItemStateData stateData, ItemStateData enchant)
	{
		Init();
		SetStatuse(stateData);

		if(_afterEnchant == null)
		{
			_afterEnchant = new UIAfterState(_enchant.gameObject);
		}

		if(_afterStateList == null)
		{
			_afterStateList = new UIAfterState[MAX_STATE];
			for(int i = 0,cnt = _afterStateList.Length;i<cnt;i++)
			{
				_afterStateList[i] = new UIAfterState(_stateList[i].gameObject);
			}
				
		}

		SetEnchantState(enchant);
		Reposition();


	}

	
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="itemInfo">Item info.</param>
	/// <param name="socketInfo">Socket info.</param>
	public void SetData(BasicItemDetailData itemInfo, SocketInfo socketInfo,int count)
	{
		if( itemInfo.ItemBasicData.itemType == DefineEnum.eRewardItemType.MARBLE )
		{
			ItemSlot.SetMarbleViewData(itemInfo.ItemBasicData.iconCode, itemInfo.ItemBasicData.grade, itemInfo.ItemBasicData.enchant, count );
		}
		else
		{
			ItemSlot.SetViewData(itemInfo.ItemBasicData.iconCode ,itemInfo.ItemBasicData.grade , itemInfo.ItemBasicData.enchant, count );		
		}

		ItemName.SetNameWithGrade(itemInfo.ItemBasicData.name, itemInfo.ItemBasicData.grade);

		SetLevel(itemInfo.ItemBasicData.level);

		SetWearParts(itemInfo.ItemBasicData.parts);

		SetStatuse(itemInfo.ItemStateData);

		SetSocket(socketInfo);
	}
}


public class UIItemState
{
	public GameObject gameObject;
	public UILabel _name;
	public UILabel _value;

	public UIItemState()
	{
	}

	/// <summary>
	/// The row name is the Label child and the value is the TEXT child. Returns this, so a new
	/// wrapper can be created and set up in one expression.
	/// </summary>
	public UIItemState Init(GameObject g)
	{
		gameObject = g;
		_name = Myutility.FindChildrenByPath<UILabel>(gameObject,"Label");
		_value = Myutility.FindChildrenByPath<UILabel>(gameObject,"TEXT");

		return this;		
	}

}

public class UIAfterState
{
	public GameObject _afterArrow;
	public UILabel _value;

	public UIAfterState(GameObject _g)
	{
		_afterArrow = Myutility.FindChildrenByPath(_g,"IMAGE");
		_value = Myutility.FindChildrenByPath<UILabel>(_g,"AFTER");
	}

	/// <summary>
	/// The arrow GameObject is toggled, but only the label component is enabled or disabled; the
	/// label's GameObject stays active.
	/// </summary>
	public void SetActive(bool state)
	{
		_afterArrow.SetActive(state);
		_value.enabled = state;
	}
}

public class UIItemOptionState : UIItemState
{
	public UILabel _detailText;

	public UIItemOptionState()
	{
	}

	/// <summary>
	/// A new Init that hides the base one: here TITLE is the value label and TEXT holds the detail
	/// text. It runs only when called through a UIItemOptionState reference, as InitStateUI does.
	/// </summary>
	public UIItemOptionState Init(GameObject g)
	{
		gameObject = g;
		_name = Myutility.FindChildrenByPath<UILabel>(gameObject,"Label");
		_value = Myutility.FindChildrenByPath<UILabel>(gameObject,"TITLE");
		_detailText = Myutility.FindChildrenByPath<UILabel>(gameObject,"TEXT");

		return this;
	}
}
