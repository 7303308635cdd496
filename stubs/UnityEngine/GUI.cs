// Stand-in for the Unity engine, so the library builds and runs here. It stands in for the
// renderer: each drawing call writes one line naming the call, its rect and its text, marked
// "(disabled)" when GUI.enabled is off, and interactive calls give the no-input answer.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = "";

        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public GUIContent(GUIContent src)
        {
            text = src.text;
        }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        /// <summary>
        /// Copies nothing from other, unlike Unity, whose copy constructor copies every setting;
        /// this stub's styles hold no settings, so nothing is lost.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
        }

        /// <summary>
        /// A plain measure: 7 pixels a character, one 16-pixel line.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            return new Vector2(content.text.Length * 7f, 16f);
        }

        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
        {
            GUI.Print("GUIStyle.Draw", position, content.text);
        }
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle();
        public GUIStyle horizontalScrollbar = new GUIStyle();
        public GUIStyle window = new GUIStyle();
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static readonly GUISkin _defaultSkin = new GUISkin();
        private static GUISkin _skin = _defaultSkin;

        public static Color color = Color.white;
        public static bool enabled = true;

        /// <summary>
        /// Setting null brings back the built-in default skin.
        /// </summary>
        public static GUISkin skin
        {
            get { return _skin; }
            set { _skin = value ?? _defaultSkin; }
        }

        internal static void Print(string call, Rect position, string text)
        {
            Console.WriteLine(call + " " + position + " \"" + text.Replace("\n", "\\n") + "\"" + (enabled ? "" : " (disabled)"));
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Print("GUI.Window", clientRect, text);
            func(id);
            return clientRect;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which puts the window with this ID in front of the
        /// others.
        /// </summary>
        public static void BringWindowToFront(int windowID)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Print("GUI.Label", position, text);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Print("GUI.Box", position, text);
        }

        public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
        {
            Print("GUI.RepeatButton", position, content.text);
            return false;
        }

        public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
        {
            string[] texts = new string[contents.Length];
            for (int i = 0; i < contents.Length; i++)
                texts[i] = contents[i].text;
            Print("GUI.SelectionGrid", position, string.Join("|", texts));
            return selected;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            Print("GUI.BeginScrollView", position, "");
            return scrollPosition;
        }

        /// <summary>
        /// Empty here; Unity ends the clipping that BeginScrollView began.
        /// </summary>
        public static void EndScrollView()
        {
        }
    }
}
