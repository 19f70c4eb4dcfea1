// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle): the dev scenes' OnGUI calls, which the player loop
// makes once a frame. Nothing is drawn; what a frame's OnGUI calls drew (buttons, boxes, text areas) is kept for the host
// to read (ImmediateGui), and a button returns true in the frame after the host pressed it by its text.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        public static bool Button(Rect position, string text) { return ImmediateGui.Draw("Button", text); }
        public static void Box(Rect position, string text, GUIStyle style) { ImmediateGui.Draw("Box", text); }
        public static string TextArea(Rect position, string text) { ImmediateGui.Draw("TextArea", text); return text; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    /// <summary>
    /// The host's side of the immediate-mode GUI (Unity's rendering and input): what the last frame's OnGUI calls drew,
    /// and a press on a button by its text. A text's runs of white space count as one space; the second button of the
    /// same text in a frame is "TEXT#2", and so on.
    /// </summary>
    public static class ImmediateGui
    {
        public sealed class Element
        {
            public string Owner;
            public string Kind;
            public string Text;
        }

        private static List<Element> drawing = new List<Element>();
        private static List<Element> drawn = new List<Element>();
        private static string owner;
        private static string pressed;

        /// <summary>What the last frame's OnGUI calls drew, in order.</summary>
        public static IList<Element> Drawn { get { return drawn.AsReadOnly(); } }

        /// <summary>Presses the button of that text that the last frame drew; false when it drew none.</summary>
        public static bool Press(string text)
        {
            if (!drawn.Any(e => e.Kind == "Button" && e.Text == text))
                return false;
            pressed = text;
            return true;
        }

        internal static void Begin(MonoBehaviour behaviour) { owner = behaviour.gameObject.name; }

        internal static void EndFrame()
        {
            drawn = drawing;
            drawing = new List<Element>();
            pressed = null;
        }

        internal static bool Draw(string kind, string text)
        {
            string name = Regex.Replace(text ?? string.Empty, @"\s+", " ").Trim();
            if (kind == "Button")
            {
                int same = drawing.Count(e => e.Kind == kind && (e.Text == name || e.Text.StartsWith(name + "#")));
                if (same > 0)
                    name += "#" + (same + 1);
            }
            drawing.Add(new Element { Owner = owner, Kind = kind, Text = name });
            return kind == "Button" && name == pressed;
        }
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
