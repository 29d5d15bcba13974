// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode, written from the game's callers: no mouse or keys here; one finger,
// held and moved by the player's press, drag and release (through NGUI's UICamera; a tap is delivered whole, with no finger
// left on the screen); the device lies still, face up.
namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2 }
    public enum KeyCode { Escape = 27, Alpha0 = 48, A = 97, D = 100, S = 115, W = 119, RightArrow = 275, LeftArrow = 276 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly System.Collections.Generic.List<Touch> s_fingers = new System.Collections.Generic.List<Touch>();

        public static int touchCount { get { return s_fingers.Count; } }
        public static Touch[] touches { get { return s_fingers.ToArray(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_fingers.Count) throw new System.ArgumentException("Index out of bounds.");
            return s_fingers[index];
        }

        // The finger comes down at the position (phase Began) or, already down, moves there (Moved); Lift takes it away.
        public static void Touch(Vector2 position)
        {
            bool down = s_fingers.Count > 0;
            Touch finger = new Touch { fingerId = 0, position = position, phase = down ? TouchPhase.Moved : TouchPhase.Began };
            if (down) s_fingers[0] = finger; else s_fingers.Add(finger);
        }
        public static void Lift() { s_fingers.Clear(); }

        // At a frame's end a finger that came down or moved in it lies still.
        internal static void EndFrame()
        {
            for (int i = 0; i < s_fingers.Count; i++)
            {
                Touch finger = s_fingers[i];
                finger.phase = TouchPhase.Stationary;
                s_fingers[i] = finger;
            }
        }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }
}
