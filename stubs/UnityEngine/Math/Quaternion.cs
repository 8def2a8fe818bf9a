// Stand-in for the Unity engine: Quaternion, a rotation; the stand-in keeps none, only the euler
// angle wrapping that Transform uses.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A rotation; euler angles are in degrees, each in [0, 360).
    /// </summary>
    [Serializable]
    public struct Quaternion
    {
        /// <summary>
        /// Each angle brought into [0, 360).
        /// </summary>
        internal static Vector3 NormalizeEuler(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));

        private static float Wrap(float angle)
        {
            float a = angle % 360f;
            a = a < 0f ? a + 360f : a;
            return a >= 359.99999f ? 0f : a;
        }
    }
}
