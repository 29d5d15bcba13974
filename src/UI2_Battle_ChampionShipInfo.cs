using System;
using UnityEngine;

// The championship's part of the boat and casting screens (their ChampionShipObject, shown in the championship mode): the time
// left of the match game that the player is in, its best record (the server's, told again at each new best) and the player's own.
public class UI2_Battle_ChampionShipInfo : MonoBehaviour
{
	public UILabel m_labelRemainTime;
	public UILabel m_labelBestRecord;
	public UILabel m_labelMyRecord;

	void Update()
	{
		SYSMgr_ChampionShip championship = GameMgr.Instance.Championship;
		ChampionShipMatchGame match = championship.CurrentJoinMatchGame;
		if (match == null) return;

		TimeSpan remain = match.EndTime - Define.GetCurrentTime().ToLocalTime();
		m_labelRemainTime.text = remain.Ticks > 0 ? string.Format("{0:D2}:{1:D2}", (int)remain.TotalMinutes, remain.Seconds) : "00:00";
		m_labelBestRecord.text = RecordText(match, championship.GetBestRecordInCurrentMatchGame());
		m_labelMyRecord.text = RecordText(match, championship.MyRecord);
	}

	static string RecordText(ChampionShipMatchGame match, long record)
	{
		return record == 0 ? "-" : Define.ConvertRecordToTextByRecordType(match.RecordType, record);
	}
}
