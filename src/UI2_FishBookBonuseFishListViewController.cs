/*
 * Shows the fish cards that belong to one fish-book bonus, and stretches the popup to fit how many
 * fish the bonus lists. Show(int) reads the player's bonus record and its table row, counts the
 * filled fish slots, resizes the backgrounds, moves the close button and grid, fills one card per
 * slot, then asks Uimgr to show the view. Show() and Hide() play the forward and reverse open
 * animation. IsActiveAble is set once the view opens and cleared when hiding starts, and it gates
 * the close button.
 */
using UnityEngine;

public class UI2_FishBookBonuseFishListViewController : MonoUI2 , UI2_Move
{
	[SerializeField] private UI2_AlmanacBonusCardListView m_view;

	/// <summary>
	/// Background widths for a bonus with MINFISHCOUNT fish; each extra fish adds ADD_SIZE_BG to
	/// both.
	/// </summary>
	const int INIT_SIZE_BG_A = 460;
	const int INIT_SIZE_BG_B = 440;
	const int ADD_SIZE_BG = 215;
	/// <summary>
	/// Close-button and grid x positions for the minimum layout; Show shifts them by 107 per extra
	/// fish, about half of ADD_SIZE_BG, with the close button moving right and the grid moving
	/// left.
	/// </summary>
	const int INIT_POSX_CLOSE = 213;
	const int INIT_POSX_GRID = -106;

	/// <summary>
	/// A bonus with fewer fish than this gives a negative addFishCount, which shrinks the layout
	/// below its base size.
	/// </summary>
	const int MINFISHCOUNT = 2;

	/// <summary>
	/// Remembered so UIRefresh can rebuild the same bonus.
	/// </summary>
	int _fishBookBonuseIndex;

	public override void Init()
	{
		UIEventListener.Get(m_view.BtnClose).onClick = Act_Close;

		Myutility.SafeActive(m_view.gameObject, false);

		ViewCode = UI2_ViewCode.FISHBOOKBONUSE_FISHLIST;
	}
	public override bool ViewActiveSelf{
		get{ return m_view.gameObject.activeSelf;}
	}

	/// <summary>
	/// Clicks are ignored while IsActiveAble is false, which is from Init until Show() runs and
	/// again from the start of Hide.
	/// </summary>
	private void Act_Close(GameObject g)
	{
		if (IsActiveAble == false)
			return;

		if(m_view.BtnClose == g)
		{
			Uimgr.HideUI(ViewCode);
		}
	}

	public void Show(int fishBookBonuseIndex)
	{
		_fishBookBonuseIndex = fishBookBonuseIndex;


		LoadAllDataScript loadAllData = GameMgr.Instance.Database;

		MyFishBookBonusData myFishBookBonusData = GameMgr.Instance.FishBook.FindFishBookBonusDataByIndex(fishBookBonuseIndex);
		FishBookBonusData fishBookBonusData =loadAllData.FindData<FishBookBonusData> (myFishBookBonusData.FishbookBonusCode);

		int fishBookCount =0;
		// Counts the nonzero fish codes in the five slots that start at FishCode_00. The enum
		// values are offset by i, so the five slot ids must be consecutive.
		for (int i = 0, imax = 5; i < imax; i++)
		{
			int fishCode = fishBookBonusData.GetAttribute ((FishBookBonusData.eInt)(FishBookBonusData.eInt.FishCode_00 + i));

			if (fishCode != 0)
			{
				fishBookCount+=1;
			}
		}


		// Example: a bonus with 4 fish gives addFishCount 2. The widths become 460+430=890 and
		// 440+430=870, the close x becomes 213+214=427, and the grid x becomes -106-214=-320.
		int addFishCount = fishBookCount - MINFISHCOUNT;

//		배경 늘리기
		int changeBgWidth_a = INIT_SIZE_BG_A + ADD_SIZE_BG * addFishCount;
		int changeBgWidth_b = INIT_SIZE_BG_B + ADD_SIZE_BG * addFishCount;

		int closePosX = INIT_POSX_CLOSE+107*addFishCount;
		int gridPosX = INIT_POSX_GRID-107*addFishCount;


		// Width is written into the x scale only, keeping the existing y and z.
		Vector3 newScaleBgA = m_view.SpBackGround_A.transform.localScale;
		newScaleBgA.x = changeBgWidth_a;
		m_view.SpBackGround_A.transform.localScale = newScaleBgA;
		Vector3 newScaleBgB = m_view.SpBackGround_B.transform.localScale;
		newScaleBgB.x = changeBgWidth_b;
		m_view.SpBackGround_B.transform.localScale = newScaleBgB;

		// The button's parent is moved rather than the button itself.
		Vector3 newCloaePos = m_view.BtnClose.transform.parent.localPosition;
		newCloaePos.x =closePosX;
		m_view.BtnClose.transform.parent.localPosition = newCloaePos;
		Vector3 newGridPos = m_view.Grid.transform.localPosition;
		newGridPos.x = gridPosX;
		m_view.Grid.transform.localPosition = newGridPos;

		// Card i shows bonus slot i. Cards at or past the fish count have their parent turned off
		// so they take no space.
		for (int i = 0, imax = m_view.CardList.Length; i < imax; i++)
		{
			UI2_FishCardFront cell = m_view.CardList[i];

			if(i>=fishBookCount)
			{
				cell.transform.parent.gameObject.SetActive(false);
				continue;
			}

			cell.transform.parent.gameObject.SetActive(true);

			int fishCode = fishBookBonusData.GetAttribute ((FishBookBonusData.eInt)(FishBookBonusData.eInt.FishCode_00 + i));

			if (fishCode == 0)
				continue;
			int grade = fishBookBonusData.GetAttribute ((FishBookBonusData.eShort)(FishBookBonusData.eShort.FishGrade_00 + i));
			// The per-slot check byte from the player's record; zero turns the card's block
			// overlay on.
			byte check = myFishBookBonusData.GetCheck(i);

			FishBaseData fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData> (fishCode);
			int icon = fishBaseData.GetAttribute (FishBaseData.eInt.IconCode);
			int index = Myutility.GetSubCodeIndexByCode(fishCode);
			string fishName = fishBaseData.GetTextData();
			int Level = fishBaseData.GetAttribute(FishBaseData.eInt.Level);
			int taste = fishBaseData.GetAttribute(FishBaseData.eInt.Taste);


			// The fish level goes into the card's number argument, so the number label shows the
			// level.
			cell.SetViewData(Level, icon, grade, fishName,  check==0?true:false);
			cell.SetAddInfo(taste);
		}

		// Sort and lay out the grid again now that cells have been turned on or off.
		m_view.Grid.sorted = true;
		m_view.Grid.Reposition ();

		Uimgr.ShowUI (ViewCode, null);
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf)
			return;

		Myutility.SafeActive(m_view.gameObject, true);
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		IsActiveAble = true;
	}

	public void Hide ()
	{
		if (m_view.gameObject.activeSelf == false)
			return;

		IsActiveAble = false;
		// DeActive runs when the reverse animation ends; it turns the view off and reports
		// completion to Uimgr.
		ActiveAnimation.Play (m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive (ActiveAnimation anim)
	{
		Myutility.SafeActive(m_view.gameObject, false);
		Uimgr.HideComplete (ViewCode);
	}
	
	public override void UIRefresh ()
	{
		// Rebuilds the whole layout and card data from the stored bonus index.
		Show (_fishBookBonuseIndex);
	}

	public override void Back ()
	{
		// Goes through Act_Close, so the IsActiveAble gate also applies to back.
		Act_Close (m_view.BtnClose);
	}
}
