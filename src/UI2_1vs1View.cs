/*
 * Holds the widgets of the 1-vs-1 lobby: name and win-point labels for two players, stamina cost
 * labels, and panels for the lobby, random-match waiting and friend waiting. A controller switches
 * these with an integer state, and the ready button shows an ON or OFF child. SetViewDataState
 * shows one panel or the ready button and hides the others.
 */
using UnityEngine;

/// <summary>
/// Serializable so that both player slots can be filled with labels in the inspector as fields of
/// the view.
/// </summary>
[System.Serializable]
public class Battle1vs1PlayerInfo {
	[SerializeField] private UILabel m_labelID;
	[SerializeField] private UILabel m_labelVictory;
	
	public UILabel LabelID { get { return m_labelID; } set { m_labelID = value; } }
	public UILabel LabelVictory { get { return m_labelVictory; } set { m_labelVictory = value; } }
}

public class UI2_1vs1View : MonoBehaviour
{
	
	[SerializeField] private UI2_TopStateView_AddBack m_topView;
	[SerializeField] private Battle1vs1PlayerInfo m_player1;
	[SerializeField] private Battle1vs1PlayerInfo m_player2;
	[SerializeField] private GameObject m_1v1View;
	[SerializeField] private GameObject m_waitingView;
	[SerializeField] private GameObject m_waitingFriendView;
	[SerializeField] private GameObject m_btnDuelFriend;
	[SerializeField] private GameObject m_btnDuelRandom;
	[SerializeField] private GameObject m_btnReady;
	[SerializeField] private GameObject m_btnMatchCancle;
	[SerializeField] private GameObject m_btnFriendMatchCancle;
	/// <summary>
	/// SetStamina writes the same cost into entries 0 and 1, so this array needs at least two
	/// labels.
	/// </summary>
	[SerializeField] private UILabel[] m_usingStamina;

	/// <summary>
	/// The ON and OFF children of the ready button are looked up on the first use of state 3 or 4
	/// and then cached.
	/// </summary>
	private GameObject m_readyOn;
	private GameObject m_readyOff;


	public UI2_TopStateView_AddBack TopView { get { return m_topView; } set { m_topView = value; } }
	public Battle1vs1PlayerInfo Player1 { get { return m_player1; } set { m_player1 = value; } }
	public Battle1vs1PlayerInfo Player2 { get { return m_player2; } set { m_player2 = value; } }
	public GameObject M_1v1View { get { return m_1v1View; } set { m_1v1View = value; } }
	public GameObject WaitingView { get { return m_waitingView; } set { m_waitingView = value; } }
	public GameObject WaitingFriendView { get { return m_waitingFriendView; } set { m_waitingFriendView = value; } }
	public GameObject BtnDuelFriend { get { return m_btnDuelFriend; } set { m_btnDuelFriend = value; } }
	public GameObject BtnDuelRandom { get { return m_btnDuelRandom; } set { m_btnDuelRandom = value; } }
	public GameObject BtnReady { get { return m_btnReady; } set { m_btnReady = value; } }
	public GameObject BtnMatchCancle { get { return m_btnMatchCancle; } set { m_btnMatchCancle = value; } }
	public GameObject BtnFriendMatchCancle { get { return m_btnFriendMatchCancle; } set { m_btnFriendMatchCancle = value; } }
	
	public void SetViewData_1P(string nickname, int winPoint)
	{
		m_player1.LabelID.text = nickname;
		// Localized text 2009 is a format string, and the win points go into its {0} slot.
		m_player1.LabelVictory.text = string.Format(SYSMgr_Localize.GetText(2009), winPoint.ToString());
	}
	
	public void SetViewData_2P(string nickname, int winPoint)
	{
		m_player2.LabelID.text = nickname;
		m_player2.LabelVictory.text = string.Format(SYSMgr_Localize.GetText(2009), winPoint.ToString());
	}

	/// <summary>
	/// Shows the same stamina cost on both labels, for example 5 gives "5" twice.
	/// </summary>
	public void SetStamina(int stamina)
	{
		for(int i = 0; i < 2; ++i){
			m_usingStamina[i].text = stamina.ToString();
		}
	}
	
	/// <summary>
	/// 0 shows the lobby, 1 random-match waiting, 2 friend waiting, 3 the ready button with OFF
	/// showing, 4 the ready button with ON showing, and 5 hides all of them. Any other value
	/// changes nothing. These numbers match the controller's state order.
	/// </summary>
	public void SetViewDataState(int state)
	{
		if(state == 0) {
			Myutility.SafeActive(m_1v1View, true);
			Myutility.SafeActive(m_waitingView, false);
			Myutility.SafeActive(m_waitingFriendView, false);
			Myutility.SafeActive(m_btnReady, false);
		}
		else if(state == 1) {
			Myutility.SafeActive(m_1v1View, false);
			Myutility.SafeActive(m_waitingView, true);
			Myutility.SafeActive(m_waitingFriendView, false);
			Myutility.SafeActive(m_btnReady, false);
		}
		else if(state == 2) {
			Myutility.SafeActive(m_1v1View, false);
			Myutility.SafeActive(m_waitingView, false);
			Myutility.SafeActive(m_waitingFriendView, true);
			Myutility.SafeActive(m_btnReady, false);
		}
		if(state == 3) {
			Myutility.SafeActive(m_1v1View, false);
			Myutility.SafeActive(m_waitingView, false);
			Myutility.SafeActive(m_waitingFriendView, false);
			Myutility.SafeActive(m_btnReady, true);
			if(m_readyOn == null) {
				m_readyOn = Myutility.FindChildrenByPath<Transform>(m_btnReady, "ON").gameObject;
			}
			if(m_readyOff == null) {
				m_readyOff = Myutility.FindChildrenByPath<Transform>(m_btnReady, "OFF").gameObject;
			}
			// State 3 means this player has not pressed ready yet, so only the OFF child is
			// visible.
			Myutility.SafeActive(m_readyOn, false);
			Myutility.SafeActive(m_readyOff, true);
		}
		else if(state == 4) {
			Myutility.SafeActive(m_1v1View, false);
			Myutility.SafeActive(m_waitingView, false);
			Myutility.SafeActive(m_waitingFriendView, false);
			Myutility.SafeActive(m_btnReady, true);
			if(m_readyOn == null) {
				m_readyOn = Myutility.FindChildrenByPath<Transform>(m_btnReady, "ON").gameObject;
			}
			if(m_readyOff == null) {
				m_readyOff = Myutility.FindChildrenByPath<Transform>(m_btnReady, "OFF").gameObject;
			}
			// State 4 means the player is ready, so the ON child replaces OFF.
			Myutility.SafeActive(m_readyOn, true);
			Myutility.SafeActive(m_readyOff, false);
		}
		else if(state == 5) {
			Myutility.SafeActive(m_1v1View, false);
			Myutility.SafeActive(m_waitingView, false);
			Myutility.SafeActive(m_waitingFriendView, false);
			Myutility.SafeActive(m_btnReady, false);
		}
	}
	
	
}
