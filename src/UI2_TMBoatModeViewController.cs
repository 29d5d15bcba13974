/*
 * Draws the sailing screen's top bar, minimap and buff buttons from the shared treasure-mode game
 * data, and turns button taps into events for other code to handle. Set attaches the yacht and
 * subscribes the update methods to the data's observed values. Release unsubscribes them and
 * forgets the data. The buttons answer only while IsActiveAble is set: Show sets it once the view
 * is shown, and Hide clears it before the reverse animation. Each buff has a button in a left row
 * and one in a right row, and a button's position in its row is its buff index.
 */
using UnityEngine;
using System;

// The treasure mode's sailing screen: the boat steers by the gear, the buffs (speed up, salvage up, hide)
// are used from their buttons while they are not cooling down, and the player goes salvaging or back.
public class UI2_TMBoatModeViewController : MonoUI2, UI2_Move
{
	/// <summary>
	/// These indices match positions in the two button rows, the buff slider and label arrays,
	/// GetBuffCount and the top bar's SetBuffTime.
	/// </summary>
	private const int BUFF_SPEEDUP = 0;
	private const int BUFF_SALVAGEUP = 1;
	private const int BUFF_HIDE = 2;

	[SerializeField]
	private UI2_TMBoatModeView m_view;

	private UI2_TMTopBattleViewController m_tmTopViewController;
	private GDTreasureMode m_gameData;

	public event Action evt_ActSalvageMode;
	public event Action evt_ActReturn;
	public event Action evt_ActBuffSpeedUp;
	public event Action evt_ActBuffSalvageUp;
	public event Action evt_ActBuffHide;

	public override void Init()
	{
		ViewCode = UI2_ViewCode.TM_BoatMode;
		m_view.Init();
		m_view.gear.Init();
		m_view.minimap.Init();
		// Set subscribes this top bar controller's SetTime and SetKrakenLookState directly to the
		// game data.
		m_tmTopViewController = new UI2_TMTopBattleViewController(m_view.topView);

		UIEventListener.Get(m_view.btnReturn).onClick = Act;
		UIEventListener.Get(m_view.btnChangeSalvageModeLeft).onClick = Act;
		UIEventListener.Get(m_view.btnChangeSalvageModeRight).onClick = Act;
		// Both buff rows share Act, which finds the buff index from the button's position.
		foreach (GameObject btn in m_view.btnBuffButtonsLeft)
			UIEventListener.Get(btn).onClick = Act;
		foreach (GameObject btn in m_view.btnBuffButtonsRight)
			UIEventListener.Get(btn).onClick = Act;

		// The view starts hidden, so the first Show gets past its activeSelf check and plays the
		// forward animation.
		m_view.gameObject.SetActive(false);
	}

	public override bool ViewActiveSelf
	{
		get { return m_view.gameObject.activeSelf; }
	}

	public void Set(YachtControlScript yacht, StageInfo stageInfo)
	{
		m_view.minimap.Set(yacht.transform, stageInfo);
		// The gear becomes the yacht's joypad, so steering input comes from this screen.
		yacht._joypad = m_view.gear;

		// Each += adds one more subscription, so each Set must be matched by a Release before the
		// next Set.
		m_gameData = GameMgr.Instance.GameDataTreasureMode;
		// Both HP values feed one handler that rereads both, so a change to either redraws the
		// bar.
		m_gameData.currBoatHP.EvtNotify += UpdateBoatHP;
		m_gameData.maxBoatHP.EvtNotify += UpdateBoatHP;
		m_gameData.currKrakenDist.EvtNotify += UpdateKrakenDist;
		m_gameData.gameTime.EvtNotify += m_tmTopViewController.SetTime;
		m_gameData.krakenLookState.EvtNotify += m_tmTopViewController.SetKrakenLookState;
		// All six buff values feed UpdateBuff, which redraws every buff and not only the one that
		// changed.
		m_gameData.buffSpeedUpTime.EvtNotify += UpdateBuff;
		m_gameData.buffSalvageUpTime.EvtNotify += UpdateBuff;
		m_gameData.buffHideTime.EvtNotify += UpdateBuff;
		m_gameData.buffSpeedUpDelay.EvtNotify += UpdateBuff;
		m_gameData.buffSalvageUpDelay.EvtNotify += UpdateBuff;
		m_gameData.buffHideDelay.EvtNotify += UpdateBuff;
	}

