// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle): the dev scenes' OnGUI calls are harmless and keep
// the state they set; nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        public static bool Button(Rect position, string text) { return false; }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static string TextArea(Rect position, string text) { return text; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    public sealed class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }
}
