using UnityEngine;

// The catch event's mission (the lounge's, the boat's and the casting screen's catch event button): the running catch event's
// title and end, and its fish (six at most), each with the count caught of the count asked and a mark once done.
public class UI2_EventMissionViewController : MonoUI2, UI2_Move
{
	const int TEXT_END = 1040;	// "{0} 종료"

	[SerializeField] GameObject m_view;
	[SerializeField] GameObject m_btnClose;
	[SerializeField] UILabel m_labelTitle;
	[SerializeField] UILabel m_labelEndTime;
	[SerializeField] GameObject[] m_fishList;	// each: labelName, labelCount, complete

	public override void Init()
	{
		ViewCode = UI2_ViewCode.EventMission;
		UIEventListener.Get(m_btnClose).onClick = Act_Close;
		Myutility.SafeActive(m_view, false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.activeSelf; }
	}

	void SetData()
	{
		SYSMgr_GameEvent gameEvent = GameMgr.Instance.GameEvent;
		DefineEnum.eEventCode code = gameEvent.CheckCB() ? DefineEnum.eEventCode.CATEGORYBONUS_CATCH : DefineEnum.eEventCode.CATEGORYBONUS_OK;
		m_labelTitle.text = gameEvent.GetGameEvent((int)code)._title;
		m_labelEndTime.text = string.Format(SYSMgr_Localize.GetText(TEXT_END), gameEvent.GetEndTimeCatchEvent().ToLocalTime().ToString("yyyy.MM.dd HH:mm"));

		EventAction[] fishList = gameEvent.GetFishListInCatchEvent() ?? new EventAction[0];
		for (int i = 0; i < m_fishList.Length; i++)
		{
			m_fishList[i].SetActive(i < fishList.Length);
			if (i >= fishList.Length)
				continue;

			int count = gameEvent.GetCurrentProgressCountInCatchEventByIndex(i);
			Myutility.FindChildrenByPath<UILabel>(m_fishList[i], "labelName").text = GameMgr.Instance.Database.FindData<FishBaseData>(fishList[i]._subCode).GetTextData();
			Myutility.FindChildrenByPath<UILabel>(m_fishList[i], "labelCount").text = string.Format("{0}/{1}", count, fishList[i]._count);
			Myutility.FindChildrenByPath(m_fishList[i], "complete").SetActive(count >= fishList[i]._count);
		}
	}

	void Act_Close(GameObject g)
	{
		if (!IsActiveAble)
			return;

		Uimgr.HideUI(ViewCode, false);
	}

	public void Show()
	{
		if (m_view.activeSelf)
			return;

		SetData();
		m_view.SetActive(true);
		IsActiveAble = true;
		GameMgr.Instance.IsCatchEventIconEffect = false;	// the boat's new-catch mark: seen
	}

	public void Hide()
	{
		if (!m_view.activeSelf)
			return;

		IsActiveAble = false;
		m_view.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void UIRefresh()
	{
		SetData();
	}

	public override void Back()
	{
		Act_Close(m_btnClose);
	}
}
