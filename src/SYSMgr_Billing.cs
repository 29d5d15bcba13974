/*
 * Handles in-app purchases. init pairs each cash shop item with a billing code taken from its
 * charge data, then hands that list and a completion callback to the platform billing object
 * chosen by market. When a purchase completes, OnPurchaseComplete sends the game server a
 * verification request in the market's format, then requests VIP data, and each response shows a
 * popup with the result. init must run first, since the other methods use the item array and
 * platform object it sets.
 */
using UnityEngine;
using DefineEnum;

public class SYSMgr_Billing
{
    static BillingCashData[] ITEM;
	
    private static IFG.IFG_Billing _billingPlaform;
    
    //=================================================
    public static void init()
    {
        LoadAllDataScript DB = GameMgr.Instance.Database;

        System.Collections.Generic.List<int> list = GameMgr.Instance.Shop.m_cashShopItem;
        int i = 0, count = list.Count;
        ITEM = new BillingCashData[count];
        CashChargeData data;
        for (; i < count; ++i)
        {
            data = DB.FindData<CashChargeData>(list[i]);
            // The billing code is the charge's Money attribute, while the cash code is the shop
            // item's code.
            ITEM[i] = new BillingCashData((int)data.GetAttribute(CashChargeData.eUInt.Money), list[i]);
        }
        //===========================================

        if (GameMgr.Market == GameMgr.eMarket.GOOGLE)
        {
            // Any market other than GOOGLE, iOS included, gets the GF billing object.
            _billingPlaform = new FGPlatform_Billing_Google();
        }
        else
        {
            _billingPlaform = new FGPlatform_Billing_GF();
        }

        if (_billingPlaform != null)
        {
            _billingPlaform.init(ITEM, OnPurchaseComplete);
        }
    }

    public static void purchase(string SKU)
    {
        if (_billingPlaform != null)
        {
            _billingPlaform.Purchase(SKU);
        }

    }

    public static void CallBillingShop()
    {
        // Only the GF market opens the platform's own shop; every other market shows the in-game
        // cash charge view.
        if (GameMgr.Market == GameMgr.eMarket.GF) _billingPlaform.CallBillingShop();
        else GameMgr.Instance.CashCharageViewController.ShowView(UI2_CashChargeViewController.eType.CASH);
    }

    public static void OnPurchaseComplete(BillingResultData result)
    {

        //백 서버에 결제 정보 전달
        if (GameMgr.Market == GameMgr.eMarket.GOOGLE)
        {
            // Google verification sends the purchase data, signature, key and product ID, and the
            // VIP data request is passed in the same RequestWait call.
            GameMgr.Instance.RequestWait(null, RequestBilling(result.purchaseData, result.dataSignature, result.base64EncodedKey, result.productID), GameMgr.Instance.Player.RequestVIPData());
        }
        else if (GameMgr.Market == GameMgr.eMarket.IOS)
        {
            GameMgr.Instance.RequestWait(null, RequestAppleBilling(result.purchaseData, result.productID), GameMgr.Instance.Player.RequestVIPData());
        }
        else
        {
            GameMgr.Instance.RequestWait(null, RequestGFBilling(result.productID), GameMgr.Instance.Player.RequestVIPData());
        }
        
    }

    public static string GetSKUByCashCode(int cashCode)
    {
        for (int i = 0, imax = ITEM.Length; i < imax; ++i)
        {
            // Matches on cash code and returns the SKU of the first hit; an unknown code gives an
            // empty string.
            if (!ITEM[i].IsEqual(cashCode)) continue;

            return ITEM[i].GetBillingCodeByCashCode();
        }

        return string.Empty;
    }

