using System;
using System.Collections;
using UnityEngine;

// The login screen: a guest logs in with this device's key (a new guest joins first with the nickname typed),
// an e-mail account logs in or joins with the id, password and nickname typed, a Facebook user logs in with the
// device's Facebook id (joining first with the nickname typed). A login that succeeds hands over to the login scene.
public class UI2_LoginViewController : MonoUI2, UI2_Move
{
    const string KEY_FACEBOOK_ID = "FACEBOOK_ID";
    const int RES_NO_ACCOUNT = 5;
    const int TEXT_TITLE = 1316, TEXT_NO_NICKNAME = 1416, TEXT_WRONG_ID = 1344;   // "알림", "닉네임을 입력하세요.", "사용할 수 없는 아이디입니다."

    #region Prefab Binding
    [SerializeField] private UI2_LoginView m_view;
    #endregion

    // A guest or Facebook join that waits for the nickname to be typed (again after a refused one).
    private Action<string> m_joinWithNickName;

    public override void Init()
    {
        ViewCode = UI2_ViewCode.LoginView;
        UIEventListener.Get(m_view.BtnGuestLogin).onClick = Act;
        UIEventListener.Get(m_view.BtnLogin).onClick = Act;
        UIEventListener.Get(m_view.BtnJoin).onClick = Act;
        UIEventListener.Get(m_view.BtnFacebookLogin).onClick = Act;
        m_view.InputNickName.onSubmit = OnSubmitNickName;
        m_view.gameObject.SetActive(false);
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }

    private void Act(GameObject g)
    {
        if (IsActiveAble == false)
            return;

        if (g == m_view.BtnGuestLogin)
        {
            StartRequest(GameMgr.Instance.ILogin.RequestGuestLogin, nick => GameMgr.Instance.ILogin.RequestCreateGuestAccount(nick, JoinResult(Act_GuestLogin)));
        }
        else if (g == m_view.BtnLogin)
        {
            Act_AccountLogin();
        }
        else if (g == m_view.BtnJoin)
        {
            Act_Join();
        }
        else if (g == m_view.BtnFacebookLogin)
        {
            Act_FacebookLogin();
        }
    }

    private void Act_GuestLogin()
    {
        StartRequest(GameMgr.Instance.ILogin.RequestGuestLogin, null);
    }

    // An e-mail join: an empty field is refused with the game's text; the nickname check says with its popup whether the
    // nickname is taken (a taken one stops the join); a join that the server still refuses (its id taken) says the id cannot be used.
    private void Act_Join()
    {
        SYSMgr_Account account = GameMgr.Instance.Account;
        if (string.IsNullOrEmpty(m_view.InputID.text) || string.IsNullOrEmpty(m_view.InputPassword.text) || string.IsNullOrEmpty(m_view.InputNickName.text))
        {
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(TEXT_TITLE), SYSMgr_Localize.GetText(string.IsNullOrEmpty(m_view.InputNickName.text) ? TEXT_NO_NICKNAME : TEXT_WRONG_ID), 0);
            return;
        }
        IsActiveAble = false;
        StartCoroutine(RequestRoutine(account.RequestAccountNickCheck(m_view.InputNickName.text), check =>
        {
            if (check != RequestAsync.RES_OK)
            {
                IsActiveAble = true;
                return;
            }
            StartCoroutine(RequestRoutine(account.RequestAccountCreate(m_view.InputID.text, m_view.InputPassword.text, m_view.InputNickName.text), result =>
            {
                if (result != RequestAsync.RES_OK)
                    UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(TEXT_TITLE), SYSMgr_Localize.GetText(TEXT_WRONG_ID), 0);
                JoinResult(Act_AccountLogin)(result);
            }));
        }));
    }

    private void Act_AccountLogin()
    {
        IsActiveAble = false;
        StartCoroutine(RequestRoutine(GameMgr.Instance.Account.RequestAccountLogin(m_view.InputID.text, m_view.InputPassword.text), LoginResult(null)));
    }

    private void Act_FacebookLogin()
    {
        SYSMgr_Account account = GameMgr.Instance.Account;
        IsActiveAble = false;
        StartCoroutine(RequestRoutine(account.RequestFacebookLogin(FacebookID()), LoginResult(nick =>
            StartCoroutine(RequestRoutine(account.RequestFacebookJoin(FacebookID(), nick), JoinResult(Act_FacebookLogin))))));
    }

    // The Facebook stand-in's user: this device's id, made once and kept across runs.
    public static string FacebookID()
    {
        return DeviceUserID(KEY_FACEBOOK_ID);
    }

    // A sign-in service's user on this device (the Facebook and Google stand-ins'), by its key: its id, made once and kept across runs.
    public static string DeviceUserID(string key)
    {
        string id = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString("N").Substring(0, 15);
            PlayerPrefs.SetString(key, id);
            PlayerPrefs.Save();
        }
        return id;
    }

    private void StartRequest(Action<Action<int>> request, Action<string> join)
    {
        IsActiveAble = false;
        request(LoginResult(join));
    }

    private IEnumerator RequestRoutine(RequestAsync request, Action<int> callback)
    {
        using (request)
        {
            yield return NetworkManager.WaitRequest(request);
            callback(request.GetResult());
        }
    }

    // A login's result: success goes on into the game; no account asks for the nickname to join with.
    private Action<int> LoginResult(Action<string> join)
    {
        return result =>
        {
            IsActiveAble = true;
            if (result == RequestAsync.RES_OK)
            {
                IsActiveAble = false;
                LoginSceneController.Instance.LoginComplete();
            }
            else if (result == RES_NO_ACCOUNT && join != null)
            {
                m_joinWithNickName = join;
                if (string.IsNullOrEmpty(m_view.InputNickName.text))
                {
                    m_view.InputNickName.selected = true;
                }
                else
                {
                    IsActiveAble = false;
                    join(m_view.InputNickName.text);
                }
            }
        };
    }

    // A join's result: the new account logs in; a failure has shown its popup.
    private Action<int> JoinResult(Action login)
    {
        return result =>
        {
            IsActiveAble = true;
            if (result == RequestAsync.RES_OK)
            {
                login();
            }
        };
    }

    private void OnSubmitNickName(string nickName)
    {
        if (m_joinWithNickName == null || string.IsNullOrEmpty(nickName) || IsActiveAble == false)
            return;
        IsActiveAble = false;
        m_joinWithNickName(nickName);
    }

    #region Page Open & Close
    public void Show()
    {
        m_view.gameObject.SetActive(true);
        IsActiveAble = true;
    }

    public void Hide()
    {
        IsActiveAble = false;
        m_view.gameObject.SetActive(false);
        Uimgr.HideComplete(ViewCode);
    }
    #endregion

    #region Page Logic
    public override void UIRefresh()
    {
    }

    public override void Back()
    {
        GameMgr.Instance.EscapeKey();
    }
    #endregion
}
