/*
 * Links a fish's code, length and ID to a scene GameObject and runs a timed fast swim animation.
 * SetFastAni starts it, and ReleaseFastAni, called with each frame's delta time, counts down three
 * seconds and then returns to the normal clip.
 */
using UnityEngine;

public class FishObject
{
    private const float ANITIME = 3f;
    private const string FASTANINAME = "6";
    private const string NOMALANINAME = "1";

    public GameObject m_object;
    public int m_code;
    public int m_length;
    public long m_id;

    private bool m_isFastAni;
    private float m_remaindoTime;

    public FishObject() { }

    public string AssetName
    {
        get{
            // A code of 0 means no fish, so no base data is looked up.
            if (m_code == 0) return null;
            FishBaseData fishBase = GameMgr.Instance.Database.FindData<FishBaseData>(m_code);
            return fishBase.AssetBundleName;
        }
    }
    public string ResourceName
    { 
        get {
            if (m_code == 0) return null;
            FishBaseData fishBase = GameMgr.Instance.Database.FindData<FishBaseData>(m_code);
            return Myutility.GetResourceName("CA", fishBase.GetAttribute(FishBaseData.eShort.Obj_Firtst), fishBase.GetAttribute(FishBaseData.eShort.Obj_Second));
        }
    }

    public void SetFastAni()
    {
        m_isFastAni = true;
        m_remaindoTime = ANITIME;
        // Objects without an Animation component still get the timer, just no clip change.
        if (m_object.animation != null)
        {
            m_object.animation[FASTANINAME].wrapMode = WrapMode.Loop;
            m_object.animation[FASTANINAME].speed = 2f;
            m_object.animation.Play(FASTANINAME);
        }
    }
    public void ReleaseFastAni(float deltaTime)
    {
        if (!m_isFastAni) return;

        // With 3 s left and a 0.5 s frame, 2.5 s remain; once the time reaches 0 or below, the
        // normal clip plays.
        float remainTime = m_remaindoTime - deltaTime;
        if (remainTime > 0f) m_remaindoTime = remainTime;
        else
        {
            m_remaindoTime = 0f;
            m_isFastAni = false;
            if (m_object.animation != null)
            {
                m_object.animation[FASTANINAME].wrapMode = WrapMode.Loop;
                m_object.animation.Play(NOMALANINAME);
            }
        }
    }
}
