// Stand-in for the Unity engine: Vector2, a point or size in 2D.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 2D vector; == compares within 1e-5 as Unity does.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public static Vector2 one => new Vector2(1f, 1f);

        public static bool operator ==(Vector2 a, Vector2 b) => (Vector3)a == (Vector3)b;

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public bool Equals(Vector2 other) => x.Equals(other.x) && y.Equals(other.y);

        public override bool Equals(object other) => other is Vector2 v && Equals(v);

        public override int GetHashCode() => HashCode.Combine(x, y);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }
}
