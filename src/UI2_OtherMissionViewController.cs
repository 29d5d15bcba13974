/*
 * Drives the mission window, which has a daily tab and a weekly tab. Init builds both tabs from
 * named child objects, gets each tab's controller from its view and initializes it, then hides the
 * window. Show opens the window with a forward animation, clears the mission alert count and
 * selects the daily tab. Hide plays the animation backward, and the window is deactivated and
 * HideComplete reported only when that animation ends. IsActiveAble is set in Show and cleared as
 * Hide starts.
 */
using UnityEngine;

public class UI2_OtherMissionViewController : MonoUI2, UI2_Move
{
    public enum eTab { DAILY, WEEKLY, END }

    GameObject _view = null;
    GameObject _btnClose = null;

    UI2_GeneralTabViewController _tabViewController = null;

    UI2_DailyMissionTabViewController _dailyMissionTabViewController = null;
    UI2_WeeklyMissionTabViewController _weeklyMissionTabViewController = null;

    public override void Init()
    {
        base.Init();

        _view = GetUI("View");
        _btnClose = GetUI("BtnClose");
        UIEventListener.Get(_btnClose).onClick = Act;

        GeneralTabView[] tabs = new GeneralTabView[2];

        tabs[0] = new GeneralTabView().Init(GetUI("TabDailyMission"));
        tabs[0].ActionFunction = OnDailyTabView;
        tabs[1] = new GeneralTabView().Init(GetUI("TabWeeklyMission"));
        tabs[1].ActionFunction = OnWeeklyTabView;

        _tabViewController = new UI2_GeneralTabViewController(tabs);

        // The tab controllers come from components on each tab's view object, so those objects
        // must carry them.
        _dailyMissionTabViewController = tabs[0].View.GetComponent<UI2_DailyMissionTabViewController>();
        _weeklyMissionTabViewController = tabs[1].View.GetComponent<UI2_WeeklyMissionTabViewController>();

        _dailyMissionTabViewController.Init();
        _weeklyMissionTabViewController.Init();

        _view.SetActive(false);
    }

    public override bool ViewActiveSelf { get { return _view.activeSelf; } }
    public override void Back() { Hide(); }
    public override void UIRefresh()
    {
        // Calls Act_Tab with no index, whereas SetData passes index 0 to start on the daily tab.
        _tabViewController.Act_Tab();
    }

    void SetData()
    {
        _tabViewController.Act_Tab(0);
    }

    
	void Act(GameObject g)
	{
		if(g == _btnClose)
		{
			Close();
		}
	}
	
	void Close()
	{
        // Closing goes through the UI manager, while Back calls Hide directly.
        Uimgr.HideUI(ViewCode);
	}

    void OnDailyTabView(int current)
    {
        _dailyMissionTabViewController.Show();
    }

    void OnWeeklyTabView(int current)
    {
        _weeklyMissionTabViewController.Show();
    }

    public void Show()
    {
        // A Show call on an open window does nothing, so the alert reset and data load run once
        // per opening.
        if (_view.gameObject.activeSelf) return;

        _view.gameObject.SetActive(true);
        ActiveAnimation.Play(_view.animation, AnimationOrTween.Direction.Forward);
        NewAlertHandler.ResetAlertCount(NewAlertHandler.eAlert.OTHER_MISSION);
        SetData();
        IsActiveAble = true;
    }

    public void Hide()
    {
        if (!_view.gameObject.activeSelf) return;

        IsActiveAble = false;
        ActiveAnimation.Play(_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }
	
	void DeActive(ActiveAnimation anim)
	{
        Uimgr.HideComplete(ViewCode);
        _view.gameObject.SetActive(false);
	}

}
