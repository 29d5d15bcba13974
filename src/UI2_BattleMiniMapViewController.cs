/*
 * Runs the in-battle minimap popup. Init pools hidden markers under each Mark: 5 quest, 3 fishing
 * point, 10 zone and 1 clean shop. Set instantiates the stage's minimap prefab, moves the markers
 * onto it and wires its five Area buttons; Release undoes this. ShowView selects the area the
 * player stands in, which fills the fish list and zone name. While the popup is shown the
 * component is enabled, so Update projects map indicators and the player onto the minimap every
 * frame.
 */
using System;
using UnityEngine;

public class UI2_BattleMiniMapViewController : MonoUI2, UI2_Move
{
	/// <summary>
	/// Each pool must be at least as large as the number of indicators of its type present at once,
	/// since AppearQuestMark indexes the pool by a running count.
	/// </summary>
	private const int MAXCOUNT_QUESTMARK = 5;
	private const int MAXCOUNT_FISHMARK = 3;
	private const int MAXCOUNT_ZONEMARK = 10;
	private const int MAXCOUNT_CLEANSHOP = 1;
	[SerializeField]
	private SYSMgr_FishTypeZone m_fishTypeZone;
	[SerializeField]
	private UI2_BattleMiniMapView m_view;
	[SerializeField]
	private Transform m_target;
	[SerializeField]
	private GameObject targetIndicateResource;
	[SerializeField]
	private Mark m_questMarkTran;
	[SerializeField]
	private Mark m_fishMarkTran;
	[SerializeField]
	private Mark m_zoneMarkTran;
	[SerializeField]
	private Mark m_cleanShopTran;
	private GameObject m_map;
	private Transform m_targetIndicate;
	private StageInfo m_stageInfo;
	/// <summary>
	/// Scale and local position of the map's Map child; they serve as the target size and origin
	/// when world X/Z positions are converted to minimap coordinates.
	/// </summary>
	private Vector2 m_minimapSize;
	private Vector2 m_minimapPos;
	private GameObject[] m_qustMark = new GameObject[5];
	private GameObject[] m_fishingPointMark = new GameObject[3];
	private GameObject[] m_bigPointMark = new GameObject[10];
	private GameObject[] m_cleanShopMark = new GameObject[1];
	/// <summary>
	/// Area buttons found as Area1 to Area5; index i is the step index passed to SetStepInfo and
	/// JumpStep.
	/// </summary>
	private GameObject[] m_btnArea = new GameObject[5];
	private bool m_isInitMap;
	/// <summary>
	/// Area highlighted last; the fast-move button jumps to it.
	/// </summary>
	private int m_selectedArea;
	private int m_cachTim;


	public override void Init()
	{
		UIEventListener.Get(this.m_view.BtnClose).onClick = new UIEventListener.VoidDelegate(this.Act);
		UIEventListener.Get(this.m_view.BtnFastMove).onClick = new UIEventListener.VoidDelegate(this.Act);
		Myutility.SafeActive(this.m_view.gameObject, false);
		// Disabled so Update does not run until Show enables it.
		base.enabled = false;
		base.ViewCode = UI2_ViewCode.MINIMAP;
		this.InitMark(this.m_questMarkTran, 5, ref this.m_qustMark);
		this.InitMark(this.m_fishMarkTran, 3, ref this.m_fishingPointMark);
		this.InitMark(this.m_zoneMarkTran, 10, ref this.m_bigPointMark);
		this.InitMark(this.m_cleanShopTran, 1, ref this.m_cleanShopMark);
	}

	public override bool ViewActiveSelf
	{
		get
		{
			return this.m_view.gameObject.activeSelf;
		}
	}

	public void Set(SYSMgr_FishTypeZone fishTypeZone, Transform target, StageInfo stageInfo)
	{
		this.m_target = target;
		// Clearing the flag first makes InitMap run on every call to Set.
		this.m_isInitMap = false;
		this.m_stageInfo = stageInfo;
		if (!this.m_isInitMap)
		{
			this.InitMap();
		}
	}

