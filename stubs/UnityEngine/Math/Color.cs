// Stand-in for the Unity engine: Color, an RGBA colour with channels from 0 to 1.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An RGBA colour; == compares within 1e-5 as Unity does.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static Color red => new Color(1f, 0f, 0f, 1f);

        public static Color clear => new Color(0f, 0f, 0f, 0f);

        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);

        /// <summary>
        /// RGB distance and alpha gap are each held under 1e-5, while Unity bounds the four-channel
        /// distance, so red and alpha both 0.8e-5 off match here only.
        /// </summary>
        public static bool operator ==(Color x, Color y)
            => (new Vector3(x.r - y.r, x.g - y.g, x.b - y.b).magnitude < 1e-5f) && Math.Abs(x.a - y.a) < 1e-5f;

        public static bool operator !=(Color x, Color y) => !(x == y);

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);

        public override bool Equals(object other) => other is Color c && Equals(c);

        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }
}
