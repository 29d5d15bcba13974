/*
 * Holds the enchant window's close, normal enchant and special enchant buttons, its item detail
 * panel and its discount price label. UI2_ItemEnchantViewController wires the buttons and fills
 * the rest.
 */
using UnityEngine;

public class UI2_ItemEnchantView : MonoBehaviour {

    [SerializeField]
    GameObject m_btnClose;
    public GameObject BtnClose
    {
        get { return m_btnClose; }
        set { m_btnClose = value; }
    }

    [SerializeField]
    GameObject m_btnNormalEnchant;
    public GameObject BtnNormalEnchant
    {
        get { return m_btnNormalEnchant; }
        set { m_btnNormalEnchant = value; }
    }

    [SerializeField]
    GameObject m_btnSpecialEnchant;

    public GameObject BtnSpecialEnchant
    {
        get { return m_btnSpecialEnchant; }
        set { m_btnSpecialEnchant = value; }
    }

    [SerializeField]
    UI2_ItemDetailInfo m_itemDetailInfo;
	
	public UI2_ItemDetailInfo ItemDetailInfo
	{
		get
		{
			return this.m_itemDetailInfo;
		}
	}


	/// <summary>
	/// The controller shows this only when the normal enchant price has a positive discount.
	/// </summary>
	[SerializeField]
	Widget2_WordTail m_disCountPrice;

	public Widget2_WordTail DisCountPrice
	{
		get
		{
			return this.m_disCountPrice;
		}
		set
		{
			this.m_disCountPrice = value;
		}
	}
}
