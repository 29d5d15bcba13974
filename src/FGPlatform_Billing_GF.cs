using System;

// The GF platform's billing bridge: the platform's own shop takes the payment and calls back GFModule.BillingResultCallback,
// which hands the bought SKU here through SYSMgr_Billing.purchase; the game then has the server check it.
public class FGPlatform_Billing_GF : IFG.IFG_Billing
{
    Action<BillingResultData> m_buyResultCallback;

    public void init(BillingCashData[] billingItems, Action<BillingResultData> _buyResultCallback)
    {
        m_buyResultCallback = _buyResultCallback;
    }

    public void CallBillingShop()
    {
        GFModule.Instance.CallBilling();
    }

    public void Purchase(string SKU)
    {
        BillingResultData result = new BillingResultData();
        result.productID = SKU;
        if (m_buyResultCallback != null)
        {
            m_buyResultCallback(result);
        }
    }
}
