/*
 * Hands out one controller, taking one already in the scene before making a persistent one, whose
 * block object is built on first use.
 */
using UnityEngine;

// A screen-wide collider in front of the UI: while it is enabled no touch reaches the screens below.
public class TouchBlockController : MonoBehaviour
{
    static TouchBlockController instance;

    [SerializeField]
    private GameObject m_block;

    public static TouchBlockController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TouchBlockController)) as TouchBlockController;
                if (instance == null)
                {
                    GameObject obj = new GameObject("TouchBlockController");
                    DontDestroyOnLoad(obj);
                    instance = obj.AddComponent<TouchBlockController>();
                }
            }
            return instance;
        }
    }

    public bool isEnabled
    {
        // Reading this may build the block.
        get { return Block.activeSelf; }
        set { Block.SetActive(value); }
    }

    GameObject Block
    {
        get
        {
            if (m_block == null)
            {
                // Made on first use when none is assigned: a child holding a box collider the size
                // of the screen in pixels, starting inactive so nothing is blocked until isEnabled
                // is set.
                m_block = new GameObject("Block");
                m_block.transform.parent = transform;
                BoxCollider box = m_block.AddComponent<BoxCollider>();
                box.size = new Vector3(Screen.width, Screen.height, 1f);
                m_block.SetActive(false);
            }
            return m_block;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
