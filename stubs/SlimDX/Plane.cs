// Stand-in for SlimDX (root namespace): Plane, the points p with Dot(Normal, p) + D == 0.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Plane : IEquatable<Plane>
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector3 normal, float d) { Normal = normal; D = d; }

        /// <summary>The plane through point with the given normal (used as given, not normalized).</summary>
        public Plane(Vector3 point, Vector3 normal)
        {
            Normal = normal;
            D = -Vector3.Dot(normal, point);
        }

        /// <summary>Scales Normal to unit length and D with it; a zero normal is left as it is.</summary>
        public void Normalize()
        {
            float len = Normal.Length();
            if (len == 0f) return;
            float inv = 1f / len;
            Normal = Normal * inv;
            D *= inv;
        }

        public static bool operator ==(Plane a, Plane b) { return a.Normal == b.Normal && a.D == b.D; }
        public static bool operator !=(Plane a, Plane b) { return !(a == b); }

        public bool Equals(Plane other) { return this == other; }
        public override bool Equals(object obj) { return obj is Plane && this == (Plane)obj; }
        public override int GetHashCode() { return Normal.GetHashCode() ^ (D.GetHashCode() * 397); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Normal:{0} D:{1}", Normal, D);
        }
    }
}