	public void Release()
	{
		m_view.minimap.Release();
		// With no Set before, there is nothing to unsubscribe, but the minimap is released either
		// way.
		if (m_gameData == null)
			return;

		m_gameData.currBoatHP.EvtNotify -= UpdateBoatHP;
		m_gameData.maxBoatHP.EvtNotify -= UpdateBoatHP;
		m_gameData.currKrakenDist.EvtNotify -= UpdateKrakenDist;
		m_gameData.gameTime.EvtNotify -= m_tmTopViewController.SetTime;
		m_gameData.krakenLookState.EvtNotify -= m_tmTopViewController.SetKrakenLookState;
		m_gameData.buffSpeedUpTime.EvtNotify -= UpdateBuff;
		m_gameData.buffSalvageUpTime.EvtNotify -= UpdateBuff;
		m_gameData.buffHideTime.EvtNotify -= UpdateBuff;
		m_gameData.buffSpeedUpDelay.EvtNotify -= UpdateBuff;
		m_gameData.buffSalvageUpDelay.EvtNotify -= UpdateBuff;
		m_gameData.buffHideDelay.EvtNotify -= UpdateBuff;
		// With the data cleared, Show and UIRefresh skip their redraws.
		m_gameData = null;
	}

	private void Act(GameObject g)
	{
		// Taps are ignored while the screen is hidden or running its hide animation.
		if (IsActiveAble == false) { return; }

		if (g == m_view.btnReturn)
			Raise(evt_ActReturn);
		else if (g == m_view.btnChangeSalvageModeLeft || g == m_view.btnChangeSalvageModeRight)
			Raise(evt_ActSalvageMode);
		else
		{
			// Any other button is a buff button: its index is looked up in the left row, then the
			// right. A button in neither row gives -1 and nothing is raised.
			int index = Array.IndexOf(m_view.btnBuffButtonsLeft, g);
			if (index < 0)
				index = Array.IndexOf(m_view.btnBuffButtonsRight, g);
			// For example, the third button of either row gives index 2 (BUFF_HIDE), and
			// evt_ActBuffHide is raised only if IsBuffUsable(2) is true.
			if (index < 0 || !IsBuffUsable(index))
				return;

			if (index == BUFF_SPEEDUP)
				Raise(evt_ActBuffSpeedUp);
			else if (index == BUFF_SALVAGEUP)
				Raise(evt_ActBuffSalvageUp);
			else if (index == BUFF_HIDE)
				Raise(evt_ActBuffHide);
		}
	}

	/// <summary>
	/// An event with no subscribers is null, so it is checked before being invoked.
	/// </summary>
	private static void Raise(Action evt)
	{
		if (evt != null)
			evt();
	}

	// A buff is used while one is kept, it is not on, and it is not cooling down (its delay is -1 then).
	private bool IsBuffUsable(int index)
	{
		if (m_gameData == null || m_gameData.GetBuffCount(index) <= 0)
			return false;
		// For example, time 0 with delay -1 is usable. Time 5 (the buff is on) or delay 30 (it is
		// cooling down) is not.
		return GetBuffTime(index).Data <= 0 && GetBuffDelay(index).Data < 0;
	}

	/// <summary>
	/// Any index other than 0 or 1 falls through to the hide buff's value, and the same holds for
	/// the three getters below.
	/// </summary>
	private ValueObserberEvent<int> GetBuffTime(int index)
	{
		if (index == BUFF_SPEEDUP) return m_gameData.buffSpeedUpTime;
		if (index == BUFF_SALVAGEUP) return m_gameData.buffSalvageUpTime;
		return m_gameData.buffHideTime;
	}

	private ValueObserberEvent<int> GetBuffDelay(int index)
	{
		if (index == BUFF_SPEEDUP) return m_gameData.buffSpeedUpDelay;
		if (index == BUFF_SALVAGEUP) return m_gameData.buffSalvageUpDelay;
		return m_gameData.buffHideDelay;
	}

