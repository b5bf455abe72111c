using System;
using SlimDX;

namespace LanlaNor
{
    /// <summary>
    /// Matrix helpers (SlimDX row-vector convention: rows 1-3 are the X, Y and Z axes, row 4
    /// the translation).
    /// </summary>
    public static partial class My3DUtil
    {
        private static Vector3 Row(Matrix m, int i)
        {
            switch (i)
            {
                case 0: return new Vector3(m.M11, m.M12, m.M13);
                case 1: return new Vector3(m.M21, m.M22, m.M23);
                case 2: return new Vector3(m.M31, m.M32, m.M33);
                default: return new Vector3(m.M41, m.M42, m.M43);
            }
        }

        private static Matrix FromRows(Vector3 x, Vector3 y, Vector3 z, Vector3 t)
        {
            Matrix m = Matrix.Identity;
            m.M11 = x.X; m.M12 = x.Y; m.M13 = x.Z;
            m.M21 = y.X; m.M22 = y.Y; m.M23 = y.Z;
            m.M31 = z.X; m.M32 = z.Y; m.M33 = z.Z;
            m.M41 = t.X; m.M42 = t.Y; m.M43 = t.Z;
            return m;
        }

        /// <summary>Orthonormal axes from three rows: X is kept in direction, Y and Z are made perpendicular.</summary>
        private static void Orthonormalize(ref Vector3 x, ref Vector3 y, ref Vector3 z)
        {
            bool mirrored = Vector3.Dot(Vector3.Cross(x, y), z) < 0;
            x = NormalizeVector3(x);
            if (x == Vector3.Zero)
                x = new Vector3(1, 0, 0);
            y = NormalizeVector3(y - x * Vector3.Dot(y, x));
            if (y == Vector3.Zero)
                y = AnyPerpendicular(x);
            z = NormalizeVector3(Vector3.Cross(x, y));
            if (mirrored)
                z = -z;
        }

        private static Vector3 AnyPerpendicular(Vector3 v)
        {
            Vector3 other = Math.Abs(v.Y) < 0.9f ? new Vector3(0, 1, 0) : new Vector3(1, 0, 0);
            return NormalizeVector3(Vector3.Cross(other, v));
        }

        /// <summary>The matrix with its axes scaled to length 1 (scale removed); translation kept.</summary>
        public static Matrix NormalizeMatrix(Matrix m)
        {
            return FromRows(NormalizeVector3(Row(m, 0)), NormalizeVector3(Row(m, 1)), NormalizeVector3(Row(m, 2)), Row(m, 3));
        }

        /// <summary>Removes the scale and returns it in scale (the lengths of the three axes).</summary>
        public static Matrix NormalizeMatrix(Matrix m, ref Vector3 scale)
        {
            scale = new Vector3(Row(m, 0).Length(), Row(m, 1).Length(), Row(m, 2).Length());
            return NormalizeMatrix(m);
        }

        /// <summary>With orthogonalize the axes are also made perpendicular to each other.</summary>
        public static Matrix NormalizeMatrix(Matrix m, bool orthogonalize)
        {
            if (!orthogonalize)
                return NormalizeMatrix(m);
            Vector3 x = Row(m, 0), y = Row(m, 1), z = Row(m, 2);
            Orthonormalize(ref x, ref y, ref z);
            return FromRows(x, y, z, Row(m, 3));
        }

        /// <summary>Makes the axes perpendicular again, keeping their lengths and the translation.</summary>
        public static Matrix RegulateMatrix(Matrix m)
        {
            Vector3 x = Row(m, 0), y = Row(m, 1), z = Row(m, 2);
            float sx = x.Length(), sy = y.Length(), sz = z.Length();
            Orthonormalize(ref x, ref y, ref z);
            return FromRows(x * sx, y * sy, z * sz, Row(m, 3));
        }

        /// <summary>
        /// A newly computed (rotated) matrix cleaned of drift against the previous one: its axes
        /// are made perpendicular and given the previous matrix's axis lengths.
        /// </summary>
        public static Matrix CorrectMatrix(Matrix newMatrix, Matrix previousMatrix)
        {
            Vector3 x = Row(newMatrix, 0), y = Row(newMatrix, 1), z = Row(newMatrix, 2);
            Orthonormalize(ref x, ref y, ref z);
            return FromRows(x * Row(previousMatrix, 0).Length(), y * Row(previousMatrix, 1).Length(),
                z * Row(previousMatrix, 2).Length(), Row(newMatrix, 3));
        }

