// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX / Microsoft.DirectX.Direct3D): only the
// Vector3 maths and the Geometry angle conversions that VertexSoftSelectionClerk calls.
using System;

namespace Microsoft.DirectX
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float valueX, float valueY, float valueZ)
        {
            this.X = valueX;
            this.Y = valueY;
            this.Z = valueZ;
        }

        public static Vector3 Empty
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public float Length()
        {
            return (float)Math.Sqrt(this.X * this.X + this.Y * this.Y + this.Z * this.Z);
        }

        public void Normalize()
        {
            float length = this.Length();
            if (length != 0f)
            {
                this.X /= length;
                this.Y /= length;
                this.Z /= length;
            }
        }

        public static float Dot(Vector3 left, Vector3 right)
        {
            return left.X * right.X + left.Y * right.Y + left.Z * right.Z;
        }

        public static Vector3 Cross(Vector3 left, Vector3 right)
        {
            return new Vector3(left.Y * right.Z - left.Z * right.Y, left.Z * right.X - left.X * right.Z, left.X * right.Y - left.Y * right.X);
        }

        public static Vector3 operator -(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        }

        public static Vector3 operator *(Vector3 vec, float scale)
        {
            return new Vector3(vec.X * scale, vec.Y * scale, vec.Z * scale);
        }

        public static Vector3 operator *(float scale, Vector3 vec)
        {
            return new Vector3(vec.X * scale, vec.Y * scale, vec.Z * scale);
        }

        public static bool operator ==(Vector3 left, Vector3 right)
        {
            return left.X == right.X && left.Y == right.Y && left.Z == right.Z;
        }

        public static bool operator !=(Vector3 left, Vector3 right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 && this == (Vector3)obj;
        }

        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ (this.Y.GetHashCode() << 2) ^ (this.Z.GetHashCode() >> 2);
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public static class Geometry
    {
        public static float DegreeToRadian(float degree)
        {
            return degree * (float)(Math.PI / 180.0);
        }

        public static float RadianToDegree(float radian)
        {
            return radian * (float)(180.0 / Math.PI);
        }
    }
}
