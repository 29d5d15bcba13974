/*
 * Fills one lotto panel with a localized text containing the formatted price, the coupon total,
 * and the price widgets on its three buttons. Type 0 selects the normal set: text 2002, normal
 * coupons and gold. Any other value selects the premium set: text 2001, premium coupons and cash.
 */
using UnityEngine;

public class UI2_LottoType : MonoBehaviour {

	[SerializeField] private UILabel m_labelText;

	[SerializeField] private UILabel m_labelCouponNumber;

	[SerializeField] private GameObject m_btnSelect1;

	[SerializeField] private GameObject m_btnSelect2;

    [SerializeField] private GameObject m_btnSelectEleven;


	public UILabel LabelText {
		get {return m_labelText;}
		set {m_labelText = value;}
	}

	public UILabel LabelCouponNumber {
		get {return m_labelCouponNumber;}
		set {m_labelCouponNumber = value;}
	}
	
	public GameObject BtnSelect1 {
		get {return m_btnSelect1;}
		set {m_btnSelect1 = value;}
	}
	
	public GameObject BtnSelect2 {
		get {return m_btnSelect2;}
		set {m_btnSelect2 = value;}
	}

    public GameObject BtnSelectEleven
    {
        get { return m_btnSelectEleven; }
        set { m_btnSelectEleven = value; }
    }

	public void SetViewData(int type, int couponTotalCount, int usingCouponCount, int price) {
		string info = string.Empty;
		if(type == 0) { //normal은 랜덤상점
			// "#,0" adds group separators and drops decimals, so 12000 shows as 12,000 under a
			// culture that groups with commas.
			info = string.Format(SYSMgr_Localize.GetText(2002), price.ToString("#,0"));
		}
		else { //prenium은 렐릭상점
			info = string.Format(SYSMgr_Localize.GetText(2001), price.ToString("#,0"));
		}

		m_labelText.text = info;
		m_labelCouponNumber.text = couponTotalCount.ToString();

		DefineEnum.eCashType couponType = (DefineEnum.eCashType)((type == 0) ? ((int)DefineEnum.eCashType.NORMALCOUPONE) : ((int)DefineEnum.eCashType.PREMIUMCOUPONE));
		DefineEnum.eCashType cashType = (DefineEnum.eCashType)((type == 0) ? ((int)DefineEnum.eCashType.GOLD) : ((int)DefineEnum.eCashType.CASH));

		// Each button's price widget is found by child path, and a button without one is skipped.
		UI2_Price btnPrice = Myutility.FindChildrenByPath<UI2_Price>(m_btnSelect1, "PRICE/PREFAB_PRICE_5");
		if(btnPrice != null) {
			// The coupon button shows usingCouponCount in coupons, not the price.
			btnPrice.SetPrice((int)couponType, usingCouponCount);
		}

		btnPrice = Myutility.FindChildrenByPath<UI2_Price>(m_btnSelect2, "PRICE/PREFAB_PRICE_5");
		if(btnPrice != null) {
			btnPrice.SetPrice((int)cashType, price);
		}

		btnPrice = Myutility.FindChildrenByPath<UI2_Price>(m_btnSelectEleven, "PRICE/PREFAB_PRICE_5");
		if (btnPrice != null)
		{
			// The eleven-draw button charges ten times the single price; for example, 300 becomes
			// 3000.
			btnPrice.SetPrice((int)cashType, price*10);
		}
	}
}
