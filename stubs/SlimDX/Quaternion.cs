// Stand-in for SlimDX (root namespace): Quaternion (X, Y, Z vector part, W scalar part), in the
// same convention as Matrix.RotationQuaternion.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        /// <summary>The unit quaternion of the rotation part of m (m's upper 3x3 must be a pure rotation).</summary>
        public static Quaternion RotationMatrix(Matrix m)
        {
            Quaternion q;
            float trace = m.M11 + m.M22 + m.M33;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q.W = 0.25f * s;
                q.X = (m.M23 - m.M32) / s;
                q.Y = (m.M31 - m.M13) / s;
                q.Z = (m.M12 - m.M21) / s;
            }
            else if (m.M11 >= m.M22 && m.M11 >= m.M33)
            {
                float s = (float)Math.Sqrt(1f + m.M11 - m.M22 - m.M33) * 2f;
                q.X = 0.25f * s;
                q.Y = (m.M12 + m.M21) / s;
                q.Z = (m.M13 + m.M31) / s;
                q.W = (m.M23 - m.M32) / s;
            }
            else if (m.M22 > m.M33)
            {
                float s = (float)Math.Sqrt(1f + m.M22 - m.M11 - m.M33) * 2f;
                q.Y = 0.25f * s;
                q.X = (m.M12 + m.M21) / s;
                q.Z = (m.M23 + m.M32) / s;
                q.W = (m.M31 - m.M13) / s;
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m.M33 - m.M11 - m.M22) * 2f;
                q.Z = 0.25f * s;
                q.X = (m.M13 + m.M31) / s;
                q.Y = (m.M23 + m.M32) / s;
                q.W = (m.M12 - m.M21) / s;
            }
            return q;
        }

        public static bool operator ==(Quaternion a, Quaternion b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return this == other; }
        public override bool Equals(object obj) { return obj is Quaternion && this == (Quaternion)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919) ^ (W.GetHashCode() * 104729); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2} W:{3}", X, Y, Z, W);
        }
    }
}
