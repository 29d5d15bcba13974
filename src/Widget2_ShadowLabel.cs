/*
 * Writes the same text to a label and to its shadow label.
 */
using UnityEngine;

public class Widget2_ShadowLabel : MonoBehaviour {
	public UILabel m_label;
	public UILabel m_shadow;

	public void SetText(string text)
	{
		m_label.text = text;
		m_shadow.text = text;
	}
}
