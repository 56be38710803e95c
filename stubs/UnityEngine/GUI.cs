// Plain stand-in for Unity's immediate-mode GUI (GUI, GUIUtility, GUIStyle, GUISkin): no renderer, it records each repaint's draws and answers the host's clicks and typing.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        // One line per thing drawn while Event.current is a Repaint; the host clears it.
        public static List<string> drawn = new List<string>();
        static Stack<Vector2> groups = new Stack<Vector2>();
        static int lastId;

        internal static void BeginPass()
        {
            lastId = 0;
            matrix = Matrix4x4.identity;
            color = Color.white;
            groups.Clear();
        }

        public static void BeginGroup(Rect r)
        {
            Vector2 o = groups.Count > 0 ? groups.Peek() : new Vector2();
            groups.Push(new Vector2(o.x + r.x, o.y + r.y));
        }

        public static void EndGroup() { groups.Pop(); }

        // The rect in screen pixels (groups, then the matrix), and the matrix's rotation.
        static Rect ToScreen(Rect r, out float angle)
        {
            Vector2 o = groups.Count > 0 ? groups.Peek() : new Vector2();
            Vector2 p = matrix.MultiplyPoint(new Vector2(r.x + o.x, r.y + o.y));
            float sx = (float)Math.Sqrt(matrix.m00 * matrix.m00 + matrix.m10 * matrix.m10);
            float sy = (float)Math.Sqrt(matrix.m01 * matrix.m01 + matrix.m11 * matrix.m11);
            angle = (float)((Math.Atan2(matrix.m10, matrix.m00) * 180 / Math.PI + 360) % 360);
            return new Rect(p.x, p.y, r.width * sx, r.height * sy);
        }

        static bool Inside(Rect r)
        {
            float a;
            Rect s = ToScreen(r, out a);
            Vector2 m = Event.current.mousePosition;
            return m.x >= Math.Min(s.x, s.x + s.width) && m.x < Math.Max(s.x, s.x + s.width)
                && m.y >= Math.Min(s.y, s.y + s.height) && m.y < Math.Max(s.y, s.y + s.height);
        }

        static void Record(string what, Rect r)
        {
            if (Event.current.type != EventType.Repaint)
                return;
            float a;
            Rect s = ToScreen(r, out a);
            string line = what + " " + N(s.x) + "," + N(s.y) + "," + N(s.width) + "," + N(s.height);
            if (a > 0.01f && a < 359.99f)
                line += " rot " + N(a);
            if (color.r != 1 || color.g != 1 || color.b != 1 || color.a != 1)
                line += " color " + N(color.r) + "," + N(color.g) + "," + N(color.b) + "," + N(color.a);
            drawn.Add(line);
        }

        static string N(float f) { return (Math.Round(f, 2) + 0.0).ToString(CultureInfo.InvariantCulture); }

        static string Q(string s) { return "\"" + s.Replace("\n", "\\n") + "\""; }

        static string TexName(Texture t) { return t == null ? "null" : t.name == "" ? "(blank)" : t.name; }

        public static void Label(Rect r, string text) { Record("label " + Q(text), r); }

        /// <summary>
        /// The style is ignored, so the recorded line is the same as without it, while Unity sizes
        /// and colours the text by the style.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) { Record("label " + Q(text), r); }

        public static void DrawTexture(Rect r, Texture t) { Record("tex " + TexName(t), r); }

        /// <summary>
        /// The scale mode is ignored, so the recorded rect is the one given, while Unity fits or
        /// crops the texture inside it by the mode.
        /// </summary>
        public static void DrawTexture(Rect r, Texture t, ScaleMode mode) { Record("tex " + TexName(t), r); }

        public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect uv, bool alphaBlend)
        {
            Record("tex " + TexName(t) + " uv " + N(uv.x) + "," + N(uv.y) + "," + N(uv.width) + "," + N(uv.height), r);
        }

        // A click is a mouse down then up inside the same control, as IMGUI's hot control.
        public static bool Button(Rect r, string text)
        {
            int id = ++lastId;
            Event e = Event.current;
            if (e.type == EventType.MouseDown && Inside(r))
            {
                GUIUtility.hotControl = id;
                e.Use();
            }
            else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
            {
                GUIUtility.hotControl = 0;
                e.Use();
                return Inside(r);
            }
            Record("button " + Q(text), r);
            return false;
        }

        public static string TextField(Rect r, string text, int maxLength) { return Text(r, text, maxLength, false); }

        public static string TextArea(Rect r, string text) { return Text(r, text, -1, true); }

        // Clicking a field gives it keyboard focus; typed characters go to the end of the focused one.
        static string Text(Rect r, string text, int maxLength, bool multiline)
        {
            int id = ++lastId;
            Event e = Event.current;
            if (e.type == EventType.MouseDown && Inside(r))
            {
                GUIUtility.keyboardControl = id;
                e.Use();
            }
            else if (e.type == EventType.KeyDown && GUIUtility.keyboardControl == id)
            {
                // Backspace cuts the last character wherever the caret would be. Unity's field
                // keeps a cursor and selection and handles the arrow keys and Delete, which do
                // nothing here.
                if (e.keyCode == KeyCode.Backspace && text.Length > 0)
                    text = text.Substring(0, text.Length - 1);
                else if (e.character != 0 && (multiline || e.character != '\n') && (maxLength < 0 || text.Length < maxLength))
                    text += e.character;
                e.Use();
            }
            Record((multiline ? "area " : "field ") + Q(text), r);
            return text;
        }
    }

    public static class GUIUtility
    {
        public static int hotControl;
        public static int keyboardControl;

        public static void RotateAroundPivot(float angle, Vector2 pivot)
        {
            double a = angle * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            Matrix4x4 rot = new Matrix4x4 { m00 = c, m01 = -s, m10 = s, m11 = c, m03 = pivot.x - (c * pivot.x - s * pivot.y), m13 = pivot.y - (s * pivot.x + c * pivot.y) };
            GUI.matrix = rot * GUI.matrix;
        }
    }
}
