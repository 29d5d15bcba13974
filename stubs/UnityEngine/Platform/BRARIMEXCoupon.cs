// Stand-in for the BR/MX publisher's coupon plugin (BRARIMEXCoupon), written from the game's callers: there is no
// coupon page here, so the account a coupon page was asked for is logged and kept.
public static class BRARIMEXCoupon
{
    public static int LastAccID { get; private set; }

    public static void OpenBRARIMEXCoupone(int accID)
    {
        LastAccID = accID;
        UnityEngine.Debug.Log("Coupon page for " + accID);
    }
}
