using System;
using System.Runtime.InteropServices;

namespace EmbreeSample
{
    /// <summary>
    /// Three floats in a row, the point format of the screen-space picking buffers. It converts
    /// to and from SlimDX.Vector3 and to System.Numerics.Vector3, so points can be handed on to
    /// either maths library.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// The unit vector along v; a zero vector stays zero.
        /// </summary>
        public static Vector3 Normalize(Vector3 v)
        {
            float length = v.Length();
            return length == 0 ? v : new Vector3(v.X / length, v.Y / length, v.Z / length);
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator *(Vector3 v, float s)
        {
            return new Vector3(v.X * s, v.Y * s, v.Z * s);
        }

        public static implicit operator Vector3(SlimDX.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static implicit operator SlimDX.Vector3(Vector3 v)
        {
            return new SlimDX.Vector3(v.X, v.Y, v.Z);
        }

        public static implicit operator System.Numerics.Vector3(Vector3 v)
        {
            return new System.Numerics.Vector3(v.X, v.Y, v.Z);
        }
    }
}
