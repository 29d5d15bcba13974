using UnityEngine;

// The touches that drag a RollList: a press that starts on the list (on a collider of its objects) starts a drag,
// which goes on while the press is held and ends when it is let go. The distance is in the list's space,
// along the way the list scrolls.
public class RollListInput
{
    private enum eState { NONE, START, DRAG, END, IGNORE }

    private RollListSettings settings;
    private Transform trans;
    private eState state = eState.NONE;
    private Vector3 startPos;
    private Vector3 currPos;

    public RollListInput(RollListSettings settings, Transform trans)
    {
        this.settings = settings;
        this.trans = trans;
    }

    public void Update()
    {
        bool pressed = Input.touchCount > 0 || Input.GetMouseButton(0);
        if (!pressed)
        {
            state = (state == eState.START || state == eState.DRAG) ? eState.END : eState.NONE;
            return;
        }

        Vector3 screenPos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
        if (state == eState.START || state == eState.DRAG)
        {
            state = eState.DRAG;
            currPos = ToLocal(screenPos);
        }
        else if (state != eState.IGNORE)
        {
            // A press that starts off the list drags nothing until it is let go.
            state = IsOnList(screenPos) ? eState.START : eState.IGNORE;
            startPos = currPos = ToLocal(screenPos);
        }
    }

    public bool IsStartDrag()
    {
        return state == eState.START;
    }

    public bool IsDragging()
    {
        return state == eState.START || state == eState.DRAG;
    }

    public bool IsEndDrag()
    {
        return state == eState.END;
    }

    public float GetDragDistance()
    {
        Vector3 delta = currPos - startPos;
        return settings.direction == RollList.DIRECTION.HEIGHT ? delta.y : -delta.x;
    }

    private Vector3 ToLocal(Vector3 screenPos)
    {
        if (settings.touchCamera == null)
        {
            return screenPos;
        }
        return trans.InverseTransformPoint(settings.touchCamera.ScreenToWorldPoint(screenPos));
    }

    private bool IsOnList(Vector3 screenPos)
    {
        if (settings.touchCamera == null)
        {
            return false;
        }
        RaycastHit hit;
        Ray ray = settings.touchCamera.ScreenPointToRay(screenPos);
        return Physics.SphereCast(ray, 0f, out hit, settings.touchCamera.farClipPlane) && hit.transform.IsChildOf(trans);
    }
}
