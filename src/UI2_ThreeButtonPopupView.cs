/*
 * A popup with a main text, a sub text placed just under it, and three buttons that each have a
 * callback. SetPopup wires the buttons, fills the texts and callbacks, and shows the popup. The
 * first tap, or Back, hides it and runs the chosen callback. When the reverse animation ends, the
 * popup deactivates and tells UI_PopupMgr that its z index has been freed.
 */
using UnityEngine;
using System.Collections;

public class UI2_ThreeButtonPopupView : MonoUI, IF_UIZIndex {
	[SerializeField] protected UILabel m_mainBodyLabel;
	[SerializeField] protected UILabel m_subBodyLabel;
	[SerializeField] protected GameObject m_mainBtn;
	[SerializeField] protected GameObject m_centerBtn;
	[SerializeField] protected GameObject m_subBtn;
	[SerializeField] protected UILabel m_labelmainBtn;
	[SerializeField] protected UILabel m_labelcenterBtn;
	[SerializeField] protected UILabel m_labelsubBtn;

	protected System.Action m_mainCallback;
	protected System.Action m_centerCallback;
	protected System.Action m_subCallback;

	private int m_zIndex;
	private bool _isActive;
	/// <summary>
	/// Each z step moves the popup 20 units toward the camera, so z index 3 gives local z -60.
	/// SetPopup stores its zIndex in the field directly, without moving the popup.
	/// </summary>
	int IF_UIZIndex.ZIndex { get { return m_zIndex; } set {
			m_zIndex = value;
			transform.localPosition = new Vector3(0, 0, m_zIndex * -20);
		} }

	public void SetPopup(int zIndex, string mainBodyText, string subText, string okText, string centerText, string cancleText,
		System.Action mainCallback, System.Action centerCallback, System.Action subCallback)
	{
		Init();
		m_zIndex = zIndex;
		m_mainBodyLabel.text = mainBodyText;
		Transform tr = m_mainBodyLabel.gameObject.transform;
		// The sub text sits below the main text by the main label's scaled height plus 10. For
		// example, scale y 20 with relative height 3 places it 70 units lower.
		m_subBodyLabel.transform.localPosition = tr.localPosition - (new Vector3(0.0f, 1.0f, 0.0f)) * (tr.localScale.y * m_mainBodyLabel.relativeSize.y + 10);
		m_subBodyLabel.text = subText;
		m_labelmainBtn.text = okText;
		m_labelcenterBtn.text = centerText;
		m_labelsubBtn.text = cancleText;

		m_mainCallback = mainCallback;
		m_centerCallback = centerCallback;
		m_subCallback = subCallback;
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
		// _isActive is cleared at once, so only the first tap counts and later taps during the
		// hide animation do nothing.
		if (!_isActive) return;
		_isActive = false;
		Hide();
		// The callback runs after hiding has started. A button other than the three runs no
		// callback.
		System.Action callback = (g == m_mainBtn) ? m_mainCallback : (g == m_centerBtn) ? m_centerCallback : (g == m_subBtn) ? m_subCallback : null;
		if (callback != null) callback();
	}

	public void Init()
	{
		// The handlers are assigned, not added, so the Init call in every SetPopup does not stack
		// them.
		UIEventListener.Get(m_mainBtn).onClick = Act;
		UIEventListener.Get(m_centerBtn).onClick = Act;
		UIEventListener.Get(m_subBtn).onClick = Act;
	}

	public override void Back()
	{
		// Back acts as a tap on the sub (cancel) button.
		Act(m_subBtn);
	}
}
