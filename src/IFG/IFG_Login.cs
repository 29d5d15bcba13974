/*
 * Login contract in which guest and regular login, account creation and binding report int codes
 * through callbacks. The login module reports a string instead, and IsGuest answers directly.
 */
using System;

namespace IFG
{
    public interface IFG_Login
    {
        void Init();

        #region Guest
        string GetGuestID();
        string GetBindingID();
        void RequestGuestLogin(Action<int> requestCallback);
        void RequestRegularLogin(Action<int> requestCallback);
        void CallLoginModule(Action<string> resultCallback);
        void RequestCreateAccount(string nickName, Action<int> requestCallback);
        void RequestCreateGuestAccount(string nickName, Action<int> requestCallback);
        /// <summary>
        /// The callback is optional and defaults to null, so callers may omit it.
        /// </summary>
        void CallBindingModule(Action<int> resultCallback = null);
        void RequestBindAccount(int accID, Action<int> requestCallback);
        #endregion

        void CallShare();
        void CallInvite(Action<int> resultCallback);

        #region Check
        bool IsGuest();
        #endregion
    }
}
