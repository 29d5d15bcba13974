/*
 * Shows a relic item's details: header slot and name, level, experience bar, wear part, and seven
 * stat rows in a scrollable panel. RelicItemStateData turns table attributes, or an owned item's
 * stored values, into per-row text and grade indices. SetStatuse writes these into the rows that
 * UIRelicItemState looks up, with row 0 for the killer fish and rows 1 to 6 for abilities 0 to 5.
 * Reposition then stacks the visible rows, and one frame later the drag collider is sized to the
 * content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI2_RelicItemDetailInfo : MonoBehaviour
{
	/// <summary>
	/// Both arrays are indexed by a grade from 0 to 4 taken from RelicItemStateData._grade.
	/// </summary>
	private readonly Vector3[] GRADE_SCALE = { new Vector3(45, 48, 1), new Vector3(42, 47, 1), new Vector3(44, 48, 1), new Vector3(48, 48, 1), new Vector3(40, 48, 1) };
	private readonly string[] GRADE_SPRITENAME = { "639.psd", "638.psd", "637.psd", "636.psd", "635.psd" };
	private readonly Vector3 POS_PANEL = new Vector3(0, 0, -5);
	private readonly int[] NameTextCodeList = new int[] { 1057, 1904, 1909, 1905, 1914, 1907 };    // 특성 이름 Localize 코드

	private const int MAX_GRADE = 5;
	private const int MAX_STATE = 7;

	[SerializeField]
	private UI2_ItemSlotView m_itemSlot; //해더 대표 아이템
	[SerializeField]
	private UI2_ItemNameView m_itemName; //해더 이름 랭크
	[SerializeField]
	private UILabel m_labelLevel; //현재 레벨
	[SerializeField]
	private UISlider m_sliderExp; //경험치 슬라이더
	[SerializeField]
	private UILabel m_labelExp; //경험치 슬라이더 텍스트
	[SerializeField]
	private UILabel m_labelWearParts; //착용부위
	[SerializeField]
	private UIGrid m_grid; //능력치 부분
	
	private bool isInit;
	private UIRelicItemState[] _stateList;

	private UIPanel _panel;
	private UIDraggablePanel _dragPanel;
	private BoxCollider _dragCollider;
	private Vector4 clippingRange;

	private bool _isSocket;

	public UI2_ItemSlotView ItemSlot { get { return m_itemSlot; } }
	public UI2_ItemNameView ItemName { get { return m_itemName; } }	
	
	/// <summary>
	/// Runs its lookups only once, and the public setters call it first. It saves the panel's clip
	/// range so Reposition can restore it.
	/// </summary>
	private void Init()
	{
		if(isInit)
			return;

		isInit = true;

		_dragPanel = Myutility.FindChildrenByPath<UIDraggablePanel>(gameObject, "RELICS");
		_dragCollider = Myutility.FindChildrenByPath<BoxCollider>(gameObject, "RELICS/GRID");
		_panel = Myutility.FindChildrenByPath<UIPanel>(gameObject, "RELICS");
		clippingRange = _panel.clipRange;

		InitStateUI();
	}

	/// <summary>
	/// Builds MAX_STATE rows from grid children named 0 to 6. The grid component is then disabled,
	/// and Reposition lays out the rows itself using its cellHeight.
	/// </summary>
	private void InitStateUI()
	{
		_stateList = new UIRelicItemState[MAX_STATE];
		for (int i = 0, max = MAX_STATE; i < max; ++i)
			_stateList[i] = new UIRelicItemState().Init(Myutility.FindChildrenByPath(m_grid.gameObject, i.ToString()));

		// 우선적으로 GRID를 disable 시킨다.
		m_grid.enabled = false;
	}

	/// <summary>
	/// Places each active row one cellHeight below the previous one and skips inactive rows. With a
	/// cellHeight of 40 and rows 0, 2 and 3 active, they land at 0, -40 and -80.
	/// </summary>
	private void Reposition()
	{
		int height = (int)m_grid.cellHeight;
		int heightCount = 0;
		for (int i = 0, max = _stateList.Length; i < max; i++)
		{
			if (_stateList[i].gameObject.activeSelf)
			{
				_stateList[i].gameObject.transform.localPosition = new Vector3(0, -(heightCount * height), 0);
				heightCount++;
			}
		}

		_panel.transform.localPosition = POS_PANEL;
		_panel.clipRange = clippingRange;
		GameMgr.Instance.StartCoroutine(SetDragCollider());
	}

	private IEnumerator SetDragCollider()
	{
		// 주의: 반드시 Reposition() 다음 프레임에서 호출되어야 함!
		yield return null;

		// 드래그 가능한 Collider 범위 지정
		_dragPanel.UpdateScrollbars(true);
		_dragCollider.size = _dragPanel.bounds.size;
		_dragCollider.center = _dragPanel.bounds.center - _dragCollider.gameObject.transform.localPosition;
		// Dragging is enabled only when the content is taller than the clip height, clipRange.w.
		_dragCollider.enabled = _dragCollider.size.y > _panel.clipRange.w;
	}

	public void SetLevel(int level)
	{
		Init();

		m_labelLevel.text = string.Format("Lv {0}", level.ToString());
	}

	/// <summary>
	/// A max of -1 shows MAX with a full bar. Otherwise the ratio is taken in integer thousandths:
	/// 37 of 120 gives 37000/120 = 308, which becomes 0.308.
	/// </summary>
	public void SetExp(int current, int max)
	{
		// Max일 경우 Max로 표시한다.
		if (max == -1)
		{
			m_labelExp.text = string.Format("MAX");
			m_sliderExp.Set(1.0f, true);
		}
		else
		{
			m_labelExp.text = string.Format("{0}/{1}", current.ToString(), max.ToString());
			m_sliderExp.Set(((current * 1000) / max) * 0.001f, true);
		}
	}

	public void SetWearParts(int parts)
	{
		Init();

		m_labelWearParts.text = Define.GetTextParts(parts);
	}

	public void SetStatuse(RelicItemStateData stateData)
	{
		Init();
		
		for (int i = 0, max = _stateList.Length; i < max; ++i)
		{
			// Row 0 is shown whenever it has a FishName label, whatever the data holds.
			if (i == 0)
			{
				_stateList[i].gameObject.SetActive(_stateList[i].killerName != null);
				
				if (_stateList[i].killerName != null)
					_stateList[i].killerName.text = stateData._killFishName;
				if (_stateList[i].killerRate != null)
					_stateList[i].killerRate.text = stateData._killRateText;
			}
			else
			{
				// Ability rows read index i - 1 of the data arrays. A row is hidden when its text
				// is empty, which happens when its value is 0.
				_stateList[i].gameObject.SetActive(stateData._valuesText[i-1] != string.Empty);
				if (_stateList[i]._name != null)
					_stateList[i]._name.text = SYSMgr_Localize.GetText(NameTextCodeList[i - 1]);				
				if (_stateList[i]._value != null)
					_stateList[i]._value.text = stateData._valuesText[i - 1];
				
				if (_stateList[i].grade != null)
				{
					int gradeType = stateData._grade[i - 1];
					_stateList[i].grade.spriteName = GRADE_SPRITENAME[gradeType];
					_stateList[i].grade.transform.localScale = GRADE_SCALE[gradeType];
				}
			}				
		}

		Reposition();
	}
}

public class UIRelicItemState : UIItemState
{
	public UISprite grade;
	
	//Ex
	public UILabel killerName;
	public UILabel killerRate;

	/// <summary>
	/// Finds labels and the grade sprite by child name; any that are absent stay null, which
	/// SetStatuse checks. It returns itself so it can be chained after construction.
	/// </summary>
	public UIRelicItemState Init(GameObject g)
	{
		gameObject = g;
		_name = Myutility.FindChildrenByPath<UILabel>(gameObject, "Name");
		_value = Myutility.FindChildrenByPath<UILabel>(gameObject, "Number");
		grade = Myutility.FindChildrenByPath<UISprite>(gameObject, "Grade");
		
		killerName = Myutility.FindChildrenByPath<UILabel>(gameObject, "FishName");
		killerRate = Myutility.FindChildrenByPath<UILabel>(gameObject, "KillerRate");

		return this;
	}
}

public class RelicItemStateData
{
	private int[] _values;
	public string[] _valuesText;
	public int[] _grade;
	public string _killFishName;
	public int _killRate;
	public string _killRateText;

	/// <summary>
	/// Describes an item at a given level by its highest possible ability values. A null itemData
	/// leaves every field unset.
	/// </summary>
	public RelicItemStateData(RelicItemData itemData, int level)
	{
		if (itemData == null)
			return;

		_valuesText = new string[6];
		_values = new int[6];
		_grade = new int[6];
		int targetLevel = level;
		for (int i = 0, max = 6; i < max; ++i)
		{
			// Ability attributes come in groups of three (base, range, per-level increase), so
			// ability i reads offset i * 3 from each first entry.
			_values[i] = GetMaxValue(
				targetLevel,
				itemData.GetAttribute(RelicItemData.eInt.Ability_Base_0 + (i * 3)),
				itemData.GetAttribute(RelicItemData.eInt.Ability_Range_0 + (i * 3)),
				itemData.GetAttribute(RelicItemData.eInt.Ability_Base_Up_0 + (i * 3)));

			// Each value is graded against a range from 0 to itself, so any positive value gets
			// grade 4 and 0 gets grade 0.
			_grade[i] = GetGrade(_values[i], 0, _values[i]);
			_valuesText[i] = GetStateTextWithValue(_values[i]);
		}

		int killerFishCode = itemData.GetAttribute(RelicItemData.eInt.KillerFishCode);
		if (killerFishCode == 0)
		{
			_killFishName = string.Empty;
		}
		else
		{
			string ziligToolkit = SYSMgr_Localize.GetText(2086);
			_killFishName = string.Format(ziligToolkit, GameMgr.Instance.Database.FindData<FishBaseData>(killerFishCode).GetTextData());
		}

		// MaxKillerRate is divided by 100 and truncated, then shown divided by 10 with one
		// decimal: 1250 gives 12 and the text x1.2.
		_killRate = (int)((float)itemData.GetAttribute(RelicItemData.eInt.MaxKillerRate) / 100);
		_killRateText = string.Format("x{0}", ((float)_killRate/10.0f).ToString("F1"));
	}

	/// <summary>
	/// Uses the owned item's stored values. Each is graded within the minimum and maximum that
	/// RelicItemInfo computes for the item's current level.
	/// </summary>
	public RelicItemStateData(RelicItemData itemData, RelicItemInfo relicItemInfo)
	{
		if (itemData == null)
			return;

		_valuesText = new string[6];
		_values = new int[6];
		_grade = new int[6];
		int max_level = itemData.GetAttribute(RelicItemData.eInt.MaxLevel);
		for (int i = 0, max = 6; i < max; ++i)
		{
			var tableBase = itemData.GetAttribute(RelicItemData.eInt.Ability_Base_0 + (i * 3));
			var tableRange = itemData.GetAttribute(RelicItemData.eInt.Ability_Range_0 + (i * 3));
			var tableUp = itemData.GetAttribute(RelicItemData.eInt.Ability_Base_Up_0 + (i * 3));
			var currentlevel = relicItemInfo.level;
			_values[i] = relicItemInfo.relicStateList[i];			
			var min = RelicItemInfo.GetMinAttribute(currentlevel, tableBase, tableRange, tableUp);
			var max2 = RelicItemInfo.GetMaxAttribute(currentlevel, tableBase, tableRange, tableUp);
			_grade[i] = GetGrade(_values[i], min, max2);
			_valuesText[i] = GetStateTextWithValue(_values[i]);
		}

		int killerFishCode = itemData.GetAttribute(RelicItemData.eInt.KillerFishCode);
		if (killerFishCode == 0)
		{
			_killFishName = string.Empty;
		}
		else
		{
			string ziligToolkit = SYSMgr_Localize.GetText(2086);
			_killFishName = string.Format(ziligToolkit, GameMgr.Instance.Database.FindData<FishBaseData>(killerFishCode).GetTextData());
		}

		_killRate = (int)((float)relicItemInfo.killerRate / 100);
		_killRateText = string.Format("x{0}", ((float)_killRate/10.0f).ToString("F1"));
	}

	/// <summary>
	/// Adds a range bonus, given in thousandths, to the base value grown by the level: base 1000,
	/// increase 100, level 3 and range 500 give 1200 + 600 = 1800.
	/// </summary>
	private int GetMaxValue(int targetLevel, int tableBase, int tableRange, int tableUpValue)
	{
		int min = tableBase + ((targetLevel - 1) * tableUpValue);
		int max = (int)(min * (tableRange * 0.001f));
		return min + max;
	}

	/// <summary>
	/// Values are in thousandths and are shown as whole numbers by integer division, so 12345
	/// becomes 12. Zero returns an empty string, which hides the row.
	/// </summary>
	private string GetStateTextWithValue(int value)
	{
		if (value == 0)
			return string.Empty;
		else
		{
			var rsltValue = value / 1000;
			string toRound = rsltValue.ToString();
			return toRound;
		}
	}

	/// <summary>
	/// Splits min to max into five equal bands and returns the first band whose upper edge is at
	/// least the value. For example, min 100, max 200 and value 150 fall in the band ending at 160,
	/// which gives grade 2. A value above max matches no band and stays 0.
	/// </summary>
	private int GetGrade(int value, int min, int max)
	{
		int grade = 0;
		for (int i = 0; i < 5; i++)
		{
			float gradePlus = ((max - min) / 5.0f) * (i + 1);
			if (value <= min + gradePlus)
			{
				grade = i;
				break;
			}
		}

		return grade;
	}
}
