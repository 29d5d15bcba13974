using UnityEngine;

// The effects of a boat (the wake behind it, the splash under it, the dust at speed). They sit at
// the points of the boat's model that bear their names, and go back under this object when the
// model is changed.
public class BoatEffectControlScript : MonoBehaviour
{
    public GameObject BackEffect;
    public GameObject BottomEffect;
    public GameObject SpeedDustEffect;

    private Vector3 m_backEffectScale = Vector3.one;

    void Awake()
    {
        if (BackEffect != null)
            m_backEffectScale = BackEffect.transform.localScale;
    }

    public void SetEffectTransform(GameObject yacht)
    {
        PutAt(BackEffect, yacht, "BackEffect");
        PutAt(BottomEffect, yacht, "BottomEffect");
        PutAt(SpeedDustEffect, yacht, "SpeedDustEffect");
    }

    public void ReleaseEffectTransform()
    {
        PutAt(BackEffect, gameObject, string.Empty);
        PutAt(BottomEffect, gameObject, string.Empty);
        PutAt(SpeedDustEffect, gameObject, string.Empty);
    }

    public void SetActiveEffect(bool active)
    {
        Myutility.SafeActive(BackEffect, active);
        Myutility.SafeActive(BottomEffect, active);
        Myutility.SafeActive(SpeedDustEffect, active);
    }

    // The wake grows with the boat's engine (0 = none, 1 = full).
    public void SetEffectValue(float value)
    {
        if (BackEffect != null)
            BackEffect.transform.localScale = m_backEffectScale * Mathf.Clamp01(value);
    }

    void PutAt(GameObject effect, GameObject owner, string pointName)
    {
        if (effect == null || owner == null)
            return;
        Transform point = string.IsNullOrEmpty(pointName) ? null : Myutility.FindChildrenByPath<Transform>(owner, pointName);
        effect.transform.parent = point != null ? point : owner.transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.identity;
    }
}