    //==================================================
    //@tooltip 전달하는 패킷 및 리시브 패킷
    //Google
    static RequestAsync RequestBilling(string purchaseData, string dataSignature, string base64EncodedKey, string productID)
    {
        //결제확인 패킷
        int protocol = (int)PROTOCOL.FG_REQ_COMMON01;
        // Fields are written in the order the server reads them. The ID from GetREQID is passed to
        // SendAsync together with the response handler.
        int processID = RequestAsync.GetREQID();
        
        CMsg.PushStart(protocol, processID);
        CMsg.WriteChar(purchaseData);
        CMsg.WriteChar(dataSignature);
        CMsg.WriteChar(base64EncodedKey);
        CMsg.WriteChar(productID);
        CMsg.PushStop();
        
        return RequestAsync.SendAsync(SeverType.GAME, protocol, processID, CMsg.GetMsg(), ResponseBilling);
    }

    static int ResponseBilling()
    {
        CMsg.PopStart();
        // The reply is a single result byte. Success shows localized text 1997, anything else
        // shows "fail:" followed by the code, and the byte is also returned.
        byte result = CMsg.ReadByte();
        if (result == (byte)DefineEnum.eResultMessage.MSG_SUCCESS)
        {
            UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(1997));
        }
        else UI_PopupMgr.CreatePopup(string.Empty, "fail:" + result);
        return result;
    }

    //IOS
    static RequestAsync RequestAppleBilling(string purchaseData, string productID)
    {
        // The iOS request carries only the purchase data and product ID.
        int protocol = (int)PROTOCOL.FG_REQ_BILLING_APPLE;
        int processID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, processID);
        CMsg.WriteChar(purchaseData);
        CMsg.WriteChar(productID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocol, processID, CMsg.GetMsg(), ResponseAppleBilling);
    }

    static int ResponseAppleBilling()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();
        if (result == (byte)DefineEnum.eResultMessage.MSG_SUCCESS)
        {
            UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(1997));
        }
        else UI_PopupMgr.CreatePopup(string.Empty, "fail:" + result);
        return result;
    }

    static RequestAsync RequestGFBilling(string productID)
    {
        // The GF request carries only the product ID.
        int protocol = (int)PROTOCOL.FG_REQ_BILLING_GF;
        int processID = RequestAsync.GetREQID();

        CMsg.PushStart(protocol, processID);
        CMsg.WriteChar(productID);
        CMsg.PushStop();

        return RequestAsync.SendAsync(SeverType.GAME, protocol, processID, CMsg.GetMsg(), ResponseGFBilling);
    }

    static int ResponseGFBilling()
    {
        CMsg.PopStart();
        byte result = CMsg.ReadByte();
        if (result == (byte)DefineEnum.eResultMessage.MSG_SUCCESS)
        {
            UI_PopupMgr.CreatePopup(string.Empty, SYSMgr_Localize.GetText(1997));
        }
        else UI_PopupMgr.CreatePopup(string.Empty, "fail:" + result);
        return result;
    }
}

public class BillingCashData
{
    /// <summary>
    /// A prefix shared by every SKU and set outside this class. While it is null, Format writes
    /// nothing in its place.
    /// </summary>
    public static string billingCodeformat;
	
    public int _billingCode;
    public int _cashCode;
	
    public BillingCashData(int billingCode, int cashCode) { _billingCode = billingCode;  _cashCode = cashCode; }
	
    public string GetBillingCodeByCashCode()
    {
        // The SKU is the shared prefix followed by the billing code, so prefix "gem" and code 100
        // give "gem100".
        return string.Format("{0}{1}", billingCodeformat, _billingCode.ToString());
    }

    public bool IsEqual(int cashCode)
    {	
        return (cashCode == _cashCode)?true:false;
    }
}

//결재 결과 패킷을 구성하고 후처리를 구현하기 위함.
public class BillingResultData
{
    public string purchaseData; //결재정보
    public string dataSignature;
    public string base64EncodedKey; // 라이센스
    public string productID; //코드정보
    public string error;

    public BillingResultData()
    {
        // Every field starts as an empty string, so a result filled in only partly by a platform
        // has no null members.
        purchaseData = string.Empty;
        dataSignature = string.Empty;
        base64EncodedKey = string.Empty;
        productID = string.Empty;
        error = string.Empty;
    }
}
