/*
 * Shows a text-only popup that closes itself after m_showTime seconds. When its close animation
 * ends, it returns its z index to UI_PopupMgr.
 */
using UnityEngine;
using System.Collections;

public class UI2_NoButtonPopupView : MonoUI, IF_UIZIndex {
	[SerializeField] protected UILabel m_mainBodyLabel;
	[SerializeField] protected float m_showTime = 2.0f;

	private int m_zIndex;
	private bool _isActive;
	int IF_UIZIndex.ZIndex { get { return m_zIndex; } set {
			m_zIndex = value;
			// Each z step moves the popup 20 units on z, so index 3 gives -60. SetPopup stores the
			// index without going through this setter.
			transform.localPosition = new Vector3(0, 0, m_zIndex * -20);
		} }

	public void SetPopup(int zIndex, string mainBodyText)
	{
		m_zIndex = zIndex;
		m_mainBodyLabel.text = mainBodyText;
		Show();
	}

	public void Show()
	{
		_isActive = true;
		gameObject.SetActive(true);
		ActiveAnimation.Play(gameObject.animation, AnimationOrTween.Direction.Forward);
		// Stopping the earlier countdown means a popup shown again stays up for the full time.
		StopAllCoroutines();
		StartCoroutine(AutoClose());
	}

	private IEnumerator AutoClose()
	{
		yield return new WaitForSeconds(m_showTime);
		Hide();
	}

	public void Hide()
	{
		if (!_isActive) return;
		_isActive = false;
		ActiveAnimation.Play(gameObject.animation, AnimationOrTween.Direction.Reverse, DeActive);
	}

	private void DeActive(ActiveAnimation anim)
	{
		gameObject.SetActive(false);
		UI_PopupMgr.DestroyedPopup(m_zIndex);
	}

	public override void Back()
	{
		Hide();
	}
}
