using System;
using UnityEngine;

// The Google Play billing bridge: buys a SKU in the store and hands a paid purchase to the game, which has the server check it.
public class FGPlatform_Billing_Google : IFG.IFG_Billing
{
    Action<BillingResultData> m_buyResultCallback;

    public void init(BillingCashData[] billingItems, Action<BillingResultData> _buyResultCallback)
    {
        m_buyResultCallback = _buyResultCallback;
    }

    public void CallBillingShop()
    {
        GameMgr.Instance.CashCharageViewController.ShowView(UI2_CashChargeViewController.eType.CASH);
    }

    public void Purchase(string SKU)
    {
        StoreBilling.Purchase(SKU, OnStorePurchase);
    }

    void OnStorePurchase(StoreBillingResult storeResult)
    {
        if (storeResult.isPaid == false)
        {
            Debug.Log(string.Format("billing failed {0} : {1}", storeResult.sku, storeResult.error));
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), "fail:" + storeResult.error);
            return;
        }

        BillingResultData result = new BillingResultData();
        result.purchaseData = storeResult.purchaseData;
        result.dataSignature = storeResult.signature;
        result.productID = storeResult.sku;
        if (m_buyResultCallback != null)
        {
            m_buyResultCallback(result);
        }
    }
}
