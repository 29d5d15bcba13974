using UnityEngine;

// The treasure mode's part of the top bar: the boat's HP, the kraken's distance and look, the time left
// and the three buffs' remaining time.
public class UI2_TMTopAddStateView : MonoBehaviour
{
	public UISlider sdBoatHP;
	public UILabel lbBoatHP;
	public UISlider sdKrakenDist;
	public UILabel lbKrakenDist;
	public UILabel lbTime;
	public GameObject[] krakenLooks;	// calm, wary, feeding
	public UISlider[] sdBuffTime;

	public void Init()
	{
		sdBoatHP.Set(1f, true);
		sdKrakenDist.Set(1f, true);
		lbBoatHP.text = string.Empty;
		lbKrakenDist.text = string.Empty;
		lbTime.text = string.Empty;
		for (int i = 0; i < sdBuffTime.Length; i++)
			sdBuffTime[i].Set(0f, true);
	}
}
