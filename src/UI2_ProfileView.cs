/*
 * Holds the profile popup's buttons, parts slots and two profile panels, and exposes them through
 * properties for the controller. m_profileType[0] is the panel for the player's own profile, and
 * m_profileType[1] is the panel for a visited user. SetProfileViewData activates one panel, hides
 * the other and fills the active one. SetProfileImg sends the photo URL to the panel chosen by the
 * same flag.
 */
using UnityEngine;

public class UI2_ProfileView : MonoBehaviour
{
	[SerializeField]
	private UI2_TopStateView_AddBack m_topView;

	[SerializeField]
	private GameObject m_btnCharaterChange;

	[SerializeField]
	private GameObject m_btnInviteAquarium;

	[SerializeField]
	private GameObject m_btnLeftRotate;

	[SerializeField]
	private GameObject m_btnRightRotate;

	[SerializeField]
	private GameObject m_btnZoomOut;

	[SerializeField]
	private GameObject m_btnZoomIn;

	[SerializeField]
	private UI2_PartsItemSlotView[] m_partsItemView;

	/// <summary>
	/// Needs at least two entries, each carrying a UI2_ProfileInfo component.
	/// </summary>
	[SerializeField]
	private GameObject[] m_profileType;

	public UI2_TopStateView_AddBack TopView
	{
		get
		{
			return m_topView;
		}
		set
		{
			m_topView = value;
		}
	}

	public GameObject BtnCharaterChange
	{
		get
		{
			return m_btnCharaterChange;
		}
		set
		{
			m_btnCharaterChange = value;
		}
	}

	public GameObject BtnInviteAquarium
	{
		get
		{
			return m_btnInviteAquarium;
		}
		set
		{
			m_btnInviteAquarium = value;
		}
	}

	public GameObject BtnLeftRotate
	{
		get
		{
			return m_btnLeftRotate;
		}
		set
		{
			m_btnLeftRotate = value;
		}
	}

	public GameObject BtnRightRotate
	{
		get
		{
			return m_btnRightRotate;
		}
		set
		{
			m_btnRightRotate = value;
		}
	}

	public GameObject BtnZoomOut
	{
		get
		{
			return m_btnZoomOut;
		}
		set
		{
			m_btnZoomOut = value;
		}
	}

	public GameObject BtnZoomIn
	{
		get
		{
			return m_btnZoomIn;
		}
		set
		{
			m_btnZoomIn = value;
		}
	}

	public UI2_PartsItemSlotView[] PartsItemView
	{
		get
		{
			return m_partsItemView;
		}
		set
		{
			m_partsItemView = value;
		}
	}

	public void SetProfileViewData(bool otherUser, int accID, string nickName, int level, int licence, string guildName, string fishName, int length, int weight, int lastAccessTime)
	{
		if (!otherUser)
		{
			Myutility.SafeActive(m_profileType[0], active: true);
			Myutility.SafeActive(m_profileType[1], active: false);
			UI2_ProfileInfo component = m_profileType[0].GetComponent<UI2_ProfileInfo>();
			// The own-profile panel receives no last access time, so its label is not set.
			component.SetData(nickName, level, licence, guildName, fishName, length, weight);
		}
		else
		{
			Myutility.SafeActive(m_profileType[0], active: false);
			Myutility.SafeActive(m_profileType[1], active: true);
			UI2_ProfileInfo component2 = m_profileType[1].GetComponent<UI2_ProfileInfo>();
			component2.SetData(nickName, level, licence, guildName, fishName, length, weight, lastAccessTime);
		}
	}

	public void SetProfileImg(bool otherUser, string imgURL)
	{
		// Panels are not toggled here, so SetProfileViewData should be called first with the same
		// flag, as the controller does.
		if (!otherUser)
		{
			UI2_ProfileInfo component = m_profileType[0].GetComponent<UI2_ProfileInfo>();
			component.SetProfileImange(imgURL);
		}
		else
		{
			UI2_ProfileInfo component2 = m_profileType[1].GetComponent<UI2_ProfileInfo>();
			component2.SetProfileImange(imgURL);
		}
	}
}
