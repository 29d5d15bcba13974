/*
 * Holds the lounge menu's button objects, which are assigned in the inspector, and exposes each
 * one through a get/set property. It has no behaviour of its own. UI2_LoungeMenuViewController
 * reads these properties to attach its click handler and to tell which button was clicked.
 */
using UnityEngine;

public class UI2_LoungeMenuView : MonoBehaviour {
	[SerializeField] private GameObject m_btnClose;
	public GameObject BtnClose{
		set{m_btnClose = value;} 
		get{return m_btnClose;}
	}
	
	[SerializeField] private GameObject m_btnAchievement;
	public GameObject BtnAchievement{
		set{m_btnAchievement = value;}
		get{return m_btnAchievement;}
	}
	
	[SerializeField] private GameObject m_btnFishBook;
	public GameObject BtnFishBook{
		set{m_btnFishBook = value;}
		get{return m_btnFishBook;}
	}
	
	[SerializeField] private GameObject m_btnGameSetting;
	public GameObject BtnGameSetting{
		set{m_btnGameSetting = value;}
		get{return m_btnGameSetting;}
	}
	
	[SerializeField] private GameObject m_btnProfile;
	public GameObject BtnProfile{
		set{m_btnProfile = value;}
		get{return m_btnProfile;}
	}
	
	[SerializeField] private GameObject m_btnLogOut;
	public GameObject BtnLogOut{
		set{m_btnLogOut = value;}
		get{return m_btnLogOut;}
	}
	
	[SerializeField] private GameObject m_btnExit;
	public GameObject BtnExit{
		set{m_btnExit = value;}
		get{return m_btnExit;}
	}

	/// <summary>
	/// Unlike the other fields, this one lacks the m_ prefix, and its property keeps the same
	/// underscore form. The controller sends clicks on it to Act_Connect.
	/// </summary>
	[SerializeField] private GameObject btn_Connect;
	public GameObject Btn_Connect{
		set{btn_Connect = value;}
		get{return btn_Connect;}
	}

}
