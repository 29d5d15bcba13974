/*
 * A timed big-fishing zone that tracks whether the yacht is inside its radius. Call Init once
 * before use to cache the controller, child objects and transform. SpawnWithInit then places the
 * zone, sets its expiry time and reads its fish code and fish name from the database. Each frame,
 * Update checks the expiry, then compares the yacht's horizontal distance to the range, raising
 * enter and leave events on the scene controller. SetAppear shows or hides the zone and its map
 * marker. Release runs on expiry or when too many catches are counted; it clears the state, tells
 * the controller, and deactivates the object only once.
 */
using UnityEngine;


public class BigFishingZone : MonoBehaviour
{
    long m_startTime;
    long m_endTime;
    
    /// <summary>
    /// Serialized so the seconds left stay visible in the inspector; Update recalculates it every
    /// frame.
    /// </summary>
    [SerializeField]
    private int	m_remainTime;
    int m_duringSec;
    int m_maxFishingCount;
    int m_fishingCount;
    int m_dataCode;
    bool m_isApper;
    bool m_enteredPlayer;

    Transform m_target;
    GameObject m_object;
    GameObject m_effect;
    Transform m_tran;

    /// <summary>
    /// Guards Release so the controller is notified only once per spawn.
    /// </summary>
    bool m_isActive = true;
    /// <summary>
    /// Radius in world units on the XZ plane. For example, a yacht offset of (3, 0, 2) gives
    /// sqrt(13), about 3.61, which is outside.
    /// </summary>
    float m_range = 3.5f;
    int m_fishCode;
    string m_fishName;

    SYSMgr_FishTypeZone m_controller;

    public bool IsApper { get { return m_isApper; } }

    public void Init(SYSMgr_FishTypeZone controller)
    {
        m_controller = controller;

        m_object = Myutility.FindChildrenByPath<Transform>(gameObject, "Z-007_1").gameObject;
        m_effect = Myutility.FindChildrenByPath<Transform>(gameObject, "pv").gameObject;

        m_tran = this.transform;
    }

    //-----------------------------------------------------------------------------------------
    public void SpawnWithInit(Vector3 pos,int dataCode, int maxFishingCount, int duringSecond)
    {
        m_duringSec = duringSecond;
        m_startTime = Define.GetCurrentTimeTotalSecondBy1970();
        // Start and end are whole seconds since 1970, so the zone lasts duringSecond seconds from
        // this call.
        m_endTime = m_startTime + m_duringSec;

        m_dataCode = dataCode;
        m_isActive = true;
        m_isApper = false;        
        m_maxFishingCount = maxFishingCount;
        m_fishingCount = 0;
        m_tran.position = pos;
        // The yacht is the only target whose distance is tracked.
        m_target = FishingSceneController.Instance.yacht.transform;

        m_enteredPlayer = false;

        var db = GameMgr.Instance.Database;
        m_fishCode = db.FindData<FishTypeZoneData>(dataCode).GetAttribute(FishTypeZoneData.eInt.FishCode);
        m_fishName = db.FindData<TextData>(db.FindData<FishBaseData>(m_fishCode).GetAttribute(FishBaseData.eInt.TextCode)).GetAttribute(TextData.eStr.Text1);

        this.gameObject.SetActive(true);

        // Visibility follows the controller's current appear flag, not a parameter.
        SetAppear(m_controller.IsAppear);

    }

    void Update()
    {
        var now = Define.GetCurrentTimeTotalSecondBy1970();

        m_remainTime = (int)(m_endTime - now);

        // Release deactivates the object, but the rest of this Update still runs in the same
        // frame.
        if (m_remainTime <= 0)
        {
            Release();
        }


        Vector3 dir = m_target.position - m_tran.position;

        // The height difference is dropped, so only horizontal distance counts.
        Vector2 chk = new Vector2(dir.x, dir.z);


        float dist = chk.magnitude;

        if (m_isApper)
        {
            eFishingState state = FishingSceneController.Instance.FishingState;

            if (m_enteredPlayer)
            {
                // Leaving only counts while the state is DrivingMode or CastingMode. In any other
                // state the player stays marked as inside, even when out of range.
                if (m_range < dist)
                {
                    if (state == eFishingState.DrivingMode || state == eFishingState.CastingMode)
                    {
                        m_enteredPlayer = false;
                        m_effect.SetActive(true);

                        UI_PopupMgr.ChangeManual(true, new string []{ SYSMgr_Localize.GetText(1323)});
                        FishingSceneController.Instance.EnterFishTypeZone(m_fishCode, false);
                    }
                }
            }
            else
            {
                // Entering is accepted in any fishing state. It reports the zone mission, shows
                // the manual text with the fish name, and then notifies the scene controller.
                if (m_range >= dist)
                {
                    m_enteredPlayer = true;
                    m_effect.SetActive(false);

                    int missionCode = Myutility.ConvertCodeToInt(Define.CM_FISHINGZONE, 0);
                    StartCoroutine(GameMgr.Instance.Mission.ReciveMissionCompleteCode(missionCode, 0));
                    UI_PopupMgr.ChangeManual(true, new string[] { SYSMgr_Localize.GetText(1322), string.Format(SYSMgr_Localize.GetText(2038), m_fishName), string.Format(SYSMgr_Localize.GetText(2033), m_fishName) });



                    FishingSceneController.Instance.EnterFishTypeZone(m_fishCode, true);
                }
            }
        }
        else
        {
            // When the zone is hidden, a player still marked as inside is sent a leave event.
            if (m_enteredPlayer)
            {
                m_enteredPlayer = false;
                FishingSceneController.Instance.EnterFishTypeZone(m_fishCode, false);
            }
        }
    }

    public void SetAppear(bool isActive)
    {
        m_isApper = isActive;
        m_object.SetActive(isActive);
        // The map marker is keyed by the data code, so removal needs the same code that was used
        // when it was added.
        m_effect.SetActive(isActive);

        if(isActive)
        {
            GameMgr.Instance.MapIndicate.AddIndicate(m_dataCode, MapIndicate.type.BIGFISHINGZONE, m_tran.position);
        }
        else
        {
            GameMgr.Instance.MapIndicate.RemoveIndicate(m_dataCode, MapIndicate.type.BIGFISHINGZONE);
        }
    }
    //-----------------------------------------------------------------------------------------
    public void Release()
    {
        if (!m_isActive)
            return;

        // This must run before m_dataCode is zeroed, or the map marker removal would use code 0.
        SetAppear(false);

        m_duringSec = 0;
        m_dataCode = 0;
        m_isActive = false;
        m_maxFishingCount = 0;
        m_fishingCount = 0;

        if (m_enteredPlayer)
        {
            m_enteredPlayer = false;
            // m_fishCode is not cleared, so the leave event still carries this zone's fish.
            FishingSceneController.Instance.EnterFishTypeZone(m_fishCode, false);
        }

        m_controller.ReleaseBigFishingZone();
        this.gameObject.SetActive(false);
    }
    //-----------------------------------------------------------------------------------------
    public void FishingCountUp()
    {
        this.m_fishingCount++;

        // Release happens on the catch after the maximum. With a maximum of 3, the fourth call
        // releases the zone.
        if (m_fishingCount > m_maxFishingCount)
        {
            Release();
        }
    }

    public bool IsEnteredPlayer()
    {
        return m_enteredPlayer;
    }

    public bool IsActive()
    {
        return m_isActive;
    }

    public int GetFishTypeZoneCode()
    {
        return m_dataCode;
    }
}
