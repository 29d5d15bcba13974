using UnityEngine;

// The root of a RollList's cells. Its position is how far the list has scrolled: along y for a HEIGHT list
// (up shows later entries), along -x for a WIDTH list (left shows later entries).
public class RollListObjRoot
{
    private const string ROOT_NAME = "Root";

    private RollListSettings settings;
    private Transform root;

    public RollListObjRoot(RollListSettings settings, Transform parent)
    {
        this.settings = settings;
        if (settings.root == null)
        {
            GameObject obj = new GameObject(ROOT_NAME);
            obj.layer = parent.gameObject.layer;
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            settings.root = obj.transform;
        }
        root = settings.root;
    }

    public Transform GetRootTran()
    {
        return root;
    }

    public float GetRootPos()
    {
        Vector3 pos = root.localPosition;
        return settings.direction == RollList.DIRECTION.HEIGHT ? pos.y : -pos.x;
    }

    public void SetRootPos(float value)
    {
        Vector3 pos = root.localPosition;
        if (settings.direction == RollList.DIRECTION.HEIGHT)
        {
            pos.y = value;
        }
        else
        {
            pos.x = -value;
        }
        root.localPosition = pos;
    }

    // After a drag: back within [min, max], onto the nearest cell.
    public void SnapRootPos(float min, float max)
    {
        float value = Mathf.Clamp(GetRootPos(), min, Mathf.Max(min, max));
        if (settings.gap > 0f)
        {
            value = Mathf.RoundToInt(value / settings.gap) * settings.gap;
        }
        SetRootPos(value);
    }
}
