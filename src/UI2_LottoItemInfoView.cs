/*
 * Exposes the OK button and item detail panel that UI2_ItemInfoViewController binds and fills.
 */
using UnityEngine;

public class UI2_LottoItemInfoView : MonoBehaviour {

	[SerializeField] private GameObject m_btnOK;

	public GameObject BtnOK {
		get {return m_btnOK;}
		set {m_btnOK = value;}
	}
	
	[SerializeField] private UI2_ItemDetailInfo m_itemInfo;

	public UI2_ItemDetailInfo ItemInfo {
		get {return m_itemInfo;}
		set {m_itemInfo = value;}
	}
}
