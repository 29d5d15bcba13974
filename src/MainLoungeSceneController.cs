using UnityEngine;
using System.Collections;

// The lounge scene's controller: it gives the lounge's screens the scene's 3D parts (the lounge, the
// character select stage, the yacht), opens character select for a player who has no character yet
// and the main lounge otherwise, and moves on to the scene of the mode the player chose.
public class MainLoungeSceneController : MonoBehaviour, IF_SceneRelease
{
    public const string FISHING_SCENE = "Fishing";
    public const string RACING_SCENE = "Racing";
    public const string TREASURE_SCENE = "TreasureMode";

    static MainLoungeSceneController instance;

    [SerializeField] private LoungeController m_loungeController;
    [SerializeField] private CharacterSelectLoungeController m_characterSelectController;
    [SerializeField] private YachtScript m_yacht;
    [SerializeField] private AquariumController m_aquariumController;
    [SerializeField] private Camera m_basicBGCamera;
    [SerializeField] private Camera m_raceBGCamera;

    public static MainLoungeSceneController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    IEnumerator Start()
    {
        GameMgr gm = GameMgr.Instance;
        UI2_UIManager uiMgr = UI2_UIManager.Instance;

        gm.state = DefineEnum.eUserState.LOUNGE;
        uiMgr.GetUIController<UI2_MainLoungeViewController>(UI2_ViewCode.MainLoungeView).Set(m_loungeController, m_yacht);
        uiMgr.GetUIController<UI2_CharacterSelectViewController>(UI2_ViewCode.CharacterSelectView).Set(m_characterSelectController, m_yacht);
        uiMgr.GetUIController<UI2_AquariumViewController>(UI2_ViewCode.Aquarium).Set(m_aquariumController);
        m_loungeController.SetActive(false);
        m_characterSelectController.SetActive(false);
        SetLoungeRenderSetting();
        yield return null;

        bool loaded = false;   // the running events (the lounge shows their buttons), their progress and the event shop's items
        gm.RequestWait(() => loaded = true, gm.GameEvent.RequestEventList(), gm.GameEvent.RequestEventProgress(), gm.GameEvent.RequestEventShopItemList());
        while (!loaded)
        {
            yield return null;
        }

        if (gm.Player.SelectCharacter == (byte)DefineEnum.eCharacterType.N)
        {
            uiMgr.ShowUI(UI2_ViewCode.CharacterSelectView);
        }
        else
        {
            gm.Player.SetAllOptionSetup();   // the chosen character's options, as its select sets them up (the player's updates wait for them)
            uiMgr.ShowUI(UI2_ViewCode.MainLoungeView);
        }
        gm.Sceneloader.CompleteInitialize();
    }

    // Fishing needs a rod, a reel and a yacht on.
    public bool CheckAbleFishing()
    {
        SYSMgr_Inventory inventory = GameMgr.Instance.Inventory;
        DefineEnum.eParts[] needs = { DefineEnum.eParts.ROD, DefineEnum.eParts.REEL, DefineEnum.eParts.YACHT };
        foreach (DefineEnum.eParts parts in needs)
        {
            InventoryItemData item = inventory.FindPartsItemByparsIndex((int)parts);
            if (item == null || item.itemID == 0)
            {
                return false;
            }
        }
        return true;
    }

    // The lounge's own look again (after the aquarium's).
    public void SetLoungeRenderSetting()
    {
        ChangeBasicBGCamera();
    }

    public void ChangeBasicBGCamera()
    {
        Myutility.SafeActive(m_raceBGCamera, false);
        Myutility.SafeActive(m_basicBGCamera, true);
    }

    public void ChangeRaceBGCamera()
    {
        Myutility.SafeActive(m_basicBGCamera, false);
        Myutility.SafeActive(m_raceBGCamera, true);
    }

    // Leaves the lounge for the scene of the game mode chosen.
    public void MoveScene()
    {
        string sceneName;
        switch (GameMgr.Instance.GameMode)
        {
            case DefineEnum.eGameMode.RACING:
                sceneName = RACING_SCENE;
                break;
            case DefineEnum.eGameMode.TREASURE:
                sceneName = TREASURE_SCENE;
                break;
            default:
                sceneName = FISHING_SCENE;
                break;
        }
        GameMgr.Instance.StartCoroutine(GameMgr.Instance.Sceneloader.LoadScene(sceneName, true));
    }

    void IF_SceneRelease.SceneRelease()
    {
        UI2_UIManager uiMgr = UI2_UIManager.Instance;
        uiMgr.ClearUI();
        uiMgr.GetUIController<UI2_MainLoungeViewController>(UI2_ViewCode.MainLoungeView).Release();
        uiMgr.GetUIController<UI2_CharacterSelectViewController>(UI2_ViewCode.CharacterSelectView).Release();
        uiMgr.DestroyUI();
        GameMgr.Instance.Sceneloader.CompleteRelease();
    }
}
