using UnityEngine;
using System.Collections;

// The game's hub: it lives through every scene, holds the data, the scene loader and the popup
// layers, and starts the game once the logo has been shown.
public class GameMgr : MonoBehaviour
{
    public const string LOGIN_SCENE = "Login";
    public const string LOUNGE_SCENE = "Lounge";

    public enum eMarket
    {
        GOOGLE,
        GF,
        IOS,
    }

    public enum eLoginAPI
    {
        GF,
        VELROVO,
    }

    // The store and the sign-in service this build is made for.
    public static eMarket Market = eMarket.GOOGLE;
    public static eLoginAPI LoginAPI = eLoginAPI.GF;

    static GameMgr instance;

    public LoadAllDataScript Database;
    public Transform PopupLayer80;
    public Transform PopupLayer99;
    public GameObject[] PopupType;
    public UILabelReset LabelAlert;
    public SYSMgr_Stage Stage;
    public DefineEnum.eGameMode GameMode;
    public bool IsForceMoveToLounge;
    public bool IsRejoinRaid;
    public bool IsCatchEventIconEffect;
    public SYSMgr_GameSetting GameSetting;

    Sceneloader m_sceneloader = new Sceneloader();

    public static GameMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameMgr)) as GameMgr;
            }
            return instance;
        }
    }

    public Sceneloader Sceneloader
    {
        get { return m_sceneloader; }
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (PopupType == null || PopupType.Length == 0)
        {
            PopupType = new GameObject[(int)UI_PopupMgr.POPUPTYPE.END];
            for (int i = 0; i < PopupType.Length; i++)
            {
                PopupType[i] = Resources.Load("Popup/" + ((UI_PopupMgr.POPUPTYPE)i).ToString()) as GameObject;
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void StartGame()
    {
        StartCoroutine(StartGameRoutine());
    }

    IEnumerator StartGameRoutine()
    {
        Database.LoadAllData();
        while (!Database.IsLoad)
        {
            yield return null;
        }
        yield return StartCoroutine(Sceneloader.LoadScene(LOGIN_SCENE, false));
    }

    // Waits for every request's answer; calls back when all of them succeeded.
    public void RequestWait(System.Action callback, params RequestAsync[] requests)
    {
        StartCoroutine(RequestWaitRoutine(callback, requests));
    }

    IEnumerator RequestWaitRoutine(System.Action callback, RequestAsync[] requests)
    {
        bool success = true;
        foreach (RequestAsync request in requests)
        {
            using (request)
            {
                yield return NetworkManager.WaitRequest(request);
                if (request.GetResult() != RequestAsync.RES_OK)
                {
                    success = false;
                }
            }
        }
        if (success && callback != null)
        {
            callback();
        }
    }

    public void AlertSystemErrorPopup(object error)
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
            string.Format("{0}\n{1}", SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC), error));
    }

    public void AlertNetDBErrorPopup()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR), SYSMgr_Localize.GetText(1137));
    }

    // The server found the client's values tampered with: the game ends once the player has read why.
    public void AlertHackingPopup()
    {
        UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR),
            SYSMgr_Localize.GetText((int)SYSMgr_Localize.eIDXText.POPUP_ERROR_DESC), Application.Quit);
    }
}
