/*
 * Positions a strip of four objects horizontally from a target's yaw. Each LateUpdate picks the
 * 90-degree sector of the heading, places three consecutive objects width apart around it, and
 * hides the fourth.
 */
using UnityEngine;
using System.Collections;

public class UI_StraightNavigation : MonoBehaviour {

	public Transform target;
	public 	GameObject[] 	straighhtObj = new GameObject[4];
	public 	float			width;
	float 	ang;
	
	IEnumerator Start()
	{
		while(target == null)
		{
		 
			yield return null;
		}
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if(target == null)
			return;

		 ang = target.eulerAngles.y;
		
		int navi = CalculatNavi(ang);
		
		// Example: a yaw of 100 gives sector 1, so pos = (90 - 100) * 2.223 - width, which is
		// -22.23 - width.
		float pos = (90 * navi - ang) * 2.223f - width;
			
		// Sector 4 (yaw above 315) wraps to 0 only after pos is computed, so the offset still uses
		// 360 degrees.
		if(navi == 4)
			navi = 0;
		
		int curr = 0;
		
		for(int i = 0; i < 3; i++)
		{
			// Objects navi-1, navi and navi+1 are placed, wrapping around the range 0 to 3.
			curr = navi + i - 1;
			if(curr < 0)
				curr = 3;
			else if(curr > 3)
				curr = 0;
			straighhtObj[curr].transform.localPosition = new Vector3(pos, 0, 0);
			straighhtObj[curr].SetActive(true);
			
		 
			pos = pos + width;
		
		}
		
		// The one object the loop skipped is hidden.
		curr = curr == 3 ? 0 : curr + 1;
		straighhtObj[curr].SetActive(false);
		
		
	}
	
	private int CalculatNavi(float ang)
	{
		if(ang <= 45)
		{
			return 0;
		}
		
		if(ang > 45 && ang <= 135)
		{
			return 1;
		}
		
		if(ang > 135 && ang <= 225)
		{
			return 2;
		}
		
		if(ang > 225 && ang <= 315)
		{
			return 3;
		}
		
		return 4;
	}
}
