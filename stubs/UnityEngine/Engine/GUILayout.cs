// Stand-in for the Unity engine: GUILayout, the immediate-mode GUI drawn as text lines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI: each OnGUI pass records what it draws as text lines for the screen; a
    /// button returns true when the host clicked its label for this pass.
    /// </summary>
    public static class GUILayout
    {
        /// <summary>
        /// Labels the host clicked, answered in the next pass.
        /// </summary>
        internal static readonly List<string> PendingClicks = new List<string>();

        /// <summary>
        /// The lines drawn by the last finished pass.
        /// </summary>
        internal static List<string> LastPass = new List<string>();

        private static List<string> current = new List<string>();
        private static List<string> row;

        internal static void BeginPass()
        {
            current = new List<string>();
            row = null;
        }

        internal static void EndPass()
        {
            LastPass = current;
            PendingClicks.Clear();
        }

        internal static void ResetState()
        {
            BeginPass();
            EndPass();
        }

        private static void Put(string item) => (row ?? current).Add(item);

        /// <summary>
        /// Draws a window: its title, then what its function draws.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            current.Add("== " + text + " ==");
            func(id);
            return screenRect;
        }

        /// <summary>
        /// Draws a button; true when the host clicked this label.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Put("[" + text + "]");
            return PendingClicks.Remove(text);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            Put(text);
            return text;
        }

        /// <summary>
        /// Starts a row: what is drawn until EndHorizontal shares one line.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) => row = new List<string>();

        public static void EndHorizontal()
        {
            if (row != null)
            {
                current.Add(string.Join(" ", row));
                row = null;
            }
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;

        public static void EndScrollView()
        {
        }

        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();
    }
}
