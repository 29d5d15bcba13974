/*
 * Exposes the item info popup's wear, enchant, sell and close buttons, the wear button label and a
 * price widget. The detail panels are not stored here: ItemDetailInfo and RelicItemDetailInfo ask
 * the serialized UI2_AllItemDetailInfo collection on every access.
 */
using UnityEngine;

public class UI2_ItemInfoPopupView : MonoBehaviour {

    [SerializeField]
    GameObject m_btnWear;
    public GameObject BtnWear
    {
        get { return m_btnWear; }
        set { m_btnWear = value; }
    }

    [SerializeField]
    UILabel m_labelBtnWear;
    public UILabel LabelBtnWear
    {
        get { return m_labelBtnWear; }
        set { m_labelBtnWear = value; }
    }

    [SerializeField]
    GameObject m_btnEnchant;
    public GameObject BtnEnchant
    {
        get { return m_btnEnchant; }
        set { m_btnEnchant = value; }
    }

    /// <summary>
    /// Not serialized. The Enchantlabel getter finds the Label child of BtnEnchant on first use and
    /// caches it, so assigning a new BtnEnchant later leaves the cached label unchanged.
    /// </summary>
    UILabel _Enchantlabel;

    public UILabel Enchantlabel
    {
        get
        {
            if ( _Enchantlabel == null )
            {
                _Enchantlabel = Myutility.FindChildrenByPath<UILabel>(this.BtnEnchant, "Label");
            }

            return _Enchantlabel;
        }
    }

    [SerializeField]
    GameObject m_btnSell;
    public GameObject BtnSell
    {
        get { return m_btnSell; }
        set { m_btnSell = value; }
    }

    [SerializeField]
    GameObject m_btnClose;
    public GameObject BtnClose
    {
        get { return m_btnClose; }
        set { m_btnClose = value; }
    }



	/// <summary>
	/// Goes through m_iteminfoCollection on every call, so the panel returned is whatever that
	/// collection currently provides.
	/// </summary>
	public UI2_ItemDetailInfo ItemDetailInfo
	{
		get
		{
			return this.m_iteminfoCollection.GetItemInfoView();
		}
	}



    public UI2_RelicItemDetailInfo RelicItemDetailInfo
    {
        get 
        {
            return this.m_iteminfoCollection.GetRelicItemInfoView();
        }
    }

    [SerializeField]
    UI2_AllItemDetailInfo m_iteminfoCollection;

    public UI2_Price Price
    {
        get
        {
            return this.m_price;
        }
        set
        {
            this.m_price = value;
        }
    }

    [SerializeField]
    UI2_Price m_price;
}
