/*
 * One rank row as a serializable group of labels and a profile button. SetViewData writes the
 * rank, the nickname, the level after "Lv.", and the score formatted by the record type it is
 * given.
 */
using UnityEngine;

// 순위 셀의 화면.
[System.Serializable]
public class UI2_RankListCellView
{
	public UILabel _lbRank;
	public UILabel _lbName;
	public UILabel _lbLevel;
	public UILabel _lbScore;
	public GameObject _btnProfile;

	// recordType: DefineEnum.eRecordType 값.
	public void SetViewData(int rank, string nickname, int level, long score, int recordType)
	{
		_lbRank.text = rank.ToString();
		_lbName.text = nickname;
		_lbLevel.text = string.Format("Lv.{0}", level);
		_lbScore.text = Define.ConvertRecordToTextByRecordType((DefineEnum.eRecordType)recordType, score);
	}
}
