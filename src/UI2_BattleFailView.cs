/*
 * Holds inspector-set references to a fish-name label and to OK and Cancel button objects, and
 * exposes them through read-write properties for other code to fill and wire.
 */
using UnityEngine;

public class UI2_BattleFailView : MonoBehaviour 
{
	#region Serializable Variables

	[SerializeField] UILabel m_labelFishName;
	[SerializeField] GameObject m_btnOK;
	[SerializeField] GameObject m_btnCancel;
	#endregion

	#region Public Properties

	public UILabel LabelFishName
	{
		get { return m_labelFishName; }
		set { m_labelFishName = value; }
	}
	public GameObject BtnOK
	{
		get { return m_btnOK; }
		set { m_btnOK = value; }
	}
	public GameObject BtnCancel
	{
		get { return m_btnCancel; }
		set { m_btnCancel = value; }
	}
	#endregion
}
