/*
 * Drives the fishing bait's cast. StartDownBait resets the bait and camera and plays a cast clip.
 * The animation event added in Awake then calls CastComplete. Its coroutine orbits the camera,
 * settles the bait into an idle clip and finally sets the scene's fishing state to CastComplet.
 * ChangeBait swaps the bait's visual model, which is loaded from an asset bundle by item code.
 * Awake caches the camera's starting local pose, which StartDownBait restores on every cast. It
 * also finds the bubble and sparkle child objects that OnEnable hides and StartDownBait shows.
 */
using UnityEngine;
using System.Collections;


public class Bait : MonoBehaviour
{
    #region CONSTS
    private const int TYPE_RIVER = 1;
    private const string ANI_RIVER = "Bait_River";
    private const string ANI_RIVER_IDLE = "Bait_Idle_River";

    
    private const int TYPE_SEA = 2;
    private const string ANI_SEA = "Bait";
    private const string ANI_SEA_IDLE = "Bait_Idle";

    #endregion

    /// <summary>
    /// Item code of the current bait visual; 0 means no visual is attached.
    /// </summary>
    private int _code;
    /// <summary>
    /// Stage type from the last StartDownBait call; the value 1 picks the river clips, any other
    /// value picks the sea clips.
    /// </summary>
    private int stageType;
    private Vector3 origin_Camera1Pos;
    private Vector3 origin_Camera1Rot;

    //------------------------------------------------
    #region PUBLIC_VARS
    public Transform camera1;
    public ThirdPersonCamera_Mode m_thirdCamera;

    /// <summary>
    /// Parent of the bait visual. OnEnable tilts it to (0,0,180) and StartDownBait tilts it to
    /// (-90,0,0).
    /// </summary>
    public Transform m_biatResourceParentTrans; //기존 비주얼 어태치 부위
    private GameObject m_baitResource;

    public GameObject baitObj;
    #endregion
    //------------------------------------------------
    #region PRIVATE_VARS

    Animation baitAni;

    GameObject mBubble;
    GameObject mSparkling;
    #endregion
    //------------------------------------------------

    #region Unity_Methods
    public void Awake()
    {
        // Both cast clips get the same event at 6f, so CastComplete fires whichever stage type is
        // playing.
        baitAni = baitObj.animation;
        AnimationEventSendMsg aniE = baitObj.GetComponent<AnimationEventSendMsg>();
        aniE.AddEvent(CastComplete, ANI_SEA, 6f);
        aniE.AddEvent(CastComplete, ANI_RIVER, 6f);

        // Captured once here so each StartDownBait can put camera1 back to this pose after the
        // previous cast's orbit moved it.
        origin_Camera1Pos = camera1.localPosition;
        origin_Camera1Rot = camera1.localEulerAngles;

        mBubble = Myutility.FindChildrenByPath(gameObject, "Bait/T_Bait/into_bubble");
        mSparkling = Myutility.FindChildrenByPath(gameObject, "Bait/T_Bait/sparkling");
        
    }

    public void OnEnable()
    {
        // Resets the bait to its resting pose and hides the splash effects until the next
        // StartDownBait.
        m_biatResourceParentTrans.localEulerAngles = new Vector3(0, 0, 180);
        baitObj.transform.localPosition = Vector3.zero;
        baitObj.transform.localRotation = Quaternion.identity;
        baitObj.SetActive(true);

        mBubble.SetActive(false);
        mSparkling.SetActive(false);
    }

    #endregion

    //------------------------------------------------

    public void ReVisuable()
    {
        baitObj.SetActive(true);
        // Re-shows the bait and points the third-person camera and the rod line's end point back
        // at it.
        m_thirdCamera.ChangeTarget(camera1, 3.0f);
        FishingSceneController.Instance.rodLine.SetEndPoint(baitObj.transform);
    }

    public void CastComplete()
    {
        StartCoroutine(CastCompleteRoutin());
    }

