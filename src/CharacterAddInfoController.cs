/*
 * Holds the left and right rod transforms and one camera transform for each eCAMERATRANS value.
 */
using UnityEngine;

public class CharacterAddInfoController : MonoBehaviour 
{
	public enum eCAMERATRANS
	{
		ZOOMIN,
		ZOOMOUT,
		BAG,
		LOUNGE,
		SHOP,
		FISHINGBASE,
        /// <summary>
        /// END sets the array length to 6 and is not a usable camera slot.
        /// </summary>
        END,
	};
	public Transform m_rightRodTrans;
	public Transform m_leftRodTrans;
	public Transform[] m_cameraTrans = new Transform[(int)eCAMERATRANS.END];

	/// <summary>
	/// Indexes the array directly, so END or any out-of-range value throws.
	/// </summary>
	public Transform GetCameraTrans(eCAMERATRANS type) { return m_cameraTrans[(int)type]; }
}

[System.Serializable]
public class CameraTransInfo
{
	public Transform[] m_cameraT;
}
