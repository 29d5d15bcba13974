/*
 * Shows the new level number and restarts the level-up effect.
 */
using UnityEngine;

public class UI2_LevelUPEffectView : MonoBehaviour {

	[SerializeField] private UILabel m_labelLevel;

	[SerializeField] private Animation m_animation;

	[SerializeField] private GameObject m_effectList;

	public void SetViewData(int level) {
		m_labelLevel.text = level.ToString();
		// Rewinds the clip so that it replays from its start.
		m_animation["LEVELUP"].time = 0;
		m_effectList.SetActive(true);
	}
}
