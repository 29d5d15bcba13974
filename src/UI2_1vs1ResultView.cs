/*
 * Holds the result screen's OK button and player panels, and fills the first two panels with a
 * win/lose or draw state.
 */
using UnityEngine;

public class UI2_1vs1ResultView : MonoBehaviour
{
	[SerializeField] private GameObject m_btnOK;
	[SerializeField] private Battle1vs1ResultPlayerInfo[] player;

	public GameObject BtnOK { get { return m_btnOK; } set { m_btnOK = value; } }
	public Battle1vs1ResultPlayerInfo[] Player { get { return player; } set { player = value; } }
	
	/// <summary>
	/// Unless isDraw is set, player1 is shown as the winner and player2 as the loser; the array
	/// must have at least two entries.
	/// </summary>
	public void SetViewData(bool isDraw, VSData player1, VSData player2) {
		if(isDraw) {
			player[0].SetViewData(player1, DefineEnum.eVSMODEWINSTATE.Draw);
			player[1].SetViewData(player2, DefineEnum.eVSMODEWINSTATE.Draw);
		}
		else {
			player[0].SetViewData(player1, DefineEnum.eVSMODEWINSTATE.WIN);
			player[1].SetViewData(player2, DefineEnum.eVSMODEWINSTATE.LOSE);
		}

	}
}
