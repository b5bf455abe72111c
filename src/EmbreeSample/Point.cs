/*
 * Position in space with settable coordinates, usable wherever the library expects a point.
 * Subtracting two points gives the Vector from the second to the first, and adding a Vector to a
 * point moves it.
 */
using Embree;

namespace EmbreeSample
{
    /// <summary>
    /// Position in space; the difference of two points is a Vector.
    /// </summary>
    public struct Point : IEmbreePoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Point(float x, float y, float z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector operator -(Point a, Point b)
        {
            return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Point operator +(Point p, Vector v)
        {
            return new Point(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        }
    }
}
