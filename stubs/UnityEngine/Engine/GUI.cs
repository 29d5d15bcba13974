// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin), written from the game's callers (OnGUI debug panels): draws nothing, no button is pressed, a text field keeps its text.
namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter = 4 }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        readonly System.Collections.Generic.Dictionary<string, GUIStyle> m_styles = new System.Collections.Generic.Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            // A style name that the skin lacks gets a new blank style here, kept for later calls,
            // whereas Unity's skin reports the missing style.
            if (!m_styles.TryGetValue(styleName, out style)) m_styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static string TextField(Rect position, string text) { return text; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical(string style) { }
        public static void EndVertical() { }
        public static bool Button(string text) { return false; }
        public static void Label(string text) { }
        public static void Space(float pixels) { }
    }
}
