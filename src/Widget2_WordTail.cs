/*
 * Sets the label text and stretches the background sprite across the label's scaled width plus 20
 * units, so "Hi" measuring 30 wide gets a 50-wide background.
 */
using UnityEngine;

public class Widget2_WordTail : MonoBehaviour {
	public UISprite m_background;
	public UILabel m_labelText;

	public void SetData(string text)
	{
		m_labelText.text = text;
		Vector2 size = m_labelText.relativeSize * m_labelText.transform.localScale.x;
		size.x += 20f;
		Vector3 scale = m_background.transform.localScale;
		scale.x = size.x;
		m_background.transform.localScale = scale;
	}
}
