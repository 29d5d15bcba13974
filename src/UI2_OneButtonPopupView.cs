/*
 * A popup with one body text and one button. SetPopup binds the button to Act, fills the label,
 * stores either a plain callback or a coroutine, and plays the forward animation. A tap, or Back,
 * hides the popup and then runs the callback, or starts the coroutine on GameMgr's instance. When
 * the reverse animation ends, DeActive turns the object off and tells UI_PopupMgr that this
 * z-index is gone.
 */
using UnityEngine;
using System.Collections;

public class UI2_OneButtonPopupView : MonoUI, IF_UIZIndex {
	[SerializeField] protected UILabel m_mainBodyLabel;
	[SerializeField] protected GameObject m_mainBtn;
	[SerializeField] protected GameObject m_tutoFinger;

	protected System.Action m_mainCallback;
	protected System.Collections.IEnumerator m_ieMainCallback;

	private int m_zIndex;
	private bool _isActive;
	/// <summary>
	/// Each z step moves the popup 20 local units toward negative z, so z-index 3 sits at z = -60.
	/// SetPopup writes the field directly rather than going through this setter.
	/// </summary>
	int IF_UIZIndex.ZIndex { get { return m_zIndex; } set {
			m_zIndex = value;
			transform.localPosition = new Vector3(0, 0, m_zIndex * -20);
		} }

	public void SetPopup(int zIndex, string mainBodyText)
	{
		SetPopup(zIndex, mainBodyText, (System.Action)null, false);
	}

	public void SetPopup(int zIndex, string mainBodyText, System.Action mainCallback, bool isTutoFinger)
	{
		Init();
		m_zIndex = zIndex;
		m_mainBodyLabel.text = mainBodyText;
		m_tutoFinger.SetActive(isTutoFinger);
		m_mainCallback = mainCallback;
		m_ieMainCallback = null;
		Show();
	}

	public void SetPopup(int zIndex, string mainBodyText, System.Collections.IEnumerator mainCallback)
	{
		// The Action overload has already cleared both callbacks. Setting the enumerator
		// afterwards leaves m_mainCallback null, which is why Act falls through to the coroutine.
		SetPopup(zIndex, mainBodyText, (System.Action)null, false);
		m_ieMainCallback = mainCallback;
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
		// A second tap, or Back during the hide animation, returns here, so the callback runs at
		// most once per Show.
		if (!_isActive) return;
		_isActive = false;
		Hide();
		if (m_mainCallback != null) m_mainCallback();
		else if (m_ieMainCallback != null) GameMgr.Instance.StartCoroutine(m_ieMainCallback);
	}

	public void Init()
	{
		UIEventListener.Get(m_mainBtn).onClick = Act;
	}

	public override void Back()
	{
		Act(m_mainBtn);
	}
}
