/*
 * Debug panel that shows the login socket's state and its connected server type in two labels,
 * updated every frame. It disconnects the login server when its button is pressed.
 */
using UnityEngine;

public class DebugNetwork : MonoBehaviour
{
    public UILabel m_socketState;
    public UILabel m_serverState;
    public UI_Button_Action m_actbtnDisconnect;

    void Awake()
    {
        m_actbtnDisconnect.Connect(Act_Disconnect);
    }

    void Update()
    {
        m_socketState.text = NetworkManager.GetSocketInstance(SeverType.LOGIN).State.ToString();
        m_serverState.text = NetworkManager.GetSocketInstance(SeverType.LOGIN).ConnectServerType.ToString();
    }

    void Act_Disconnect()
    {
        NetworkManager.DisConnectLoginServer();
    }
}