	private ValueObserberEvent<int> GetBuffMaxTime(int index)
	{
		if (index == BUFF_SPEEDUP) return m_gameData.maxbuffSpeedUp;
		if (index == BUFF_SALVAGEUP) return m_gameData.maxbuffSalvageUp;
		return m_gameData.maxbuffHide;
	}

	private ValueObserberEvent<int> GetBuffMaxDelay(int index)
	{
		if (index == BUFF_SPEEDUP) return m_gameData.maxbuffSpeedUpDelay;
		if (index == BUFF_SALVAGEUP) return m_gameData.maxbuffSalvageUpDelay;
		return m_gameData.maxbuffHideDelay;
	}

	private void UpdateBoatHP(int value)
	{
		// The notified value is ignored, and both values are read from the data, because this one
		// handler serves two observed values.
		m_tmTopViewController.SetBoatHP(m_gameData.currBoatHP.Data, m_gameData.maxBoatHP.Data);
	}

	private void UpdateKrakenDist(int value)
	{
		// maxKrakenDist has no subscription, so a change to it shows only on the next
		// current-distance notification or on Show.
		m_tmTopViewController.SetKrakenDist(m_gameData.currKrakenDist.Data, m_gameData.maxKrakenDist.Data);
	}

	// Each buff's button shows what is kept and how far its cool-down has come.
	private void UpdateBuff(int value)
	{
		for (int i = 0; i < TMConst.MAX_TYPE_BUFF; i++)
		{
			m_tmTopViewController.SetBuffTime(i, GetBuffTime(i).Data, GetBuffMaxTime(i).Data);

			int delay = GetBuffDelay(i).Data;
			int maxDelay = GetBuffMaxDelay(i).Data;
			// A negative delay (not cooling down) or a maximum of 0 or less gives an empty fill.
			// Otherwise, for example, delay 15 of a maximum of 60 fills 0.25.
			float rate = (delay < 0 || maxDelay <= 0) ? 0f : (float)delay / maxDelay;
			string count = m_gameData.GetBuffCount(i).ToString();
			// The same fill and count go to the left, right and central arrays. SetBuffView skips
			// an index past an array's end, so a shorter array is allowed.
			SetBuffView(m_view.m_sliderBuffRatesLeft, m_view.m_KeepCountLeft, i, rate, count);
			SetBuffView(m_view.m_sliderBuffRatesRight, m_view.m_KeepCountRight, i, rate, count);
			SetBuffView(m_view.m_sliderBuffRates, m_view.m_KeepCount, i, rate, count);
		}
		Myutility.SafeActive(m_view.m_SpeedLeft, m_gameData.isBuffSpeedUpTime);
		Myutility.SafeActive(m_view.m_SpeedRight, m_gameData.isBuffSpeedUpTime);
	}

	private static void SetBuffView(UISprite[] rates, UILabel[] counts, int index, float rate, string count)
	{
		if (index < rates.Length)
			rates[index].fillAmount = rate;
		if (index < counts.Length)
			counts[index].text = count;
	}

	public void Show()
	{
		if (m_view.gameObject.activeSelf) { return; }
		m_view.gameObject.SetActive(true);
		// The data is redrawn now because its values may not have notified since Set; the 0
		// arguments are ignored.
		if (m_gameData != null)
		{
			UpdateBoatHP(0);
			UpdateKrakenDist(0);
			UpdateBuff(0);
		}
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward);
		// Input is enabled only once the view is active and its forward animation has started.
		IsActiveAble = true;
	}

	public void Hide()
	{
		if (!m_view.gameObject.activeSelf) { return; }
		// Input is turned off first, so taps during the reverse animation are ignored. The view
		// deactivates and reports completion only when the animation ends.
		IsActiveAble = false;
		ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		m_view.gameObject.SetActive(false);
		Uimgr.HideComplete(ViewCode);
	}

	public override void UIRefresh()
	{
		if (m_gameData != null)
			UpdateBuff(0);
	}

	public override void Back()
	{
		// Back raises the same event as the return button, but without Act's IsActiveAble check.
		Raise(evt_ActReturn);
	}
}