        /// <summary>
        /// True when the matrix keeps Direct3D's left-handed axes left-handed: it does not mirror
        /// (determinant not below 0). A mirroring matrix is taken for a right-handed one.
        /// </summary>
        public static bool IsMatrixLeftHanded(Matrix m)
        {
            return Vector3.Dot(Vector3.Cross(Row(m, 0), Row(m, 1)), Row(m, 2)) >= 0;
        }

        /// <summary>A mirroring matrix made non-mirroring by flipping its Z axis.</summary>
        public static Matrix MakeSquareLeftHanded(Matrix m)
        {
            if (IsMatrixLeftHanded(m))
                return m;
            m.M31 = -m.M31;
            m.M32 = -m.M32;
            m.M33 = -m.M33;
            return m;
        }

        /// <summary>True when two matrices are equal within a tiny tolerance (translation relative to the object size).</summary>
        public static bool IsTwoMatricesIdentical(Matrix a, Matrix b, float objectRadius)
        {
            const float axisTolerance = 1e-4f;
            for (int i = 0; i < 3; i++)
            {
                if ((Row(a, i) - Row(b, i)).Length() > axisTolerance * Math.Max(1f, Row(a, i).Length()))
                    return false;
            }
            return IsTwoVectorsIdentical(Row(a, 3), Row(b, 3), objectRadius);
        }

        public static Matrix Invert(Matrix m)
        {
            return Matrix.Invert(m);
        }

        /// <summary>
        /// The matrix turned by angle about axis. preMultiplied turns it in its own space (the
        /// axis is local); otherwise the axis is in parent space and the turn is about the
        /// matrix's own position.
        /// </summary>
        public static Matrix GetRotatedMatrix(Matrix m, Vector3 axis, bool preMultiplied, float angle)
        {
            if (axis == Vector3.Zero)
                return m;
            Matrix rotation = Matrix.RotationAxis(NormalizeVector3(axis), angle);
            if (preMultiplied)
                return rotation * m;
            Vector3 t = Row(m, 3);
            Matrix result = m * Matrix.Translation(-t.X, -t.Y, -t.Z) * rotation * Matrix.Translation(t.X, t.Y, t.Z);
            return result;
        }

        /// <summary>An orthonormal matrix whose X axis is the given direction (no translation).</summary>
        public static Matrix BuildMatrixFromXAxis(Vector3 xAxis)
        {
            Vector3 x = NormalizeVector3(xAxis);
            if (x == Vector3.Zero)
                return Matrix.Identity;
            Vector3 up = Math.Abs(x.Y) < 0.99f ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
            Vector3 z = NormalizeVector3(Vector3.Cross(x, up));
            Vector3 y = Vector3.Cross(z, x);
            return FromRows(x, y, z, Vector3.Zero);
        }

        /// <summary>An orthonormal matrix whose Y axis is the given direction (no translation).</summary>
        public static Matrix BuildMatrixFromYAxis(Vector3 yAxis)
        {
            Vector3 y = NormalizeVector3(yAxis);
            if (y == Vector3.Zero)
                return Matrix.Identity;
            Vector3 forward = Math.Abs(y.Z) < 0.99f ? new Vector3(0, 0, 1) : new Vector3(1, 0, 0);
            Vector3 x = NormalizeVector3(Vector3.Cross(y, forward));
            Vector3 z = Vector3.Cross(x, y);
            return FromRows(x, y, z, Vector3.Zero);
        }

        /// <summary>
        /// The same, with the other axes chosen as close as possible to those of a reference
        /// matrix (the reference's X axis projected onto the plane normal to Y).
        /// </summary>
        public static Matrix BuildMatrixFromYAxis(Vector3 yAxis, ReferenceMatrix reference)
        {
            if (reference == null)
                return BuildMatrixFromYAxis(yAxis);
            Vector3 y = NormalizeVector3(yAxis);
            if (y == Vector3.Zero)
                return Matrix.Identity;
            Vector3 refX = NormalizeVector3(Row(reference.matrix, 0));
            Vector3 x = NormalizeVector3(refX - y * Vector3.Dot(refX, y));
            if (x == Vector3.Zero)
            {
                Vector3 refZ = NormalizeVector3(Row(reference.matrix, 2));
                Vector3 z0 = NormalizeVector3(refZ - y * Vector3.Dot(refZ, y));
                if (z0 == Vector3.Zero)
                    return BuildMatrixFromYAxis(yAxis);
                x = Vector3.Cross(y, z0);
            }
            Vector3 z = Vector3.Cross(x, y);
            return FromRows(x, y, z, Vector3.Zero);
        }

