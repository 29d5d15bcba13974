using UnityEngine;

// A quest's object on the sea: once the player's boat comes within its range, it reports the quest's
// "reach the object" completion (CM_MOVE, the object's position code) to the missions.
public class MissionObjectScript : MonoBehaviour
{
	public float m_range = 5.0f;

	int m_subCode;
	Transform m_target;
	bool m_reached;

	public void Init(int subCode, Vector3 pos)
	{
		m_subCode = subCode;
		transform.position = pos;
		m_target = FishingSceneController.Instance.yacht.transform;
		m_reached = false;
	}

	void Update()
	{
		if (m_reached || m_target == null)
		{
			return;
		}

		Vector3 dist = m_target.position - transform.position;
		dist.y = 0.0f;
		if (dist.sqrMagnitude > m_range * m_range)
		{
			return;
		}

		m_reached = true;
		StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(Myutility.ConvertCodeToInt(Define.CM_MOVE, 0), m_subCode));
	}

	public void Release()
	{
		Destroy(gameObject);
	}
}
