/*
 * Bridges the game to an Android launcher class through Unity's Java interop. Each call or record
 * method looks up the current Activity from UnityPlayer, caches it in activityContext, and invokes
 * one static Java method with it plus any arguments. IsGuest and GetUserPicture return a value
 * synchronously. Login, billing and invite results are handled by the string-argument methods near
 * the end, which update G_SID, forward coins to billing or fire a stored callback. Through its
 * generic singleton base, one instance holds the login callback, the pending invite callback and
 * the last session value.
 */
using UnityEngine;
using System;

public class GFModule : FG_SingletoneGeneric<GFModule>
{
    /// <summary>
    /// G_SID is set to this value when a login starts; LoginCallback later overwrites it with the
    /// value passed in.
    /// </summary>
    public const string LOGINREADY = "0";
    
    /// <summary>
    /// Refreshed on every call, so each Java call receives the Activity that is current at that
    /// moment.
    /// </summary>
    AndroidJavaObject activityContext = null;
    /// <summary>
    /// Invoked with no arguments by LoginCallback after G_SID has been updated, so callers read the
    /// result from G_SID.
    /// </summary>
    public System.Action loginCallback;
    /// <summary>
    /// Holds the invite callback between InviteFBFriend and CallbackInviteFBFriend. It is cleared
    /// after it fires, so it runs at most once per invite.
    /// </summary>
    System.Action fbInviteCallback;
    
