// Stand-in for NGUI's UICamera, written from the game's callers: the touch settings, the last touch, and Tap, which delivers a tap as a touch would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition = Vector2.zero;

	static bool sAllowMultiTouch = true;
	static bool sStickyPress = true;
	internal static GameObject sSelected;

	public static void SetCameraMutiTouch(bool allow) { sAllowMultiTouch = allow; }
	public static void SetCameraSticky(bool sticky) { sStickyPress = sticky; }

	// A finger down and up on the target: it is selected, gets OnPress(true), OnPress(false), then OnClick.
	// An object that a ray cast could not hit (inactive, its collider off, a disabled UIButton) gets nothing.
	public static void Tap(GameObject target)
	{
		if (!CanHit(target)) return;
		lastTouchPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		sSelected = target;
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		if (!target || !target.activeInHierarchy) return;
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (!CanHit(target)) return;
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// A finger held down on the target (pressed true) or lifted from it (false), with no click: a hold, as the treasure
	// mode's salvage and repair buttons are held. The finger stays on the screen (Input's touch) while it is held.
	public static void Press(GameObject target, bool pressed)
	{
		if (pressed && !CanHit(target)) return;
		if (pressed)
		{
			lastTouchPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Input.Touch(lastTouchPosition);
			sSelected = target;
		}
		target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		if (!pressed) Input.Lift();
	}

	// The held finger moves by delta (screen pixels): the pressed object gets OnDrag(delta), as the joypad's stick is pushed.
	public static void Drag(Vector2 delta)
	{
		if (Input.touchCount == 0 || !sSelected) return;
		lastTouchPosition += delta;
		Input.Touch(lastTouchPosition);
		sSelected.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	static bool CanHit(GameObject target)
	{
		if (!target || !target.activeInHierarchy) return false;
		Collider[] colliders = target.GetComponents<Collider>();
		if (colliders.Length > 0)
		{
			bool any = false;
			foreach (Collider c in colliders) any |= c.enabled;
			if (!any) return false;
		}
		foreach (UIButton b in target.GetComponents<UIButton>())
			if (!b.isEnabled) return false;
		return true;
	}
}
