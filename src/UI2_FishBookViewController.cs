/*
 * Runs the fish book screen, which has two tabs. Each tab follows the same flow: a map drag panel
 * lists the fishing stages, picking an unlocked stage fills a second drag panel, and tapping a
 * cell there opens another controller. On the fish tab that is the FISHCARD card view, run through
 * its ShowCard coroutine. On the bonus tab it is the bonus fish list. The tab handler must set
 * m_selectedTabView before the stage handler runs, because the stage handler finds its view
 * through that index. The code arrays cached per stage are read by the later cell callbacks.
 */
using UnityEngine;

public class UI2_FishBookViewController : MonoUI2, UI2_Move
{
	[SerializeField] UI2_AlmanacView m_view;

	UI2_GeneralTabViewController m_tabViewController;

	/// <summary>
	/// Index into TabList of the tab last activated; the stage and list handlers find their view
	/// through it.
	/// </summary>
	int m_selectedTabView;

	UI2_TopBackAddViewController m_topViewController;
	[SerializeField]UI2_FishCardViewController m_fishCardViewController;
	[SerializeField] UI2_FishBookBonuseFishListViewController m_fishbookBonuseFishListViewController;

	/// <summary>
	/// Tab actions are assigned before the tab controller is built from TabList, because Show uses
	/// that controller to activate tab 0.
	/// </summary>
	public override void Init()
	{
		ViewCode = UI2_ViewCode.FishBook;
		m_topViewController = new UI2_TopBackAddViewController(m_view.TopView, ViewCode);
		// Tab 0 is the fish tab and tab 1 is the bonus tab.
		m_view.TabList[0].ActionFunction = Act_SetFishTab;
		m_view.TabList[1].ActionFunction = Act_SetFishBonusTab;

		m_tabViewController = new UI2_GeneralTabViewController(m_view.TabList);

		// These Uimgr lookups replace any references set on the serialized fields.
		m_fishCardViewController = Uimgr.GetUIController<UI2_FishCardViewController>(UI2_ViewCode.FISHCARD);
		m_fishbookBonuseFishListViewController = Uimgr.GetUIController<UI2_FishBookBonuseFishListViewController>(UI2_ViewCode.FISHBOOKBONUSE_FISHLIST);

		m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf{
		get{return m_view.gameObject.activeSelf;}
	}

	#region FishTab
	void SetFishTabView()
	{

	}

	void SetFishBonusTabView()
	{

	}

	/// <summary>
	/// Resets the selection to the first stage, builds one map cell per fishing stage, then selects
	/// stage 0 directly. If stage 0 is locked, only the lock popup shows and the card list is not
	/// filled.
	/// </summary>
	void Act_SetFishTab(int viewObj)
	{
		m_selectedTabView = viewObj;
		UI2_Almanac_FishTabView tabView = m_view.TabList[viewObj].View.GetComponent<UI2_Almanac_FishTabView>();

		int maxStage = GameMgr.Instance.Stage.GetCountFishingStage();

		m_fishTabSelect =0;

		tabView.MapDragPanel.Init2(maxStage, SetFishTabMapCell, Act_FishTabMapCell);
		Act_FishTabMapCell(m_fishTabSelect, 0);
	}

	/// <summary>
	/// Fills one stage cell; only the cell whose index matches m_fishTabSelect is drawn selected.
	/// </summary>
	void SetFishTabMapCell(GameObject item, int index)
	{
		UI2_AlmanacMapListCellViewController cell = item.GetComponent<UI2_AlmanacMapListCellViewController>();
		MapData mapData = GameMgr.Instance.Database.FindData<MapData> (GameMgr.Instance.Stage.GetFishingStageCode (index));

		cell.CellIndex = index;
		cell.View.SetViewData( mapData.GetTextData() );

		bool select = (index == m_fishTabSelect) ? true : false;

		cell.SetSelect (select);

	}

	/// <summary>
	/// The cell index maps to a stage code through Stage. A stage whose LockState is 1 shows the
	/// lock popup and keeps the previous selection; any other stage becomes selected, is
	/// highlighted, and has its fish list rebuilt.
	/// </summary>
	void Act_FishTabMapCell(int cellIndex, int code)
	{
		int stageCode = GameMgr.Instance.Stage.GetFishingStageCode(cellIndex);
		MapData mapData = GameMgr.Instance.Database.FindData<MapData> (stageCode);

		if (mapData.GetAttribute (MapData.eInt.LockState) == 1) {
			GameMgr.Instance.LockContentsPopup();
			return;
		}

		m_fishTabSelect = cellIndex;


		UI2_Almanac_FishTabView tabView = m_view.TabList[m_selectedTabView].View.GetComponent<UI2_Almanac_FishTabView>();

		tabView.MapDragPanel.SelectTabItem(cellIndex);
		Act_SetFishView(m_view.TabList[m_selectedTabView].View, GameMgr.Instance.Stage.GetFishingStageCode(cellIndex));

	}

	/// <summary>
	/// Fish codes for the selected stage. They are filled before DragPanel.Init2 so that the cell
	/// callbacks can index into them.
	/// </summary>
	int[] m_fishIndexList;
	int m_fishTabSelect;
	void Act_SetFishView(GameObject viewObj,  int stageCode)
	{
		UI2_Almanac_FishTabView tabView = viewObj.GetComponent<UI2_Almanac_FishTabView>();

		m_fishIndexList = GameMgr.Instance.FishBook.GetAllFishes(stageCode);

		int maxCount =m_fishIndexList.Length;

		tabView.DragPanel.Init2(maxCount, SetFishCardCell, Act_FishCardCell);

	}

	/// <summary>
	/// The fish level is passed as the card number, and cards in this list never show the block
	/// overlay.
	/// </summary>
	void SetFishCardCell(GameObject item, int index)
	{
			UI2_AlmanacCardlistCellViewControlloer cell = item.GetComponent<UI2_AlmanacCardlistCellViewControlloer>();

			FishData almanacCardData = GameMgr.Instance.FishBook.FindAlmanacCardByFishCode (m_fishIndexList[index]);

			FishBaseData fishbaseData = GameMgr.Instance.Database.FindData<FishBaseData> (almanacCardData.fishBasecode);
			
			cell.CellIndex = index;
			
			int icon = fishbaseData.GetAttribute (FishBaseData.eInt.IconCode);
			int grade = almanacCardData.grade;
			int number = index+1;
			string fishName = fishbaseData.GetTextData();
			int Level = fishbaseData.GetAttribute(FishBaseData.eInt.Level);
			int taste = fishbaseData.GetAttribute(FishBaseData.eInt.Taste);

			cell.View.SetViewData(Level, icon, grade, fishName, false);
			cell.View.SetAddInfo(taste);


	}

	/// <summary>
	/// Turns the fish code into an almanac index for ShowCard. It runs as a coroutine on this
	/// object because ShowCard waits on a network request.
	/// </summary>
	void Act_FishCardCell(int cellindex, int code)
	{
		int almanacIndex = GameMgr.Instance.FishBook.FindAlmanacIndexByFishCode(m_fishIndexList[cellindex]);
		StartCoroutine (m_fishCardViewController.ShowCard(almanacIndex));
	}

	#endregion

	#region FishBonus

	/// <summary>
	/// Same flow as the fish tab, with its own selection field so each tab keeps a separate stage
	/// choice.
	/// </summary>
	void Act_SetFishBonusTab(int viewObj)
	{
		m_selectedTabView = viewObj;
		UI2_Almanac_BonusTabView tabView = m_view.TabList[viewObj].View.GetComponent<UI2_Almanac_BonusTabView>();

		int maxStage = GameMgr.Instance.Stage.GetCountFishingStage();

		m_bonuseTabSelect = 0;

		tabView.MapDragPanel.Init2(maxStage, SetBonusTabMapCell, Act_BonusMapTabCell);
		Act_BonusMapTabCell(m_bonuseTabSelect, 0);
	}


	void SetBonusTabMapCell(GameObject item, int index)
	{
		UI2_AlmanacMapListCellViewController cell = item.GetComponent<UI2_AlmanacMapListCellViewController>();
		MapData mapData = GameMgr.Instance.Database.FindData<MapData> (GameMgr.Instance.Stage.GetFishingStageCode (index));

		cell.CellIndex = index;
		cell.View.SetViewData( mapData.GetTextData() );

		bool select = (index == m_bonuseTabSelect) ? true : false;

		cell.SetSelect (select);
	}

	/// <summary>
	/// Same lock check as the fish tab; an unlocked stage rebuilds the bonus list for that stage.
	/// </summary>
	void Act_BonusMapTabCell(int cellIndex, int code)
	{
		int stageCode = GameMgr.Instance.Stage.GetFishingStageCode(cellIndex);
		MapData mapData = GameMgr.Instance.Database.FindData<MapData> (stageCode);

		if (mapData.GetAttribute (MapData.eInt.LockState) == 1) {
			GameMgr.Instance.LockContentsPopup();
			return;
		}

		m_bonuseTabSelect = cellIndex;


		UI2_Almanac_BonusTabView tabView = m_view.TabList[m_selectedTabView].View.GetComponent<UI2_Almanac_BonusTabView>();
		tabView.MapDragPanel.SelectTabItem(cellIndex);

		Act_SetFishBonusView(m_view.TabList[m_selectedTabView].View, GameMgr.Instance.Stage.GetFishingStageCode(cellIndex));
	}

	/// <summary>
	/// Bonus indices for the selected stage, resolved through FindFishBookBonusDataByIndex and the
	/// bonus table in each cell callback.
	/// </summary>
	int[] m_bonuseIndexList;
	int m_bonuseTabSelect;
	void Act_SetFishBonusView(GameObject viewObj,  int stageCode)
	{
		UI2_Almanac_BonusTabView tabView = viewObj.GetComponent<UI2_Almanac_BonusTabView>();

		m_bonuseIndexList = GameMgr.Instance.FishBook.GetListFishbookBonuse(stageCode);

		
		int maxCount =m_bonuseIndexList.Length;
		
		tabView.BonusDragPanel.Init2(maxCount, SetBonuseCell, Act_BonuseCell);
	}

	/// <summary>
	/// The title and description are the Text1 column of the TextData rows named by the bonus row's
	/// TitleCode and TextCode. The reward type and amount come from the same row.
	/// </summary>
	void SetBonuseCell(GameObject item, int index)
	{
		UI2_AlmanacBonusListCellViewController cell = item.GetComponent<UI2_AlmanacBonusListCellViewController>();
		cell.CellIndex= index;

		LoadAllDataScript allDatas = GameMgr.Instance.Database;

		MyFishBookBonusData myFishBookBonusData = GameMgr.Instance.FishBook.FindFishBookBonusDataByIndex(m_bonuseIndexList[index]);
		FishBookBonusData fishBookBonusData =allDatas.FindData<FishBookBonusData> (myFishBookBonusData.FishbookBonusCode);



		string title=  allDatas.FindData<TextData> (fishBookBonusData.GetAttribute(FishBookBonusData.eInt.TitleCode)).GetAttribute(TextData.eStr.Text1);

		string explain=  allDatas.FindData<TextData> (fishBookBonusData.GetAttribute(FishBookBonusData.eInt.TextCode)).GetAttribute(TextData.eStr.Text1);

		int itemType = fishBookBonusData.GetAttribute(FishBookBonusData.eInt.RewardCode);
		int itemValue = fishBookBonusData.GetAttribute(FishBookBonusData.eInt.RewardValue);

		cell.View.SetViewData(myFishBookBonusData.IsComplete, title, explain, itemType, itemValue);
	}

	/// <summary>
	/// A zero code is ignored; any other code opens the fish list for the bonus at this cell.
	/// </summary>
	void Act_BonuseCell(int cellIndex, int code)
	{
		if ( code == 0)
			return;

		m_fishbookBonuseFishListViewController.Show(m_bonuseIndexList[cellIndex]);
	}

	#endregion

	/// <summary>
	/// Tab 0 is activated before the view object is turned on and animated in, so every reopen
	/// starts on the fish tab.
	/// </summary>
	public void Show()
	{
		if (m_view.gameObject.activeSelf)
			return;

		this.enabled = true;

		m_tabViewController.Act_Tab (0);

		m_view.gameObject.SetActive(true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	/// <summary>
	/// Disables this component and blocks input before the reverse animation; DeActive finishes the
	/// hide.
	/// </summary>
	public void Hide ()
	{
		if (m_view.gameObject.activeSelf == false)
			return;

		IsActiveAble = false;
		this.enabled = false;
		ActiveAnimation.Play (m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive (ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete (ViewCode);
	}

	public override void UIRefresh ()
	{
		m_tabViewController.Act_Tab ();
	}

	public override void Back ()
	{
		// Back is handled by the top bar controller built in Init.
		m_topViewController.Act_Back (null);
	}
}
