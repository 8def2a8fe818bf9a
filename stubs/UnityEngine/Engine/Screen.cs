// Stand-in for the Unity engine: Screen, the size of the (simulated) display.
namespace UnityEngine
{
    /// <summary>
    /// A 1920 x 1080 display.
    /// </summary>
    public static class Screen
    {
        public static int width => 1920;

        public static int height => 1080;
    }
}
