// Stand-in for SlimDX (root namespace): Matrix, a 4x4 float matrix in Direct3D's row-vector,
// left-handed convention (a point is transformed as v * M; the translation is in M41..M43).
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity
        {
            get
            {
                Matrix m = new Matrix();
                m.M11 = 1f; m.M22 = 1f; m.M33 = 1f; m.M44 = 1f;
                return m;
            }
        }

        public float Determinant()
        {
            float a = M33 * M44 - M34 * M43;
            float b = M32 * M44 - M34 * M42;
            float c = M32 * M43 - M33 * M42;
            float d = M31 * M44 - M34 * M41;
            float e = M31 * M43 - M33 * M41;
            float f = M31 * M42 - M32 * M41;
            return M11 * (M22 * a - M23 * b + M24 * c)
                 - M12 * (M21 * a - M23 * d + M24 * e)
                 + M13 * (M21 * b - M22 * d + M24 * f)
                 - M14 * (M21 * c - M22 * e + M23 * f);
        }

        /// <summary>General 4x4 inverse by cofactors; a singular matrix gives a matrix of NaN/infinity
        /// like dividing by a zero determinant does.</summary>
        public static Matrix Invert(Matrix m)
        {
            // 2x2 minors of the lower two rows and of the upper two rows
            float s0 = m.M11 * m.M22 - m.M21 * m.M12;
            float s1 = m.M11 * m.M23 - m.M21 * m.M13;
            float s2 = m.M11 * m.M24 - m.M21 * m.M14;
            float s3 = m.M12 * m.M23 - m.M22 * m.M13;
            float s4 = m.M12 * m.M24 - m.M22 * m.M14;
            float s5 = m.M13 * m.M24 - m.M23 * m.M14;
            float c5 = m.M33 * m.M44 - m.M43 * m.M34;
            float c4 = m.M32 * m.M44 - m.M42 * m.M34;
            float c3 = m.M32 * m.M43 - m.M42 * m.M33;
            float c2 = m.M31 * m.M44 - m.M41 * m.M34;
            float c1 = m.M31 * m.M43 - m.M41 * m.M33;
            float c0 = m.M31 * m.M42 - m.M41 * m.M32;

            float det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
            float inv = 1f / det;

            Matrix r;
            r.M11 = (m.M22 * c5 - m.M23 * c4 + m.M24 * c3) * inv;
            r.M12 = (-m.M12 * c5 + m.M13 * c4 - m.M14 * c3) * inv;
            r.M13 = (m.M42 * s5 - m.M43 * s4 + m.M44 * s3) * inv;
            r.M14 = (-m.M32 * s5 + m.M33 * s4 - m.M34 * s3) * inv;
            r.M21 = (-m.M21 * c5 + m.M23 * c2 - m.M24 * c1) * inv;
            r.M22 = (m.M11 * c5 - m.M13 * c2 + m.M14 * c1) * inv;
            r.M23 = (-m.M41 * s5 + m.M43 * s2 - m.M44 * s1) * inv;
            r.M24 = (m.M31 * s5 - m.M33 * s2 + m.M34 * s1) * inv;
            r.M31 = (m.M21 * c4 - m.M22 * c2 + m.M24 * c0) * inv;
            r.M32 = (-m.M11 * c4 + m.M12 * c2 - m.M14 * c0) * inv;
            r.M33 = (m.M41 * s4 - m.M42 * s2 + m.M44 * s0) * inv;
            r.M34 = (-m.M31 * s4 + m.M32 * s2 - m.M34 * s0) * inv;
            r.M41 = (-m.M21 * c3 + m.M22 * c1 - m.M23 * c0) * inv;
            r.M42 = (m.M11 * c3 - m.M12 * c1 + m.M13 * c0) * inv;
            r.M43 = (-m.M41 * s3 + m.M42 * s1 - m.M43 * s0) * inv;
            r.M44 = (m.M31 * s3 - m.M32 * s1 + m.M33 * s0) * inv;
            return r;
        }

        public static Matrix Transpose(Matrix m)
        {
            return new Matrix
            {
                M11 = m.M11, M12 = m.M21, M13 = m.M31, M14 = m.M41,
                M21 = m.M12, M22 = m.M22, M23 = m.M32, M24 = m.M42,
                M31 = m.M13, M32 = m.M23, M33 = m.M33, M34 = m.M43,
                M41 = m.M14, M42 = m.M24, M43 = m.M34, M44 = m.M44
            };
        }

        public static Matrix Multiply(Matrix a, Matrix b)
        {
            Matrix r;
            r.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41;
            r.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42;
            r.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43;
            r.M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44;
            r.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41;
            r.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42;
            r.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43;
            r.M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44;
            r.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41;
            r.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42;
            r.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43;
            r.M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44;
            r.M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41;
            r.M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42;
            r.M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43;
            r.M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44;
            return r;
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M41 = x; m.M42 = y; m.M43 = z;
            return m;
        }

        public static Matrix Translation(Vector3 v) { return Translation(v.X, v.Y, v.Z); }

        public static Matrix Scaling(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M11 = x; m.M22 = y; m.M33 = z;
            return m;
        }

        public static Matrix Scaling(Vector3 v) { return Scaling(v.X, v.Y, v.Z); }

        public static Matrix RotationX(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M22 = c; m.M23 = s; m.M32 = -s; m.M33 = c;
            return m;
        }

        public static Matrix RotationY(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = c; m.M13 = -s; m.M31 = s; m.M33 = c;
            return m;
        }

        public static Matrix RotationZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = c; m.M12 = s; m.M21 = -s; m.M22 = c;
            return m;
        }

        /// <summary>Rotation by angle (radians) about axis (normalized here), clockwise when looking
        /// down the axis toward the origin, as RotationX/Y/Z.</summary>
        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            axis.Normalize();
            float x = axis.X, y = axis.Y, z = axis.Z;
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle), t = 1f - c;
            Matrix m = Identity;
            m.M11 = x * x * t + c; m.M12 = x * y * t + z * s; m.M13 = x * z * t - y * s;
            m.M21 = x * y * t - z * s; m.M22 = y * y * t + c; m.M23 = y * z * t + x * s;
            m.M31 = x * z * t + y * s; m.M32 = y * z * t - x * s; m.M33 = z * z * t + c;
            return m;
        }

        public static Matrix RotationQuaternion(Quaternion q)
        {
            float xx = q.X * q.X, yy = q.Y * q.Y, zz = q.Z * q.Z;
            float xy = q.X * q.Y, xz = q.X * q.Z, yz = q.Y * q.Z;
            float wx = q.W * q.X, wy = q.W * q.Y, wz = q.W * q.Z;
            Matrix m = Identity;
            m.M11 = 1f - 2f * (yy + zz); m.M12 = 2f * (xy + wz); m.M13 = 2f * (xz - wy);
            m.M21 = 2f * (xy - wz); m.M22 = 1f - 2f * (xx + zz); m.M23 = 2f * (yz + wx);
            m.M31 = 2f * (xz + wy); m.M32 = 2f * (yz - wx); m.M33 = 1f - 2f * (xx + yy);
            return m;
        }

        public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
        {
            float yScale = (float)(1.0 / Math.Tan(fov * 0.5));
            Matrix m = new Matrix();
            m.M11 = yScale / aspect;
            m.M22 = yScale;
            m.M33 = zfar / (zfar - znear);
            m.M34 = 1f;
            m.M43 = -znear * zfar / (zfar - znear);
            return m;
        }

        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 zaxis = Vector3.Normalize(target - eye);
            Vector3 xaxis = Vector3.Normalize(Vector3.Cross(up, zaxis));
            Vector3 yaxis = Vector3.Cross(zaxis, xaxis);
            Matrix m = Identity;
            m.M11 = xaxis.X; m.M12 = yaxis.X; m.M13 = zaxis.X;
            m.M21 = xaxis.Y; m.M22 = yaxis.Y; m.M23 = zaxis.Y;
            m.M31 = xaxis.Z; m.M32 = yaxis.Z; m.M33 = zaxis.Z;
            m.M41 = -Vector3.Dot(xaxis, eye);
            m.M42 = -Vector3.Dot(yaxis, eye);
            m.M43 = -Vector3.Dot(zaxis, eye);
            return m;
        }

        /// <summary>Mirror through the plane (normalized here): p' = p - 2 (n.p + d) n.</summary>
        public static Matrix Reflection(Plane plane)
        {
            plane.Normalize();
            float a = plane.Normal.X, b = plane.Normal.Y, c = plane.Normal.Z, d = plane.D;
            Matrix m = Identity;
            m.M11 = 1f - 2f * a * a; m.M12 = -2f * a * b; m.M13 = -2f * a * c;
            m.M21 = -2f * a * b; m.M22 = 1f - 2f * b * b; m.M23 = -2f * b * c;
            m.M31 = -2f * a * c; m.M32 = -2f * b * c; m.M33 = 1f - 2f * c * c;
            m.M41 = -2f * a * d; m.M42 = -2f * b * d; m.M43 = -2f * c * d;
            return m;
        }

        public static Matrix operator *(Matrix a, Matrix b) { return Multiply(a, b); }

        public static Matrix operator -(Matrix a, Matrix b)
        {
            Matrix r;
            r.M11 = a.M11 - b.M11; r.M12 = a.M12 - b.M12; r.M13 = a.M13 - b.M13; r.M14 = a.M14 - b.M14;
            r.M21 = a.M21 - b.M21; r.M22 = a.M22 - b.M22; r.M23 = a.M23 - b.M23; r.M24 = a.M24 - b.M24;
            r.M31 = a.M31 - b.M31; r.M32 = a.M32 - b.M32; r.M33 = a.M33 - b.M33; r.M34 = a.M34 - b.M34;
            r.M41 = a.M41 - b.M41; r.M42 = a.M42 - b.M42; r.M43 = a.M43 - b.M43; r.M44 = a.M44 - b.M44;
            return r;
        }

        public static Matrix Lerp(Matrix a, Matrix b, float t)
        {
            Matrix r;
            r.M11 = a.M11 + (b.M11 - a.M11) * t; r.M12 = a.M12 + (b.M12 - a.M12) * t; r.M13 = a.M13 + (b.M13 - a.M13) * t; r.M14 = a.M14 + (b.M14 - a.M14) * t;
            r.M21 = a.M21 + (b.M21 - a.M21) * t; r.M22 = a.M22 + (b.M22 - a.M22) * t; r.M23 = a.M23 + (b.M23 - a.M23) * t; r.M24 = a.M24 + (b.M24 - a.M24) * t;
            r.M31 = a.M31 + (b.M31 - a.M31) * t; r.M32 = a.M32 + (b.M32 - a.M32) * t; r.M33 = a.M33 + (b.M33 - a.M33) * t; r.M34 = a.M34 + (b.M34 - a.M34) * t;
            r.M41 = a.M41 + (b.M41 - a.M41) * t; r.M42 = a.M42 + (b.M42 - a.M42) * t; r.M43 = a.M43 + (b.M43 - a.M43) * t; r.M44 = a.M44 + (b.M44 - a.M44) * t;
            return r;
        }

        public static bool operator ==(Matrix a, Matrix b)
        {
            return a.M11 == b.M11 && a.M12 == b.M12 && a.M13 == b.M13 && a.M14 == b.M14
                && a.M21 == b.M21 && a.M22 == b.M22 && a.M23 == b.M23 && a.M24 == b.M24
                && a.M31 == b.M31 && a.M32 == b.M32 && a.M33 == b.M33 && a.M34 == b.M34
                && a.M41 == b.M41 && a.M42 == b.M42 && a.M43 == b.M43 && a.M44 == b.M44;
        }

        public static bool operator !=(Matrix a, Matrix b) { return !(a == b); }

        public bool Equals(Matrix other) { return this == other; }
        public override bool Equals(object obj) { return obj is Matrix && this == (Matrix)obj; }

        public override int GetHashCode()
        {
            return M11.GetHashCode() ^ M22.GetHashCode() * 3 ^ M33.GetHashCode() * 7 ^ M44.GetHashCode() * 11
                ^ M41.GetHashCode() * 13 ^ M42.GetHashCode() * 17 ^ M43.GetHashCode() * 19 ^ M12.GetHashCode() * 23;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                "[[M11:{0} M12:{1} M13:{2} M14:{3}] [M21:{4} M22:{5} M23:{6} M24:{7}] [M31:{8} M32:{9} M33:{10} M34:{11}] [M41:{12} M42:{13} M43:{14} M44:{15}]]",
                M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }
    }
}
