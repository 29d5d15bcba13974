using UnityEngine;

// The licence-up screen: shows the licence that the player has just reached (the LICENCEUP event's data);
// its OK button closes it and ends the event.
public class UI2_LicenceUpViewController : MonoBehaviour, UI2_Move
{
	[SerializeField] private GameObject m_view;
	[SerializeField] private UILabel m_lbLicence;
	[SerializeField] private GameObject m_btnOK;

	// The screen starts hidden: it shows only at a licence up.
	void Awake()
	{
		Hide();
	}

	public bool IsActive
	{
		get { return m_view.activeSelf; }
	}

	public void ShowView(GameObject callObj)
	{
		GameEventHandler handler = GameEventHandler.GetEventHandler(GameEventHandler.eEvent.LICENCEUP);
		if (handler == null)
			return;

		m_lbLicence.text = handler.Data.ToString();
		UIEventListener.Get(m_btnOK).onClick = Act_OK;
		Show();
	}

	private void Act_OK(GameObject g)
	{
		Hide();
		GameEventHandler.RemoveEvent(GameEventHandler.eEvent.LICENCEUP);
	}

	public void Show()
	{
		Myutility.SafeActive(m_view, true);
	}

	public void Hide()
	{
		Myutility.SafeActive(m_view, false);
	}
}
