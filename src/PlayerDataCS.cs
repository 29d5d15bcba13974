using UnityEngine;

public class PlayerDataCS : MonoBehaviour {
    private static int count = 0; // Supposed to count the copies of this script, in case it is added more than once.
    private int index; // The order number of this copy in the scene.
    private static PlayerDataCS instance = null;

    public static PlayerDataCS Instance
    {
        get
        {
            // Reuses a copy already in the scene and only creates a new GameObject when none is
            // found.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PlayerDataCS)) as PlayerDataCS;

                if (instance == null)
                {
                    instance = new GameObject("PlayerStateMgrScript").AddComponent<PlayerDataCS>();
                }
            }
            return instance;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Awake()
    {
        // The static count never goes down, so only the first copy ever to wake gets index 0 and
        // survives scene loads; every later copy destroys itself.
        index = PlayerDataCS.count;
        PlayerDataCS.count++;
        if (this.index == 0)
            DontDestroyOnLoad(this.gameObject);  // Mark the firstly added instance as unique singleton instance--don't destroy it when switch scene.
        else  // Multiple instances will not be created in this case because of the unique singleton design; they will destroy them when they switch the scene.
            Destroy(gameObject);
    }
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}
}
