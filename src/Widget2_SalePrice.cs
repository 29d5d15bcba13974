/*
 * Shows a price with an optional sale. With no sale, only the after-price label shows, holding the
 * original price. With a sale, it shows the rate with a minus sign, the original price under a
 * strike line, and the sale price, and stretches the line to the width of the original label.
 * SetRealMoneyPrice picks the currency format by realType; the string overload shows preformatted
 * text.
 */
using UnityEngine;

public class Widget2_SalePrice : MonoBehaviour {
	public GameObject m_objectLine;
	public GameObject m_objectSale;
	public UILabel m_labelOriginalPrice;
	public UILabel m_labelSaleRate;
	public UILabel m_labelSaleAfterPrice;

	public void SetPrice(int saleRate, int originPrice, int afterPrice) {
		// A rate of zero or less counts as no sale, so on the sale branch the "-" prefix always
		// applies.
		if(saleRate <= 0) {
			m_objectSale.SetActive(false);
			// "#,0" adds group separators for the current culture, so 12500 shows as "12,500" in
			// an English culture.
			m_labelSaleAfterPrice.text = originPrice.ToString("#,0");
		}
		else {
			m_objectSale.SetActive(true);
			// A rate of 30 shows as "-30%".
			m_labelSaleRate.text = string.Format("{0}{1}%",saleRate>0?"-":string.Empty,saleRate.ToString());
			m_labelOriginalPrice.text = originPrice.ToString("#,0");
			m_labelSaleAfterPrice.text = afterPrice.ToString("#,0");
			Vector3 scale = m_objectLine.transform.localScale;
			// The line's x scale equals the label's relative width times its scale, so the line
			// covers the printed digits.
			scale.x = m_labelOriginalPrice.relativeSize.x * m_labelOriginalPrice.transform.localScale.x;
			m_objectLine.transform.localScale = scale;
		}
	}

	public void SetRealMoneyPrice(int realType, int saleRate, int originPrice, int afterPrice) {
		if(saleRate <= 0) {
			m_objectSale.SetActive(false);
			if(realType == 0) {
				// realType 0 shows a whole amount with separators and "Won", for example 3000
				// gives "3,000 Won".
				m_labelSaleAfterPrice.text = string.Format("{0} Won", originPrice.ToString("#,0"));
			}
			else if(realType == 1) {
				// With no sale, realType 1 shows the raw number with "NT" and no separators.
				m_labelSaleAfterPrice.text = string.Format("{0} NT", originPrice.ToString());
			}
			else if(realType == 2) {
				// realType 2 treats the amount as cents, so 1999 gives "19.99 $"; "00" pads the
				// remainder, so 1905 gives "19.05 $".
				int dollor = originPrice/100;
				int rest = originPrice%100;
				m_labelSaleAfterPrice.text = string.Format("{0}.{1} $", dollor.ToString(), rest.ToString("00"));
			}
		}
		else {
			m_objectSale.SetActive(true);
			if(realType == 0) {
				m_labelSaleRate.text = string.Format("{0}{1}%",saleRate>0?"-":string.Empty,saleRate.ToString());
				// With a sale, localized text 2028 is the currency format for realType 0, and the
				// amount goes into {0}.
				m_labelOriginalPrice.text = string.Format(SYSMgr_Localize.GetText(2028), originPrice.ToString("#,0"));
				m_labelSaleAfterPrice.text = string.Format(SYSMgr_Localize.GetText(2028), afterPrice.ToString("#,0"));
				Vector3 scale = m_objectLine.transform.localScale;
				// Unlike SetPrice, this width uses the label's relative size without multiplying
				// by its scale.
				scale.x = m_labelOriginalPrice.relativeSize.x;
				m_objectLine.transform.localScale = scale;
			}
			else if(realType == 1) {
				m_labelSaleRate.text = string.Format("{0}{1}%",saleRate>0?"-":string.Empty,saleRate.ToString());
				// With a sale, realType 1 divides by 100 and formats with "N", so 15000 shows as
				// 150.00 with separators.
				float before = (float)originPrice*0.01f;
				float after = (float)afterPrice*0.01f;
				m_labelOriginalPrice.text = string.Format(SYSMgr_Localize.GetText(2028), before.ToString("N"));
				m_labelSaleAfterPrice.text = string.Format(SYSMgr_Localize.GetText(2028), after.ToString("N"));
				Vector3 scale = m_objectLine.transform.localScale;
				scale.x = m_labelOriginalPrice.relativeSize.x;
				m_objectLine.transform.localScale = scale;
			}
			else if(realType == 2) {
				m_labelSaleRate.text = string.Format("{0}{1}%",saleRate>0?"-":string.Empty,saleRate.ToString());
				m_labelOriginalPrice.text = string.Format("{0}.{1} $", (originPrice/100).ToString(), (originPrice%100).ToString("00"));
				m_labelSaleAfterPrice.text = string.Format("{0}.{1} $", (afterPrice/100).ToString(), (afterPrice%100).ToString("00"));
				Vector3 scale = m_objectLine.transform.localScale;
				scale.x = m_labelOriginalPrice.relativeSize.x;
				m_objectLine.transform.localScale = scale;
			}
		}
	}

	/// <summary>
	/// Shows a preformatted price string and hides the sale parts.
	/// </summary>
	public void SetRealMoneyPrice(string value) {
		m_objectSale.SetActive(false);
		m_labelSaleAfterPrice.text = value;
	}

}