	public void Release()
	{
		// Markers are moved back under this object before the map is destroyed, so they outlive it
		// and the next Set can reuse them.
		this.m_questMarkTran.SetRePosition(base.transform);
		this.m_fishMarkTran.SetRePosition(base.transform);
		this.m_zoneMarkTran.SetRePosition(base.transform);
		this.m_cleanShopTran.SetRePosition(base.transform);
		UnityEngine.Object.Destroy(this.m_map);
		this.m_map = null;
		this.m_target = null;
	}

	private void Act(GameObject g)
	{
		if (!this.IsActiveAble)
		{
			return;
		}
		if (g == this.m_view.BtnClose)
		{
			base.Uimgr.HideUI(base.ViewCode, false);
		}
		if (g == this.m_view.BtnFastMove)
		{
			// Moves the player to the area chosen in Act_Area; the popup stays open.
			FishingSceneController.Instance.JumpStep(this.m_selectedArea);
		}
	}

	private void Act_Area(GameObject g)
	{
		for (int i = 0; i < this.m_btnArea.Length; i++)
		{
			// The clicked button is selected and every other one deselected. An object that is
			// none of these buttons deselects all of them and keeps the old selection index.
			if (this.m_btnArea[i] != g)
			{
				this.m_btnArea[i].GetComponent<UIObjectSelect>().SetSelect(0);
			}
			else
			{
				this.m_btnArea[i].GetComponent<UIObjectSelect>().SetSelect(1);
				this.m_selectedArea = i;
				this.SetStepInfo(this.m_selectedArea);
			}
		}
	}

	public void ShowView(GameObject g, int stageCOde)
	{
		// The player's minimap position picks the starting area, so the list opens on the player's
		// current step.
		Vector2 vector = FishingSceneController.Instance.PlayerPositionInMinimap();
		int stepIndex = FishingSceneController.Instance.GetStepIndex(vector.x, vector.y);
		this.Act_Area(this.m_btnArea[stepIndex]);
		this.m_cachTim = 0;
		base.Uimgr.ShowUI(base.ViewCode, null);
	}

	private void InitMap()
	{
		GameObject minimapUI = this.m_stageInfo.MinimapUI;
		this.m_map = NGUITools.AddChild(this.m_view.MapPosition, minimapUI);
		minimapUI = null;
		// The player indicator is a child of the map, so its local position matches the projected
		// coordinates.
		this.m_targetIndicate = NGUITools.AddChild(this.m_map, this.targetIndicateResource).GetComponent<Transform>();
		this.m_questMarkTran.SetRePosition(this.m_map.transform);
		this.m_fishMarkTran.SetRePosition(this.m_map.transform);
		this.m_zoneMarkTran.SetRePosition(this.m_map.transform);
		this.m_cleanShopTran.SetRePosition(this.m_map.transform);
		Transform transform = Myutility.FindChildrenByPath<Transform>(this.m_map, "Map");
		this.m_minimapSize = new Vector2(transform.localScale.x, transform.localScale.y);
		this.m_minimapPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		UITexture component = transform.GetComponent<UITexture>();
		// The stage's minimap texture is applied only if Map carries a UITexture.
		if (component != null)
		{
			component.mainTexture = this.m_stageInfo.MiniMapTex;
		}
		for (int i = 0; i < 5; i++)
		{
			// The loop bound of 5 must match the length of m_btnArea.
			this.m_btnArea[i] = Myutility.FindChildrenByPath(this.m_map, string.Format("Area{0}", (i + 1).ToString()));
			UIEventListener.Get(this.m_btnArea[i]).onClick = new UIEventListener.VoidDelegate(this.Act_Area);
		}
		this.m_isInitMap = true;
	}