    // 臨時存放 SID 或是 Err code
    public string G_SID = string.Empty;
    
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 呼叫登入
    /// </summary>
    public void CallLogin()
    {
        // Resetting before the Java call keeps a value from an earlier login from being read as
        // the new result.
        G_SID = LOGINREADY;
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // The using blocks dispose the Java class handles, while the Activity object is kept
            // in the field.
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // Login only starts the flow and returns nothing; its outcome is handled in
                    // LoginCallback.
                    jcLauncher.CallStatic("Login", activityContext);
                }
            }
        }
    }

	public void CallLogout(){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
			using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
			{
				if (jcLauncher != null)
				{
					// Unlike CallLogin, logout leaves G_SID unchanged.
					jcLauncher.CallStatic("LogoutAccount", activityContext);
				}
			}
		}

	}
    
    /// <summary>
    /// 進入綁定的流程
    /// </summary>
    public void CallBinding()
    {
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // Binding passes only the Activity, and no outcome is returned here.
                    jcLauncher.CallStatic("Binding", activityContext);
                }
            }
        }
    }

    public void CallBilling()
    {
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // An empty string and "0" are passed as fixed arguments ahead of the Activity.
                    // Billing results are consumed in BillingResultCallback, not returned here.
                    jcLauncher.CallStatic("Billing", string.Empty, "0", activityContext);
                }
            }
        }
    }
	
	public void InviteFBFriend(System.Action callback)
	{
		string appLinkUrl = "https://fb.me/APP_LINK_ID";
		
		// 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
			using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
			{
				if (jcLauncher != null)
				{
					// The callback is stored before the Java call so it is already in place when
					// CallbackInviteFBFriend runs. A second invite issued before then replaces the
					// earlier callback, which then never fires.
					fbInviteCallback = callback;
					// The link and image address are passed as fixed strings alongside the
					// Activity.
					jcLauncher.CallStatic("InviteFBFriend", activityContext, appLinkUrl, "http://cdn.example/icon_268X290.jpg");
				}
			}
		}
		
	}
 
    /// <summary>
    /// FB分享link
    /// </summary>
    public void ShareLinkToFB()
    {
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
		string _singleqrcodelink = "http://apps.example/fg/action/singleqrcode/";
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // Passes fixed link, image, title and message strings; nothing is returned or
                    // stored.
                    jcLauncher.CallStatic("ShareLinkToFb", activityContext, _singleqrcodelink, "http://cdn.example/icon_268X290.jpg", "《大尾鱸鰻》", "邀請您一起加入釣魚世界，成為釣魚大師開船去澎湖釣魚吧！");
                }
            }
        }
    }

    public bool IsGuest()
    {
        // Stays false when the launcher call is skipped.
        bool tmp = false;
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // Synchronous call: the Java boolean is returned directly.
                    tmp = jcLauncher.CallStatic<bool>("getAccountGuestOrNot", activityContext);
                }
            }
        }
        return tmp;
    }

    public string GetUserPicture(string gfID_List)
    {
        // Starts empty, so an empty string is returned when the Java call is skipped.
        string _result = string.Empty;
        Debug.Log(string.Format("picture input : {0}", gfID_List));
        
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // The id list is passed through unchanged as a single string.
                    _result = jcLauncher.CallStatic<string>("getUserProfilepic", activityContext, gfID_List);
                }
            }
        }
        Debug.Log(string.Format("pictureURL log:{0}", _result.ToString()));
        return _result;
    }

    #region logEvent
    /// <summary>
    /// 紀錄事件
    /// </summary>
    /// <param name="key">CategoryName</param>
    /// <param name="eventName">eventName</param>
    /// <param name="detail">eventDetail</param>
    public void SendEvent(string key, string eventName, string detail)
    {
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // The category, name and detail strings are forwarded in that order after the
                    // Activity.
                    jcLauncher.CallStatic("recordEvent",  activityContext,key,eventName,detail);
                }
            }
        }
    }

    /// <summary>
    /// 計費事件
    /// </summary>
    /// <param name="itmeName">計費名稱</param>
    /// <param name="detail">紀錄內文</param>
    /// <param name="amount">點數</param>
    /// <param name="sumPrices">SUM實付額</param>

    public void recordCharge(string itmeName, string detail, int amount, int sumPrices)
    {
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // Amount and total price are forwarded as ints after the Activity.
                    jcLauncher.CallStatic("recordCharge", activityContext,itmeName,detail,amount,sumPrices);
                }
            }
        }
    }
    #endregion
    #region FreeMycardMission
    /// <summary>
    /// 在戰爭模式玩家成功完成免費序號任務後呼叫此method，通知平台
    /// </summary>
    public void callFreeMycardMissionComplete()
    {
        // 平台請求抓 UnityPlayer的Context, key = "activity" ,value = "android.app.Activity"
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jcLauncher = new AndroidJavaClass("com.jaldarex.gfutils.Launcher"))
            {
                if (jcLauncher != null)
                {
                    // Only notifies the platform; nothing is read back.
                    jcLauncher.CallStatic("FreeMycardMissonComplete", activityContext);
                }
            }
        }
    }
    #endregion
   
    /// <summary>
    /// 平台登入流程回呼，所接收的參數有兩種
    /// 1.0  代表第一次登入或未登入
    /// 2.sig簽章  retUrl + "&sig=" + sigHash
    /// 
    /// </summary>
    /// <param name="param"></param>
    public void LoginCallback(string param)
    {
        // Stored before the callback fires so the callback can read the new value from G_SID.
        G_SID = param;
        if (loginCallback != null)
        {
            // When no callback is set, G_SID is the only record of the result.
            loginCallback();
        }
    }

    public void BillingResultCallback(string coin)
    {
        // Null or empty results are ignored, so no purchase call is made for them.
        if (string.IsNullOrEmpty(coin) == false)
        {
            SYSMgr_Billing.purchase(coin);
        }
        
    }
    
    /// <summary>
    /// 回傳FB的請求訊息
    /// </summary>
    /// <param name="result"></param>
    void CallbackInviteFBFriend(string result){
		// Runs only while an invite is pending. The callback gets no arguments, and the result
		// text is only logged.
		if (fbInviteCallback != null) {
			fbInviteCallback();
			// Cleared after the call so a repeated result does not fire the callback again.
			fbInviteCallback = null;
			Debug.Log("fbInvite result:" + result.ToString());
		}
	}
}
