using UnityEngine;

/// <summary>
/// Effect 오브젝트 타입 버프, 디버프
/// </summary>
public enum eRacingEffectObject : byte
{
    BOOST, SLOW, STOP, RANDOM,
    /// <summary>
    /// The aliases share values with the first three, so code cannot tell BOOST from SPEEDUP.
    /// </summary>
    SPEEDUP = BOOST, SPEEDDOWN = SLOW, DISODER = STOP,
}

public class RacingEffectObject : MonoBehaviour
{
    #region public members 
    //작동타입.
    public eRacingEffectObject m_type;
    //구간연출 지속 시간.
    public float m_remainTime;
    // 연출 이펙트 등 재생시 변인.
    public float[] m_params;

    /// <summary>
    /// 렌더 오브젝트
    /// </summary>
    public GameObject m_renderObj;

    /// <summary>
    /// 기존 애니매이션
    /// </summary>
    public AnimationClip m_idleAniClip;
    /// <summary>
    /// 변경될 애니매이션
    /// </summary>
    public AnimationClip m_HideAniClip;
    /// <summary>
    /// 렌더 오브젝트를 제외한 이 컴포넌트 오브젝트의 활성화 여부.
    /// </summary>
    public bool m_isCollider;

    #endregion

    private Animation m_ani;
    /// 재등장 시간.
    private float m_responTime = 10;
    private int m_tagetLayer;
    private float m_tempTime;

    public void SetTargetLayer(int targetLayer)
    {
        m_tagetLayer = targetLayer;
        // 이펙트는 오브젝트 끼리 충돌은 하면 안된다.
        if (collider != null)
        {
            // Forced to a trigger so hits arrive through OnTriggerEnter instead of a physical
            // collision.
            if (collider.isTrigger == false)
            {
                collider.isTrigger = true;
            }
        }
    }

    private void OnEnable()
    {
        // The first child must be the render object and must carry an Animation. This overrides
        // any Inspector value.
        m_renderObj = transform.GetChild(0).gameObject;
        m_ani = m_renderObj.animation;

        Active();
    }

    private void Active()
    {
        m_ani.clip = m_idleAniClip;
        m_isCollider = true;
        collider.enabled = m_isCollider;
        m_tempTime = 0;
        m_ani.Play();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != m_tagetLayer)
            return;

        // GetComponent<MonoBehaviour> returns only the first MonoBehaviour, so the
        // IF_RaacingEffect implementation must be that component.
        IF_RaacingEffect q_EffectTarget = other.GetComponent<MonoBehaviour>() as IF_RaacingEffect;
        if (q_EffectTarget == null)
            return;
        eRacingEffectObject type = m_type;
        if (type == eRacingEffectObject.RANDOM)
        {
            // The int Random.Range excludes its max, so this picks BOOST, SLOW or STOP and never
            // RANDOM again.
            type = (eRacingEffectObject)((int)eRacingEffectObject.BOOST + Random.Range((int)eRacingEffectObject.BOOST, (int)eRacingEffectObject.RANDOM));
        }

        // 효과를 요트 또는 물체에게 전달.
        q_EffectTarget.SetracingEffect(type, m_remainTime, m_params);

        // The collider stays off until Update has counted m_responTime, 10 seconds, after this
        // hit.
        m_isCollider = false;
        m_ani.clip = m_HideAniClip;
        collider.enabled = m_isCollider;
        m_ani.Play();
    }

    private void Update()
    {
        // 만약 등장한 Object가 충돌되어 등장시 바로 숨겨졌다면 이후의 처리를 하지 않음.
        if (m_isCollider)
            return;

        // m_tempTime is zeroed in Active and only advances while hidden, so the delay counts from
        // the hit.
        if (m_tempTime >= m_responTime)
        {
            m_isCollider = true;
            collider.enabled = m_isCollider;
            Active();
        }

        m_tempTime += Time.deltaTime;
    }
}
