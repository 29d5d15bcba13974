using UnityEngine;

// The single mode (the lounge's fishing button): the fishing stages (SYSMgr_Stage) a cell each with its name and icon;
// a stage tapped starts the single game there in the fishing scene.
public class UI2_SingleModeViewController : MonoUI2, UI2_Move
{
	[SerializeField]
	private UI2_SingleModeView m_view;
	private UI2_TopBackAddViewController m_topViewController;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.SingleMode;
		m_topViewController = new UI2_TopBackAddViewController(m_view.TopView, ViewCode);
		Myutility.SafeActive(m_view.gameObject, false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	public void Show()
	{
		m_view.gameObject.SetActive(true);
		m_view.DragPanel.Init2(GameMgr.Instance.Stage.GetCountFishingStage(), SetStageCell, Act_StageCell);
		Uimgr.PushUIStack(ViewCode);
		IsActiveAble = true;
	}

	public void Hide()
	{
		IsActiveAble = false;
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	private void SetStageCell(GameObject item, int index)
	{
		UI2_StageImageCellViewController cell = item.GetComponent<UI2_StageImageCellViewController>();
		MapData data = GameMgr.Instance.Database.FindData<MapData>(GameMgr.Instance.Stage.GetFishingStageCode(index));
		cell.View.SetStageView(data.GetTextData(), data.GetAttribute(MapData.eInt.IconCode));
		cell.CellIndex = index;
		UIEventListener.Get(item).onClick = g => Act_StageCell(cell.CellIndex, 0);
	}

	private void Act_StageCell(int cellIndex, int code)
	{
		if (!IsActiveAble) return;

		GameMgr.Instance.GameMode = DefineEnum.eGameMode.SINGLE;
		GameMgr.Instance.state = DefineEnum.eUserState.FISHING;   // as the VS and raid set it when they leave for the fishing scene
		GameMgr.Instance.StageCode = GameMgr.Instance.Stage.GetFishingStageCode(cellIndex);
		Uimgr.HideUI(ViewCode, false);
		MainLoungeSceneController.Instance.MoveScene();
	}

	public override void UIRefresh()
	{
	}

	public override void Back()
	{
		m_topViewController.Act_Back(null);
	}
}
