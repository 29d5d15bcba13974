/*
 * Shows a button that steps the antialiasing setting once per click.
 */
using UnityEngine;

public class QualitySettingCS : MonoBehaviour {
	int antiSelect = 1;
	int current = 2;
	
	void Start() {
	}
	
	void Update() {}
	
	void OnGUI() {
		// 안티앨리어스 설정 버튼
		if (GUI.Button (new Rect (100, 400, 200, 50), string.Format("AntiAlising : x{0}", current))) {
			antiSelect = (antiSelect += 1) % 4;
			// Clearing bit 0 turns 1 into 0, so starting from 2, clicks give 4, 8, 0, 2.
			current = (1 << antiSelect) & ~(1);
			QualitySettings.antiAliasing = current;
		}
	}
}
