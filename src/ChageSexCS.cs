/*
 * Empty component: the constructor and OnGUI draw and do nothing.
 */
using UnityEngine;


public class ChageSexCS : MonoBehaviour 
{
	public ChageSexCS()
	{
	}
	
	private void OnGUI()
	{
	}
}
