/*
 * Holds the battle menu's eight buttons, assigned through serialized fields and exposed as get/set
 * properties. UI2_BattleMenuViewController registers one click handler on all of them. It compares
 * the clicked object with these properties to pick a branch, so swapping a button object here
 * changes what a click does.
 */
using UnityEngine;

public class UI2_BattleMenuView : MonoBehaviour
{
	[SerializeField]
	private GameObject m_btnShop;
	[SerializeField]
	private GameObject m_btnBag;
	[SerializeField]
	private GameObject m_btnAlmanac;
	[SerializeField]
	private GameObject m_btnOption;
	[SerializeField]
	private GameObject m_btnMailBox;
	[SerializeField]
	private GameObject m_btnQuest;
	/// <summary>
	/// Closing only hides the menu and opens no other view.
	/// </summary>
	[SerializeField]
	private GameObject m_btnClose;
	/// <summary>
	/// Leads to a confirmation popup before leaving the map.
	/// </summary>
	[SerializeField]
	private GameObject m_btnMapOut;

	public GameObject BtnShop
	{
		get
		{
			return this.m_btnShop;
		}
		set
		{
			this.m_btnShop = value;
		}
	}

	public GameObject BtnBag
	{
		get
		{
			return this.m_btnBag;
		}
		set
		{
			this.m_btnBag = value;
		}
	}

	public GameObject BtnAlmanac
	{
		get
		{
			return this.m_btnAlmanac;
		}
		set
		{
			this.m_btnAlmanac = value;
		}
	}

	public GameObject BtnOption
	{
		get
		{
			return this.m_btnOption;
		}
		set
		{
			this.m_btnOption = value;
		}
	}

	public GameObject BtnMailBox
	{
		get
		{
			return this.m_btnMailBox;
		}
		set
		{
			this.m_btnMailBox = value;
		}
	}

	public GameObject BtnQuest
	{
		get
		{
			return this.m_btnQuest;
		}
		set
		{
			this.m_btnQuest = value;
		}
	}

	public GameObject BtnClose
	{
		get
		{
			return this.m_btnClose;
		}
		set
		{
			this.m_btnClose = value;
		}
	}

	public GameObject BtnMapOut
	{
		get
		{
			return this.m_btnMapOut;
		}
		set
		{
			this.m_btnMapOut = value;
		}
	}
}
