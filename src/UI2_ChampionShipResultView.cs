using UnityEngine;

// The championship's results screen: the match game shown, the player's own rank and record, the ranks (a rank cell a line),
// and its buttons: the match game before and after it, its rewards, close.
public class UI2_ChampionShipResultView : MonoBehaviour
{
	public UILabel labelMatch;
	public UILabel labelMyRank;
	public UILabel labelMyRecord;
	public UIDraggablePanel2 dragPanel;
	public GameObject btnPrev;
	public GameObject btnNext;
	public GameObject btnReward;
	public GameObject btnClose;
}
