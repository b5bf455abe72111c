/*
 * A three-float value type that implements IEmbreeVector and supplies length, normalizing, dot
 * product and arithmetic; every operator builds a new Vector and leaves its operands unchanged.
 */
using Embree;
using System;

namespace EmbreeSample
{
    /// <summary>
    /// Direction or colour with three components, used for ray directions, normals and shading.
    /// </summary>
    public struct Vector : IEmbreeVector
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        /// <summary>
        /// Chaining to this() zeroes the struct first, which older C# requires before
        /// auto-implemented properties can be assigned in a struct constructor.
        /// </summary>
        public Vector(float x, float y, float z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector Zero
        {
            get { return new Vector(0, 0, 0); }
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// Returns the unit vector; a zero vector stays zero.
        /// </summary>
        public Vector Normalize()
        {
            float length = Length();
            // Only an exact zero length is returned as it is, which avoids 0/0 giving NaN
            // components. For example, (3, 0, 4) has length 5 and becomes (0.6, 0, 0.8).
            return length == 0 ? this : this / length;
        }

        public static float Dot(Vector a, Vector b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector operator +(Vector a, Vector b)
        {
            return new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector operator -(Vector a, Vector b)
        {
            return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector operator -(Vector a)
        {
            return new Vector(-a.X, -a.Y, -a.Z);
        }

        public static Vector operator *(Vector a, float s)
        {
            return new Vector(a.X * s, a.Y * s, a.Z * s);
        }

        /// <summary>
        /// This overload puts the scalar on the left, so 2 * v and v * 2 give the same result.
        /// </summary>
        public static Vector operator *(float s, Vector a)
        {
            return new Vector(a.X * s, a.Y * s, a.Z * s);
        }

        /// <summary>
        /// There is no zero check here, so s = 0 gives infinite or NaN components.
        /// </summary>
        public static Vector operator /(Vector a, float s)
        {
            return new Vector(a.X / s, a.Y / s, a.Z / s);
        }
    }
}
