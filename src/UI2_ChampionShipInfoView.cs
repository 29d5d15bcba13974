using UnityEngine;

// The championship's screen: its title and period, the list of its match games still to come (a cell each), the results and
// close buttons.
public class UI2_ChampionShipInfoView : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelPeriod;
	public UIDraggablePanel2 dragPanel;
	public GameObject btnResult;
	public GameObject btnClose;
}
