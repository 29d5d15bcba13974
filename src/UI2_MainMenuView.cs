/*
 * Holds the main menu's four button objects, assigned in the Inspector, and exposes each through a
 * read/write property so other code can reach or replace them.
 */
using UnityEngine;

public class UI2_MainMenuView : MonoBehaviour
{
    [SerializeField]
    private GameObject m_btnProfile;
    [SerializeField]
    private GameObject m_btnLogout;
    [SerializeField]
    private GameObject m_btnEnd;
    [SerializeField]
    private GameObject m_btnClose;

    /// <summary>
    /// Each setter only swaps the stored reference; it does not rewire any click handlers.
    /// </summary>
    public GameObject BtnProfile
    {
        get { return m_btnProfile; }
        set { m_btnProfile = value; }
    }

    public GameObject BtnLogout
    {
        get { return m_btnLogout; }
        set { m_btnLogout = value; }
    }

    public GameObject BtnEnd
    {
        get { return m_btnEnd; }
        set { m_btnEnd = value; }
    }

    public GameObject BtnClose
    {
        get { return m_btnClose; }
        set { m_btnClose = value; }
    }

}
