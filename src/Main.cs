/*
 * Shows a debug overlay of network state every GUI frame and offers static helpers to build a
 * first game-server message and to log text. Start initializes CMsg when the component starts.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	public static bool isLogin = false;
	public static bool isFullBanner = false;
	private string state;

    public static int accID = 1;

    public GUISkin m_guiSkin;

	// Use this for initialization
	void Start()
	{
        // 給 server 的第一個 ping
        CMsg.Init();        
	}

    void OnGUI()
    {
        GUI.skin = m_guiSkin;
        // Widths are recomputed every frame from the current screen width so controls follow
        // resizes. This changes the assigned GUISkin itself.
        m_guiSkin.button.fixedWidth = Screen.width - 25;
        m_guiSkin.textField.fixedWidth = Screen.width - 25;

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginVertical("box");
        
        GUILayout.Label("Network Test");
        GUILayout.Space(20);

        GUILayout.Label("NativeState:" + NetworkManager.CurrentNetState.ToString());
        GUILayout.Space(10);

        GUILayout.Label("waitTime:" + NetworkManager.m_disconnectStateLimitTime);
        GUILayout.Space(10);
        
        GUILayout.Label("NetState:" + Application.internetReachability.ToString());
        GUILayout.Space(10);
        
        // The game-server socket is queried every frame, so the label always shows its current
        // state.
        GUILayout.Label("SocketState:" + NetworkManager.GetSocketInstance(SeverType.GAME).State.ToString());
        GUILayout.Space(10);
        
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
    
    public static void GameServerInit()
    {
        // PushStart opens the message and PushStop closes it; the two Write calls between them
        // fill its body in order.
        CMsg.PushStart(1280, 0);
        CMsg.Write(accID);    // dummy
        CMsg.Write('A');    // dummy
        CMsg.PushStop();
    }

    // 리ㅅ獨솰레삶땡
    public static void ResetGame()
    {
    }

    public static void DebugLog(string log)
    {
        Debug.Log((log));
    }
}
