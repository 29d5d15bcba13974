/*
 * Billing contract: init takes the billing items and a callback that receives a BillingResultData,
 * and Purchase takes an SKU string.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace IFG
{
    public interface IFG_Billing
    {
        void CallBillingShop();
        void Purchase(string SKU);
		void init(BillingCashData[] billingItems, Action<BillingResultData> _buyResultCallback );
    }
}
