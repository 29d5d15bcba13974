/*
 * Main-state widget for boat mode. Init looks up the boat state sprite, the remaining durability
 * label and the kraken transform under _root, then fills a four-slot array with the child objects
 * named 100, 75, 50 and 25.
 */
using UnityEngine;

[System.Serializable]
public class UI2_TMMainState : UI2_ViewComplextWidet 
{
	private const int MAX_KRAKENSTATE = 4;
	public UISprite			spPlayerState;
	public UILabel			lbRemainDuablity;
	public Transform		transKraken;
	public GameObject[]		objArrKakenState;

	public override void Init()
	{
		spPlayerState = Myutility.FindChildrenByPath<UISprite>(_root, "BOAT/BOAT/Sprite (603.psd)");
		lbRemainDuablity = Myutility.FindChildrenByPath<UILabel>(_root, "BOAT/HP/HP");
		transKraken = Myutility.FindChildrenByPath<Transform>(_root, "KRAKEN/KRAKEN");
		// The array is recreated on every Init, with slots ordered from 100 down to 25.
		objArrKakenState = new GameObject[MAX_KRAKENSTATE];
		objArrKakenState[0] = Myutility.FindChildrenByPath(_root, "KRAKEN/KRAKEN/100");
		objArrKakenState[1] = Myutility.FindChildrenByPath(_root, "KRAKEN/KRAKEN/75");
		objArrKakenState[2] = Myutility.FindChildrenByPath(_root, "KRAKEN/KRAKEN/50");
		objArrKakenState[3] = Myutility.FindChildrenByPath(_root, "KRAKEN/KRAKEN/25");
	}
}
