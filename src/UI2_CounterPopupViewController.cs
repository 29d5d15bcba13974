/*
 * A popup with a body text, two buttons and a counter bounded by a minimum and maximum. SetPopup
 * wires the buttons, fills the texts, sets up the counter and shows the popup. The main button
 * passes the counter's current count to its callback, and the sub button and Back call the other
 * callback. Either choice hides the popup, and after the reverse animation it deactivates and
 * frees its z index with the popup manager.
 */
using UnityEngine;
using System.Collections;

public class UI2_CounterPopupViewController : MonoUI, IF_UIZIndex {
	[SerializeField] protected UILabel m_mainBodyLabel;
	[SerializeField] protected UI2_ButtonCounter m_counter;
	[SerializeField] protected GameObject m_mainBtn;
	[SerializeField] protected GameObject m_subBtn;
	[SerializeField] protected UILabel m_labelmainBtn;
	[SerializeField] protected UILabel m_labelsubBtn;

	protected System.Action<int> m_mainCallback;
	protected System.Action m_subCallback;

	private int m_zIndex;
	private bool _isActive;
	/// <summary>
	/// Setting the z index also moves the popup back 20 units per level; for example, 3 gives a z
	/// of -60.
	/// </summary>
	int IF_UIZIndex.ZIndex { get { return m_zIndex; } set {
			m_zIndex = value;
			transform.localPosition = new Vector3(0, 0, m_zIndex * -20);
		} }

	public void SetPopup(int zIndex, string mainBodyText, string okText, string cancleText,
		System.Action<int> mainCallback, System.Action subCallback, int current, int min, int max)
	{
		Init();
		m_zIndex = zIndex;
		m_mainBodyLabel.text = mainBodyText;
		m_labelmainBtn.text = okText;
		m_labelsubBtn.text = cancleText;
		m_mainCallback = mainCallback;
		m_subCallback = subCallback;
		// The start value is clamped into range; for example, current 12 with min 1 and max 10
		// starts at 10.
		m_counter.Setup(Mathf.Clamp(current, min, max), min, max, null);
		Show();
	}

	public void Show()
	{
		_isActive = true;
		gameObject.SetActive(true);
		ActiveAnimation.Play(gameObject.animation, AnimationOrTween.Direction.Forward);
	}

	public void Hide()
	{
		_isActive = false;
		ActiveAnimation.Play(gameObject.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		gameObject.SetActive(false);
		UI_PopupMgr.DestroyedPopup(m_zIndex);
	}

	protected virtual void Act(GameObject g)
	{
		// Only the first click acts; later clicks before the popup is shown again are dropped.
		if (!_isActive) return;
		_isActive = false;
		m_counter.Stop();
		Hide();
		if (g == m_mainBtn) { if (m_mainCallback != null) m_mainCallback(m_counter._count); }
		else if (g == m_subBtn) { if (m_subCallback != null) m_subCallback(); }
	}

	public void Init()
	{
		UIEventListener.Get(m_mainBtn).onClick = Act;
		UIEventListener.Get(m_subBtn).onClick = Act;
	}

	public override void Back()
	{
		Act(m_subBtn);
	}
}
