using UnityEngine;

using Engine;
using Engine.Utility;

public class ChageSexCS : MonoBehaviour 
{
	public ChageSexCS()
	{
	}
	
	private void OnGUI()
	{
	}
}
