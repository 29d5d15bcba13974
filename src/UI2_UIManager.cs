using System;
using System.Collections.Generic;
using UnityEngine;

// The manager of the UI2 screens: one in a scene, it holds the UI's cameras and the scene's view
// controllers by their view code (a child object named after its code, else the prefab
// Resources/UI2/<code> loaded on first use), shows and hides them, and keeps the stack of the
// screens that Back returns to.
public class UI2_UIManager : MonoBehaviour
{
    const string UI_PATH = "UI2/";

    static UI2_UIManager instance;

    [SerializeField] private UICamera m_mainUICamera;
    [SerializeField] private UICamera m_popupUICamera;

    private Dictionary<UI2_ViewCode, MonoUI2> m_controllers;
    private readonly HashSet<MonoUI2> m_initialized = new HashSet<MonoUI2>();
    private readonly List<UI2_ViewCode> m_uiStack = new List<UI2_ViewCode>();
    private readonly List<UI2_ViewCode> m_showList = new List<UI2_ViewCode>();

    public static UI2_UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(UI2_UIManager)) as UI2_UIManager;
            }
            return instance;
        }
    }

    // The camera that draws the screens and takes their touches.
    public UICamera MainUICamera
    {
        get { return m_mainUICamera; }
    }

    // The camera that draws the popups over the screens.
    public UICamera PopupUICaemra
    {
        get { return m_popupUICamera; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        FindControllers();
    }

    // The view controllers under the manager, each given the code its object is named after, then set up.
    private Dictionary<UI2_ViewCode, MonoUI2> FindControllers()
    {
        if (m_controllers != null)
        {
            return m_controllers;
        }
        m_controllers = new Dictionary<UI2_ViewCode, MonoUI2>();
        MonoUI2[] found = GetComponentsInChildren<MonoUI2>(true);
        foreach (MonoUI2 controller in found)
        {
            UI2_ViewCode code;
            if (Enum.TryParse(controller.gameObject.name, out code))
            {
                controller.ViewCode = code;
                m_controllers[code] = controller;
            }
        }
        foreach (MonoUI2 controller in found)
        {
            InitController(controller);
        }
        return m_controllers;
    }

    private void InitController(MonoUI2 controller)
    {
        if (m_initialized.Contains(controller))
        {
            return;
        }
        m_initialized.Add(controller);
        controller.Init();
        if (controller.ViewCode != UI2_ViewCode.NONE && !m_controllers.ContainsKey(controller.ViewCode))
        {
            m_controllers[controller.ViewCode] = controller;
        }
    }

    // The screen's prefab, made under the manager; null where no prefab holds a controller of that type.
    private MonoUI2 LoadController(UI2_ViewCode code, Type type)
    {
        UnityEngine.Object prefab = Resources.Load(UI_PATH + code, type == typeof(MonoUI2) ? typeof(GameObject) : type);
        GameObject prefabObj = prefab is Component ? ((Component)prefab).gameObject : prefab as GameObject;
        if (prefabObj == null)
        {
            Debug.LogWarning("UI2_UIManager: no view for " + code);
            return null;
        }
        GameObject obj = (GameObject)Instantiate(prefabObj);
        obj.name = code.ToString();
        obj.transform.parent = transform;
        MonoUI2 controller = obj.GetComponent(type) as MonoUI2;
        if (controller == null)
        {
            Debug.LogWarning("UI2_UIManager: no view for " + code);
            Destroy(obj);
            return null;
        }
        controller.ViewCode = code;
        m_controllers[code] = controller;
        InitController(controller);
        return controller;
    }

    // A controller of the scene by its code: the manager's own, else one set up elsewhere (the game
    // manager's, kept across scenes) that already answers to the code.
    private MonoUI2 FindController(UI2_ViewCode code)
    {
        MonoUI2 controller;
        if (FindControllers().TryGetValue(code, out controller) && controller != null)
        {
            InitController(controller);
            return controller;
        }
        foreach (UnityEngine.Object found in FindObjectsOfType(typeof(MonoUI2)))
        {
            controller = (MonoUI2)found;
            if (controller.ViewCode == code)
            {
                m_initialized.Add(controller);
                m_controllers[code] = controller;
                return controller;
            }
        }
        return null;
    }

    public MonoUI2 GetUIController(UI2_ViewCode code)
    {
        return FindController(code) ?? LoadController(code, typeof(MonoUI2));
    }

    public T GetUIController<T>(UI2_ViewCode code) where T : MonoUI2
    {
        return (FindController(code) ?? LoadController(code, typeof(T))) as T;
    }

    public bool IsActiveSelf(UI2_ViewCode code)
    {
        MonoUI2 controller = FindController(code);
        return controller != null && controller.ViewActiveSelf;
    }

    public void ShowUI(UI2_ViewCode code, Action onShow = null)
    {
        MonoUI2 controller = GetUIController(code);
        if (controller == null)
        {
            return;
        }
        if (!m_showList.Contains(code))
        {
            m_showList.Add(code);
        }
        if (controller is UI2_Move)
        {
            ((UI2_Move)controller).Show();
        }
        else
        {
            controller.SetActive(true);
        }
        if (onShow != null)
        {
            onShow();
        }
    }

    // Hides the screen; with bAddStackView the screen on top of the stack (when another) shows again.
    public void HideUI(UI2_ViewCode code, bool bAddStackView = true)
    {
        MonoUI2 controller = FindController(code);
        if (controller != null)
        {
            if (controller is UI2_Move)
            {
                ((UI2_Move)controller).Hide();
            }
            else
            {
                controller.SetActive(false);
                HideComplete(code);
            }
        }
        if (bAddStackView && m_uiStack.Count > 0 && m_uiStack[m_uiStack.Count - 1] != code)
        {
            ShowUI(m_uiStack[m_uiStack.Count - 1]);
        }
    }

    // The screen has finished hiding (its animation has run to its end).
    public void HideComplete(UI2_ViewCode code)
    {
        m_showList.Remove(code);
    }

    // Puts the screen on top of the stack; a screen already in it drops what stands above it.
    public void PushUIStack(UI2_ViewCode code)
    {
        int index = m_uiStack.IndexOf(code);
        if (index >= 0)
        {
            m_uiStack.RemoveRange(index + 1, m_uiStack.Count - index - 1);
            return;
        }
        m_uiStack.Add(code);
    }

    public bool IsUIStack()
    {
        return m_uiStack.Count > 0;
    }

    // Back: the screen hides and leaves the stack, and the screen below it shows again.
    public void MovePopUI(UI2_ViewCode code)
    {
        HideUI(code, false);
        if (m_uiStack.Count > 0 && m_uiStack[m_uiStack.Count - 1] == code)
        {
            m_uiStack.RemoveAt(m_uiStack.Count - 1);
        }
        if (m_uiStack.Count > 0)
        {
            ShowUI(m_uiStack[m_uiStack.Count - 1]);
        }
    }

    // Opens the menu (the sign-in service's own) over the screen that called it.
    public void ShowMenu(UI2_ViewCode callViewCode)
    {
        UI2_ViewCode menuCode = GameMgr.LoginAPI == GameMgr.eLoginAPI.VELROVO ? UI2_ViewCode.LOUNGE_MENU_VELROVO : UI2_ViewCode.LOUNGE_MENU;
        UI2_Menu menu = GetUIController(menuCode) as UI2_Menu;
        if (menu == null)
        {
            return;
        }
        menu.CallViewCode = callViewCode;
        ShowUI(menuCode);
    }

    // Hides every screen shown and empties the stack (the scene is being left).
    public void ClearUI()
    {
        foreach (UI2_ViewCode code in m_showList.ToArray())
        {
            HideUI(code, false);
        }
        m_showList.Clear();
        m_uiStack.Clear();
    }

    // Lets the objects of the scene's screens go (not those kept across scenes).
    public void DestroyUI()
    {
        if (m_controllers != null)
        {
            foreach (MonoUI2 controller in m_controllers.Values)
            {
                if (controller != null && controller.transform.IsChildOf(transform))
                {
                    Destroy(controller.gameObject);
                }
            }
        }
        m_controllers = new Dictionary<UI2_ViewCode, MonoUI2>();
        m_initialized.Clear();
        m_showList.Clear();
        m_uiStack.Clear();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