        /// <summary>An orthonormal matrix whose Z axis is the given direction (no translation).</summary>
        public static Matrix BuildMatrixFromZAxis(Vector3 zAxis)
        {
            Vector3 z = NormalizeVector3(zAxis);
            if (z == Vector3.Zero)
                return Matrix.Identity;
            Vector3 up = Math.Abs(z.Y) < 0.99f ? new Vector3(0, 1, 0) : new Vector3(1, 0, 0);
            Vector3 x = NormalizeVector3(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            return FromRows(x, y, z, Vector3.Zero);
        }

        /// <summary>A rotation whose X axis looks along dir (the light tool's arrows, and its circle drawn in the YZ plane).</summary>
        public static Matrix CreateDirectionalMatrix(Vector3 dir)
        {
            return BuildMatrixFromXAxis(dir);
        }

        private static Quaternion RotationOf(Matrix m)
        {
            return Quaternion.RotationMatrix(NormalizeMatrix(m, true));
        }

        private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W;
            float sign = 1f;
            if (dot < 0)
            {
                dot = -dot;
                sign = -1f;
            }
            double wa, wb;
            if (dot > 0.9995)
            {
                wa = 1 - t;
                wb = t;
            }
            else
            {
                double theta = Math.Acos(dot), sin = Math.Sin(theta);
                wa = Math.Sin((1 - t) * theta) / sin;
                wb = Math.Sin(t * theta) / sin;
            }
            float x = (float)(wa * a.X + wb * sign * b.X), y = (float)(wa * a.Y + wb * sign * b.Y);
            float z = (float)(wa * a.Z + wb * sign * b.Z), w = (float)(wa * a.W + wb * sign * b.W);
            float len = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            if (len == 0)
                return a;
            return new Quaternion(x / len, y / len, z / len, w / len);
        }

        /// <summary>
        /// The matrix t of the way from a to b: scale and translation are blended linearly, the
        /// rotation spherically. With linear the elements are simply blended.
        /// </summary>
        public static Matrix InterpulateBetween2Matrices(Matrix a, Matrix b, float t, bool linear)
        {
            if (linear)
            {
                Matrix r = a;
                r.M11 += (b.M11 - a.M11) * t; r.M12 += (b.M12 - a.M12) * t; r.M13 += (b.M13 - a.M13) * t; r.M14 += (b.M14 - a.M14) * t;
                r.M21 += (b.M21 - a.M21) * t; r.M22 += (b.M22 - a.M22) * t; r.M23 += (b.M23 - a.M23) * t; r.M24 += (b.M24 - a.M24) * t;
                r.M31 += (b.M31 - a.M31) * t; r.M32 += (b.M32 - a.M32) * t; r.M33 += (b.M33 - a.M33) * t; r.M34 += (b.M34 - a.M34) * t;
                r.M41 += (b.M41 - a.M41) * t; r.M42 += (b.M42 - a.M42) * t; r.M43 += (b.M43 - a.M43) * t; r.M44 += (b.M44 - a.M44) * t;
                return r;
            }
            Vector3 sa = new Vector3(Row(a, 0).Length(), Row(a, 1).Length(), Row(a, 2).Length());
            Vector3 sb = new Vector3(Row(b, 0).Length(), Row(b, 1).Length(), Row(b, 2).Length());
            Vector3 s = Vector3.Lerp(sa, sb, t);
            Matrix rot = Matrix.RotationQuaternion(Slerp(RotationOf(a), RotationOf(b), t));
            Vector3 tr = Vector3.Lerp(Row(a, 3), Row(b, 3), t);
            bool mirrored = !IsMatrixLeftHanded(t < 0.5f ? a : b);
            return FromRows(Row(rot, 0) * s.X, Row(rot, 1) * s.Y, Row(rot, 2) * (mirrored ? -s.Z : s.Z), tr);
        }

        /// <summary>With keepScaleOfFirst the scale of a is kept instead of being blended.</summary>
        public static Matrix InterpulateBetween2Matrices(Matrix a, Matrix b, float t, bool linear, bool keepScaleOfFirst)
        {
            Matrix r = InterpulateBetween2Matrices(a, b, t, linear);
            if (!keepScaleOfFirst)
                return r;
            return FromRows(NormalizeVector3(Row(r, 0)) * Row(a, 0).Length(), NormalizeVector3(Row(r, 1)) * Row(a, 1).Length(),
                NormalizeVector3(Row(r, 2)) * Row(a, 2).Length(), Row(r, 3));
        }

