// Stand-in for the Unity engine: GUI, the immediate-mode GUI's shared state.
namespace UnityEngine
{
    /// <summary>
    /// The immediate-mode GUI's colour and window callback type.
    /// </summary>
    public static class GUI
    {
        /// <summary>
        /// Draws the inside of a window.
        /// </summary>
        public delegate void WindowFunction(int id);

        /// <summary>
        /// The tint of what is drawn from now on.
        /// </summary>
        public static Color contentColor = Color.white;
    }

    /// <summary>
    /// A layout hint such as GUILayout.MaxWidth (layout does not change the text drawing).
    /// </summary>
    public sealed class GUILayoutOption
    {
    }
}
