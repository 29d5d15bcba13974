/*
 * Rotates the target around its local down axis by the horizontal drag distance times angSpeed.
 * Drag, touch, stationary and release handlers are subscribed on enable and removed on disable,
 * and Reset restores originAng.
 */
using UnityEngine;

public class RotateByDragScript : MonoBehaviour
{
    public TouchWithNGUIScript touch;
    public GameObject target;
    public Vector3 originAng;
    public float angSpeed = 1.0f;

    void OnEnable()
    {
        touch.Drag += DragRotate;
        touch.OnTouch += OnTouch;
		touch.OnStationary+=Pressed;
		touch.DisTouch +=DisTouch;
    }
	void OnTouch(int code)
	{
	}
	void DisTouch(int code)
	{
	}
	void Pressed(int code)
	{
	}

    public void Reset()
    {
        if (target != null) target.transform.localEulerAngles = originAng;
    }

    void OnDisable()
    {
        touch.Drag -= DragRotate;
		touch.OnTouch -= OnTouch;
		touch.OnStationary-=Pressed;
		touch.DisTouch -=DisTouch;
    }

    void DragRotate (int code, Vector2 deltaPos) 
    {
        if (target == null) return;

        // Each drag event turns the target by at most 20 degrees; for example, deltaPos.x of 30
        // with angSpeed 1 is clamped to 20.
        float angle = Mathf.Clamp(deltaPos.x * angSpeed,-20f,20f);
        
		target.transform.Rotate(Vector3.down, angle);
    }
}
