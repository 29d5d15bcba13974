// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode, written from the game's callers: no touch screen, mouse or keys here (the player taps through NGUI's UICamera); the device lies still, face up.
namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1 }
    public enum KeyCode { Escape = 27, Alpha0 = 48, A = 97, D = 100, S = 115, W = 119, RightArrow = 275, LeftArrow = 276 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }
}