	private void InitMark(Mark _mark, int _count, ref GameObject[] list)
	{
		for (int i = 0; i < _count; i++)
		{
			// Each pooled marker is a hidden child of the Mark's transform, named by its index.
			list[i] = NGUITools.AddChild(_mark.m_trans.gameObject, _mark.m_prefab);
			list[i].name = i.ToString();
			list[i].gameObject.SetActive(false);
		}
	}

	private void SetStepInfo(int stepIndex)
	{
		MapData mapData = GameMgr.Instance.Database.FindData<MapData>(GameMgr.Instance.StageCode);
		// Step codes sit in consecutive MapData int attributes starting at enum value 3, so step
		// index 2 reads (MapData.eInt)5.
		int attribute = mapData.GetAttribute((MapData.eInt)(3 + stepIndex));
		int[] cardListIndexByStepCode = GameMgr.Instance.FishBook.GetCardListIndexByStepCode(attribute);
		int i = 0;
		int num = this.m_view.FlshList.Length;
		int num2 = cardListIndexByStepCode.Length;
		// Rows beyond the step's card count are hidden. For example, 4 cards with 9 rows shows
		// rows 0–3 and hides rows 4–8, and cards beyond the row count are not shown.
		while (i < num)
		{
			if (i < num2)
			{
				Myutility.SafeActive(this.m_view.FlshList[i].gameObject, true);
				int num3 = cardListIndexByStepCode[i];
				FishData fishData = GameMgr.Instance.FishBook.FindAlmanacCardByCardListIndex(num3);
				FishBaseData fishBaseData = GameMgr.Instance.Database.FindData<FishBaseData>(fishData.fishBasecode);
				string textData = fishBaseData.GetTextData();
				int attribute2 = fishBaseData.GetAttribute(FishBaseData.eInt.Taste);
				this.m_view.FlshList[i].SetViewData(textData, fishData.grade);
				this.m_view.FlshList[i].SetTaste(attribute2);
			}
			else
			{
				Myutility.SafeActive(this.m_view.FlshList[i].gameObject, false);
			}
			i++;
		}
		// The zone label is the Text1 of the text entry named by the step's TextCode.
		StepData stepData = GameMgr.Instance.Database.FindData<StepData>(attribute);
		TextData textData2 = GameMgr.Instance.Database.FindData<TextData>(stepData.GetAttribute(StepData.eInt.TextCode));
		this.m_view.SetViewData(textData2.GetAttribute(TextData.eStr.Text1));
	}

