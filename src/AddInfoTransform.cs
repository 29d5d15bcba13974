/*
 * Collects named anchor Transforms under this GameObject so that other code can read them from
 * public fields: camera positions for character select, fishing and the lounge views, plus rod
 * placement points. Init must be called before those fields are read. It resolves every field by a
 * child path relative to this object, which replaces any value set in the Inspector.
 */
using UnityEngine;

public class AddInfoTransform : MonoBehaviour
{
	//==================================
	// 캐릭터 설정
	//==================================
	public Transform m_selectZoomIn;
	public Transform m_selectZoomOut;
	
	//==================================
	// 낚시 설정
	//==================================
	public Transform m_fishingPos;		// 낚시 포지션
	
	//==================================
	// 라운지 설정
	//==================================
	public Transform m_lounge;			// 라운지
	public Transform m_bag;				// 보물창고
	public Transform m_shop;			// 상점

	public Transform m_standrodposition;
	public Transform m_fishingrodposition;


	public Transform m_rodT;
	public Transform m_rodPosition;

	//==================================
	// 함수
	//==================================
	public void Init()
	{
		SetTransform(gameObject);
	}
	
	/// <summary>
	/// Every path is relative to g. RodT/Rod is looked up separately from RodT, so m_rodPosition is
	/// a child of m_rodT.
	/// </summary>
	void SetTransform(GameObject g)
	{
		m_selectZoomIn		= Myutility.FindChildrenByPath<Transform>(g, "CameraPos_CharacterSelect/ZoomIn");
		m_selectZoomOut		= Myutility.FindChildrenByPath<Transform>(g, "CameraPos_CharacterSelect/Zoomout");

		m_fishingPos		= Myutility.FindChildrenByPath<Transform>(g, "CameraPos_Fishing/Pos");
		m_lounge			= Myutility.FindChildrenByPath<Transform>(g, "CameraPos_Lounge/Lounge");
		m_bag				= Myutility.FindChildrenByPath<Transform>(g, "CameraPos_Lounge/Bag");
		m_shop				= Myutility.FindChildrenByPath<Transform>(g, "CameraPos_Lounge/Shop");

		m_standrodposition	 = Myutility.FindChildrenByPath<Transform>(g, "LeftRod");
		m_fishingrodposition = Myutility.FindChildrenByPath<Transform>(g, "RightRod");


		m_rodT				= Myutility.FindChildrenByPath<Transform>(g, "RodT");
		m_rodPosition		= Myutility.FindChildrenByPath<Transform>(g, "RodT/Rod");
	}
}
