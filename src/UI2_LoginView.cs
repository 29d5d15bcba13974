/*
 * Holds the login screen's inputs and buttons, set in the inspector, and hands them out read-only.
 * UI2_LoginViewController reads the typed text from the inputs, matches a clicked object against
 * the buttons to choose the way in, and sets the nickname input's submit handler.
 */
using UnityEngine;

// The login screen's parts: the e-mail id, password and nickname inputs, and the buttons of each way in.
public class UI2_LoginView : MonoBehaviour
{
    #region Prefab Mapping
    [SerializeField] private UIInput m_inputID;
    [SerializeField] private UIInput m_inputPassword;
    [SerializeField] private UIInput m_inputNickName;
    [SerializeField] private GameObject m_btnGuestLogin;
    [SerializeField] private GameObject m_btnLogin;
    [SerializeField] private GameObject m_btnJoin;
    [SerializeField] private GameObject m_btnFacebookLogin;
    #endregion

    #region Property
    /// <summary>
    /// Getters only, so code cannot swap these references.
    /// </summary>
    public UIInput InputID { get { return m_inputID; } }
    public UIInput InputPassword { get { return m_inputPassword; } }
    public UIInput InputNickName { get { return m_inputNickName; } }
    public GameObject BtnGuestLogin { get { return m_btnGuestLogin; } }
    public GameObject BtnLogin { get { return m_btnLogin; } }
    public GameObject BtnJoin { get { return m_btnJoin; } }
    public GameObject BtnFacebookLogin { get { return m_btnFacebookLogin; } }
    #endregion
}