	public void AppearQuestMark()
	{
		SYSMgr_MapIndicate mapIndicate = GameMgr.Instance.MapIndicate;
		int count = mapIndicate.GetIndicateListRef().Count;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		// Each indicator's world X and Z are projected onto the minimap. Per-type counters fill
		// each pool in list order, and types other than the four handled here are skipped.
		for (int i = 0; i < count; i++)
		{
			Vector2 sourcePosition = new Vector2(mapIndicate.GetIndicateListRef()[i].Position.x, mapIndicate.GetIndicateListRef()[i].Position.z);
			Vector2 vector = Myutility.ConvertSourcePositionToDestPosition(sourcePosition, this.m_stageInfo.Offset, this.m_stageInfo.Size, this.m_minimapPos, this.m_minimapSize);
			MapIndicate.type type = mapIndicate.GetIndicateListRef()[i].Type;
			if (type != MapIndicate.type.QUEST)
			{
				switch (type)
				{
				case MapIndicate.type.FISHPOS:
					// Fishing-point and quest markers also get a UI_QuestMark carrying the
					// indicator code; zone and clean shop markers are only moved.
					this.m_fishingPointMark[num2].transform.localPosition = new Vector3(vector.x, vector.y, 0f);
					Myutility.SafeAddComponent<UI_QuestMark>(this.m_fishingPointMark[num2]).SetData(mapIndicate.GetIndicateListRef()[i].Code);
					this.m_fishingPointMark[num2].SetActive(true);
					num2++;
					break;
				case MapIndicate.type.BIGFISHINGZONE:
					this.m_bigPointMark[num3].transform.localPosition = new Vector3(vector.x, vector.y, 0f);
					this.m_bigPointMark[num3].SetActive(true);
					num3++;
					break;
				case MapIndicate.type.CLEANSHOP:
					this.m_cleanShopMark[num4].transform.localPosition = new Vector3(vector.x, vector.y, 0f);
					this.m_cleanShopMark[num4].SetActive(true);
					num4++;
					break;
				}
			}
			else
			{
				this.m_qustMark[num].transform.localPosition = new Vector3(vector.x, vector.y, 0f);
				Myutility.SafeAddComponent<UI_QuestMark>(this.m_qustMark[num]).SetData(mapIndicate.GetIndicateListRef()[i].Code);
				this.m_qustMark[num].SetActive(true);
				num++;
			}
		}
		// Markers past each count are hidden, so an indicator gone since the last frame
		// disappears.
		int num5 = this.m_qustMark.Length;
		for (int j = num; j < num5; j++)
		{
			this.m_qustMark[j].SetActive(false);
		}
		num5 = this.m_fishingPointMark.Length;
		for (int k = num2; k < num5; k++)
		{
			this.m_fishingPointMark[k].SetActive(false);
		}
		num5 = this.m_bigPointMark.Length;
		for (int l = num3; l < num5; l++)
		{
			this.m_bigPointMark[l].SetActive(false);
		}
		num5 = this.m_cleanShopMark.Length;
		for (int m = num4; m < num5; m++)
		{
			this.m_cleanShopMark[m].SetActive(false);
		}
	}

	public void AppearTargetPosition()
	{
		// X and Z form the ground plane; a Z of -5 sets the indicator apart from the markers
		// placed at 0.
		Vector2 sourcePosition = new Vector2(this.m_target.position.x, this.m_target.position.z);
		Vector2 vector = Myutility.ConvertSourcePositionToDestPosition(sourcePosition, this.m_stageInfo.Offset, this.m_stageInfo.Size, this.m_minimapPos, this.m_minimapSize);
		this.m_targetIndicate.transform.localPosition = new Vector3(vector.x, vector.y, -5f);
		// The Z rotation is the target's Y yaw negated, so a yaw of 90 becomes -90 and the arrow
		// turns with the target.
		this.m_targetIndicate.transform.localEulerAngles = new Vector3(0f, 0f, -1f * this.m_target.eulerAngles.y);
	}

	/// <summary>
	/// Runs only while enabled, which Show and Hide toggle.
	/// </summary>
	private void Update()
	{
		this.AppearQuestMark();
		this.AppearTargetPosition();
	}

	public void Show()
	{
		if (this.m_view.gameObject.activeSelf)
		{
			return;
		}
		this.m_view.gameObject.SetActive(true);
		base.enabled = true;
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Forward, new ActiveAnimation.OnFinished(this.ShowComplete));
		this.IsActiveAble = true;
	}

	private void ShowComplete(ActiveAnimation anim)
	{
		// The guide with this code starts once the opening animation finishes.
		GameMgr.Instance.Guide.StartGuid(13100040);
	}

	public void Hide()
	{
		if (!this.m_view.gameObject.activeSelf)
		{
			return;
		}
		this.IsActiveAble = false;
		// Update stops before the reverse animation, so the markers freeze while the popup closes.
		base.enabled = false;
		ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Reverse, new ActiveAnimation.OnFinished(this.DeActive));
	}

	private void DeActive(ActiveAnimation anim)
	{
		this.m_view.gameObject.SetActive(false);
		base.Uimgr.HideComplete(base.ViewCode);
	}

	public override void UIRefresh()
	{
	}

	public override void Back()
	{
		// Back goes through the close button path.
		this.Act(this.m_view.BtnClose);
	}
}
