// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle) used by the debug windows.
// Nothing is drawn: each control is recorded for the frame (GUI.LastFrame, printed by the Player's `show`),
// a button returns true once when the Player asked `gui <caption>`, a text field or area returns what the Player
// typed with `guitype <text>`, other controls return their input.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { normal = new GUIStyleState(); }
        public GUIStyle(GUIStyle other) { normal = new GUIStyleState(); if (other != null) { fontSize = other.fontSize; wordWrap = other.wordWrap; alignment = other.alignment; } }
        public GUIStyleState normal { get; set; }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public float fixedWidth { get; set; }
        public bool richText { get; set; }
        public bool stretchHeight { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(), window = new GUIStyle(),
            textField = new GUIStyle(), textArea = new GUIStyle(), verticalScrollbar = new GUIStyle(), verticalScrollbarThumb = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        internal static readonly List<KeyValuePair<string, int>> s_pressCaptions = new List<KeyValuePair<string, int>>();
        static readonly Dictionary<string, int> s_frameCaptions = new Dictionary<string, int>();
        internal static string s_typed;
        static List<string> s_frame = new List<string>();
        static List<string> s_lastFrame = new List<string>();
        internal static bool s_frameDone;
        static readonly GUISkin s_skin = new GUISkin();

        public delegate void WindowFunction(int id);

        /// <summary>Not Unity: the nth button with this caption in a frame returns true, once (the Player's `gui caption [#n]`).</summary>
        public static void Press(string caption, int nth) { s_pressCaptions.Add(new KeyValuePair<string, int>(caption, nth)); }
        /// <summary>Not Unity: the next text field or area drawn takes this text (the Player's `guitype text`).</summary>
        public static void Type(string text) { s_typed = text; }
        /// <summary>Not Unity: the controls the last frame's OnGUI calls made, one "[Kind] text" each.</summary>
        public static string[] LastFrame { get { return s_lastFrame.ToArray(); } }

        internal static void EndFrame()
        {
            s_lastFrame = s_frame;
            s_frame = new List<string>();
            s_frameCaptions.Clear();
        }
        internal static bool PressButton(string text)
        {
            s_frame.Add("[Button] " + text);
            int n;
            s_frameCaptions.TryGetValue(text, out n);
            s_frameCaptions[text] = ++n;
            return s_pressCaptions.Remove(new KeyValuePair<string, int>(text, n));
        }
        internal static void Record(string kind, string text) { s_frame.Add("[" + kind + "] " + text); }
        static string TypedText(string kind, string text)
        {
            if (s_typed != null) { text = s_typed; s_typed = null; }
            Record(kind, text);
            return text;
        }

        public static GUISkin skin { get { return s_skin; } set { } }
        public static Color backgroundColor { get; set; }
        public static Color color { get; set; }

        public static bool Button(Rect position, string text) { return PressButton(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return PressButton(text); }
        public static void Label(Rect position, string text) { Record("Label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text); }
        public static void Box(Rect position, string text) { Record("Box", text); }
        public static string TextField(Rect position, string text, int maxLength) { return TypedText("TextField", text); }
        public static string TextArea(Rect position, string text, int maxLength) { return TypedText("TextArea", text); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("Window", text);
            func(id);
            return clientRect;
        }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.PressButton(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.PressButton(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Label", text); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