        /// <summary>
        /// Euler angles of the matrix's rotation for the order X, then Y, then Z
        /// (m = Rx * Ry * Rz), plus the given offsets; in degrees when inDegrees, else radians.
        /// </summary>
        public static void GetMatrixRotationRepresentationXYZ(Matrix m, float offsetX, float offsetY, float offsetZ, bool inDegrees,
            out float angleX, out float angleY, out float angleZ)
        {
            Matrix n = NormalizeMatrix(m, true);
            // Rx*Ry*Rz: M13 = -sin(y), M12 = cos(y)sin(z), M11 = cos(y)cos(z), M23 = sin(x)cos(y), M33 = cos(x)cos(y)
            double y = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -n.M13)));
            double x, z;
            if (Math.Abs(n.M13) < 0.99999)
            {
                x = Math.Atan2(n.M23, n.M33);
                z = Math.Atan2(n.M12, n.M11);
            }
            else
            {
                x = Math.Atan2(-n.M32, n.M22);
                z = 0;
            }
            SetAngles(x, y, z, offsetX, offsetY, offsetZ, inDegrees, out angleX, out angleY, out angleZ);
        }

        public static void GetMatrixRotationRepresentationXYZ(Matrix m, float offsetX, float offsetY, float offsetZ, bool inDegrees,
            ref float angleX, ref float angleY, ref float angleZ, bool keepOnNaN = true)
        {
            float x, y, z;
            GetMatrixRotationRepresentationXYZ(m, offsetX, offsetY, offsetZ, inDegrees, out x, out y, out z);
            if (keepOnNaN && (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z)))
                return;
            angleX = x;
            angleY = y;
            angleZ = z;
        }

        /// <summary>
        /// Euler angles for rotations listed Z, Y, X outermost first, as the Collada writer lists
        /// its rotate elements: the point turns about X, then Y, then Z (m = Rx * Ry * Rz).
        /// </summary>
        public static void GetMatrixRotationRepresentationZYX(Matrix m, float offsetX, float offsetY, float offsetZ, bool inDegrees,
            ref float angleX, ref float angleY, ref float angleZ)
        {
            GetMatrixRotationRepresentationXYZ(m, offsetX, offsetY, offsetZ, inDegrees, out angleX, out angleY, out angleZ);
        }

        private static void SetAngles(double x, double y, double z, float offsetX, float offsetY, float offsetZ, bool inDegrees,
            out float angleX, out float angleY, out float angleZ)
        {
            double k = inDegrees ? 180.0 / Math.PI : 1.0;
            angleX = (float)(x * k) + offsetX;
            angleY = (float)(y * k) + offsetY;
            angleZ = (float)(z * k) + offsetZ;
        }

        /// <summary>
        /// matrixFrom turned so that each of its axes lies on the closest axis (either sign) of
        /// matrixTo; its axis lengths and translation are kept.
        /// </summary>
        public static Matrix ClosestSnapAlignBetween2Matrices(Matrix matrixTo, Matrix matrixFrom)
        {
            Vector3[] targets = { NormalizeVector3(Row(matrixTo, 0)), NormalizeVector3(Row(matrixTo, 1)), NormalizeVector3(Row(matrixTo, 2)) };
            Vector3[] result = new Vector3[3];
            bool[] used = new bool[3];
            for (int i = 0; i < 2; i++)
            {
                Vector3 axis = NormalizeVector3(Row(matrixFrom, i));
                int best = -1;
                float bestDot = -1;
                for (int j = 0; j < 3; j++)
                {
                    if (used[j])
                        continue;
                    float d = Math.Abs(Vector3.Dot(axis, targets[j]));
                    if (d > bestDot)
                    {
                        bestDot = d;
                        best = j;
                    }
                }
                used[best] = true;
                result[i] = Vector3.Dot(axis, targets[best]) < 0 ? -targets[best] : targets[best];
            }
            result[2] = Vector3.Cross(result[0], result[1]);
            if (Vector3.Dot(result[2], Row(matrixFrom, 2)) < 0)
                result[2] = -result[2];
            return FromRows(result[0] * Row(matrixFrom, 0).Length(), result[1] * Row(matrixFrom, 1).Length(),
                result[2] * Row(matrixFrom, 2).Length(), Row(matrixFrom, 3));
        }

        /// <summary>The rotation axis (unit) and angle (radians) of a quaternion.</summary>
        public static void QuaternionToAxisAngle(Quaternion q, ref Vector3 axis, ref float angle)
        {
            double len = Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
            if (len == 0)
            {
                axis = new Vector3(1, 0, 0);
                angle = 0;
                return;
            }
            double w = Math.Max(-1.0, Math.Min(1.0, q.W / len));
            angle = (float)(2.0 * Math.Acos(w));
            double s = Math.Sqrt(1.0 - w * w);
            if (s < 1e-8)
                axis = new Vector3(1, 0, 0);
            else
                axis = new Vector3((float)(q.X / len / s), (float)(q.Y / len / s), (float)(q.Z / len / s));
        }
    }
}
