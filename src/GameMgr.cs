using UnityEngine;
using System.Collections;

// The game's hub: it lives through every scene, holds the data, the scene loader and the popup
// layers, and starts the game once the logo has been shown.
public class GameMgr : MonoBehaviour
{
    public const string LOGIN_SCENE = "Login";
    public const string LOUNGE_SCENE = "Lounge";

    static GameMgr instance;

    public LoadAllDataScript Database;
    public Transform PopupLayer80;
    public Transform PopupLayer99;
    public GameObject[] PopupType;
    public UILabelReset LabelAlert;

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
}
