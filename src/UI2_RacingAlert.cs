using UnityEngine;

// The racing info of the boat screen: the lap the player is on and the race's time, from the RacingController.
public class UI2_RacingAlert : MonoBehaviour
{
	[SerializeField] private UILabel m_labelLab;
	[SerializeField] private UILabel m_labelTime;

	private RacingController m_racingController;

	public RacingController RacingController
	{
		get { return m_racingController; }
		set { m_racingController = value; }
	}

	void Update()
	{
		if (m_racingController == null || m_racingController.RaceData == null)
			return;

		RaceData raceData = m_racingController.RaceData;
		m_labelLab.text = string.Format("{0}/{1}", Mathf.Min(raceData.m_currentLab + 1, raceData.m_totalLab), raceData.m_totalLab);
		m_labelTime.text = Define.ConvertRecordToTextByRecordType(DefineEnum.eRecordType.TIME, m_racingController.RacingTime);
	}
}
