/*
 * Gives other UI code access to the waiting panel's message label and loading indicator objects.
 */
using UnityEngine;

public class UI2_1vs1WaitingView : MonoBehaviour{
	[SerializeField] private UILabel m_labelWaitingText;
	[SerializeField] private GameObject[] m_loading;

	public UILabel LabelWaitingText { get{ return m_labelWaitingText; } set{ m_labelWaitingText = value; } }
	public GameObject [] Loading { get{ return m_loading; } set{ m_loading = value; } }

}
