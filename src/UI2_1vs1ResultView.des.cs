/*
 * Fills one player's row on the result screen with the win-state text, nickname, resulting score
 * and rank-point change; rank points only apply in matching mode.
 */
using UnityEngine;


[System.Serializable]
public class Battle1vs1ResultPlayerInfo
{
	[SerializeField] UILabel m_labelWin_Lose = null;
	[SerializeField] UILabel m_labelName = null;
	[SerializeField] UILabel m_labelScore = null;
	[SerializeField] UILabel m_labelRankScore = null;

	public UILabel LabelWin_Lose 	{ get{ return m_labelWin_Lose;} 	set{ m_labelWin_Lose = value;} }
	public UILabel LabelName 		{ get{ return m_labelName;} 		set{ m_labelName = value;} }
	public UILabel LabelScore 		{ get{ return m_labelScore;} 		set{ m_labelScore = value;} }
	public UILabel LabelRankScore 	{ get{ return m_labelRankScore;} 	set{ m_labelRankScore = value;} }

	public void SetViewData(VSData vsData,DefineEnum.eVSMODEWINSTATE State)
	{
		m_labelWin_Lose.text = Define.ConvertWinStateToText(State);
		m_labelName.text = vsData.Nickname;

		int rankingpoint = 0;

		if(GameMgr.Instance.GameMode == DefineEnum.eGameMode.VSMODE_MATCHING)
		{
			rankingpoint = Define.GetWinPointByWinState(State); // 1:1
		}

		// Example: a WinPoint of 10 with a change of -30 gives -20, which is clamped to 0. The
		// "#,0" format adds group separators, so 12345 is shown as 12,345.
		int current = vsData.WinPoint + rankingpoint;

		if(current < 0)
		{
			current = 0;
		}
		m_labelScore.text = current.ToString("#,0");


		// A zero change, which every non-matching mode gives, shows a dash. A positive change gets
		// an explicit plus, and a negative one keeps its own minus sign.
		if(rankingpoint == 0)
		{
			m_labelRankScore.text = "-";
		}
		else if(rankingpoint  > 0)
		{
			m_labelRankScore.text = string.Format("+{0}",rankingpoint.ToString());
		}
		else
		{
			m_labelRankScore.text = string.Format("{0}",rankingpoint.ToString());
		}
	}
}
