/*
 * Serialized data for camera movement: an array of transforms plus the connections between them.
 */
using UnityEngine;

public class CameraWork : MonoBehaviour
{
	#region CAMERA_WALK
	/// <summary>
	/// Each Way pairs a current index with the indices allowed to follow it.
	/// </summary>
	[System.Serializable]public class Way
	{
		public int current;
		public int[] next;
	}
	#endregion


	#region PUBLIC_VARS
	public Transform[] camera_T;

	public Way[] ways;
	

	#endregion
	//------------------------------------------------
	#region PRIVATE_VARS
	#endregion
	
}
