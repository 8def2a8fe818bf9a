// Stand-in for the Unity engine: Mathf, float maths helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float maths as Unity names it.
    /// </summary>
    public static class Mathf
    {
        /// <summary>
        /// Rounds to the nearest int, halves to even (as Unity does).
        /// </summary>
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);

        public static float Clamp01(float value) => Math.Min(Math.Max(value, 0f), 1f);
    }
}