    public IEnumerator CastCompleteRoutin()
    {
        // The idle clip is picked from the stage type stored by StartDownBait, so the two calls
        // must pair up.
        string aniName = (stageType == 1) ? ANI_RIVER_IDLE : ANI_SEA_IDLE;

        float time = 0f;
        // Orbits camera1 around the bait at 180 degrees per second for about one second, so it
        // turns roughly half a circle.
        while (time < 1.0f)
        {
            camera1.RotateAround(baitObj.transform.position, Vector3.up, 180 * Time.deltaTime);
            time += Time.deltaTime;
            yield return null;
        }

        CancelInvoke("BaitRotation");
        // Moves this object to where the bait ended up and zeroes the bait's local offset, so
        // later positions are measured from the landing point.
        gameObject.transform.position = baitObj.transform.position;

        baitObj.transform.localPosition = Vector3.zero;

        // ClampForever holds the idle clip on its last frame instead of ending it.
        baitAni[aniName].wrapMode = WrapMode.ClampForever;
        baitAni[aniName].speed = 1.5f;
        baitAni.Play(aniName);

        // The fishing state only changes half a second after the idle clip starts.
        yield return new WaitForSeconds(0.5f);
        FishingSceneController.Instance.FishingState = eFishingState.CastComplet;
    }

    public void ActiveEffectSpark()
    {
        Vector3 pos = gameObject.transform.position;
        // Spawns pool entry 2 at this object's position, with no parent.
        PoolManager.Instance.Spawn(2, null, pos, Quaternion.identity);
    }

    public void StartDownBait(int type)
    {
        stageType = type;
        string aniName = (stageType == 1) ? ANI_RIVER : ANI_SEA;

        // Drops this object to local y = -0.5 and leaves x and z unchanged.
        Vector3 pos = gameObject.transform.localPosition;
        pos.y = -0.5f;
        gameObject.transform.localPosition = pos;
        m_biatResourceParentTrans.localEulerAngles = new Vector3(-90, 0, 0);

        baitObj.transform.localPosition = Vector3.zero;
        baitObj.transform.localRotation = Quaternion.identity;
        baitObj.SetActive(true);

        camera1.localPosition = origin_Camera1Pos;
        camera1.localEulerAngles = origin_Camera1Rot;

        // The cast clip plays once at double speed, and its event at 6f leads into CastComplete.
        baitAni[aniName].wrapMode = WrapMode.Once;
        baitAni[aniName].speed = 2;
        baitAni.Play(aniName);
        m_thirdCamera.ChangeTarget(camera1, 3.0f);

        mBubble.SetActive(true);
        mSparkling.SetActive(true);
    }
    //--------------------------------------------------------------------
    public void ChangeBait(int code)
    {
        // A repeated call with the same code does nothing, so the current visual stays.
        if (code != _code)
        {
            // The code is stored before loading. If the bundle load returns null, no visual is
            // attached, and a later call with this same code will not try again.
            _code = code;

            if (m_baitResource != null)
            {
                Destroy(m_baitResource);
                m_baitResource = null;
            }

            // Code 0 only clears the visual.
            if (code == 0)
                return;

            ItemData data = GameMgr.Instance.Database.FindData<ItemData>(code);
            short fishFirtst = data.GetAttribute(ItemData.eShort.Obj_Firtst);
            short fishSecond = data.GetAttribute(ItemData.eShort.Obj_Second);

            // The resource name uses both item attributes, but the bundle name uses only the
            // first. The bundle path becomes "AJ/<bundleName>".
            string resName = Myutility.GetResourceName("AJ", fishFirtst, fishSecond);
            string bundleName = Myutility.GetResourceName("AJ", fishFirtst);

            GameObject obj = AssetBundleMgr.LoadResource(string.Format("{0}/{1}", "AJ", bundleName), resName) as GameObject;

            if (obj != null)
            {
                if (m_baitResource != null)
                {
                    Destroy(m_baitResource);
                    m_baitResource = null;
                }

                m_baitResource = Instantiate(obj) as GameObject;
                // The new visual is attached under the bait resource parent, so it follows that
                // parent's tilt.
                Myutility.SetTransformByParent(m_baitResource.transform, m_biatResourceParentTrans, true);
            }
        }
    }
    //---------------------------------------------------------------




}
