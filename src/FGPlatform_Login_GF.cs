using System;
using System.Collections;
using UnityEngine;

// The GF platform's sign-in bridge: a guest plays under this device's key, the platform's login module signing its guest in; a GF account signs in through the platform's
// login module (GFModule), whose answer (G_SID) the login server checks. Each request calls back with its result.
public class FGPlatform_Login_GF : IFG.IFG_Login
{
    const string KEY_GUEST_ID = "GUEST_ID";

    SYSMgr_Account Account { get { return GameMgr.Instance.Account; } }

    public void Init()
    {
        GFModule.Instance.G_SID = GFModule.LOGINREADY;
        GFModule.Instance.CallLogout();   // no one is signed in to the platform until a login
    }

    // This device's key, made once and kept across runs.
    public string GetGuestID()
    {
        string guestID = PlayerPrefs.GetString(KEY_GUEST_ID, string.Empty);
        if (string.IsNullOrEmpty(guestID))
        {
            guestID = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(KEY_GUEST_ID, guestID);
            PlayerPrefs.Save();
        }
        return guestID;
    }

    public string GetBindingID()
    {
        return GFModule.Instance.G_SID;
    }

    public void RequestGuestLogin(Action<int> requestCallback)
    {
        GFModule.Instance.CallLogin();   // the platform's login module signs its guest in
        Request(Account.RequestGuestLogin(GetGuestID()), requestCallback);
    }

    public void RequestRegularLogin(Action<int> requestCallback)
    {
        Request(Account.RequestGFLogin(GetBindingID()), requestCallback);
    }

    public void CallLoginModule(Action<string> resultCallback)
    {
        GFModule.Instance.loginCallback = () =>
        {
            if (resultCallback != null) resultCallback(GFModule.Instance.G_SID);
        };
        GFModule.Instance.CallLogin();
    }

    public void RequestCreateAccount(string nickName, Action<int> requestCallback)
    {
        Request(Account.RequestGFJoin(GetBindingID(), nickName), requestCallback);
    }

    public void RequestCreateGuestAccount(string nickName, Action<int> requestCallback)
    {
        Request(Account.RequestGuestJoin(nickName, GetGuestID()), requestCallback);
    }

    // The platform binds this guest to a GF account, then the login server ties the account to it.
    public void CallBindingModule(Action<int> resultCallback)
    {
        GFModule.Instance.loginCallback = () => RequestBindAccount(GameMgr.Instance.Player.AccID, resultCallback);
        GFModule.Instance.CallBinding();
    }

    public void RequestBindAccount(int accID, Action<int> requestCallback)
    {
        Request(Account.RequestGFConnect(accID, GetBindingID()), requestCallback);
    }

    public void CallShare()
    {
        GFModule.Instance.ShareLinkToFB();
    }

    public void CallInvite(Action<int> resultCallback)
    {
        GFModule.Instance.InviteFBFriend(() =>
        {
            if (resultCallback != null) resultCallback(RequestAsync.RES_OK);
        });
    }

    public bool IsGuest()
    {
        return GFModule.Instance.IsGuest();
    }

    void Request(RequestAsync request, Action<int> requestCallback)
    {
        GameMgr.Instance.StartCoroutine(RequestRoutine(request, requestCallback));
    }

    IEnumerator RequestRoutine(RequestAsync request, Action<int> requestCallback)
    {
        using (request)
        {
            yield return NetworkManager.WaitRequest(request);
            int result = request.GetResult();
            if (requestCallback != null) requestCallback(result);
        }
    }
}
