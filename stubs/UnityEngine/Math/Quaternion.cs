// Stand-in for the Unity engine: Quaternion, a rotation (kept here as its euler angles).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A rotation, held as euler angles in degrees, each in [0, 360).
    /// </summary>
    [Serializable]
    public struct Quaternion
    {
        [SerializeField]
        private Vector3 euler;

        public static Quaternion Euler(Vector3 angles) => new Quaternion { euler = NormalizeEuler(angles) };

        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));

        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = NormalizeEuler(value);
        }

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

        public override string ToString() => "Euler" + euler;
    }
}
