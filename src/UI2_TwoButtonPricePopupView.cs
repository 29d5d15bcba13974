/*
 * Extends the two-button popup with a price display. Each overload sets up and shows the popup
 * through the matching base overload. It then passes the currency type, cast to int, and the
 * amount to the UI2_Price widget.
 */
using UnityEngine;
using System.Collections;

public class UI2_TwoButtonPricePopupView : UI2_TwoButtonPopupView, IF_UIZIndex {
	[SerializeField] private UI2_Price m_price;
    private int price;

    public void SetPopup(int zIndex, string mainBodyText, string subText, string okText, string cancleText, DefineEnum.eCashType type, int price)
    {
        SetPopup(zIndex, mainBodyText, subText, okText, cancleText);

        // The base call has already shown the popup; the price is filled in right after, before
        // control returns.
        m_price.SetPrice((int)type, price);
    }

    public void SetPopup(int zIndex, string mainBodyText, string subText, string okText, string cancleText, DefineEnum.eCashType type, int price, System.Action mainCallback, System.Action subCallback)
    {
        SetPopup(zIndex, mainBodyText, subText, okText, cancleText, mainCallback, subCallback);

        m_price.SetPrice((int)type, price);
    }

    public void SetPopup(int zIndex, string mainBodyText, string subText, string okText, string cancleText, DefineEnum.eCashType type, int price, System.Collections.IEnumerator mainCallback, System.Collections.IEnumerator subCallback)
    {
        SetPopup(zIndex, mainBodyText, subText, okText, cancleText, mainCallback, subCallback);

        m_price.SetPrice((int)type, price);
    }
}
