// Stand-in for the Unity engine: Time, read from the player loop's simulated clock.
namespace UnityEngine
{
    /// <summary>
    /// The simulated clock that PlayerLoop advances.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Seconds since the start.
        /// </summary>
        public static float time => (float)PlayerLoop.Clock;

        /// <summary>
        /// The length of the current frame.
        /// </summary>
        public static float deltaTime => PlayerLoop.DeltaTime;

        /// <summary>
        /// Seconds since the start (the same simulated clock).
        /// </summary>
        public static float realtimeSinceStartup => (float)PlayerLoop.Clock;
    }
}
