// Stand-in for the store's in-app billing service (Google Play billing), written from the game's billing bridge
// (FGPlatform_Billing_Google): there is no store here, so every purchase answers unpaid with an error. Only a test's
// own call to SetPaidForTest makes the purchases that follow answer paid.
public static class StoreBilling
{
    static bool s_paid;

    public static void SetPaidForTest(bool paid)
    {
        s_paid = paid;
    }

    public static void Purchase(string sku, System.Action<StoreBillingResult> callback)
    {
        StoreBillingResult result = new StoreBillingResult();
        result.sku = sku;
        result.isPaid = s_paid;
        if (s_paid)
        {
            result.purchaseData = "{\"productId\":\"" + sku + "\"}";
            result.signature = string.Empty;
        }
        else
        {
            result.error = "BILLING_UNAVAILABLE";
        }
        if (callback != null)
        {
            callback(result);
        }
    }
}

public class StoreBillingResult
{
    public string sku = string.Empty;
    public bool isPaid;
    public string purchaseData = string.Empty;
    public string signature = string.Empty;
    public string error = string.Empty;
}
