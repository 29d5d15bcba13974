/*
 * Activates exactly one of three inspector-assigned objects for a match result: Draw and WIN each
 * pick their own object, and any other state shows the lose object.
 */
using UnityEngine;

public class UI2_1vs1ResultEffectView: MonoBehaviour
{
	[SerializeField] GameObject m_win = null;
	[SerializeField] GameObject m_lose = null;
	[SerializeField] GameObject m_draw = null;

	public GameObject Win { get{ return m_win;} set{ m_win = value;} }
	public GameObject Lose { get{ return m_lose;} set{ m_lose = value;} }
	public GameObject Draw { get{ return m_draw;} set{ m_draw = value;} }


	public void SetViewData(DefineEnum.eVSMODEWINSTATE state)
	{
		if(state == DefineEnum.eVSMODEWINSTATE.Draw)
		{
			m_win.SetActive(false);
			m_lose.SetActive(false);
			m_draw.SetActive(true);
		}
		else if(state == DefineEnum.eVSMODEWINSTATE.WIN)
		{
			m_win.SetActive(true);
			m_lose.SetActive(false);
			m_draw.SetActive(false);
		}
		else
		{
			m_win.SetActive(false);
			m_lose.SetActive(true);
			m_draw.SetActive(false);
		}
	}
}
