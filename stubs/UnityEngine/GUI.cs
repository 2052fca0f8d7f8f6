// Stands in for the Unity engine's immediate-mode GUI. Each control drawn in a frame is recorded in order with its
// kind and text, so that a host can show the screen as text; the host clicks a control, or types into a field, by its
// number in the last frame, and in the next frame that control returns the click or the new text. Layout, styles,
// skins and matrices only compile.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Control
    {
        public string Kind { get; internal set; }
        public string Text { get; internal set; }
        public bool Enabled { get; internal set; }

        public override string ToString()
        {
            return Kind + (Enabled ? string.Empty : " (disabled)") + ": " + Text;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        internal static List<Control> Drawn = new List<Control>(), Last = new List<Control>();
        internal static int? Clicked;
        internal static string Typed;

        public static bool enabled { get; set; } = true;
        public static Matrix4x4 matrix { get; set; }
        public static int depth { get; set; }
        public static GUISkin skin { get; set; }

        /// <summary>
        /// Unity's GUI.Window returns the rect moved by any dragging of the window. This stub calls
        /// func at once and returns clientRect unchanged.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static void Label(Rect position, string text)
        {
            Draw("Label", text);
        }

        public static bool Button(Rect position, string text)
        {
            return Draw("Button", text);
        }

        internal static void BeginFrame()
        {
            Drawn = new List<Control>();
            enabled = true;
        }

        internal static void EndFrame()
        {
            Last = Drawn;
            Clicked = null;
            Typed = null;
        }

        // Records a control; true when the host clicked it in the last frame and it can be clicked.
        internal static bool Draw(string kind, string text)
        {
            Drawn.Add(new Control { Kind = kind, Text = text, Enabled = enabled });
            return enabled && Typed == null && Clicked == Drawn.Count - 1;
        }

        // Records a text field; the text that the host typed into it, else the text it was given.
        internal static string Edit(string kind, string text)
        {
            if (enabled && Typed != null && Clicked == Drawn.Count)
            {
                text = Typed;
            }
            Drawn.Add(new Control { Kind = kind, Text = text, Enabled = enabled });
            return text;
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Draw("Button", text);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Draw("Button", text);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Draw("Label", text);
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Draw("Label", text);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return GUI.Edit("TextField", text);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            return GUI.Edit("TextArea", text);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return GUI.Draw(value ? "Toggle on" : "Toggle off", text) ? !value : value;
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            int chosen = selected;
            for (int i = 0; i < texts.Length; i++)
            {
                if (GUI.Draw(i == selected ? "Choice (selected)" : "Choice", texts[i]))
                {
                    chosen = i;
                }
            }
            return chosen;
        }

        /// <summary>
        /// Unity returns the position changed by the user's scrolling. This stub returns
        /// scrollPosition as given and draws no scroll bars.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        /// <summary>
        /// These options ignore their value, unlike Unity's, which fix or bound the size of the
        /// control they are given to.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
    }

    public sealed class GUILayoutOption { }

    public class GUISkin { }

    public class GUIStyle
    {
        /// <summary>
        /// Unity looks the name up as a style in the current skin. This stub ignores the name and
        /// gives a blank style.
        /// </summary>
        public static implicit operator GUIStyle(string name)
        {
            return new GUIStyle();
        }
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped, unlike Unity's Rect, which keeps position and size, so
        /// controls here have no place on the screen.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public struct Vector2
    {
        public float x, y;

        public static Vector2 zero
        {
            get { return new Vector2(); }
        }
    }

    public struct Vector3
    {
        public Vector3(float x, float y, float z) { }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Matrix4x4
    {
        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            return new Matrix4x4();
        }
    }
}
