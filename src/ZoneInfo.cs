/*
 * Places this zone at a random candidate point that passes the fishing check, hiding the zone when
 * none does, and tests whether a position lies inside it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneInfo : MonoBehaviour {
    public float		arange;
    public int			grade;
    public Transform[]	base_T;

    private AutoRangeMovement		m_moveScript;
    private List<int>				m_list = new List<int>();

    public void Awake() {
    }

    public void PositionReset() {
        if (m_moveScript == null) {
            m_moveScript = this.GetComponent<AutoRangeMovement>();
        }

		this.gameObject.SetActive(true);

		bool bSetup = false;
        // set zone position
        m_list.Clear();

        // Builds a list of indexes into base_T. Each failed candidate is removed, so no candidate
        // is tried twice.
        for (int i = 0; i < base_T.Length; i++) {
            m_list.Add(i);
        }

        for (int i = 0; i < base_T.Length; i++) {
			// Random.Range with int arguments excludes the maximum, so the index always falls
			// within the shrinking list.
			int _index = UnityEngine.Random.Range(0, m_list.Count);

			Vector3 _v3 = base_T[m_list[_index]].position;
			// The x and z coordinates are mapped using the stage offset and size before the
			// fishing check.
			Vector2 _v2 = Myutility.ConvertSourcePositionToDestPosition(new Vector2(_v3.x, _v3.z), FishingSceneController.Instance.StageInfo.Offset, FishingSceneController.Instance.StageInfo.Size, new Vector2(64, 64), new Vector2(128, 128));
            if (FishingSceneController.Instance.IsFishing(_v2.x, _v2.y)) {
                m_moveScript.ReSetPosition(_v3);
                bSetup = true;
                break;
            } else {
                m_list.RemoveAt(_index);
            }
        }

		// When no candidate passes, the zone stays hidden, and IsEnteredZone then returns false.
		if (!bSetup) {
			this.gameObject.SetActive(false);
		}
    }

    public bool IsEnteredZone(Vector3 _targetPos) {
		bool bReturn = false;

		if (this.gameObject.activeSelf) {
	        float _radius = 0.2f;

	        _targetPos.y = 0;
	        Vector3 _zonePos = this.transform.position;
	        _zonePos.y = 0;

	        // Height is ignored. Example: with arange 1, a point within 1.2 horizontally counts as
	        // inside.
	        if (Vector3.Distance(_targetPos, _zonePos) < (arange + _radius)) {
	            bReturn = true;
	        }
		}
        return bReturn;
    }
}
