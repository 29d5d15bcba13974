using UnityEngine;

// The manager of the UI2 screens: one in a scene, it holds the UI's cameras.
public class UI2_UIManager : MonoBehaviour
{
    static UI2_UIManager instance;

    [SerializeField] private UICamera m_mainUICamera;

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
}
